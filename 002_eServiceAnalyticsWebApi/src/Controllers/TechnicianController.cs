/*
 * Serves the technician state rows saved for one job run through POST api/Technician/get. The
 * caller sends a JSON object whose "id" entry holds the JobStatusID. Every time the controller is
 * constructed, it pushes the product and log settings into static holders and points the shared
 * static LogHandler at a file named for today's date.
 */
using eTools.Common.BusinessLogic;
using etools.Common.Data;
using eTools.Common.Entities;
using eTools.Data.Entities;
using eTools.Helper.BusinessLogic;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;
using System;
using System.Collections.Generic;

namespace eServiceAnalytics.WebApi.Controllers
{
    [Route("api/Technician")]
    [ApiController]
    public class TechnicianController : Controller
    {
        TechnicianStateMaster _objtechnicianstate;
        IOptions<ProductSetting> _productSetting;
        IOptions<LogSetting> _logSetting;
        /// <summary>
        /// ProductConfig and LogConfig are built only for their constructors, which fill static
        /// properties; LogConfig has to be built before LogConfig.GetLogPath and its flags are
        /// read. LogHandler is static, so these values hold for every caller in the process until
        /// another controller's constructor sets them again.
        /// </summary>
        public TechnicianController(IOptions<ProductSetting> productSetting, IOptions<LogSetting> logSetting, TechnicianStateMaster objtechnicianstate)
        {
            ProductConfig productconfig = new ProductConfig(productSetting);
            _productSetting = productSetting;
            LogConfig logconfig = new LogConfig(logSetting);
            _logSetting = logSetting;
            LogHandler.LogPath = LogConfig.GetLogPath();
            LogHandler.filename = "TechnicianAPI_" + DateTime.Now.ToString("MM-dd-yyyy") + ".txt";
            LogHandler.enablelogging = LogConfig.EnabledLogging;
            LogHandler.EventLogger = LogConfig.Eventloger;
            this._objtechnicianstate = objtechnicianstate;

        }
        [HttpPost]
        [Route("get")]
        public List<TechnicianStateDetails> Get([FromBody]Dictionary<string, string> dictionary)
        {
            try
            {
                // A body without an "id" key throws KeyNotFoundException, and an id that is not an
                // integer makes int.Parse in JobStatusDetailsMaster.Get throw FormatException.
                List<TechnicianStateDetails> getlist = _objtechnicianstate.Get(dictionary["id"]);
                return getlist;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
