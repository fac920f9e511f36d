/*
 * Serves POST endpoints under api/DocumentCount for adding document-count records, alone or
 * together with job-status data, and for fetching them by an id. Each endpoint delegates to an
 * injected DocumentCountMaster. The constructor redirects LogHandler's shared static log settings
 * to a dated DocumentCountAPI file, following the same setup as the other controllers.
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
    [Route("api/DocumentCount")]
    [ApiController]
    public class DocumentCountController : Controller
    {
        DocumentCountMaster _objdocumentcount;
        IOptions<ProductSetting> _productSetting;
        IOptions<LogSetting> _logSetting;
        public DocumentCountController(IOptions<ProductSetting> productSetting, IOptions<LogSetting> logSetting, DocumentCountMaster objdocumentcount)
        {
            // Only the constructor calls matter here. The ProductConfig and LogConfig objects are
            // not kept, while the options themselves are stored in fields.
            ProductConfig productconfig = new ProductConfig(productSetting);
            _productSetting = productSetting;
            LogConfig logconfig = new LogConfig(logSetting);
            _logSetting = logSetting;
            LogHandler.LogPath = LogConfig.GetLogPath();
            LogHandler.filename = "DocumentCountAPI_" + DateTime.Now.ToString("MM-dd-yyyy") + ".txt";
            LogHandler.enablelogging = LogConfig.EnabledLogging;
            LogHandler.EventLogger = LogConfig.Eventloger;
            this._objdocumentcount = objdocumentcount;

        }
        /// <summary>
        /// Returns whatever the master's Add gives back for the posted records.
        /// </summary>
        [HttpPost]
        [Route("Add")]
        public List<DocumentCountDetails> Add([FromBody]List<DocumentCountDetails> analyticslist)
        {
            try
            {
                var _analytics = _objdocumentcount.Add(analyticslist);
                return _analytics;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Routed as CollectiveAdd, this passes FirstObj and SecondObj from one body to the
        /// master's two-argument Add.
        /// </summary>
        [HttpPost]
        [Route("CollectiveAdd")]
        public List<DocumentCountDetails> Add([FromBody] CollectiveObject<DocumentCountDetails, JobStatus> collectiveobj)
        {
            try
            {
                var _analytics = _objdocumentcount.Add(collectiveobj.FirstObj,collectiveobj.SecondObj);
                return _analytics;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        [HttpPost]
        [Route("get")]
        public List<DocumentCountDetails> Get([FromBody]Dictionary<string, string> dictionary)
        {
            try
            {
                // The body must carry an "id" key, so {"id":"42"} passes "42" to the master and
                // any other keys are ignored. Without that key the dictionary indexer throws
                // KeyNotFoundException, which the catch rethrows.
                List<DocumentCountDetails> getlist = _objdocumentcount.Get(dictionary["id"]);
                return getlist;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
