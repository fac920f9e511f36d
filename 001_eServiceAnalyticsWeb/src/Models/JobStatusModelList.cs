/*
 * Builds the view model for a job-status dashboard from master data and job-status rows.
 * SaveJobStatusModelList fills the timer, environment and customer dropdowns and turns each
 * dashboard-visible job status into a JobProductViewModel with relative and formatted times. It
 * counts those rows per customer to order the customer list, then splits the results by job name
 * into jobgrp and servicegrp. GetRecordMessage reads those dictionaries and the selected dropdown
 * items, so SaveJobStatusModelList must run first. The two timewithmeasure overloads turn elapsed
 * time, or a frequency in minutes, into a label with a single unit.
 */
using eTools.Data.Entities;
using Microsoft.AspNetCore.Mvc.Rendering;
using System;
using System.Collections.Generic;
using System.Linq;
using eServiceAnalytics.Web.Helper;
namespace eServiceAnalytics.Web.Models
{
    public class JobStatusModelList
    {
        public List<SelectListItem> Timers { get; set; }
        public List<SelectListItem> Customers { get; set; }
        public List<SelectListItem> environments { get; set; }
        /// <summary>
        /// Cust, Env and Timer keep the caller's selections as passed in; GetRecordMessage checks
        /// Cust and Env to choose its message.
        /// </summary>
        public string Cust { get; set; }
        public string Env { get; set; }
        public string Timer { get; set; }
        
