/*
 * Configures the shared static LogHandler like the other controllers, then renders technician
 * views from a TechnicianGridModelList posted as a JSON string. The same type is what
 * JobManagmentController.Information returns as JSON for jobs 4 and 18.
 */
using eServiceAnalytics.Web.Helper;
using eServiceAnalytics.Web.Models;
using eTools.Common.Entities;
using eTools.Common.Utilities;
using eTools.Data.Entities;
using eTools.Helper.BusinessLogic;
using etools.Common.Data;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.Extensions.Options;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace eServiceAnalytics.Web.Controllers
{
    public class TechnicianController : Controller
    {
        #region ctor
        private IOptions<ProductSetting> _productSetting;
        private IOptions<LogSetting> _logSetting;

        /// <summary>
        /// Static and shared by every instance; the master lists below are declared but never
        /// loaded in this controller.
        /// </summary>
        private static IHttpContextAccessor _httpContextAccessor;
        private List<mstJob> mstjoblist = null;
        private List<mstProduct> mstproductlist = null;
        private List<mstJobProductMapping> mstjobproductmaplist = null;
        private List<mstEnvironment> mstenvironmentlist = null;
        private List<mstCustomer> mstcustomerlist = null;

        public TechnicianController(IOptions<ProductSetting> productSetting, IOptions<LogSetting> logSetting, IHttpContextAccessor contextAccessor)
        {
            _httpContextAccessor = contextAccessor;

            ProductConfig p = new ProductConfig(productSetting);
            _productSetting = productSetting;
            LogConfig log = new LogConfig(logSetting);
            _logSetting = logSetting;

            LogHandler.LogPath = LogConfig.GetLogPath();
            // Repoints the static LogHandler, so log writes after this controller is built go to
            // its dated file.
            LogHandler.filename = "TechnicianMVC_" + DateTime.Now.ToString("MM-dd-yyyy") + ".txt";
            LogHandler.enablelogging = LogConfig.EnabledLogging;
            LogHandler.EventLogger = LogConfig.Eventloger;
        }
        #endregion
        #region Action Methods
        [HttpPost]
        public IActionResult Index(string data, string Id, string JobId, string customer, string environment,string ProductId)
        {
            TechnicianGridModelList job = JsonConvert.DeserializeObject<TechnicianGridModelList>(data);
            return View(job);
        }
        #endregion
        #region Action Methods
        [HttpPost]
        public IActionResult autoclocked(string data, string Id, string JobId, string customer, string environment, string ProductId)
        {
            TechnicianGridModelList job = JsonConvert.DeserializeObject<TechnicianGridModelList>(data);
            return View(job);
        }
        #endregion
    }
}
