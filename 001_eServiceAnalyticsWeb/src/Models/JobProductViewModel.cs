/*
 * Holds the fields that describe one job run for a product, customer and environment: status,
 * error, completion, timing text and frequency. All of them are plain settable properties.
 * Alongside it, a generic holder pairs any key with any value. Neither type has logic, so each
 * value is read back exactly as it was set.
 */
using System;

namespace eServiceAnalytics.Web.Models
{
    public class JobProductViewModel
    {
        public int jobproductmapID { get; set; }
        public string JobName { get; set; }
        public bool isjobforservice { get; set; }
        public int jobstatusID { get; set; }
        public int JobID { get; set; }
        public int productID { get; set; }
        public string customer { get; set; }
        public string environment { get; set; }
        public TimeSpan timespan { get; set; }
        public string Errormessage { get; set; }
        public bool iscompleted { get; set; }
        public string additionalinfo { get; set; }
        public string agotime { get; set; }
        public string excecutiontime { get; set; }
        public string frequency { get; set; }
    }

    /// <summary>
    /// A job name with the tiles of its runs.
    /// </summary>
    public class JobGroup<TKey, TValue>
    {
        public TKey jobname { get; set; }
        public TValue jobmodellist { get; set; }

        /// <summary>
        /// The constructor fills both properties at once, but both stay publicly settable
        /// afterwards.
        /// </summary>
        public JobGroup(TKey key, TValue value)
        {
            jobname = key;
            jobmodellist = value;
        }
    }
}
