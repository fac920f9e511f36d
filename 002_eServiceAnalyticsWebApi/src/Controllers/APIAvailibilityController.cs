/*
 * Serves POST endpoints under api/serviceavailability that hand API-availability records, filter
 * dictionaries and job-status lists to an injected APIAvailibilityMaster and return its result
 * unchanged. The constructor also points LogHandler's static settings at this controller's log
 * file. Those settings are shared, and controllers are created per request, so the most recently
 * constructed controller decides where every later log line goes.
 */
using eTools.Common.BusinessLogic;
using eTools.Common.Data;
using etools.Common.Data;
using eTools.Common.Entities;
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


namespace eServiceAnalytics.WebApi.Controllers
{
    [Route("api/serviceavailability")]
    [ApiController]
    public class APIAvailibilityController : ControllerBase
    {
        APIAvailibilityMaster _objidmanalyticsmaster;
        IOptions<ProductSetting> _productSetting;
        IOptions<LogSetting> _logSetting;
        public APIAvailibilityController(IOptions<ProductSetting> productSetting, IOptions<LogSetting> logSetting, APIAvailibilityMaster objidmanalyticsmaster)
        {
            ProductConfig productconfig = new ProductConfig(productSetting);
            _productSetting = productSetting;
            // The LogConfig instance itself is discarded. It is built from the options before
            // LogConfig's static members are read below, and that order should be kept.
            LogConfig logconfig = new LogConfig(logSetting);
            _logSetting = logSetting;
            LogHandler.LogPath = LogConfig.GetLogPath();
            // The date part comes from local time at construction, so the first request after
            // midnight starts a new file.
            LogHandler.filename = "ServiceAvailibilityAPI_" + DateTime.Now.ToString("MM-dd-yyyy") + ".txt";
            LogHandler.enablelogging = LogConfig.EnabledLogging;
            LogHandler.EventLogger = LogConfig.Eventloger;
            this._objidmanalyticsmaster = objidmanalyticsmaster;

        }


        [HttpPost]
        [Route("Add")]
        public List<APIAvailibilityDetails> Add([FromBody]List<APIAvailibilityDetails> analyticslist)
        {
            try
            {
                var _analytics = _objidmanalyticsmaster.Add(analyticslist);
                return _analytics;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// The whole dictionary is passed on, and the master's Get decides which keys it must
        /// contain.
        /// </summary>
        [HttpPost]
        [Route("Get")]
        public List<APIAvailibilityDetails> Get([FromBody]Dictionary<string, string> dictionary)
        {
            try
            {
                List<APIAvailibilityDetails> getidmlist = _objidmanalyticsmaster.Get(dictionary);
                return getidmlist;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Shares the C# name Add with the method above, and routing tells the two apart by the
        /// CollectiveAdd template. Both parts of the single body go to the master in one call.
        /// </summary>
        [HttpPost]
        [Route("CollectiveAdd")]
        public List<APIAvailibilityDetails> Add([FromBody] CollectiveObject<APIAvailibilityDetails, JobStatus> collectiveobj)
        {
            try
            {
                var _analytics = _objidmanalyticsmaster.Add(collectiveobj.FirstObj,collectiveobj.SecondObj);
                return _analytics;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns the master's boolean from archiving the given job statuses.
        /// </summary>
        [HttpPost]
        [Route("Archive")]
        public bool Archive([FromBody]List<JobStatus> jobstatuslist)
        {
            try
            {
                var _analytics = _objidmanalyticsmaster.Archive(jobstatuslist);
                return _analytics;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }

}
