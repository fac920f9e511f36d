/*
 * These tests check the dashboard web app's HTML pages and JSON answers, reached through an
 * in-memory client. The dashboard reads its data from the real API server started by
 * ServersFixture. Runs and details are first written through the API, or straight into its
 * database. The tests then ask the dashboard for the main page, the per-job Information answers
 * and the detail pages, and look for the expected values in what comes back. Runs use the
 * "Production" environment and the customer "Fabrikam" so the dashboard picks them up.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using eServiceAnalytics.Web.Helper;
using eTools.Common.Data;
using eTools.Common.Entities;
using eTools.Data.Entities;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace eServiceAnalytics.Tests
{
    [Collection("servers")]
    public class DashboardTests
    {
        private readonly ServersFixture _servers;
        private readonly HttpClient _dashboard;

        public DashboardTests(ServersFixture servers)
        {
            _servers = servers;
            // CreateClient hosts the dashboard in memory. Its own calls to the API, by contrast,
            // go over HTTP to ApiRoot, where the fixture serves the API with Kestrel.
            _dashboard = servers.Web.CreateClient();
        }

        private JobStatus PostRun(int jobID, string additionalInfo, string customer = "Fabrikam")
        {
            // Product 2 and the Production environment make the run visible on the dashboard; the
            // customer can be overridden per call.
            var run = new JobStatus { JobID = jobID, ProductID = 2, Customer = customer, Environment = "Production", ExcecutionDateTime = DateTime.UtcNow, IsJobCompleted = true, AdditionalInfo = additionalInfo };
            return _servers.Post<List<JobStatus>>("JobStatus/Add", new[] { run })[0];
        }

        /// <summary>
        /// Which jobid is sent decides the shape of the answer. Jobs 4 and 18 give an object with a
        /// technician list, job 5 gives an array of transaction totals, and jobs 3 and 17 give
        /// deletion and document objects. Job 2 gives an empty string. A JToken is used because it
        /// can hold any of these shapes.
        /// </summary>
        private JToken Information(JobStatus run, string jobid)
        {
            var body = JsonConvert.SerializeObject(new { id = run.JobStatusID.ToString(), jobid, customer = "Fabrikam", environment = "Production" });
            var response = _dashboard.PostAsync("/JobManagment/Information", new StringContent(body, Encoding.UTF8, "application/json")).Result;
            return JToken.Parse(response.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result);
        }

        private string PostData(string page, object data)
        {
            // The detail pages take their model as JSON inside a single form field named "data",
            // not as a JSON request body.
            var form = new FormUrlEncodedContent(new Dictionary<string, string> { ["data"] = JsonConvert.SerializeObject(data) });
            return _dashboard.PostAsync(page, form).Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result;
        }

        [Fact]
        public void DashboardShowsTheLatestRunsOfTheChosenEnvironment()
        {
            PostRun(4, "first technician run");
            PostRun(4, "latest technician run");
            var service = PostRun(2, "service run");
            PostRun(3, "run of a customer off the dashboard", "Northwind");

            string page = _dashboard.GetStringAsync("/").Result;
            Assert.Contains("Technician State", page);
            Assert.Contains("latest technician run", page);
            Assert.DoesNotContain("first technician run", page);
            // A run of another customer still shows up because the root page is requested with no
            // customer filter.
            Assert.Contains("run of a customer off the dashboard", page);
            // The ampersands are HTML-encoded in the page source. The availability page embeds a
            // fetch to ApiRoot, so the API address reaches the browser side as well.
            Assert.Contains("/APIAvailibilityManagment?custId=Fabrikam&amp;envId=Production&amp;product=2", page);
            Assert.Contains("fetch(\"" + _servers.ApiRoot + "\"", _dashboard.GetStringAsync("/APIAvailibilityManagment?custId=Fabrikam&envId=Production&product=2").Result);

            Assert.Contains("latest technician run", _dashboard.GetStringAsync("/?Cust=2").Result);
            // This environment has no runs in the test data, so the page shows its empty-result
            // message in place of a table.
            Assert.Contains("No Record Found against environment STAGING", _dashboard.GetStringAsync("/?Env=2").Result);
        }

        [Fact]
        public void InformationAnswersWithTheDetailsOfEachJob()
        {
            var technicians = PostRun(4, "");
            var transactions = PostRun(5, "");
            // The technician and transaction detail rows are written straight into the API's
            // database. The context is scoped, so it is taken from a scope that disposes it once
            // SaveChanges has run.
            using (var scope = _servers.Api.Services.CreateScope())
            {
                var context = scope.ServiceProvider.GetRequiredService<eServiceAnalyticsContext>();
                context.TechnicianStateDetails.Add(new TechnicianStateDetails { JobStatusID = technicians.JobStatusID, Technician = "Ann", StartedTime = new DateTime(2026, 12, 2, 9, 30, 0, DateTimeKind.Utc) });
                context.TransactionCountDetails.AddRange(
                    new TransactionCountDetails { JobStatusID = transactions.JobStatusID, TransactionTypeID = 2, CountValue = 3 },
                    new TransactionCountDetails { JobStatusID = transactions.JobStatusID, TransactionTypeID = 2, CountValue = 4 });
                context.SaveChanges();
            }
            var deletions = _servers.Post<List<FileDeletionDetails>>("FileDeletion/CollectiveAdd", new CollectiveObject<FileDeletionDetails, JobStatus>
            {
                FirstObj = new List<FileDeletionDetails> { new FileDeletionDetails { FolderPath = "/archive", FileCount = 12 } },
                SecondObj = new List<JobStatus> { new JobStatus { JobID = 3, ProductID = 1, Customer = "Fabrikam", Environment = "Production", ExcecutionDateTime = DateTime.UtcNow } }
            });
            var documents = _servers.Post<List<DocumentCountDetails>>("DocumentCount/CollectiveAdd", new CollectiveObject<DocumentCountDetails, JobStatus>
            {
                FirstObj = new List<DocumentCountDetails> { new DocumentCountDetails { DocumentType = "Invoice", Count = 5 }, new DocumentCountDetails { DocumentType = "Report", Count = 6 } },
                SecondObj = new List<JobStatus> { new JobStatus { JobID = 17, ProductID = 1, Customer = "Fabrikam", Environment = "Production", ExcecutionDateTime = DateTime.UtcNow } }
            });

            // Both job 4 and job 18 answer with the technician list of the given run.
            foreach (var jobid in new[] { "4", "18" })
            {
                var technicianList = Information(technicians, jobid);
                Assert.Equal("Fabrikam", (string)technicianList["customer"]);
                Assert.Equal(DateFormating.ddMMMyyyyhhmmttformat(new DateTime(2026, 12, 2, 9, 30, 0)), (string)technicianList["techStateModelList"][0]["startedTime"]);
            }
            var transactionList = Information(transactions, "5");
            Assert.Equal("Work Order", (string)transactionList[1]["transactionName"]);
            Assert.Equal(7, (int)transactionList[1]["totalCount"]);
            // The type at index 0 has no rows for this run, but it is still listed, with a total
            // of 0.
            Assert.Equal(0, (int)transactionList[0]["totalCount"]);
            Assert.Equal("/archive", (string)Information(new JobStatus { JobStatusID = deletions[0].JobStatusID }, "3")["fileDeletionList"][0]["folderPath"]);
            // The document total is 5 + 6 = 11 over both document rows of the run.
            Assert.Equal(11, (int)Information(new JobStatus { JobStatusID = documents[0].JobStatusID }, "17")["totalCount"]);
            Assert.Equal("", (string)Information(technicians, "2"));
        }

        [Fact]
        public void DetailPagesRenderTheDataPostedToThem()
        {
            // The property names are camelCase to match the JSON names the pages bind to. The
            // clock-out text is passed through as it is, so it appears unchanged in the table.
            var technicians = new { customer = "Fabrikam", environment = "Production", techStateModelList = new[] { new { technician = "Ann", autoClockOutStatus = "Clocked out by job", clockOutTime = "3rd Dec 2026 18:00 PM" } } };
            Assert.Contains("<td>Ann</td>", PostData("/Technician/Index", technicians));
            string autoclocked = PostData("/Technician/autoclocked", technicians);
            Assert.Contains("<td>Clocked out by job</td><td>3rd Dec 2026 18:00 PM</td>", autoclocked);

            var deletion = new { customer = "Fabrikam", environment = "Production", fileDeletionList = new[] { new { folderPath = "/archive", fileCount = 12 } } };
            Assert.Contains("<td>/archive</td><td>12</td>", PostData("/Deletion/Index", deletion));

            // The Details page binds plain form fields, with indexed names building the list of
            // detail rows, and does not read a "data" JSON field.
            var details = new FormUrlEncodedContent(new Dictionary<string, string> { ["JobId"] = "4", ["detailsdata[0].Technician"] = "Bo" });
            Assert.Contains("<td>Bo</td>", _dashboard.PostAsync("/JobManagment/Details", details).Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result);
        }
    }
}
