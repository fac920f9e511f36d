/*
 * Starts the dashboard web app with MVC views, session state kept in an in-memory cache, and the
 * product and log settings bound from configuration.
 */
using eTools.Common.Entities;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;

namespace eServiceAnalytics.Web
{
    public class Program
    {
        public static void Main(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            builder.Services.AddControllersWithViews();
            builder.Services.AddHttpContextAccessor();
            builder.Services.AddDistributedMemoryCache();
            builder.Services.AddSession();
            builder.Services.Configure<ProductSetting>(builder.Configuration.GetSection("ProductSetting"));
            builder.Services.Configure<LogSetting>(builder.Configuration.GetSection("LogSetting"));

            var app = builder.Build();
            // Session is added to the pipeline before the routes are mapped, so controller actions
            // can read and write it.
            app.UseSession();
            // An empty path goes to the Index action of JobManagment.
            app.MapControllerRoute("default", "{controller=JobManagment}/{action=Index}/{id?}");
            app.Run();
        }
    }
}
