/*
 * Renders a job status dashboard and returns per-job detail grids as JSON by calling a REST API
 * under ProductConfig.ApiRootService. The constructor first points the static LogHandler at a
 * dated file. When a session is available, it then loads six master lists (job-product mappings,
 * products, customers, environments, jobs, transaction types) from the session, fetching any
 * missing one from the API and writing it back. Index turns customer and environment ids into
 * names through those lists, queries job status and hands everything to JobStatusModelList.
 * Information picks one of four detail endpoints from the posted jobid and shapes the result with
 * GridModelOperation.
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
using Microsoft.Extensions.Options;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace eServiceAnalytics.Web.Controllers
{
    public class JobManagmentController : Controller
    {
        #region ctor
        private IOptions<ProductSetting> _productSetting;
        private IOptions<LogSetting> _logSetting;

        /// <summary>
        /// Static, so every instance shares the accessor last assigned by a constructor.
        /// </summary>
        private static IHttpContextAccessor _httpContextAccessor;
        /// <summary>
        /// These lists are filled only in the constructor, from the session or the API, and stay
        /// null if no session is available.
        /// </summary>
        private List<mstJob> mstjoblist = null;
        private List<mstProduct> mstproductlist = null;
        private List<mstTransactionType> msttransactiontypelist = null;
        private List<mstJobProductMapping> mstjobproductmaplist = null;
        private List<mstEnvironment> mstenvironmentlist = null;
        private List<mstCustomer> mstcustomerlist = null;

        /// <summary>
        /// ProductConfig is built before the API fetches below, which read
        /// ProductConfig.ApiRootService.
        /// </summary>
        public JobManagmentController(IOptions<ProductSetting> productSetting, IOptions<LogSetting> logSetting, IHttpContextAccessor contextAccessor)
        {
            _httpContextAccessor = contextAccessor;

            ProductConfig p = new ProductConfig(productSetting);
            _productSetting = productSetting;
            LogConfig log = new LogConfig(logSetting);
            _logSetting = logSetting;

            LogHandler.LogPath = LogConfig.GetLogPath();
            LogHandler.filename = "JobManagmentMVC_" + DateTime.Now.ToString("MM-dd-yyyy") + ".txt";
            LogHandler.enablelogging = LogConfig.EnabledLogging;
            LogHandler.EventLogger = LogConfig.Eventloger;

            HttpContext httpContext = contextAccessor.HttpContext;

            // Without an available session none of the lists are loaded, and Index and Information
            // then use them as null.
            if (httpContext.Session.IsAvailable)
            {
                // Each list follows the same steps: read its session key, fetch from the API if
                // absent, then store the result under the same key.
                mstjobproductmaplist = httpContext.Session.GetObject<List<mstJobProductMapping>>("JobProductMap");

                if (mstjobproductmaplist == null)
                {
                    string tmp = RestClient.MakeRequest("", ProductConfig.ApiRootService + "Master/Get/JobProductMap", true);
                    // On an empty response the list stays null and null is still stored; SetObject
                    // writes it as JSON "null", GetObject reads that back as null, so the next
                    // request fetches again instead of keeping the failure.
                    if (tmp != "")
                    {
                        LogHandler.WriteLogs("Save Complete. ");
                        mstjobproductmaplist = JsonConvert.DeserializeObject<List<mstJobProductMapping>>(tmp);
                    }
                    httpContext.Session.SetObject("JobProductMap", mstjobproductmaplist);

                }
                mstproductlist = httpContext.Session.GetObject<List<mstProduct>>("Product");

                if (mstproductlist == null)
                {
                    string tmp = RestClient.MakeRequest("", ProductConfig.ApiRootService + "Master/Get/product", true);
                    if (tmp != "")
                    {
                        LogHandler.WriteLogs("Save Complete. ");
                        mstproductlist = JsonConvert.DeserializeObject<List<mstProduct>>(tmp);
                    }
                    httpContext.Session.SetObject("Product", mstproductlist);

                }
                mstcustomerlist = httpContext.Session.GetObject<List<mstCustomer>>("Customer");

                if (mstcustomerlist == null)
                {
                    string tmp = RestClient.MakeRequest("", ProductConfig.ApiRootService + "Master/Get/customer", true);
                    if (tmp != "")
                    {
                        LogHandler.WriteLogs("Save Complete. ");
                        mstcustomerlist = JsonConvert.DeserializeObject<List<mstCustomer>>(tmp);
                    }
                    httpContext.Session.SetObject("Customer", mstcustomerlist);

                }
                mstenvironmentlist = httpContext.Session.GetObject<List<mstEnvironment>>("Environment");

                if (mstenvironmentlist == null)
                {
                    string tmp = RestClient.MakeRequest("", ProductConfig.ApiRootService + "Master/Get/environment", true);
                    if (tmp != "")
                    {
                        LogHandler.WriteLogs("Save Complete. ");
                        mstenvironmentlist = JsonConvert.DeserializeObject<List<mstEnvironment>>(tmp);
                    }
                    httpContext.Session.SetObject("Environment", mstenvironmentlist);

                }
                mstjoblist = httpContext.Session.GetObject<List<mstJob>>("Job");

                if (mstjoblist == null)
                {
                    string tmp = RestClient.MakeRequest("", ProductConfig.ApiRootService + "Master/Get/job", true);
                    if (tmp != "")
                    {
                        LogHandler.WriteLogs("Save Complete. ");
                        mstjoblist = JsonConvert.DeserializeObject<List<mstJob>>(tmp);
                    }
                    httpContext.Session.SetObject("Job", mstjoblist);

                }
                msttransactiontypelist = httpContext.Session.GetObject<List<mstTransactionType>>("TransactionType");

                if (msttransactiontypelist == null)
                {
                    string tmp = RestClient.MakeRequest("", ProductConfig.ApiRootService + "Master/Get/traansactiontype", true);
                    if (tmp != "")
                    {
                        LogHandler.WriteLogs("Save Complete. ");
                        msttransactiontypelist = JsonConvert.DeserializeObject<List<mstTransactionType>>(tmp);
                    }
                    httpContext.Session.SetObject("TransactionType", msttransactiontypelist);

                }
            }
        }
        #endregion
        #region Action Methods

        /// <summary>
        /// Builds the status query from the posted customer, environment and timer, calls
        /// JobStatus/get, and wraps the result in a fresh JobStatusModelList for the view.
        /// </summary>
        public IActionResult Index(JobStatusModelList model)
        {

            string custId = model.Cust;
            string envId = model.Env;
            string lastmintime = model.Timer;
            string cust = string.Empty;
            string env = string.Empty;
            List<JobStatus> jbsList = null;
            JobStatusModelList jbmodel = null;
            // Only when both ids are empty does the environment default to "1"; a customer given
            // alone leaves the environment filter empty.
            if ((string.IsNullOrEmpty(custId) && string.IsNullOrEmpty(envId)))
            {
                envId = "1";
            }
            if (!(string.IsNullOrEmpty(custId)))
                cust = mstcustomerlist.FirstOrDefault(x => x.CustomerID == Convert.ToInt32(custId)).Name;
            if (!(string.IsNullOrEmpty(envId)))
                env = mstenvironmentlist.FirstOrDefault(x => x.EnvironmentID == Convert.ToInt32(envId)).Name;
            // A missing or empty timer falls back to 900000, which is passed to the model
            // unchanged as lastmintime.
            if (lastmintime == null || lastmintime == "")
                lastmintime = "900000";
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            dictionary.Add("jobid", "");
            // The API is filtered by customer and environment names, not ids, which is why the
            // lookups above come first.
            dictionary.Add("customer", cust);
            dictionary.Add("environment", env);
            dictionary.Add("product", "");
            dictionary.Add("jobsearchcriteria", "groupbyjoblastrunningeachproduct");

            string jsondata = eTools.Common.Utilities.JSONHelper.DictionaryToJson(dictionary);

            string response = eTools.Common.Utilities.RestClient.MakeRequest(jsondata, ProductConfig.ApiRootService + "JobStatus/get", true);
            // An empty response leaves jbsList null, and that null is passed into the model.
            if (response != "")
            {
                jbsList = JsonConvert.DeserializeObject<List<JobStatus>>(response);
            }
            jbmodel = new JobStatusModelList();
            // The model gets the raw ids, including the defaulted "1", not the resolved names.
            jbmodel.SaveJobStatusModelList(mstjobproductmaplist, jbsList, mstproductlist, mstjoblist, mstenvironmentlist, mstcustomerlist, custId, envId, lastmintime);
            return View(jbmodel);
        }
        [HttpPost]
        public ActionResult Information([FromBody]Dictionary<string, string> dictionary)
        {
            #region API Details
            Dictionary<string, string> dictionary1 = new Dictionary<string, string>();
            dictionary1.Add("id", dictionary["id"]);
            string jsondata1 = eTools.Common.Utilities.JSONHelper.DictionaryToJson(dictionary1);

            #endregion


            // JobId "4" and "18" share the technician endpoint and grid; any unmatched jobid
            // returns an empty JSON string.
            if (dictionary["jobid"] == "4" || dictionary["jobid"] == "18")
            {
                #region Get Technician Details
                // Starts as an empty list, so an empty response gives the grid builder no rows
                // rather than null.
                List<TechnicianStateDetails> getTechnician = new List<TechnicianStateDetails>();
                string response12 = eTools.Common.Utilities.RestClient.MakeRequest(jsondata1, ProductConfig.ApiRootService + "Technician/get", true);

                if (response12 != "")
                {
                    getTechnician = JsonConvert.DeserializeObject<List<TechnicianStateDetails>>(response12);
                }
                #endregion

                GridModelOperation gridModelOperation = new GridModelOperation();
                TechnicianGridModelList TechnicianGrdlst = gridModelOperation.setTechnicianGridModel(getTechnician, dictionary["customer"], dictionary["environment"]);
                return Json(TechnicianGrdlst);
            }
            else if (dictionary["jobid"] == "5")
            {
                #region Get TransactionCount Details
                List<TransactionCountDetails> gettransaction = new List<TransactionCountDetails>();
                string response12 = eTools.Common.Utilities.RestClient.MakeRequest(jsondata1, ProductConfig.ApiRootService + "TransactionCount/get", true);
                if (response12 != "")
                {
                    gettransaction = JsonConvert.DeserializeObject<List<TransactionCountDetails>>(response12);
                }
                #endregion

                GridModelOperation gridModelOperation = new GridModelOperation();
                // Uses the transaction types cached in the constructor, which are null if no
                // session was available.
                List<TransactionGridModel> gridlist = gridModelOperation.setTransactionGridModel(gettransaction,msttransactiontypelist);
                return Json(gridlist);
            }
            else if (dictionary["jobid"] == "3")
            {
                #region Get Delete Details
                List<FileDeletionDetails> getDelete = new List<FileDeletionDetails>();
                string response12 = eTools.Common.Utilities.RestClient.MakeRequest(jsondata1, ProductConfig.ApiRootService + "FileDeletion/get", true);
                if (response12 != "")
                {
                    getDelete = JsonConvert.DeserializeObject<List<FileDeletionDetails>>(response12);
                }
                #endregion

                GridModelOperation gridModelOperation = new GridModelOperation();
                List<DeletionGridModel> gridlist = gridModelOperation.setDeletionGridModel(getDelete, dictionary["customer"], dictionary["environment"]);
                // Only the first deletion grid is returned, so setDeletionGridModel must yield at
                // least one item or the index throws.
                return Json(gridlist[0]);
            }
            else if (dictionary["jobid"] == "17")
            {
                #region Get DocumentCount Details
                List<DocumentCountDetails> getDocument = new List<DocumentCountDetails>();
                string response12 = eTools.Common.Utilities.RestClient.MakeRequest(jsondata1, ProductConfig.ApiRootService + "DocumentCount/get", true);
                if (response12 != "")
                {
                    getDocument = JsonConvert.DeserializeObject<List<DocumentCountDetails>>(response12);
                }
                #endregion

                GridModelOperation gridModelOperation = new GridModelOperation();
                DocumentCountGridModel gridlist = gridModelOperation.setDocumentGridModel(getDocument);
                return Json(gridlist);
            }


            else
            {
                return Json("");
            }

        }
        #endregion
        [HttpPost]
        public ActionResult Details(string JobId, List<TechnicianStateDetails> detailsdata)
        {
            if (JobId == "4")
            {
                // The full path is needed because the view lives in the Technician folder, not
                // this controller's; customer and environment are passed as null.
                return View("~/Views/Technician/Index.cshtml", new GridModelOperation().setTechnicianGridModel(detailsdata, null, null));
            }
            else if (JobId == "5")
            {
                return Json("");
            }
            else
            {
                return Json("");
            }

        }
    }
}
