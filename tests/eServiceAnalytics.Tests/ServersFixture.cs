/*
 * Gives both test classes one shared setup. The API is started on a real local port with a fresh
 * database file in the temp folder. The dashboard factory gets the same settings, so it calls that
 * API, and the process-wide ProductConfig root is set to it as well. Post sends a body to an API
 * route and deserializes the reply. Dispose shuts down both apps and deletes the database file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using etools.Common.Data;
using eTools.Common.Entities;
using eTools.Common.Utilities;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Options;
using Newtonsoft.Json;
using Xunit;

namespace eServiceAnalytics.Tests
{
    /// <summary>
    /// Serves the API on 127.0.0.1 with its own database file, and the dashboard over it,
    /// both with the same ApiRootService (ProductConfig.ApiRootService is static).
    /// </summary>
    public class ServersFixture : IDisposable
    {
        public string ApiRoot { get; }
        public WebApplicationFactory<WebApi.Program> Api { get; }
        public WebApplicationFactory<Web.Program> Web { get; }
        private readonly string _database = Path.Combine(Path.GetTempPath(), "eServiceAnalytics-tests-" + Guid.NewGuid() + ".db");

        public ServersFixture()
        {
            // Binding to port 0 lets the operating system pick a free port. The listener is
            // stopped straight away so that Kestrel can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            ApiRoot = "http://127.0.0.1:" + port + "/api/";
            var settings = new Dictionary<string, string>
            {
                ["Urls"] = "http://127.0.0.1:" + port,
                ["ConnectionStrings:eServiceAnalytics"] = "Data Source=" + _database,
                ["ProductSetting:ApiRootService"] = ApiRoot
            };
            Api = new WebApplicationFactory<WebApi.Program>().WithWebHostBuilder(b =>
                b.ConfigureAppConfiguration((context, config) => config.AddInMemoryCollection(settings)));
            // The API is served by Kestrel on a real socket because the dashboard and RestClient
            // call it over HTTP, not through an in-memory handler.
            Api.UseKestrel();
            Api.StartServer();
            Web = new WebApplicationFactory<Web.Program>().WithWebHostBuilder(b =>
                b.ConfigureAppConfiguration((context, config) => config.AddInMemoryCollection(settings)));
            // Constructing ProductConfig sets its static API root for this test process. Code that
            // reads that root, such as the helper used in ApiTests, then reaches this server.
            new ProductConfig(Options.Create(new ProductSetting { ApiRootService = ApiRoot }));
        }

        public T Post<T>(string route, object body)
        {
            string response = RestClient.MakeRequest(JSONHelper.JsonSerializer(body), ApiRoot + route, true);
            // An empty reply fails the test here, rather than deserializing into a default value.
            Assert.NotEqual("", response);
            return JsonConvert.DeserializeObject<T>(response);
        }

        public void Dispose()
        {
            // The dashboard depends on the API, so it is shut down first. The database file is
            // deleted only after the API that uses it has been disposed.
            Web.Dispose();
            Api.Dispose();
            File.Delete(_database);
        }
    }

    /// <summary>
    /// Binds the name "servers" to the fixture, so every class marked with that collection shares
    /// one instance of it.
    /// </summary>
    [CollectionDefinition("servers")]
    public class ServersCollection : ICollectionFixture<ServersFixture>
    {
    }
}
