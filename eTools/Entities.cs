/*
 * Entity types stored by eServiceAnalyticsContext. JobStatus records one run of a job for a
 * product, customer and environment. The mst types are lookup tables seeded by the context. Each
 * Details type holds the results of one run and points back to its JobStatus through JobStatusID,
 * which is what lets the generic JobStatusDetailsMaster save and query all of them the same way.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace eTools.Data.Entities
{
    /// <summary>
    /// Has no [Key] attribute, so EF Core's naming convention makes JobStatusID the key.
    /// </summary>
    public class JobStatus
    {
        public int JobStatusID { get; set; }
        public int JobID { get; set; }
        public int ProductID { get; set; }
        public string Customer { get; set; }
        public string Environment { get; set; }
        /// <summary>
        /// JobStatusMaster.Get sorts by this value, newest first, and the "latest run" grouping
        /// relies on that sort.
        /// </summary>
        public DateTime ExcecutionDateTime { get; set; }
        public string ErrorMessage { get; set; }
        public bool IsJobCompleted { get; set; }
        public string AdditionalInfo { get; set; }
    }

    public class mstJob
    {
        [Key]
        public int JobID { get; set; }
        public string Name { get; set; }
    }

    public class mstProduct
    {
        [Key]
        public int ProductID { get; set; }
        public string Name { get; set; }
    }

    public class mstCustomer
    {
        [Key]
        public int CustomerID { get; set; }
        public string Name { get; set; }
        public bool ShowOnDashboard { get; set; }
    }

    public class mstEnvironment
    {
        [Key]
        public int EnvironmentID { get; set; }
        public string Name { get; set; }
        public bool ShowOnDashboard { get; set; }
    }

    public class mstTransactionType
    {
        [Key]
        public int TransactionTypeID { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// The seed gives each mapping the id JobID * 10 + ProductID, for example 52 for job 5 and
    /// product 2.
    /// </summary>
    public class mstJobProductMapping
    {
        [Key]
        public int JobProductMapID { get; set; }
        public int JobID { get; set; }
        public int ProductID { get; set; }
        public string Name { get; set; }
        public bool isWorking { get; set; }
        public bool ShowOnDashBoard { get; set; }
        /// <summary>
        /// Every seeded mapping sets this to 60.
        /// </summary>
        public int FrequencyInMin { get; set; }
    }

    /// <summary>
    /// The details of one job run, tied to the run by its JobStatusID.
    /// </summary>
    public interface IJobStatusDetails
    {
        int JobStatusID { get; set; }
    }

    /// <summary>
    /// The grid shows an empty ClockOutTime when this is null.
    /// </summary>
    public class TechnicianStateDetails : IJobStatusDetails
    {
        [Key]
        public int TechnicianStateID { get; set; }
        public int JobStatusID { get; set; }
        public string Technician { get; set; }
        public DateTime StartedTime { get; set; }
        public string Company { get; set; }
        public string ServiceCenter { get; set; }
        public string AutoClockOutStatus { get; set; }
        public DateTime? ClockOutTime { get; set; }
    }

    /// <summary>
    /// TransactionTypeID matches mstTransactionType.TransactionTypeID, and the transaction grid
    /// groups rows on it.
    /// </summary>
    public class TransactionCountDetails : IJobStatusDetails
    {
        [Key]
        public int TransactionCountID { get; set; }
        public int JobStatusID { get; set; }
        public int TransactionTypeID { get; set; }
        /// <summary>
        /// These values are summed into the per-type TotalCount of the transaction grid.
        /// </summary>
        public int CountValue { get; set; }
        public string Company { get; set; }
        public string ServiceCenter { get; set; }
        public int PeriodInDays { get; set; }
        public int ProductID { get; set; }
    }

    public class FileDeletionDetails : IJobStatusDetails
    {
        [Key]
        public int FileDeletionID { get; set; }
        public int JobStatusID { get; set; }
        public string FolderPath { get; set; }
        public int FileCount { get; set; }
    }

    public class DocumentCountDetails : IJobStatusDetails
    {
        [Key]
        public int DocumentCountID { get; set; }
        public int JobStatusID { get; set; }
        public string DocumentType { get; set; }
        public int Count { get; set; }
    }

    /// <summary>
    /// APIAvailibilityMaster.Archive sets IsArchived, and its dictionary-based Get leaves archived
    /// rows out.
    /// </summary>
    public class APIAvailibilityDetails : IJobStatusDetails
    {
        [Key]
        public int APIAvailibilityID { get; set; }
        public int JobStatusID { get; set; }
        public string APIName { get; set; }
        public bool IsAvailable { get; set; }
        public int ResponseTime { get; set; }
        public bool IsArchived { get; set; }
    }
}
