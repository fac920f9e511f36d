/*
 * Serves the lookup lists behind the analytics service: jobs, products, customers, environments,
 * transaction types and job-to-product mappings. Each list comes from one parameterless POST
 * endpoint under api/master that returns what the injected eServiceAnalyticalMasters object
 * supplies. Nothing is read from the request body, so clients can post an empty one. As in the
 * other controllers, construction repoints LogHandler's static settings, here to a dated MasterAPI
 * file.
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
    [Route("api/master")]
    [ApiController]
    public class MasterController : ControllerBase
    {
        eServiceAnalyticalMasters _masters;
        IOptions<ProductSetting> _productSetting;
        IOptions<LogSetting> _logSetting;
        /// <summary>
        /// Settings are applied to the static LogHandler before the master is stored, matching the
        /// sequence used by every controller in this service.
        /// </summary>
        public MasterController(IOptions<ProductSetting> productSetting, IOptions<LogSetting> logSetting, eServiceAnalyticalMasters objmaster)
        {
            ProductConfig productconfig = new ProductConfig(productSetting);
            _productSetting = productSetting;
            LogConfig logconfig = new LogConfig(logSetting);
            _logSetting = logSetting;
            LogHandler.LogPath = LogConfig.GetLogPath();
            LogHandler.filename = "MasterAPI_" + DateTime.Now.ToString("MM-dd-yyyy") + ".txt";
            LogHandler.enablelogging = LogConfig.EnabledLogging;
            LogHandler.EventLogger = LogConfig.Eventloger;
            this._masters = objmaster;

        }


        #region BAISC_MASTERS
        /// <summary>
        /// Route matching ignores case, so Get/job and Get/Job reach the same action.
        /// </summary>
        [HttpPost]
        [Route("Get/job")]
        public List<mstJob> GetJob()
        {
            try
            {
                var _jobdefination = _masters.GetJob();
                return _jobdefination;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// POST is used even though nothing changes, so a GET to this path will not match.
        /// </summary>
        [HttpPost]
        [Route("Get/Product")]
        public List<mstProduct> GetProduct()
        {
            try
            {

                var _jobdefination = _masters.GetProduct();
                return _jobdefination;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        [HttpPost]
        [Route("Get/Customer")]
        public List<mstCustomer> GetCustomer()
        {
            try
            {
                var _jobdefination = _masters.GetCustomer();
                return _jobdefination;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        [HttpPost]
        [Route("Get/environment")]
        public List<mstEnvironment> GetEnvironment()
        {
            try
            {
                var _jobdefination = _masters.GetEnvironment();
                return _jobdefination;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// The path segment is spelled traansactiontype, and clients must use that exact spelling
        /// to reach this action.
        /// </summary>
        [HttpPost]
        [Route("Get/traansactiontype")]
        public List<mstTransactionType> GetTransactionType()
        {
            try
            {
                var _jobdefination = _masters.GetTransactionType();
                return _jobdefination;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns the job-to-product mapping rows as the master supplies them, with no filtering
        /// here.
        /// </summary>
        [HttpPost]
        [Route("Get/JobProductMap")]
        public List<mstJobProductMapping> GetJobProductMap()
        {
            try
            {
                var _productmapdefination = _masters.GetJobProductMap();
                return _productmapdefination;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
    }
}
