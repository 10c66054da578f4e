// Stand-in for the news server: /Json/StreamNews pages the stories of news.json as the app's
// repositories ask for them, and /json/banners2017 lists its banners. Paths match whatever their
// case. Usage: NewsServer [prefix], e.g. http://127.0.0.1:5080/
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace NewsServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:5080/";
            var data = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "news.json")));
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Console.WriteLine($"news server on {prefix}");
            while (true)
            {
                var context = listener.GetContext();
                var request = context.Request;
                var path = request.Url.AbsolutePath.ToLowerInvariant();
                var query = request.QueryString;
                JToken answer = path == "/json/streamnews" ? Stories(data, query)
                    : path == "/json/banners2017" ? Banners(data, query)
                    : null;
                Console.WriteLine($"{request.HttpMethod} {request.Url.PathAndQuery} {(answer == null ? 404 : 200)}");
                var body = Encoding.UTF8.GetBytes(answer?.ToString(Formatting.None) ?? "Not found");
                context.Response.StatusCode = answer == null ? 404 : 200;
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        static int Number(string value, int otherwise) => int.TryParse(value, out var number) ? number : otherwise;

        /// <summary>
        /// Newest first. MinId alone: the stories after that one; MinId and MaxId: the stories
        /// whose ids lie between them. Format=Empty leaves Content out; descriptions are cut to
        /// DescriptionLengthMax characters at a word break past DescriptionLengthMin.
        /// </summary>
        static JToken Stories(JObject data, System.Collections.Specialized.NameValueCollection query)
        {
            var all = data["Stories"].OrderByDescending(s => (DateTime)s["DatePublished"]).ToList();
            var area = Number(query["AreaId"], 0);
            if (area != (int)data["AreaId"]) { all.Clear(); }
            var minId = Number(query["MinId"], 0);
            var maxId = Number(query["MaxId"], 0);
            var take = Number(query["Take"], 10);
            IEnumerable<JToken> page = all;
            if (maxId > 0)
            {
                page = all.Where(s => (int)s["Id"] >= minId && (int)s["Id"] <= maxId);
            }
            else if (minId > 0)
            {
                page = all.SkipWhile(s => (int)s["Id"] != minId).Skip(1);
            }
            var min = Number(query["DescriptionLengthMin"], 0);
            var max = Number(query["DescriptionLengthMax"], int.MaxValue);
            var stories = page.Take(take).Select(s =>
            {
                var story = (JObject)s.DeepClone();
                story["Description"] = Cut((string)story["Description"], min, max);
                if (string.Equals(query["Format"], "Empty", StringComparison.OrdinalIgnoreCase)) { story["Content"] = null; }
                return story;
            }).ToList();
            var dates = stories.Select(s => (DateTime)s["DatePublished"]).DefaultIfEmpty().ToList();
            return new JObject
            {
                ["Stories"] = new JArray(stories),
                ["Stats"] = new JObject
                {
                    ["Take"] = take,
                    ["Skip"] = all.Count - page.Count(),
                    ["TotalRecordCount"] = all.Count,
                    ["PageRecordCount"] = stories.Count,
                    ["PageMinDate"] = dates.Min(),
                    ["PageMaxDate"] = dates.Max(),
                },
            };
        }

        static string Cut(string text, int min, int max)
        {
            if (text == null || text.Length <= max) { return text; }
            var space = text.LastIndexOf(' ', max);
            return text.Substring(0, space > min ? space : max);
        }

        static JToken Banners(JObject data, System.Collections.Specialized.NameValueCollection query)
        {
            var banners = data["Banners"].ToList();
            if (query["random"] == "true")
            {
                var random = new Random();
                banners = banners.OrderBy(b => random.Next()).ToList();
            }
            return new JArray(banners);
        }
    }
}
