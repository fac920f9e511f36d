/*
 * Serves POST endpoints under api/JobStatus for inserting, bulk-saving, updating and searching
 * job-status records, each a thin pass-through to an injected JobStatusMaster. Search criteria
 * arrive as a string dictionary, and its five named entries become the master's positional Get
 * arguments. The constructor first directs LogHandler's shared static settings at a dated
 * JobStatusAPI file.
 */
using eTools.Common.BusinessLogic;
using eTools.Common.Data;
using etools.Common.Data;
using eTools.Data.Entities;
using eTools.Helper.BusinessLogic;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Cors.Infrastructure;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Cors;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.AspNetCore.Mvc.Routing;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Options;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using eTools.Common.Entities;
using eTools.Common.Utilities;

namespace eServiceAnalytics.WebApi.Controllers
{
    [Route("api/JobStatus")]
    [ApiController]
    public class JobStatusController : ControllerBase
    {
        JobStatusMaster _objjobstatusmaster;
        IOptions<ProductSetting> _productSetting;
        IOptions<LogSetting> _logSetting;
        public JobStatusController(IOptions<ProductSetting> productSetting, IOptions<LogSetting> logSetting, JobStatusMaster repoobjjobmaster)
        {
            ProductConfig productconfig = new ProductConfig(productSetting);
            _productSetting = productSetting;
            LogConfig logconfig = new LogConfig(logSetting);
            _logSetting = logSetting;
            // Logging is configured before the master is stored, so it is in place by the time any
            // endpoint runs.
            LogHandler.LogPath = LogConfig.GetLogPath();
            LogHandler.filename = "JobStatusAPI_" + DateTime.Now.ToString("MM-dd-yyyy") + ".txt";
            LogHandler.enablelogging = LogConfig.EnabledLogging;
            LogHandler.EventLogger = LogConfig.Eventloger;
            this._objjobstatusmaster = repoobjjobmaster;

        }

        [HttpPost]
        [Route("Add")]
        public List<JobStatus> Add([FromBody]List<JobStatus> joblist)
        {
            try
            {
                var _jobstatus = _objjobstatusmaster.Add(joblist);
                return _jobstatus;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// The bulksave route maps to AddOrUpdate, and the master decides whether each record is
        /// inserted or updated.
        /// </summary>
        [HttpPost]
        [Route("bulksave")]
        public List<JobStatus> AddOrUpdate([FromBody]List<JobStatus> joblist)
        {
            try
            {
                var _jobstatus = _objjobstatusmaster.AddOrUpdate(joblist);
                return _jobstatus;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Update sends the whole posted list to the master and returns the list it gets back.
        /// </summary>
        [HttpPost]
        [Route("Update")]
        public List<JobStatus> Update([FromBody]List<JobStatus> joblist)
        {
            try
            {
                var _jobstatus = _objjobstatusmaster.Update(joblist);
                return _jobstatus;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        [HttpPost]
        [Route("Get")]
        public List<JobStatus> Get([FromBody]Dictionary<string, string> dictionary)
        {
            try
            {
                // All five keys must be present: jobsearchcriteria, jobid, customer, environment
                // and product. Their values may be empty strings, but a body like {"jobid":"7"}
                // alone throws KeyNotFoundException on the first lookup. Values are passed in this
                // fixed order, so the master's parameter order must match.
                List<JobStatus> jobCurrentStatelist = _objjobstatusmaster.Get(dictionary["jobsearchcriteria"], dictionary["jobid"], dictionary["customer"], dictionary["environment"], dictionary["product"]);
                return jobCurrentStatelist;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
