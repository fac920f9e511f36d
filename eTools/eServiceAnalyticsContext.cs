/*
 * EF Core context for the analytics database, with one set per entity type. It seeds the lookup
 * tables with jobs, products, customers, environments and transaction types, and adds one
 * job-product mapping for each pairing of a seeded job with a seeded product. The seed rows are
 * inserted when the database is created, which the Web API does at startup with EnsureCreated.
 */
using System.Linq;
using eTools.Data.Entities;
using Microsoft.EntityFrameworkCore;

namespace eTools.Common.Data
{
    public class eServiceAnalyticsContext : DbContext
    {
        public eServiceAnalyticsContext(DbContextOptions<eServiceAnalyticsContext> options) : base(options)
        {
        }

        public DbSet<JobStatus> JobStatus { get; set; }
        public DbSet<mstJob> mstJob { get; set; }
        public DbSet<mstProduct> mstProduct { get; set; }
        public DbSet<mstCustomer> mstCustomer { get; set; }
        public DbSet<mstEnvironment> mstEnvironment { get; set; }
        public DbSet<mstTransactionType> mstTransactionType { get; set; }
        public DbSet<mstJobProductMapping> mstJobProductMapping { get; set; }
        /// <summary>
        /// JobStatusDetailsMaster reaches these detail sets through Set of T, and the availability
        /// master also uses APIAvailibilityDetails directly.
        /// </summary>
        public DbSet<TechnicianStateDetails> TechnicianStateDetails { get; set; }
        public DbSet<TransactionCountDetails> TransactionCountDetails { get; set; }
        public DbSet<FileDeletionDetails> FileDeletionDetails { get; set; }
        public DbSet<DocumentCountDetails> DocumentCountDetails { get; set; }
        public DbSet<APIAvailibilityDetails> APIAvailibilityDetails { get; set; }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            // The job ids are the ones the dashboard reads (JobManagmentController.Information).
            var jobs = new[]
            {
                new mstJob { JobID = 2, Name = "Service Availability" },
                new mstJob { JobID = 3, Name = "File Deletion" },
                new mstJob { JobID = 4, Name = "Technician State" },
                new mstJob { JobID = 5, Name = "Transaction Count" },
                new mstJob { JobID = 17, Name = "Document Count" },
                new mstJob { JobID = 18, Name = "Technician Auto Clock-Out" }
            };
            // The jobs and products are kept in arrays so the mapping seed below can combine them.
            var products = new[]
            {
                new mstProduct { ProductID = 1, Name = "eInspection" },
                new mstProduct { ProductID = 2, Name = "eService" }
            };
            // HasData needs explicit key values, so every seeded row sets its id.
            modelBuilder.Entity<mstJob>().HasData(jobs);
            modelBuilder.Entity<mstProduct>().HasData(products);
            modelBuilder.Entity<mstCustomer>().HasData(
                new mstCustomer { CustomerID = 1, Name = "Contoso", ShowOnDashboard = true },
                new mstCustomer { CustomerID = 2, Name = "Fabrikam", ShowOnDashboard = true });
            modelBuilder.Entity<mstEnvironment>().HasData(
                new mstEnvironment { EnvironmentID = 1, Name = "Production", ShowOnDashboard = true },
                new mstEnvironment { EnvironmentID = 2, Name = "Staging", ShowOnDashboard = true });
            modelBuilder.Entity<mstTransactionType>().HasData(
                new mstTransactionType { TransactionTypeID = 1, Name = "Inspection" },
                new mstTransactionType { TransactionTypeID = 2, Name = "Work Order" });
            // Creates 6 jobs times 2 products, giving 12 mappings, each named after its job.
            // Product ids stay below 10, so JobID * 10 + ProductID never collides. For example,
            // job 17 gives ids 171 and 172, and job 2 gives 21 and 22.
            modelBuilder.Entity<mstJobProductMapping>().HasData(jobs.SelectMany(j => products.Select(p => new mstJobProductMapping
            {
                JobProductMapID = j.JobID * 10 + p.ProductID,
                JobID = j.JobID,
                ProductID = p.ProductID,
                Name = j.Name,
                isWorking = true,
                ShowOnDashBoard = true,
                FrequencyInMin = 60
            })));
        }
    }
}
