using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using etools.Common.Data;
using eTools.Common.Entities;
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
        public HttpClient ApiClient { get; } = new HttpClient();
        private readonly string _database = Path.Combine(Path.GetTempPath(), "eServiceAnalytics-tests-" + Guid.NewGuid() + ".db");

        public ServersFixture()
        {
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
            Api.UseKestrel();
            Api.StartServer();
            Web = new WebApplicationFactory<Web.Program>().WithWebHostBuilder(b =>
                b.ConfigureAppConfiguration((context, config) => config.AddInMemoryCollection(settings)));
            new ProductConfig(Options.Create(new ProductSetting { ApiRootService = ApiRoot }));
        }

        public T Post<T>(string route, object body)
        {
            var response = ApiClient.PostAsync(ApiRoot + route, new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json")).Result;
            response.EnsureSuccessStatusCode();
            return JsonConvert.DeserializeObject<T>(response.Content.ReadAsStringAsync().Result);
        }

        public void Dispose()
        {
            Web.Dispose();
            Api.Dispose();
            File.Delete(_database);
        }
    }

    [CollectionDefinition("servers")]
    public class ServersCollection : ICollectionFixture<ServersFixture>
    {
    }
}
