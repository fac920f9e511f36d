/*
 * Serves POST endpoints under api/FileDeletion that record file-deletion details, alone or bundled
 * with job-status data, and read them back by id through an injected FileDeletionMaster. Its
 * constructor sets the process-wide LogHandler settings to a dated eInspectionFileDeletionAPI file
 * and the configured logging switches before storing the master.
 */
using eTools.Common.Data;
using etools.Common.Data;
using eTools.Data.Entities;
using eTools.Common.Entities;
using eTools.Helper.BusinessLogic;
using eTools.eInspection.BusinessLogic;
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
    [Route("api/FileDeletion")]
    [ApiController]
    public class FileDeletionController : Controller
    {
        FileDeletionMaster _objfiledeletion;
        IOptions<ProductSetting> _productSetting;
        IOptions<LogSetting> _logSetting;
        public FileDeletionController(IOptions<ProductSetting> productSetting, IOptions<LogSetting> logSetting, FileDeletionMaster objfiledeletion)
        {
            ProductConfig productconfig = new ProductConfig(productSetting);
            _productSetting = productSetting;
            LogConfig logconfig = new LogConfig(logSetting);
            _logSetting = logSetting;
            LogHandler.LogPath = LogConfig.GetLogPath();
            // Because LogHandler's fields are static, this name stays in effect until another
            // controller's constructor replaces it.
            LogHandler.filename = "eInspectionFileDeletionAPI_" + DateTime.Now.ToString("MM-dd-yyyy") + ".txt";
            LogHandler.enablelogging = LogConfig.EnabledLogging;
            LogHandler.EventLogger = LogConfig.Eventloger;
            this._objfiledeletion = objfiledeletion;

        }
        /// <summary>
        /// Posted records go to the master unchanged, and its returned list is sent back.
        /// </summary>
        [HttpPost]
        [Route("Add")]
        public List<FileDeletionDetails> Add([FromBody]List<FileDeletionDetails> analyticslist)
        {
            try
            {
                var _analytics = _objfiledeletion.Add(analyticslist);
                return _analytics;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// CollectiveAdd shares the C# name Add, and its single body supplies both FirstObj and
        /// SecondObj to the master.
        /// </summary>
        [HttpPost]
        [Route("CollectiveAdd")]
        public List<FileDeletionDetails> Add([FromBody] CollectiveObject<FileDeletionDetails, JobStatus> collectiveobj)
        {
            try
            {
                var _analytics = _objfiledeletion.Add(collectiveobj.FirstObj,collectiveobj.SecondObj);
                return _analytics;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        [HttpPost]
        [Route("get")]
        public List<FileDeletionDetails> Get([FromBody]Dictionary<string, string> dictionary)
        {
            try
            {
                // Only the "id" entry is used, so a body such as {"id":"5"} passes "5". A body
                // lacking that key throws KeyNotFoundException before the master is called.
                List<FileDeletionDetails> getlist = _objfiledeletion.Get(dictionary["id"]);
                return getlist;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }

}
