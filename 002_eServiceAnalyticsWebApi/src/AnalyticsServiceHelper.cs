/*
 * Serializes a list of job-status records to JSON, posts it to the remote analytics service's
 * JobStatus/Add path through RestClient, and returns the reply deserialized as job statuses.
 */
using System;
using System.Collections.Generic;
using eTools.Common.Utilities;
using Microsoft.AspNetCore.Mvc.Filters;
using Newtonsoft.Json;
using eTools.Data.Entities;
using eTools.Common.Entities;
using eTools.Helper.BusinessLogic;
using etools.Common.Data;

namespace eServiceAnalytics.WebApi
{
    public class AnalyticsServiceHelper
    {

        /// <summary>
        /// Read from ProductConfig when the helper is constructed and joined directly to
        /// "JobStatus/Add", so the root needs its own trailing slash.
        /// </summary>
        private string Analyticservice = ProductConfig.ApiRootService;

        public List<JobStatus> AddJobStatus(List<JobStatus> joblist)
        {
           
            try
            {
                LogHandler.WriteLogs("API call to save a etools job ");
                string reqstring = JSONHelper.JsonSerializer(joblist);
                 
                string response = RestClient.MakeRequest(reqstring, Analyticservice + "JobStatus/Add", true, null);
                // An empty reply yields null rather than the list passed in, so callers must check
                // for null.
                if (response != "")
                {
                    LogHandler.WriteLogs("Save Complete. ");
                    joblist = JsonConvert.DeserializeObject<List<JobStatus>>(response);
                }

                else
                    joblist = null;
            }
            catch (Exception)
            {
                throw;
            }

            return joblist;
        }
        
    }
}
