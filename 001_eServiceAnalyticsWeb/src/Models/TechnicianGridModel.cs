using eTools.Data.Entities;
using System;
using System.Collections.Generic;

namespace eServiceAnalytics.Web.Models
{
    /// <summary>
    /// One technician grid row. Times are strings, so formatting happens before they are assigned.
    /// </summary>
    public class TechnicianGridModel 
    {
        /// <summary>
        /// Gets or sets the technician state identifier.
        /// </summary>
        /// <value>
        /// The technician state identifier.
        /// </value>
        public Int32 TechnicianStateID { get; set; }
        /// <summary>
        /// Gets or sets the technician.
        /// </summary>
        /// <value>
        /// The technician.
        /// </value>
        public string Technician { get; set; }
        /// <summary>
        /// Gets or sets the started time.
        /// </summary>
        /// <value>
        /// The started time.
        /// </value>
        public string StartedTime { get; set; }
        /// <summary>
        /// Gets or sets the company.
        /// </summary>
        /// <value>
        /// The company.
        /// </value>
        public string Company { get; set; }
        /// <summary>
        /// Gets or sets the service center.
        /// </summary>
        /// <value>
        /// The service center.
        /// </value>
        public string ServiceCenter { get; set; }
        /// <summary>
        /// Gets or sets the job status identifier.
        /// </summary>
        /// <value>
        /// The job status identifier.
        /// </value>
        public int JobStatusID { get; set; }
        /// <summary>
        /// Gets or sets the automatic clock out status.
        /// </summary>
        /// <value>
        /// The automatic clock out status.
        /// </value>
        public string AutoClockOutStatus { get; set; }
        /// <summary>
        /// Held as a string like StartedTime, so it carries display text rather than a DateTime.
        /// </summary>
        public string ClockOutTime { get; set; }

    }
    /// <summary>
    /// Rows plus the customer and environment strings they belong to. TechStateModelList stays null
    /// until assigned.
    /// </summary>
    public class TechnicianGridModelList
    {
        /// <summary>
        /// Gets or sets the customer.
        /// </summary>
        /// <value>
        /// The customer.
        /// </value>
        public  string customer { get; set; }
        /// <summary>
        /// Gets or sets the enviroment.
        /// </summary>
        /// <value>
        /// The enviroment.
        /// </value>
        public string environment { get; set; }
        /// <summary>
        /// Gets or sets the tech state model list.
        /// </summary>
        /// <value>
        /// The tech state model list.
        /// </value>
        public List<TechnicianGridModel> TechStateModelList { get; set; }
    }
}
