/*
 * Data access for the analytics database, all through one injected eServiceAnalyticsContext. The
 * masters class reads lookup tables whole. JobStatusMaster saves and filters job runs. The generic
 * JobStatusDetailsMaster saves and reads the detail rows of any IJobStatusDetails type, and the
 * concrete masters only fix that type. Every write method calls SaveChanges straight away.
 */
using System.Collections.Generic;
using System.Linq;
using eTools.Common.Data;
using eTools.Data.Entities;

namespace eTools.Common.BusinessLogic
{
    public class eServiceAnalyticalMasters
    {
        private readonly eServiceAnalyticsContext _context;

        public eServiceAnalyticalMasters(eServiceAnalyticsContext context)
        {
            _context = context;
        }

        public List<mstJob> GetJob() => _context.mstJob.ToList();
        public List<mstProduct> GetProduct() => _context.mstProduct.ToList();
        public List<mstCustomer> GetCustomer() => _context.mstCustomer.ToList();
        public List<mstEnvironment> GetEnvironment() => _context.mstEnvironment.ToList();
        public List<mstTransactionType> GetTransactionType() => _context.mstTransactionType.ToList();
        public List<mstJobProductMapping> GetJobProductMap() => _context.mstJobProductMapping.ToList();
    }

    public class JobStatusMaster
    {
        private readonly eServiceAnalyticsContext _context;

        public JobStatusMaster(eServiceAnalyticsContext context)
        {
            _context = context;
        }

        public List<JobStatus> Add(List<JobStatus> joblist)
        {
            _context.JobStatus.AddRange(joblist);
            _context.SaveChanges();
            return joblist;
        }

        /// <summary>
        /// Each job costs one existence query on its JobStatusID, then is marked for update or
        /// insert, and all of them are saved together at the end. A new job with id 0 is usually
        /// not found and so is inserted.
        /// </summary>
        public List<JobStatus> AddOrUpdate(List<JobStatus> joblist)
        {
            foreach (var job in joblist)
            {
                if (_context.JobStatus.Any(x => x.JobStatusID == job.JobStatusID))
                    _context.JobStatus.Update(job);
                else
                    _context.JobStatus.Add(job);
            }
            _context.SaveChanges();
            return joblist;
        }

        public List<JobStatus> Update(List<JobStatus> joblist)
        {
            _context.JobStatus.UpdateRange(joblist);
            _context.SaveChanges();
            return joblist;
        }

        /// <summary>
        /// Null or empty filters are skipped, so empty strings for every filter return all runs,
        /// newest first. jobid and product must be integers when they are given.
        /// </summary>
        public List<JobStatus> Get(string jobsearchcriteria, string jobid, string customer, string environment, string product)
        {
            IQueryable<JobStatus> query = _context.JobStatus;
            if (!string.IsNullOrEmpty(jobid))
                query = query.Where(x => x.JobID == int.Parse(jobid));
            if (!string.IsNullOrEmpty(customer))
                query = query.Where(x => x.Customer == customer);
            if (!string.IsNullOrEmpty(environment))
                query = query.Where(x => x.Environment == environment);
            if (!string.IsNullOrEmpty(product))
                query = query.Where(x => x.ProductID == int.Parse(product));
            List<JobStatus> joblist = query.OrderByDescending(x => x.ExcecutionDateTime).ToList();
            // Runs are already sorted newest first, so taking the first one of each job, product,
            // customer and environment group keeps the latest run. For example, two runs of job 2
            // for product 1 at 09:00 and 10:00 reduce to the 10:00 run.
            if (jobsearchcriteria == "groupbyjoblastrunningeachproduct")
                joblist = joblist.GroupBy(x => new { x.JobID, x.ProductID, x.Customer, x.Environment }).Select(g => g.First()).ToList();
            return joblist;
        }
    }

    /// <summary>
    /// Saves and reads the details of job runs, each tied to its run by JobStatusID.
    /// </summary>
    public class JobStatusDetailsMaster<T> where T : class, IJobStatusDetails
    {
        protected readonly eServiceAnalyticsContext _context;

        public JobStatusDetailsMaster(eServiceAnalyticsContext context)
        {
            _context = context;
        }

        public List<T> Add(List<T> analyticslist)
        {
            _context.Set<T>().AddRange(analyticslist);
            _context.SaveChanges();
            return analyticslist;
        }

        /// <summary>
        /// The jobs are saved first so their database-generated JobStatusIDs are available. Every
        /// detail row then gets the id of the first job only, so extra jobs in the list get no
        /// details. An empty joblist throws at the index after the jobs have been saved.
        /// </summary>
        public List<T> Add(List<T> analyticslist, List<JobStatus> joblist)
        {
            new JobStatusMaster(_context).Add(joblist);
            foreach (var analytics in analyticslist)
                analytics.JobStatusID = joblist[0].JobStatusID;
            return Add(analyticslist);
        }

        /// <summary>
        /// Returns every detail row of type T for one job run. A non-numeric id throws
        /// FormatException.
        /// </summary>
        public List<T> Get(string id)
        {
            int jobStatusID = int.Parse(id);
            return _context.Set<T>().Where(x => x.JobStatusID == jobStatusID).ToList();
        }
    }

    public class DocumentCountMaster : JobStatusDetailsMaster<DocumentCountDetails>
    {
        public DocumentCountMaster(eServiceAnalyticsContext context) : base(context) { }
    }

    public class TechnicianStateMaster : JobStatusDetailsMaster<TechnicianStateDetails>
    {
        public TechnicianStateMaster(eServiceAnalyticsContext context) : base(context) { }
    }

    public class TransactionCountMaster : JobStatusDetailsMaster<TransactionCountDetails>
    {
        public TransactionCountMaster(eServiceAnalyticsContext context) : base(context) { }
    }

    public class APIAvailibilityMaster : JobStatusDetailsMaster<APIAvailibilityDetails>
    {
        public APIAvailibilityMaster(eServiceAnalyticsContext context) : base(context) { }

        /// <summary>
        /// Missing "customer", "environment" or "product" keys become null, and the filter is
        /// skipped. The empty search criteria turns off grouping, so details from every matching
        /// run, not only the latest, are returned as long as they are not archived.
        /// </summary>
        public List<APIAvailibilityDetails> Get(Dictionary<string, string> dictionary)
        {
            var jobStatusIDs = new JobStatusMaster(_context).Get("", "", dictionary.GetValueOrDefault("customer"),
                dictionary.GetValueOrDefault("environment"), dictionary.GetValueOrDefault("product")).Select(x => x.JobStatusID).ToList();
            return _context.APIAvailibilityDetails.Where(x => !x.IsArchived && jobStatusIDs.Contains(x.JobStatusID)).ToList();
        }

        /// <summary>
        /// Marks every availability row of the given runs as archived and saves. It returns true
        /// whatever happens, even when no row matched.
        /// </summary>
        public bool Archive(List<JobStatus> jobstatuslist)
        {
            var jobStatusIDs = jobstatuslist.Select(x => x.JobStatusID).ToList();
            foreach (var analytics in _context.APIAvailibilityDetails.Where(x => jobStatusIDs.Contains(x.JobStatusID)))
                analytics.IsArchived = true;
            _context.SaveChanges();
            return true;
        }
    }
}

namespace eTools.eInspection.BusinessLogic
{
    /// <summary>
    /// Behaves like the other concrete masters, only declared in a different namespace.
    /// </summary>
    public class FileDeletionMaster : eTools.Common.BusinessLogic.JobStatusDetailsMaster<FileDeletionDetails>
    {
        public FileDeletionMaster(eServiceAnalyticsContext context) : base(context) { }
    }
}
