/*
 * Serves the transaction count rows saved for one job run through POST api/TransactionCount/get,
 * with the JobStatusID carried as "id" in a JSON body. The constructor works like the technician
 * controller's: it stores the settings in static config holders and redirects the static
 * LogHandler to a file named TransactionCountAPI_ followed by today's date in MM-dd-yyyy form.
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
    [Route("api/TransactionCount")]
    [ApiController]
    public class TransactionCountController : Controller
    {
        TransactionCountMaster _objtransactioncount;
        IOptions<ProductSetting> _productSetting;
        IOptions<LogSetting> _logSetting;
        /// <summary>
        /// LogConfig is constructed first because GetLogPath, EnabledLogging and Eventloger only
        /// return the values its constructor just copied from LogSetting.
        /// </summary>
        public TransactionCountController(IOptions<ProductSetting> productSetting, IOptions<LogSetting> logSetting, TransactionCountMaster objtransactioncount)
        {
            ProductConfig productconfig = new ProductConfig(productSetting);
            _productSetting = productSetting;
            LogConfig logconfig = new LogConfig(logSetting);
            _logSetting = logSetting;
            LogHandler.LogPath = LogConfig.GetLogPath();
            LogHandler.filename = "TransactionCountAPI_" + DateTime.Now.ToString("MM-dd-yyyy") + ".txt";
            LogHandler.enablelogging = LogConfig.EnabledLogging;
            LogHandler.EventLogger = LogConfig.Eventloger;
            this._objtransactioncount = objtransactioncount;

        }
        [HttpPost]
        [Route("get")]
        public List<TransactionCountDetails> Get([FromBody]Dictionary<string, string> dictionary)
        {
            try
            {
                // The whole dictionary is passed over except "id". A missing key throws
                // KeyNotFoundException, and a non-numeric value fails in int.Parse inside the
                // master's Get.
                List<TransactionCountDetails> getlist = _objtransactioncount.Get(dictionary["id"]);
                return getlist;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
