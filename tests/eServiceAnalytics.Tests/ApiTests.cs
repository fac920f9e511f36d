/*
 * These tests drive the API's routes end to end through the shared ServersFixture, which posts
 * JSON over HTTP and deserializes the reply. The API is checked for the seeded master tables,
 * job-run grouping and filtering, and bulk save and update. The tests also cover attaching detail
 * rows to runs, with the run saved in the same call or saved first, and archiving availability
 * data. Every test writes into one shared database. Each one therefore uses its own customer name
 * and the "ApiTests" environment, so its reads see only its own rows whatever the other tests have
 * stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using eServiceAnalytics.WebApi;
using eTools.Common.Entities;
using eTools.Data.Entities;
using Xunit;

namespace eServiceAnalytics.Tests
{
    /// <summary>
    /// Because the class is in the "servers" collection, xUnit gives it the same ServersFixture
    /// instance, and so the same database, as DashboardTests. xUnit also does not run the two
    /// classes in parallel.
    /// </summary>
    [Collection("servers")]
    public class ApiTests
    {
        private readonly ServersFixture _servers;

        public ApiTests(ServersFixture servers)
        {
            _servers = servers;
        }

        // Runs that the dashboard, which shows Production only, does not read.
        private static JobStatus Run(int jobID, string customer, DateTime excecution, int productID = 1)
        {
            // JobStatusID is left at 0 so that the API assigns it; the tests then check that the
            // assigned ID is above 0. ProductID defaults to 1 unless a caller passes another
            // product.
            return new JobStatus { JobID = jobID, ProductID = productID, Customer = customer, Environment = "ApiTests", ExcecutionDateTime = excecution, IsJobCompleted = true };
        }

        private static Dictionary<string, string> Search(string criteria, string customer, string jobid = "", string product = "")
        {
            return new Dictionary<string, string> { ["jobsearchcriteria"] = criteria, ["jobid"] = jobid, ["customer"] = customer, ["environment"] = "ApiTests", ["product"] = product };
        }

        [Fact]
        public void MasterRoutesServeTheSeededTables()
        {
            // A null body is enough for the master routes. The job list must contain exactly these
            // IDs and come back in this order.
            Assert.Equal(new[] { 2, 3, 4, 5, 17, 18 }, _servers.Post<List<mstJob>>("master/Get/job", null).Select(x => x.JobID));
            Assert.Contains(_servers.Post<List<mstEnvironment>>("master/Get/environment", null), x => x.EnvironmentID == 1 && x.ShowOnDashboard);
            Assert.NotEmpty(_servers.Post<List<mstProduct>>("master/Get/Product", null));
            Assert.NotEmpty(_servers.Post<List<mstCustomer>>("master/Get/Customer", null));
            Assert.NotEmpty(_servers.Post<List<mstTransactionType>>("master/Get/traansactiontype", null));
            // Job 18 is mapped to product 2 as working. DashboardTests also asks the dashboard's
            // Information route for job 18.
            Assert.Contains(_servers.Post<List<mstJobProductMapping>>("master/Get/JobProductMap", null), x => x.JobID == 18 && x.ProductID == 2 && x.isWorking);
        }

        [Fact]
        public void GroupingKeepsTheLatestRunOfEachJobAndProduct()
        {
            var now = DateTime.UtcNow;
            // The four runs are: [0] job 4, product 1, two hours ago; [1] job 4, product 1, now;
            // [2] job 4, product 2, one hour ago; [3] job 5, product 1, three hours ago.
            var added = _servers.Post<List<JobStatus>>("JobStatus/Add", new[] { Run(4, "Grouping", now.AddHours(-2)), Run(4, "Grouping", now), Run(4, "Grouping", now.AddHours(-1), 2), Run(5, "Grouping", now.AddHours(-3)) });
            Assert.All(added, x => Assert.True(x.JobStatusID > 0));

            var latest = _servers.Post<List<JobStatus>>("JobStatus/Get", Search("groupbyjoblastrunningeachproduct", "Grouping"));
            // The grouping keeps the newest run for each job and product pair. [0] is dropped
            // because [1] is newer for job 4 and product 1, which leaves [1], [2] and [3]. The
            // reply order is not part of the check, so the IDs are sorted first. Sorting works
            // because the IDs were assigned in the order the runs were posted.
            Assert.Equal(new[] { added[1].JobStatusID, added[2].JobStatusID, added[3].JobStatusID }, latest.Select(x => x.JobStatusID).OrderBy(x => x));

            var filtered = _servers.Post<List<JobStatus>>("JobStatus/Get", Search("", "Grouping", "4", "1"));
            // Without a criteria value, the search filters on job 4 and product 1 and returns both
            // of those runs, newest first: [1] before [0].
            Assert.Equal(new[] { added[1].JobStatusID, added[0].JobStatusID }, filtered.Select(x => x.JobStatusID));
        }

        [Fact]
        public void BulksaveUpdatesKnownRunsAndInsertsNewOnes()
        {
            var known = _servers.Post<List<JobStatus>>("JobStatus/Add", new[] { Run(3, "Bulksave", DateTime.UtcNow) })[0];
            known.IsJobCompleted = false;
            known.ErrorMessage = "disk full";
            // The first element already has an ID, so it must be updated in place. The second has
            // ID 0, so it must be inserted and receive a higher ID. The reply keeps the order of
            // the list that was posted.
            var saved = _servers.Post<List<JobStatus>>("JobStatus/bulksave", new[] { known, Run(3, "Bulksave", DateTime.UtcNow) });

            Assert.Equal(known.JobStatusID, saved[0].JobStatusID);
            Assert.True(saved[1].JobStatusID > known.JobStatusID);
            var runs = _servers.Post<List<JobStatus>>("JobStatus/Get", Search("", "Bulksave"));
            // A count of exactly 2 shows that bulksave did not store the known run a second time.
            Assert.Equal(2, runs.Count);
            Assert.Equal("disk full", runs.Single(x => x.JobStatusID == known.JobStatusID).ErrorMessage);

            known.AdditionalInfo = "rerun";
            // The Update reply is ignored here; the change is checked by reading the run back
            // through Get.
            _servers.Post<List<JobStatus>>("JobStatus/Update", new[] { known });
            Assert.Equal("rerun", _servers.Post<List<JobStatus>>("JobStatus/Get", Search("", "Bulksave")).Single(x => x.JobStatusID == known.JobStatusID).AdditionalInfo);
        }

        [Fact]
        public void CollectiveAddTiesTheDetailsToTheirNewRun()
        {
            // CollectiveAdd saves the run in SecondObj and stamps its new ID onto every detail in
            // FirstObj. The returned details already carry that ID.
            var documents = _servers.Post<List<DocumentCountDetails>>("DocumentCount/CollectiveAdd", new CollectiveObject<DocumentCountDetails, JobStatus>
            {
                FirstObj = new List<DocumentCountDetails> { new DocumentCountDetails { DocumentType = "Invoice", Count = 4 }, new DocumentCountDetails { DocumentType = "Report", Count = 2 } },
                SecondObj = new List<JobStatus> { Run(17, "Collective", DateTime.UtcNow) }
            });
            var run = _servers.Post<List<JobStatus>>("JobStatus/Get", Search("", "Collective")).Single();
            Assert.All(documents, x => Assert.Equal(run.JobStatusID, x.JobStatusID));
            // The detail routes take the run ID as a string under "id". The counts come back in
            // the order they were inserted: 4, then 2.
            Assert.Equal(new[] { 4, 2 }, _servers.Post<List<DocumentCountDetails>>("DocumentCount/get", new { id = run.JobStatusID.ToString() }).Select(x => x.Count));

            var deletions = _servers.Post<List<FileDeletionDetails>>("FileDeletion/CollectiveAdd", new CollectiveObject<FileDeletionDetails, JobStatus>
            {
                FirstObj = new List<FileDeletionDetails> { new FileDeletionDetails { FolderPath = "/reports", FileCount = 9 } },
                SecondObj = new List<JobStatus> { Run(3, "Collective", DateTime.UtcNow) }
            });
            Assert.Equal(9, _servers.Post<List<FileDeletionDetails>>("FileDeletion/get", new { id = deletions[0].JobStatusID.ToString() }).Single().FileCount);
        }

        [Fact]
        public void DetailsAddedAloneAreReadByTheirRun()
        {
            var run = _servers.Post<List<JobStatus>>("JobStatus/Add", new[] { Run(3, "Alone", DateTime.UtcNow) })[0];
            // When a detail is added on its own, it has to carry the JobStatusID of a run that is
            // already saved.
            _servers.Post<List<FileDeletionDetails>>("FileDeletion/Add", new[] { new FileDeletionDetails { JobStatusID = run.JobStatusID, FolderPath = "/tmp", FileCount = 1 } });
            _servers.Post<List<DocumentCountDetails>>("DocumentCount/Add", new[] { new DocumentCountDetails { JobStatusID = run.JobStatusID, DocumentType = "Pdf", Count = 3 } });
            _servers.Post<List<APIAvailibilityDetails>>("serviceavailability/Add", new[] { new APIAvailibilityDetails { JobStatusID = run.JobStatusID, APIName = "Login" } });
            var id = new { id = run.JobStatusID.ToString() };

            Assert.Equal("/tmp", _servers.Post<List<FileDeletionDetails>>("FileDeletion/get", id).Single().FolderPath);
            Assert.Equal("Pdf", _servers.Post<List<DocumentCountDetails>>("DocumentCount/get", id).Single().DocumentType);
            // Availability is read with a customer-only filter. Single therefore requires that
            // "Alone" has exactly one availability row.
            Assert.Equal("Login", _servers.Post<List<APIAvailibilityDetails>>("serviceavailability/Get", new { customer = "Alone" }).Single().APIName);
        }

        [Fact]
        public void ServiceAvailabilityIsReadByRunFilterUntilArchived()
        {
            // Each call saves a new run of job 2 for the given product, together with one
            // available API whose name ends in that product ID.
            CollectiveObject<APIAvailibilityDetails, JobStatus> Availability(int productID) => new CollectiveObject<APIAvailibilityDetails, JobStatus>
            {
                FirstObj = new List<APIAvailibilityDetails> { new APIAvailibilityDetails { APIName = "Sync" + productID, IsAvailable = true, ResponseTime = 80 } },
                SecondObj = new List<JobStatus> { Run(2, "Availability", DateTime.UtcNow, productID) }
            };
            var first = _servers.Post<List<APIAvailibilityDetails>>("serviceavailability/CollectiveAdd", Availability(1));
            _servers.Post<List<APIAvailibilityDetails>>("serviceavailability/CollectiveAdd", Availability(2));
            var filter = new Dictionary<string, string> { ["customer"] = "Availability", ["environment"] = "ApiTests", ["product"] = "" };

            // With an empty product, both rows come back in insertion order. Setting product to
            // "2" then narrows the result to the run of product 2.
            Assert.Equal(new[] { "Sync1", "Sync2" }, _servers.Post<List<APIAvailibilityDetails>>("serviceavailability/Get", filter).Select(x => x.APIName));
            filter["product"] = "2";
            Assert.Equal("Sync2", _servers.Post<List<APIAvailibilityDetails>>("serviceavailability/Get", filter).Single().APIName);

            // Archive needs only the JobStatusID of each run and replies with a bool. After the
            // first run is archived, the unfiltered read returns only Sync2.
            Assert.True(_servers.Post<bool>("serviceavailability/Archive", new[] { new JobStatus { JobStatusID = first[0].JobStatusID } }));
            filter["product"] = "";
            Assert.Equal("Sync2", _servers.Post<List<APIAvailibilityDetails>>("serviceavailability/Get", filter).Single().APIName);
        }

        [Fact]
        public void AnalyticsServiceHelperSavesRunsThroughTheApi()
        {
            // The helper is built without any address, yet the run it saves has to be found
            // through the fixture's API. This test therefore depends on the fixture having set the
            // static ProductConfig root.
            var saved = new AnalyticsServiceHelper().AddJobStatus(new List<JobStatus> { Run(5, "Helper", DateTime.UtcNow) });
            Assert.Equal(saved.Single().JobStatusID, _servers.Post<List<JobStatus>>("JobStatus/Get", Search("", "Helper")).Single().JobStatusID);
        }
    }
}
