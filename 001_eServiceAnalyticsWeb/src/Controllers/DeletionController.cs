/*
 * Configures logging like the other controllers, then renders a deletion view from a
 * DeletionGridModel posted as a JSON string.
 */
using Microsoft.AspNetCore.Mvc;
using System;
using eTools.Common.Entities;
using Microsoft.Extensions.Options;
using etools.Common.Data;
using eTools.Helper.BusinessLogic;
using eServiceAnalytics.Web.Models;
using Newtonsoft.Json;
using eTools.Common.Utilities;
using Microsoft.AspNetCore.Http;
using eServiceAnalytics.Web.Helper;
using eTools.Data.Entities;

namespace eServiceAnalytics.Web.Controllers
{
    public class DeletionController : Controller
    {
        private IOptions<ProductSetting> _productSetting;
        private IOptions<LogSetting> _logSetting;

        /// <summary>
        /// Static, so the accessor from the latest constructed controller is shared by every
        /// instance.
        /// </summary>
        private static IHttpContextAccessor _httpContextAccessor;

        public DeletionController(IOptions<ProductSetting> productSetting, IOptions<LogSetting> logSetting, IHttpContextAccessor contextAccessor)
        {
            _httpContextAccessor = contextAccessor;

            ProductConfig p = new ProductConfig(productSetting);
            _productSetting = productSetting;
            LogConfig log = new LogConfig(logSetting);
            _logSetting = logSetting;

            LogHandler.LogPath = LogConfig.GetLogPath();
            // Overwrites the static LogHandler settings that every controller shares, so later log
            // writes go to this controller's dated file.
            LogHandler.filename = "DeletionMVC_" + DateTime.Now.ToString("MM-dd-yyyy") + ".txt";
            LogHandler.enablelogging = LogConfig.EnabledLogging;
            LogHandler.EventLogger = LogConfig.Eventloger;
        }
        /// <summary>
        /// Only the data argument is used; the other parameters are bound but ignored.
        /// </summary>
        public IActionResult Index(string data, string Id, string JobId, string customer, string environment,string ProductId)
        {
            // Data must hold a JSON object shaped like DeletionGridModel, which the view receives
            // unchanged.
            DeletionGridModel job = JsonConvert.DeserializeObject<DeletionGridModel>(data);
            return View(job);
        }
    }
}
