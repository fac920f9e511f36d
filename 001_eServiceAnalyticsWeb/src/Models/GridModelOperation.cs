/*
 * Builds the grid view models that the dashboard shows from detail rows already read for one job
 * run. Technician rows are copied field by field with their times turned into display strings,
 * transaction rows are grouped under each known transaction type with a per-type total, deletion
 * rows are wrapped with customer and environment, and document rows get a summed total. Each
 * method takes its input lists as given and only reshapes them.
 */
using eServiceAnalytics.Web.Helper;
using eTools.Data.Entities;
using System.Collections.Generic;
using System.Linq;

namespace eServiceAnalytics.Web.Models
{
    public class DeletionGridModel
    {
        public string customer { get; set; }
        public string environment { get; set; }
        public List<FileDeletionDetails> FileDeletionList { get; set; }
    }

    public class DocumentCountGridModel
    {
        public List<DocumentCountDetails> DocumentCountList { get; set; }
        public int TotalCount { get; set; }
    }

    public class GridModelOperation
    {
        /// <summary>
        /// StartedTime is always formatted, while a null ClockOutTime becomes an empty string so
        /// the grid shows a blank cell instead of a date.
        /// </summary>
        public TechnicianGridModelList setTechnicianGridModel(List<TechnicianStateDetails> technicianlist, string customer, string environment)
        {
            return new TechnicianGridModelList
            {
                customer = customer,
                environment = environment,
                TechStateModelList = technicianlist.Select(x => new TechnicianGridModel
                {
                    TechnicianStateID = x.TechnicianStateID,
                    Technician = x.Technician,
                    StartedTime = DateFormating.ddMMMyyyyhhmmttformat(x.StartedTime),
                    Company = x.Company,
                    ServiceCenter = x.ServiceCenter,
                    JobStatusID = x.JobStatusID,
                    AutoClockOutStatus = x.AutoClockOutStatus,
                    ClockOutTime = x.ClockOutTime.HasValue ? DateFormating.ddMMMyyyyhhmmttformat(x.ClockOutTime.Value) : ""
                }).ToList()
            };
        }

        /// <summary>
        /// Produces one row per entry of transactiontypelist, in that order, even when no detail
        /// row matches; such a type gets TotalCount 0 and an empty inner list. Detail rows whose
        /// TransactionTypeID is not in the type list are dropped. For example, with types 1 and 2
        /// and rows of type 1 with counts 3 and 4, row 1 totals 7 and row 2 totals 0.
        /// </summary>
        public List<TransactionGridModel> setTransactionGridModel(List<TransactionCountDetails> transactionlist, List<mstTransactionType> transactiontypelist)
        {
            return transactiontypelist.Select(type =>
            {
                var rows = transactionlist.FindAll(x => x.TransactionTypeID == type.TransactionTypeID);
                return new TransactionGridModel
                {
                    TransactionName = type.Name,
                    TotalCount = rows.Sum(x => x.CountValue),
                    transactioninfogridmodel = rows.Select(x => new TransactionInfoGridModel
                    {
                        TransactionCountID = x.TransactionCountID,
                        CountValue = x.CountValue,
                        Company = x.Company,
                        ServiceCenter = x.ServiceCenter,
                        PeriodInDays = x.PeriodInDays,
                        ProductID = x.ProductID,
                        JobStatusID = x.JobStatusID
                    }).ToList()
                };
            }).ToList();
        }

        public List<DeletionGridModel> setDeletionGridModel(List<FileDeletionDetails> deletionlist, string customer, string environment)
        {
            // Always returns a one-element list, and FileDeletionList refers to the same list
            // object that was passed in.
            return new List<DeletionGridModel> { new DeletionGridModel { customer = customer, environment = environment, FileDeletionList = deletionlist } };
        }

        public DocumentCountGridModel setDocumentGridModel(List<DocumentCountDetails> documentlist)
        {
            // An empty documentlist gives a TotalCount of 0.
            return new DocumentCountGridModel { DocumentCountList = documentlist, TotalCount = documentlist.Sum(x => x.Count) };
        }
    }
}
