/*
 * Holds data for a transaction grid: each TransactionGridModel names a transaction and carries a
 * total plus TransactionInfoGridModel rows, each a count tied to a company, service center,
 * product and job status.
 */
using System.Collections.Generic;
namespace eServiceAnalytics.Web.Models
{
    public class TransactionGridModel
    {
        public List<TransactionInfoGridModel> transactioninfogridmodel { get; set; }
        public string TransactionName { get; set; }
        public int TotalCount { get; set; }
    }
    public class TransactionInfoGridModel
    {
        public int TransactionCountID { get; set; }
        public int CountValue { get; set; }
        public string Company { get; set; }
        public string ServiceCenter { get; set; }
        public int PeriodInDays { get; set; }
        public int ProductID { get; set; }
        public int JobStatusID { get; set; }
    }
}