        /// <summary>
        /// Non-service job rows keyed by job name; servicegrp below holds the rows whose JobID is
        /// 2, keyed the same way, so one job name can appear in both.
        /// </summary>
        public Dictionary< string, List<JobProductViewModel>> jobgrp { get; set; }
        public Dictionary<string, List<JobProductViewModel>> servicegrp { get; set; }
        /// <summary>
        /// For each job-status row, the mapping with the same ProductID and JobID supplies the
        /// display name and the working and dashboard flags that decide whether the row is kept.
        /// </summary>
        public void SaveJobStatusModelList(List<mstJobProductMapping> jobproductmapping, List<JobStatus> jobstatuslist, List<mstProduct> mstproduct
             , List<mstJob> mstJobs, List<mstEnvironment> mstenvironmentlist, List<mstCustomer> mstcustomerlist, string cust, string env, string timer)
        {
            Customers = new List<SelectListItem>();
            environments = new List<SelectListItem>();
            Timers = new List<SelectListItem>();

            List<JobProductViewModel> list = new List<JobProductViewModel>();
            Cust = cust;
            Env = env;
            Timer = timer;
            
            // The Value strings are milliseconds matching each label, e.g. 2 minutes = 2 × 60 ×
            // 1000 = 120000.
            Timers = new List<SelectListItem> {
                   new SelectListItem {Text="2 minutes",Value="120000"},
                    new SelectListItem {Text="5 minutes",Value="300000"}
                    ,new SelectListItem {Text="10 minutes",Value="600000"}
                    ,new SelectListItem {Text="15 minutes",Value="900000"}
                     ,new SelectListItem {Text="30 minutes",Value="1800000"}};
            // Selection is an exact string match on the millisecond value, so a timer value not in
            // this list leaves no item selected.
            foreach (var item in Timers.Where(u => u.Value == timer))
            {
                item.Selected = true;
            }
            // Only environments flagged ShowOnDashboard are offered, and one is marked selected
            // when its ID string equals env.
            environments = mstenvironmentlist.FindAll(v => v.ShowOnDashboard).Select(x => new SelectListItem
            {
                Value = x.EnvironmentID.ToString(),
                Text = x.Name,
                Selected = env == x.EnvironmentID.ToString()
            }).ToList();


            // Customers start sorted by name with Count 0; the loop below tallies visible rows per
            // customer before the list becomes SelectListItems.
            var Mlist = mstcustomerlist.FindAll(v => v.ShowOnDashboard).Select(x => new CustomerBuffer
            {
                Value = x.CustomerID.ToString(),
                Text = x.Name,
                Selected = cust == x.CustomerID.ToString(),
                Count = 0
            }).OrderBy(z=>z.Text).ToList();
            foreach (var jobstatus in jobstatuslist)
            {
                JobProductViewModel jobmodel = new JobProductViewModel();
                var jobproduct = jobproductmapping.Find(x => x.ProductID == jobstatus.ProductID&&x.JobID==jobstatus.JobID);                
                jobmodel.jobproductmapID = jobproduct.JobProductMapID;
                jobmodel.JobName = jobproduct.Name;
                // Rows whose mapping is not working or is hidden from the dashboard are dropped
                // and are not counted for any customer.
                if(jobproduct.isWorking && jobproduct.ShowOnDashBoard)
                {                    
                    // The customer is matched by name, case-insensitively, not by ID; a status
                    // whose customer is not in the visible list is still shown but counted
                    // nowhere.
                    var customerbuffer = Mlist.FirstOrDefault(x => x.Text.ToLower() == jobstatus.Customer.ToLower());
                    if (customerbuffer != null)
                        customerbuffer.Count = customerbuffer.Count + 1;
                    // Rows with JobID 2 are flagged here and later go to servicegrp instead of
                    // jobgrp.
                    if (jobstatus.JobID == 2)
                        jobmodel.isjobforservice = true;
                    jobmodel.jobstatusID = jobstatus.JobStatusID;
                    jobmodel.JobID = jobstatus.JobID;
                    jobmodel.productID = jobstatus.ProductID;
                    jobmodel.customer = jobstatus.Customer;
                    jobmodel.environment = jobstatus.Environment;
                    // Elapsed time since execution is measured against UtcNow and then rendered by
                    // timewithmeasure, e.g. "3 hours".
                    jobmodel.timespan = DateTime.UtcNow - jobstatus.ExcecutionDateTime;
                    jobmodel.Errormessage = jobstatus.ErrorMessage;
                    jobmodel.iscompleted = jobstatus.IsJobCompleted;
                    jobmodel.additionalinfo = jobstatus.AdditionalInfo;
                    jobmodel.agotime = timewithmeasure(jobmodel.timespan);
                    jobmodel.excecutiontime = DateFormating.ddMMMyyyyhhmmttformat(jobstatus.ExcecutionDateTime);
                    // Looks up the same mapping again by its map ID and formats FrequencyInMin
                    // with the int overload, so 90 becomes "1 hour".
                    jobmodel.frequency = timewithmeasure(jobproductmapping.Find(x => x.JobProductMapID ==

                    jobmodel.jobproductmapID).FrequencyInMin);
                    list.Add(jobmodel);
                }                
            }
            // OrderByDescending is stable, so customers with equal counts keep the alphabetical
            // order set above; counts A=0, B=3, C=3 yield B, C, A.
            Customers =Mlist.OrderByDescending(x=>x.Count).Select(x => new SelectListItem
            {
                Value = x.Value,
                Text = x.Text,
                Selected = x.Selected
            }).ToList();
            // Group keys are distinct job names, so the Add calls below never hit a duplicate key.
            var gruping = list.GroupBy(x => x.JobName).Select(group => new JobGroup<string, List<JobProductViewModel>>(group.Key, group.ToList())).ToList();
            jobgrp = new Dictionary<string, List<JobProductViewModel>>();
            servicegrp = new Dictionary<string, List<JobProductViewModel>>();
            // Each group is split by isjobforservice, and a dictionary gets an entry only when its
            // half is non-empty.
            foreach (var item in gruping)
            {
                var jobgrp1 = item.jobmodellist.FindAll(x => !x.isjobforservice).ToList();
                if (jobgrp1 != null && jobgrp1.Count > 0)
                    jobgrp.Add(item.jobname, jobgrp1);
                var servicegrp1 = item.jobmodellist.FindAll(x => x.isjobforservice).ToList();
                if (servicegrp1 != null && servicegrp1.Count > 0)
                    servicegrp.Add(item.jobname, servicegrp1);
            }
        }
        public string SetAdditionalinfostring(JobStatus jobstatus,List<mstJob> mstJobs,List<mstJobProductMapping> jobproductmapping)
        {            
            string additionalinfo = "";
            return additionalinfo;
        }
        /// <summary>
        /// Returns an empty string unless a filter is set and both dictionaries are empty; when
        /// both Env and Cust are set the environment message wins. The text comes from the Selected
        /// item of the dropdowns built by SaveJobStatusModelList.
        /// </summary>
        public string GetRecordMessage()
        {
            string message = string.Empty;
            if (Env != null && Env != "" && (jobgrp == null || jobgrp.Count < 1) && (servicegrp == null || servicegrp.Count < 1))
            {
                message += "No Record Found against environment " + environments.Find(c=>c.Selected).Text.ToUpper() +" for All customer.";
            }
            else if (Cust != null && Cust != "" && (jobgrp == null || jobgrp.Count < 1) && (servicegrp == null || servicegrp.Count < 1))
            {
                message += "No Record Found against " + Customers.Find(c => c.Selected).Text.ToUpper() +" " ;
            }


            return message;
        }
        /// <summary>
        /// Picks one unit from the total minutes and floors to whole units: 2000 minutes lies
        /// between 1440 and 10080, so TotalDays 1.39 floors to "1 day". Weeks, months and years
        /// divide TotalDays by 7, 30 and 365.
        /// </summary>
        public string timewithmeasure(TimeSpan timespan)
        {
            string agotime = string.Empty;
            double myCheckValue = timespan.TotalMinutes;
            if (myCheckValue > 60 && myCheckValue < 1440)
            {
                double count = Math.Floor(timespan.TotalHours);
                agotime = Convert.ToUInt32(count).ToString() + " " + ((count > 1) ? "hours" : "hour");
            }
            else if (myCheckValue > 1440 && myCheckValue < (1440 * 7))
            {
                double count = Math.Floor(timespan.TotalDays);
                agotime = Convert.ToUInt32(count).ToString() + " " + ((count > 1) ? "days" : "day");
            }
            else if (myCheckValue > (1440 * 7) && myCheckValue < (1440 * 30))
            {
                double count = Math.Floor(timespan.TotalDays /7);
                agotime = Convert.ToUInt32(count).ToString() + " " + (count > 1 ? "weeks" : "week");
            }
            else if (myCheckValue > (1440 * 30) && myCheckValue < (1440 * 365))
            {
                double count = Math.Floor(timespan.TotalDays /30);
                agotime = Convert.ToUInt32(count).ToString() + " " + (count > 1 ? "months" : "month");
            }
            else if (myCheckValue > 1440 * 365)
            {
                double count = Math.Floor(timespan.TotalDays / 365);
                agotime = Convert.ToUInt32(count).ToString() + " " + (count > 1 ? "years" : "year");
            }
            else
            {
                // Below an hour the minutes are rounded up: 0.4 gives "1 minute" and 12.5 gives
                // "13 minutes".
                agotime = Math.Ceiling(myCheckValue).ToString() + " " + (myCheckValue > 1 ? "minutes" : "minute");
            }
            return agotime;
        }
        /// <summary>
        /// Uses the same scale for a whole number of minutes but with inclusive lower bounds: 60
        /// gives "1 hour", 10080 gives "1 week", 43200 (30 days) gives "1 month" and 525600 (365
        /// days) gives "1 year".
        /// </summary>
        public string timewithmeasure(int minute)
        {
            double myCheckValue = minute;
            string timelap=null;

            if (myCheckValue >= 60 && myCheckValue < 1440)
            {
                double count = Math.Floor(myCheckValue / 60);
                timelap = Convert.ToUInt32(count).ToString() + " " + ((count > 1) ? "hours" : "hour");
            }
            else if (myCheckValue >= 1440  && myCheckValue < (1440 * 7))
            {
                double count = Math.Floor(myCheckValue / 1440);
                timelap = Convert.ToUInt32(count).ToString() + " " + ((count > 1) ? "days" : "day");
            }
            else if (myCheckValue >= (1440 * 7) && myCheckValue < (1440 * 30))
            {
                double count = Math.Floor(myCheckValue / 10080);
                timelap = Convert.ToUInt32(count).ToString() + " " + (count > 1 ? "weeks" : "week");
            }
            else if (myCheckValue >= (1440 * 30) && myCheckValue < (1440 * 365))
            {
                double count = Math.Floor(myCheckValue / 43200);
                timelap = Convert.ToUInt32(count).ToString() + " " + (count > 1 ? "months" : "month");
            }
            else if (myCheckValue >= 1440 * 365)
            {
                double count = Math.Floor(myCheckValue / 525600);
                timelap = Convert.ToUInt32(count).ToString() + " " + (count > 1 ? "years" : "year");
            }
            else
            {
                timelap = Math.Ceiling(myCheckValue).ToString() + " " + (myCheckValue > 1 ? "minutes" : "minute");
            }
            return timelap;
        }
    }
    /// <summary>
    /// A customer dropdown entry plus the number of visible job-status rows for that customer, used
    /// to order Customers by activity.
    /// </summary>
    public class CustomerBuffer
    {
        public bool Selected { get; set; }
        public string Text { get; set; }
        public string Value { get; set; }
        public int Count { get; set; }

    }
}
