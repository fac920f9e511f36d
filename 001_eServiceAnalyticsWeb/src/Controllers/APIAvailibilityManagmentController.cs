/*
 * Configures the shared static LogHandler from injected product and log settings when the
 * controller is built, and serves one action that renders its default view without reading any of
 * its arguments.
 */
using Microsoft.AspNetCore.Mvc;
using System;
using eTools.Common.Entities;
using Microsoft.Extensions.Options;
using etools.Common.Data;
using eTools.Helper.BusinessLogic;

namespace eServiceAnalytics.Web.Controllers
{
    public class APIAvailibilityManagmentController : Controller
    {
        private IOptions<ProductSetting> _productSetting;
        private IOptions<LogSetting> _logSetting;

        public APIAvailibilityManagmentController(IOptions<ProductSetting> productSetting, IOptions<LogSetting> logSetting)
        {
            ProductConfig p = new ProductConfig(productSetting);
            _productSetting = productSetting;
            LogConfig log = new LogConfig(logSetting);
            _logSetting = logSetting;

            LogHandler.LogPath = LogConfig.GetLogPath();
            // The month-day-year stamp gives each day its own file; LogHandler is static, so each
            // controller built afterwards points logging at its own file.
            LogHandler.filename = "APIAvailibilityMVC_" + DateTime.Now.ToString("MM-dd-yyyy") + ".txt";
            LogHandler.enablelogging = LogConfig.EnabledLogging;
            LogHandler.EventLogger = LogConfig.Eventloger;
        }
        public IActionResult Index(string custId, string envId,string product)
        {
            return View();
        }
    }
}
