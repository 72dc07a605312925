// Stand-in for the game's leaderboard server: keeps uploaded memorials and serves the routes Rank.cs and Dialog.cs call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace RankServer
{
    public static class Program
    {
        static readonly string[] InfoFields =
        {
            "SaveName", "Name", "ID", "DeadAge", "DeadTime", "Worth", "Residence", "Cancer", "Education", "Lovers",
            "Childrens", "GrandChildrens", "Prisons", "HappinessAmount", "KarmaAmount", "Family", "Evaliate",
            "Sweeters", "HookTime", "DeadImageId", "HistoryRecord"
        };
        static readonly string[] WholeFields = { "DeadAge", "Worth", "Lovers", "Childrens", "GrandChildrens", "Prisons", "Sweeters", "HookTime", "DeadImageId" };
        const int Top = 50;
        static readonly JsonSerializerOptions m_JsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        static List<Dictionary<string, string>> m_Memorials = new List<Dictionary<string, string>>();
        static string m_DataPath;

        public static int Main(string[] args)
        {
            if (args.Length < 1 || !int.TryParse(args[0], out int port))
            {
                Console.Error.WriteLine("usage: RankServer <port> [data file]");
                return 2;
            }
            m_DataPath = Path.GetFullPath(args.Length > 1 ? args[1] : Environment.GetEnvironmentVariable("RANKSERVER_DATA") ?? "rankserver.json");
            if (File.Exists(m_DataPath))
            {
                m_Memorials = JsonSerializer.Deserialize<List<Dictionary<string, string>>>(File.ReadAllText(m_DataPath));
            }
            HttpListener listener = new HttpListener();
            string prefix = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(prefix);
            listener.Start();
            Console.WriteLine("RankServer listening on " + prefix);
            Console.Out.Flush();
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                try
                {
                    Handle(context);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e);
                    Reply(context, 500, "text/plain", "server error");
                }
            }
        }

        static void Handle(HttpListenerContext context)
        {
            string method = context.Request.HttpMethod;
            string path = context.Request.Url.AbsolutePath;
            if (method == "POST" && path == "/loadin")
            {
                Upload(context, ReadForm(context.Request));
            }
            else if (method == "POST" && path == "/GetInfo")
            {
                Dictionary<string, string> form = ReadForm(context.Request);
                string name = form.GetValueOrDefault("Name", "");
                Dictionary<string, string> memorial = m_Memorials.FirstOrDefault(m => m["SaveName"] == name);
                if (memorial == null)
                {
                    Reply(context, 404, "text/plain", "no memorial named " + name);
                    return;
                }
                Dictionary<string, string> info = InfoFields.ToDictionary(f => f, f => memorial.GetValueOrDefault(f, ""));
                Reply(context, 200, "application/json", JsonSerializer.Serialize(info, m_JsonOptions));
            }
            else if (method == "GET" && path == "/GetWorthRank")
            {
                Board(context, "Worth");
            }
            else if (method == "GET" && path == "/GetAgeRank")
            {
                Board(context, "DeadAge");
            }
            else if (method == "GET" && path == "/GetSweeters")
            {
                Board(context, "Sweeters");
            }
            else if (method == "GET" && path == "/GetHookTime")
            {
                Board(context, "HookTime");
            }
            else
            {
                Reply(context, 404, "text/plain", "not found");
            }
        }

        // An upload under a save name already taken replaces that memorial, so each board row opens its own one.
        static void Upload(HttpListenerContext context, Dictionary<string, string> form)
        {
            if (string.IsNullOrEmpty(form.GetValueOrDefault("SaveName")) || string.IsNullOrEmpty(form.GetValueOrDefault("Name")))
            {
                Reply(context, 400, "text/plain", "SaveName and Name are required");
                return;
            }
            foreach (string field in WholeFields)
            {
                if (!long.TryParse(form.GetValueOrDefault(field), out _))
                {
                    Reply(context, 400, "text/plain", field + " must be a whole number");
                    return;
                }
            }
            m_Memorials.RemoveAll(m => m["SaveName"] == form["SaveName"]);
            m_Memorials.Add(form);
            string temp = m_DataPath + ".tmp";
            File.WriteAllText(temp, JsonSerializer.Serialize(m_Memorials, m_JsonOptions));
            File.Move(temp, m_DataPath, true);
            Reply(context, 200, "text/plain", "ok");
        }

        // Rank.cs reads three parallel string arrays: Name (the save name it posts back to /GetInfo), ID and the ranked value.
        static void Board(HttpListenerContext context, string field)
        {
            List<Dictionary<string, string>> ranked = m_Memorials.OrderByDescending(m => long.Parse(m[field])).Take(Top).ToList();
            Dictionary<string, string[]> board = new Dictionary<string, string[]>
            {
                { "Name", ranked.Select(m => m["SaveName"]).ToArray() },
                { "ID", ranked.Select(m => m.GetValueOrDefault("ID", "")).ToArray() },
                { field, ranked.Select(m => m[field]).ToArray() }
            };
            Reply(context, 200, "application/json", JsonSerializer.Serialize(board, m_JsonOptions));
        }

        // WWWForm without binary fields posts application/x-www-form-urlencoded UTF-8.
        static Dictionary<string, string> ReadForm(HttpListenerRequest request)
        {
            string body;
            using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }
            Dictionary<string, string> form = new Dictionary<string, string>();
            foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
                form[key] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
            }
            return form;
        }

        static void Reply(HttpListenerContext context, int status, string contentType, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            context.Response.StatusCode = status;
            context.Response.ContentType = contentType + "; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
