/*
 * Stores objects in session as JSON strings and reads them back, returning the type's default on
 * any failure.
 */
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using System;
using System.Text;

namespace eServiceAnalytics.Web.Helper
{
    public static class SessionExtensions
    {
        public static void SetObject(this ISession session, string key, object value)
        {
            session.SetString(key, JsonConvert.SerializeObject(value));
        }

        public static T GetObject<T>(this ISession session, string key)
        {
            try
            {
                var value = session.GetString(key);
                // A missing key, a stored JSON "null" and any deserialization error all yield
                // default(T), so callers cannot tell them apart.
                return value == null ? default(T) : JsonConvert.DeserializeObject<T>(value);

            }
            catch (Exception)
            {

                return default(T);
            }

        }
    }
}
