// Stands in for the game server: the client's API calls (WWWConnector/gameAPI) reach it over HTTP.
// Plain: it answers each endpoint from a JSON file, with no game rules.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace GameServer
{
    /// <summary>
    /// HttpListener on 127.0.0.1. A request "/folder/name.php?data=..." carries its parameters as
    /// URL-escaped Base64 of JSON; the reply is replies/folder/name.json, where a top-level field left
    /// null takes the request's parameter of that name, sent back as URL-escaped Base64 of JSON.
    /// An endpoint with no reply answers 404.
    /// </summary>
    public class Server
    {
        private readonly string m_replies_dir;
        private readonly Dictionary<string, string> m_last_request = new Dictionary<string, string>();
        private readonly Dictionary<string, string> m_reply = new Dictionary<string, string>();
        private readonly Dictionary<string, string> m_raw_reply = new Dictionary<string, string>();
        private readonly object m_lock = new object();
        private HttpListener m_listener;
        private Task m_loop;

        /// <summary>
        /// Replies come from i_replies_dir, by default the replies folder beside the program.
        /// </summary>
        public Server(string i_replies_dir = null)
        {
            m_replies_dir = i_replies_dir ?? Path.Combine(AppContext.BaseDirectory, "replies");
        }

        /// <summary>The port listened on (set by Start).</summary>
        public int Port { get; private set; }

        /// <summary>"http://127.0.0.1:port", the value for the client's GAME_SERVER_ADDRESS.</summary>
        public string Address
        {
            get { return "http://127.0.0.1:" + Port; }
        }

        /// <summary>
        /// Starts listening on 127.0.0.1:i_port; port 0 takes a free port.
        /// </summary>
        public void Start(int i_port)
        {
            if (i_port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                i_port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Port = i_port;
            m_listener = new HttpListener();
            m_listener.Prefixes.Add(Address + "/");
            m_listener.Start();
            m_loop = Task.Run(Loop);
        }

        public void Stop()
        {
            if (m_listener == null)
            {
                return;
            }
            m_listener.Close();
            m_listener = null;
            try
            {
                // A GetContextAsync begun just as the listener closes may never end, so the wait is bounded.
                m_loop.Wait(TimeSpan.FromSeconds(2));
            }
            catch (AggregateException)
            {
            }
        }

        /// <summary>
        /// The decoded JSON of the last request to i_path (e.g. "/userApi/registUser.php"), or null.
        /// </summary>
        public string LastRequest(string i_path)
        {
            lock (m_lock)
            {
                string json;
                m_last_request.TryGetValue(i_path, out json);
                return json;
            }
        }

        /// <summary>
        /// Answers i_path with i_json (encoded like a reply file) instead of its file; null drops it.
        /// </summary>
        public void SetReply(string i_path, string i_json)
        {
            lock (m_lock)
            {
                m_raw_reply.Remove(i_path);
                if (i_json == null)
                {
                    m_reply.Remove(i_path);
                }
                else
                {
                    m_reply[i_path] = i_json;
                }
            }
        }

        /// <summary>
        /// Answers i_path with the body i_text as it is, not encoded; null drops it.
        /// </summary>
        public void SetRawReply(string i_path, string i_text)
        {
            lock (m_lock)
            {
                m_reply.Remove(i_path);
                if (i_text == null)
                {
                    m_raw_reply.Remove(i_path);
                }
                else
                {
                    m_raw_reply[i_path] = i_text;
                }
            }
        }

        private async Task Loop()
        {
            HttpListener listener = m_listener;
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    // Stop closes the listener.
                    return;
                }
                _ = Task.Run(() => Answer(context));
            }
        }

        private void Answer(HttpListenerContext i_context)
        {
            try
            {
                string raw_url = i_context.Request.RawUrl;
                int query_at = raw_url.IndexOf('?');
                string path = query_at < 0 ? raw_url : raw_url.Substring(0, query_at);
                string query = query_at < 0 ? string.Empty : raw_url.Substring(query_at + 1);

                string request_json = Decode(query);
                JsonObject request = request_json == null ? null : JsonNode.Parse(request_json) as JsonObject;

                string reply_json;
                string raw_reply;
                lock (m_lock)
                {
                    if (request_json != null)
                    {
                        m_last_request[path] = request_json;
                    }
                    m_reply.TryGetValue(path, out reply_json);
                    m_raw_reply.TryGetValue(path, out raw_reply);
                }

                if (raw_reply != null)
                {
                    Send(i_context.Response, 200, raw_reply);
                    return;
                }
                if (reply_json == null)
                {
                    string file = ReplyFile(path);
                    if (file == null || !File.Exists(file))
                    {
                        Send(i_context.Response, 404, string.Empty);
                        return;
                    }
                    reply_json = File.ReadAllText(file, Encoding.UTF8);
                }

                JsonNode reply = JsonNode.Parse(reply_json);
                if (reply is JsonObject && request != null)
                {
                    TakeRequestValues((JsonObject)reply, request);
                }
                string body = Uri.EscapeDataString(Convert.ToBase64String(Encoding.UTF8.GetBytes(reply.ToJsonString())));
                Send(i_context.Response, 200, body);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("GameServer: " + e.Message);
                try
                {
                    Send(i_context.Response, 500, string.Empty);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// "/folder/name.php" -> replies/folder/name.json; a path that leaves the folder gives null.
        /// </summary>
        private string ReplyFile(string i_path)
        {
            string relative = Uri.UnescapeDataString(i_path).TrimStart('/');
            if (relative.Length == 0 || relative.Contains(".."))
            {
                return null;
            }
            return Path.Combine(m_replies_dir, Path.ChangeExtension(relative, ".json"));
        }

        /// <summary>
        /// The "data" query value: URL-unescaped, Base64-decoded UTF-8 JSON text. Null when absent or
        /// not JSON.
        /// </summary>
        private static string Decode(string i_query)
        {
            foreach (string pair in i_query.Split('&'))
            {
                if (!pair.StartsWith("data="))
                {
                    continue;
                }
                try
                {
                    string base64 = Uri.UnescapeDataString(pair.Substring(5));
                    string json = Encoding.UTF8.GetString(Convert.FromBase64String(base64));
                    JsonNode.Parse(json);
                    return json;
                }
                catch (Exception)
                {
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// A top-level reply field that the reply file leaves null takes the value of the request
        /// parameter of the same name, as text (the client reads every field as text). Fields with a
        /// value stay as written: some replies use a request's name for another thing (checkQTSIsPay
        /// sends item ids under QTS001.. and reads paid flags back; useTreasure sends the box's itemId
        /// and reads the item found).
        /// </summary>
        private static void TakeRequestValues(JsonObject i_reply, JsonObject i_request)
        {
            List<string> keys = new List<string>();
            foreach (KeyValuePair<string, JsonNode> field in i_reply)
            {
                if (field.Value == null && i_request.ContainsKey(field.Key))
                {
                    keys.Add(field.Key);
                }
            }
            foreach (string key in keys)
            {
                JsonNode value = i_request[key];
                if (value is JsonValue && value.GetValueKind() != System.Text.Json.JsonValueKind.String)
                {
                    i_reply[key] = JsonValue.Create(value.ToJsonString());
                }
                else
                {
                    i_reply[key] = value == null ? null : value.DeepClone();
                }
            }
        }

        private static void Send(HttpListenerResponse i_response, int i_status, string i_body)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(i_body);
            i_response.StatusCode = i_status;
            i_response.ContentType = "text/plain; charset=utf-8";
            i_response.ContentLength64 = bytes.Length;
            i_response.OutputStream.Write(bytes, 0, bytes.Length);
            i_response.OutputStream.Close();
        }
    }
}
