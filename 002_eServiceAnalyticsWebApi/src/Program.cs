/*
 * Starts the Web API that stores and serves job runs and their details in a SQLite database. The
 * context and one scoped master per detail kind are registered in DI, so every master created for
 * a request shares that request's context. Before it serves any request, the database is created
 * with its seed rows if it is not there yet.
 */
using eTools.Common.BusinessLogic;
using eTools.Common.Data;
using eTools.Common.Entities;
using eTools.eInspection.BusinessLogic;
using Microsoft.AspNetCore.Builder;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace eServiceAnalytics.WebApi
{
    public class Program
    {
        public static void Main(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            builder.Services.AddControllers();
            builder.Services.Configure<ProductSetting>(builder.Configuration.GetSection("ProductSetting"));
            builder.Services.Configure<LogSetting>(builder.Configuration.GetSection("LogSetting"));
            // The connection string comes from the "eServiceAnalytics" entry under
            // ConnectionStrings in configuration.
            builder.Services.AddDbContext<eServiceAnalyticsContext>(options =>
                options.UseSqlite(builder.Configuration.GetConnectionString("eServiceAnalytics")));
            // These masters are scoped so that each one receives the same request-scoped
            // eServiceAnalyticsContext that the controllers' actions use.
            builder.Services.AddScoped<eServiceAnalyticalMasters>();
            builder.Services.AddScoped<JobStatusMaster>();
            builder.Services.AddScoped<APIAvailibilityMaster>();
            builder.Services.AddScoped<DocumentCountMaster>();
            builder.Services.AddScoped<FileDeletionMaster>();
            builder.Services.AddScoped<TechnicianStateMaster>();
            builder.Services.AddScoped<TransactionCountMaster>();
            // The dashboard's API-availability page calls serviceavailability/Get from the browser.
            builder.Services.AddCors(options => options.AddDefaultPolicy(policy => policy.AllowAnyOrigin().AllowAnyHeader().AllowAnyMethod()));

            var app = builder.Build();
            // The context is scoped, so it is resolved from a scope of its own here instead of the
            // root provider.
            using (var scope = app.Services.CreateScope())
            {
                // EnsureCreated builds the schema and inserts the HasData seed rows only when the
                // database does not exist yet. It does nothing to an existing database, so model
                // changes do not reach one that was created earlier.
                scope.ServiceProvider.GetRequiredService<eServiceAnalyticsContext>().Database.EnsureCreated();
            }
            // Placed before MapControllers so the default CORS policy applies to controller
            // endpoints.
            app.UseCors();
            app.MapControllers();
            app.Run();
        }
    }
}
