using System;
using System.Net.Http;
using System.Text;
using System.Text.Json.Nodes;
using MySqlConnector;

namespace AlmeLia.Tests
{
    /// <summary>The running site (./start) and its database, as the tests reach them.</summary>
    public static class Site
    {
        public static readonly string Active = Environment.GetEnvironmentVariable("ALMELIA_URL") ?? "http://127.0.0.1:8080";
        public static readonly string Front = Environment.GetEnvironmentVariable("ALMELIA_FRONT_URL") ?? "http://127.0.0.1:8081";
        static readonly string Db = Environment.GetEnvironmentVariable("ALMELIA_DB")
            ?? "Server=127.0.0.1;Port=3307;Database=ALMELIA_HR;User ID=almelia;Password=almelia;SslMode=None";
        static readonly HttpClient Http = new HttpClient { Timeout = TimeSpan.FromSeconds(100) };

        /// <summary>POSTs the JSON body to service/operation, as the callers do, and parses the answer.</summary>
        public static JsonNode Post(string path, string json, string site = null)
        {
            var content = new StringContent(json, Encoding.UTF8, "application/json");
            var resp = Http.PostAsync((site ?? Active) + path, content).Result;
            string body = resp.Content.ReadAsStringAsync().Result;
            Assert.True(resp.IsSuccessStatusCode, path + ": " + (int)resp.StatusCode + " " + body);
            return JsonNode.Parse(body);
        }

        public static void Exec(string sql, params object[] values)
        {
            Scalar(sql, values);
        }

        public static object Scalar(string sql, params object[] values)
        {
            using var conn = new MySqlConnection(Db);
            conn.Open();
            using var cmd = new MySqlCommand(sql, conn);
            for (int i = 0; i < values.Length; i++)
                cmd.Parameters.AddWithValue("@p" + i, values[i]);
            return cmd.ExecuteScalar();
        }

        /// <summary>A key no earlier run used, so runs against the same database do not meet.</summary>
        public static string NewKey(string prefix)
        {
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 8).ToUpperInvariant();
        }
    }
}
