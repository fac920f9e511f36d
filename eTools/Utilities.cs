/*
 * Helpers for outgoing HTTP calls and JSON serialization with Newtonsoft.Json. RestClient sends a
 * synchronous request and turns any failure into an empty string after logging it through
 * LogHandler, so callers have to check for "".
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using eTools.Helper.BusinessLogic;
using Newtonsoft.Json;

namespace eTools.Common.Utilities
{
    public static class RestClient
    {
        /// <summary>
        /// A single HttpClient shared by all calls, created once for the life of the process.
        /// </summary>
        private static readonly HttpClient _client = new HttpClient();

        /// <summary>
        /// Returns the response body on a success status. On a failing status or any exception it
        /// logs the details and returns "", which means a failure cannot be told apart from a
        /// successful empty body.
        /// </summary>
        public static string MakeRequest(string data, string url, bool isPost, Dictionary<string, string> headers = null)
        {
            try
            {
                HttpRequestMessage request = new HttpRequestMessage(isPost ? HttpMethod.Post : HttpMethod.Get, url);
                if (isPost)
                    request.Content = new StringContent(data, Encoding.UTF8, "application/json");
                // A null headers argument adds no headers. Content headers such as Content-Type
                // cannot be added to request.Headers; the exception this throws is caught and
                // logged.
                foreach (var header in headers ?? new Dictionary<string, string>())
                    request.Headers.Add(header.Key, header.Value);
                // Send blocks the calling thread until the response arrives.
                HttpResponseMessage response = _client.Send(request);
                string body = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                if (response.IsSuccessStatusCode)
                    return body;
                LogHandler.WriteLogs("Request to " + url + " failed: " + (int)response.StatusCode + " " + body);
            }
            catch (Exception ex)
            {
                LogHandler.WriteLogs("Request to " + url + " failed: " + ex.Message);
            }
            return "";
        }
    }

    public static class JSONHelper
    {
        public static string JsonSerializer(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        public static string DictionaryToJson(Dictionary<string, string> dictionary)
        {
            return JsonConvert.SerializeObject(dictionary);
        }
    }
}
