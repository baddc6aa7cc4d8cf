// Stand-in for the ELMETRO servers the broker talks to: the document REST server (DocServer.Rest,
// and the chuna REST root ChunaServer.Rest with the same operations), the file server
// (DocServer.File), rm (Server.*), the dynamic form server (DynamicServer.Rest) and the SSO pages.
// One HttpListener on 127.0.0.1; it keeps documents, files and registrations in memory and
// answers from what it was sent and from its data files.
//   mono ElmetroServer.exe PORT [RELEASE_FOLDER] [DATA_FOLDER]
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ElmetroServer
{
    public class Server
    {
        private readonly string releaseFolder;
        private readonly JArray menus;
        private readonly JObject requestData;
        private readonly JObject forms;
        private readonly object store = new object();
        private readonly List<JObject> docs = new List<JObject>();
        private readonly List<JObject> files = new List<JObject>();
        private readonly Dictionary<string, byte[]> fileBytes = new Dictionary<string, byte[]>();
        private readonly List<JObject> notifications = new List<JObject>();
        private readonly Dictionary<string, string> ssoSessions = new Dictionary<string, string>();
        private long nextDocNo = 1, nextApndDataNo = 1, nextFileNo = 1;

        public static void Main(string[] args)
        {
            string here = AppDomain.CurrentDomain.BaseDirectory;
            string data = args.Length > 2 ? args[2] : Path.Combine(here, "data");
            string release = args.Length > 1 ? args[1] : Path.Combine(data, "release");
            new Server(release, data).Run(int.Parse(args[0]));
        }

        public Server(string releaseFolder, string dataFolder)
        {
            this.releaseFolder = releaseFolder;
            menus = JArray.Parse(File.ReadAllText(Path.Combine(dataFolder, "menus.json")));
            requestData = JObject.Parse(File.ReadAllText(Path.Combine(dataFolder, "requests.json")));
            forms = JObject.Parse(File.ReadAllText(Path.Combine(dataFolder, "forms.json")));
        }

        public void Run(int port)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
            listener.Start();
            Console.WriteLine("ELMETRO stand-in server on 127.0.0.1:{0}, releases from {1}", port, releaseFolder);
            while (true)
            {
                HttpListenerContext ctx = listener.GetContext();
                System.Threading.ThreadPool.QueueUserWorkItem(_ => Serve(ctx));
            }
        }

        private void Serve(HttpListenerContext ctx)
        {
            try
            {
                byte[] body;
                using (MemoryStream ms = new MemoryStream())
                {
                    ctx.Request.InputStream.CopyTo(ms);
                    body = ms.ToArray();
                }
                string[] path = ctx.Request.Url.AbsolutePath.Trim('/').Split('/');
                NameValueCollection query = HttpUtility.ParseQueryString(ctx.Request.Url.Query);
                object answer;
                lock (store)
                {
                    answer = Answer(path, query, body, ctx.Request.ContentType ?? "");
                }
                if (answer == null)
                {
                    ctx.Response.StatusCode = 404;
                }
                else if (answer is byte[] bytes)
                {
                    ctx.Response.ContentType = "application/octet-stream";
                    ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                }
                else
                {
                    bool html = answer is string;
                    byte[] text = Encoding.UTF8.GetBytes(html ? (string)answer : ((JToken)answer).ToString(Formatting.None));
                    ctx.Response.ContentType = html ? "text/html; charset=utf-8" : "application/json; charset=utf-8";
                    ctx.Response.OutputStream.Write(text, 0, text.Length);
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.Message);
                try { ctx.Response.StatusCode = 500; } catch (ObjectDisposedException) { }
            }
            try { ctx.Response.Close(); } catch (ObjectDisposedException) { }
        }

        private object Answer(string[] path, NameValueCollection query, byte[] body, string contentType)
        {
            string root = path[0], op = path[path.Length - 1];
            if (root == "efweb" && path.Length == 3 && path[1] == "kcase" && op == "agentMakeToken.jsp")
            {
                NameValueCollection form = HttpUtility.ParseQueryString(Encoding.UTF8.GetString(body));
                ssoSessions[form["ykiho"] ?? ""] = form["signedData"];
                return Html("SSO session", "요양기관 " + form["ykiho"]);
            }
            if (root == "efweb" && path.Length == 3 && path[1] == "page" && op.EndsWith(".html"))
                return Html(op.Substring(0, op.Length - 5), op.Substring(0, op.Length - 5));
            if (root == "rm" && path.Length == 3 && path[1] == "file" && op == "upload")
                return Upload(body, contentType);
            if (root == "rm" && path.Length == 4 && path[1] == "file" && path[2] == "download")
                return files.Where(f => (string)f["fileNo"] == op).Select(f => fileBytes[(string)f["fileNo"]]).FirstOrDefault();
            if (path.Length != 2)
                return null;

            NameValueCollection p = Parameters(query, body, contentType);
            if (root == "dymgr")
                return op == "requestData" || op == "requestSimpleData" ? Dynamic(Text(body)) : null;
            if (op == "agentDownload" || op == "downloadDbFile")
                return Releases().Where(r => (string)r["sw_Biz_tp_cd"] == p["sw_biz_tp_cd"] && (string)r["Compo_Ver"] == p["compo_ver"])
                    .Select(r => File.ReadAllBytes(Path.Combine(releaseFolder, (string)r["apnd_file_nm"]))).FirstOrDefault();
            if (root == "filemgr")
            {
                switch (op)
                {
                    case "upload": return Upload(body, contentType);
                    case "download":
                        return files.Where(f => (string)f["apndDataNo"] == p["apndDataNo"] && (string)f["fileNo"] == p["fileNo"])
                            .Select(f => fileBytes[(string)f["fileNo"]]).FirstOrDefault();
                    case "downRvStdInqFile":
                        return Rows("selectRvStdInqFileList").Where(f => (string)f["apndGrpDocNo"] == p["apndGrpDocNo"] && (string)f["apndFileId"] == p["apndFileId"])
                            .Select(f => Encoding.UTF8.GetBytes((string)f["content"])).FirstOrDefault();
                }
                return null;
            }
            if (root != "emrmgr" && root != "rtsmgr")
                return null;

            switch (op)
            {
                case "selectStdFomList": return List(menus);
                case "selectSwVersion": return List(new JArray(Releases()));
                case "selectLinkUrl":
                    return Single(menus.FirstOrDefault(m => (string)m["menuId"] == p["menuId"]) is JToken menu ? new JObject { ["menuUrlAddr"] = menu["menuUrlAddr"] } : null, "error.server.noMenu");
                case "getServerType": return Single(new JObject { ["serverType"] = p["serverType"], ["ykiho"] = p["ykiho"] }, null);
                case "createDoc": return CreateDoc(Text(body), "SMIT");
                case "createTmpDoc": return CreateDoc(Text(body), "TMP");
                case "updateTmpDoc": return UpdateTmpDoc(Text(body));
                case "selectDocList": return Page(docs.Where(d => (string)d["ykiho"] == p["ykiho"]).Select(Summary), p);
                case "selectDoc": return Single(FindDoc(p), "error.server.noDoc");
                case "updateTmpDocStat": return ChangeDoc(p, "TMP", d => d["stat"] = "SMIT");
                case "updateSmitDocCncl": return ChangeDoc(p, "SMIT", d => d["stat"] = "CNCL");
                case "deleteTmpDoc": return ChangeDoc(p, "TMP", d => docs.Remove(d));
                case "updateTmpDocReqSdbkNo": return ChangeDoc(p, null, d => d["reqDataNo"] = p["reqDataNo"]);
                case "updateReqDocStat":
                    List<JObject> marked = requestData.Properties().SelectMany(l => l.Value.Children<JObject>())
                        .Where(r => (string)r["ykiho"] == p["ykiho"] && (string)r["reqDataNo"] == p["reqDataNo"]).ToList();
                    marked.ForEach(r => r["prsStat"] = "Y");
                    return Single(marked.Count > 0 ? new JObject { ["reqDataNo"] = p["reqDataNo"], ["prsStat"] = "Y" } : null, "error.server.noRequest");
                case "selectRvStdInqDetail":
                    return Single(Rows("selectRvStdInqList").FirstOrDefault(r => (string)r["openDt"] == p["openDt"] && (string)r["seqNo"] == p["seqNo"] && (string)r["matrSeqNo"] == p["matrSeqNo"]), "error.server.noNotice");
                case "selectRvStdInqFileList":
                    return List(new JArray(Rows("selectRvStdInqFileList").Where(f => (string)f["apndGrpDocNo"] == p["apndGrpDocNo"]).Select(f => { JObject c = (JObject)f.DeepClone(); c.Remove("content"); return c; })));
                case "efomNtfcList":
                    if (!notifications.Any(n => (string)n["reqDataNo"] == p["reqDataNo"] && (string)n["ykiho"] == p["ykiho"] && (string)n["ntfcTySym"] == p["ntfcTySym"]))
                        notifications.Add(new JObject { ["reqDataNo"] = p["reqDataNo"], ["ykiho"] = p["ykiho"], ["ntfcTySym"] = p["ntfcTySym"], ["regDt"] = DateTime.Now.ToString("yyyyMMddHHmmss") });
                    return List(new JArray(notifications.Where(n => (string)n["reqDataNo"] == p["reqDataNo"])));
            }
            if (requestData[op] != null)
                return Page(Rows(op), p);
            return null;
        }

        private static NameValueCollection Parameters(NameValueCollection query, byte[] body, string contentType)
        {
            NameValueCollection p = new NameValueCollection(query);
            string text = Encoding.UTF8.GetString(body).Trim();
            if (!contentType.StartsWith("multipart") && !text.StartsWith("{") && text.Contains("="))
                foreach (string pair in text.Split('&'))
                {
                    int eq = pair.IndexOf('=');
                    if (eq > 0 && p[pair.Substring(0, eq)] == null)
                        p[pair.Substring(0, eq)] = HttpUtility.UrlDecode(pair.Substring(eq + 1));
                }
            return p;
        }

        /// <summary>The broker sends document JSON as is, or gzip in Base64 when gzip.compress=Y.</summary>
        private static string Text(byte[] body)
        {
            string text = Encoding.UTF8.GetString(body).Trim();
            if (text.StartsWith("{") || text.Length == 0)
                return text;
            using (GZipStream zip = new GZipStream(new MemoryStream(Convert.FromBase64String(text)), CompressionMode.Decompress))
            using (StreamReader reader = new StreamReader(zip, Encoding.UTF8))
                return reader.ReadToEnd();
        }

        private IEnumerable<JObject> Rows(string list)
        {
            return requestData[list].Children<JObject>();
        }

        private IEnumerable<JObject> Releases()
        {
            string list = Path.Combine(releaseFolder, "releases.json");
            if (!File.Exists(list))
                return Enumerable.Empty<JObject>();
            return JArray.Parse(File.ReadAllText(list)).Children<JObject>()
                .Where(r => File.Exists(Path.Combine(releaseFolder, (string)r["apnd_file_nm"])))
                .Select(r => { JObject row = (JObject)r.DeepClone(); row["apnd_file_sz"] = new FileInfo(Path.Combine(releaseFolder, (string)r["apnd_file_nm"])).Length; return row; });
        }

        private JObject CreateDoc(string json, string stat)
        {
            JObject doc = JObject.Parse(json);
            string ykiho = (string)doc.SelectToken("metadata.YKIHO");
            if (string.IsNullOrEmpty(ykiho))
                return Single(null, "error.server.noYkiho");
            doc["docNo"] = string.Format("D{0:D9}", nextDocNo++);
            doc["ykiho"] = ykiho;
            doc["stat"] = stat;
            doc["creDt"] = DateTime.Now.ToString("yyyyMMddHHmmss");
            docs.Add(doc);
            return Single(new JObject { ["docNo"] = doc["docNo"] }, null);
        }

        private JObject UpdateTmpDoc(string json)
        {
            JObject update = JObject.Parse(json);
            JObject doc = docs.FirstOrDefault(d => (string)d["docNo"] == (string)update.SelectToken("metadata.DOC_NO") && (string)d["ykiho"] == (string)update.SelectToken("metadata.YKIHO"));
            if (doc == null || (string)doc["stat"] != "TMP")
                return Single(null, doc == null ? "error.server.noDoc" : "error.server.notTmpDoc");
            foreach (string key in new[] { "docNo", "ykiho", "stat", "creDt", "reqDataNo" })
                update[key] = doc[key];
            docs[docs.IndexOf(doc)] = update;
            return Single(new JObject { ["docNo"] = doc["docNo"] }, null);
        }

        private JObject FindDoc(NameValueCollection p)
        {
            return docs.FirstOrDefault(d => (string)d["docNo"] == p["docNo"] && (string)d["ykiho"] == p["ykiho"]);
        }

        private JObject ChangeDoc(NameValueCollection p, string requiredStat, Action<JObject> change)
        {
            JObject doc = FindDoc(p);
            if (doc == null)
                return Single(null, "error.server.noDoc");
            if (requiredStat != null && (string)doc["stat"] != requiredStat)
                return Single(null, "error.server.docStat");
            change(doc);
            return Single(new JObject { ["docNo"] = doc["docNo"], ["stat"] = doc["stat"] }, null);
        }

        private static JObject Summary(JObject doc)
        {
            return new JObject
            {
                ["docNo"] = doc["docNo"], ["ykiho"] = doc["ykiho"], ["stat"] = doc["stat"],
                ["smitYn"] = (string)doc["stat"] == "SMIT" ? "Y" : "N", ["delYn"] = "N",
                ["suplDataFomCd"] = doc.SelectToken("metadata.SUPL_DATA_FOM_CD"), ["patNm"] = doc.SelectToken("elements.PAT_NM"),
                ["reqDataNo"] = doc["reqDataNo"], ["creDt"] = doc["creDt"]
            };
        }

        /// <summary>Rows that match every given non-empty parameter (xxxFrom / xxxTo as a range), paged.</summary>
        private static JObject Page(IEnumerable<JObject> rows, NameValueCollection p)
        {
            foreach (string key in p.AllKeys.Where(k => k != null && k != "currentPage" && k != "recordCountPerPage" && k != "reqGb" && !string.IsNullOrEmpty(p[k])))
            {
                string value = p[key];
                if (key.EndsWith("From"))
                    rows = rows.Where(r => string.CompareOrdinal((string)r[key.Substring(0, key.Length - 4)] ?? "", value) >= 0);
                else if (key.EndsWith("To"))
                    rows = rows.Where(r => string.CompareOrdinal((string)r[key.Substring(0, key.Length - 2)] ?? "", value) <= 0);
                else
                    rows = rows.Where(r => (string)r[key] == value);
            }
            List<JObject> all = rows.ToList();
            int page = int.TryParse(p["currentPage"], out int c) && c > 0 ? c : 1;
            int size = int.TryParse(p["recordCountPerPage"], out int s) && s > 0 ? s : 10;
            JObject answer = List(new JArray(all.Skip((page - 1) * size).Take(size)));
            answer["totalCount"] = all.Count;
            return answer;
        }

        private JObject Upload(byte[] body, string contentType)
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            byte[] content = null;
            string boundary = "--" + contentType.Substring(contentType.IndexOf("boundary=") + 9).Trim('"');
            string raw = Encoding.GetEncoding(28591).GetString(body);
            foreach (string part in raw.Split(new[] { boundary }, StringSplitOptions.None))
            {
                int head = part.IndexOf("\r\n\r\n");
                if (head < 0)
                    continue;
                string headers = part.Substring(0, head);
                string value = part.Substring(head + 4, part.Length - head - 4 - (part.EndsWith("\r\n") ? 2 : 0));
                string name = headers.Split(new[] { "name=\"" }, StringSplitOptions.None)[1].Split('"')[0];
                if (headers.Contains("filename="))
                    content = Encoding.GetEncoding(28591).GetBytes(value);
                else
                    fields[name] = Encoding.UTF8.GetString(Encoding.GetEncoding(28591).GetBytes(value));
            }
            if (content == null)
                return Single(null, "error.server.noFile");
            fields.TryGetValue("apndDataNo", out string apndDataNo);
            if (string.IsNullOrEmpty(apndDataNo) || apndDataNo == "0")
                apndDataNo = string.Format("A{0:D9}", nextApndDataNo++);
            JObject file = new JObject { ["apndDataNo"] = apndDataNo, ["fileNo"] = (nextFileNo++).ToString(), ["apndFileNm"] = fields.TryGetValue("apndFileNm", out string nm) ? nm : "", ["apndFileSz"] = content.Length };
            files.Add(file);
            fileBytes[(string)file["fileNo"]] = content;
            return Single(file, null);
        }

        private JObject Dynamic(string json)
        {
            JObject request = JObject.Parse(json);
            string formCd = (string)(request["formCd"] ?? request.SelectToken("metadata.SUPL_DATA_FOM_CD"));
            JObject form = formCd == null ? null : forms[formCd] as JObject;
            if (form == null)
                return new JObject { ["result"] = false, ["errorCode"] = "error.server.noForm", ["errorMessage"] = "양식이 없습니다: " + formCd };
            return new JObject
            {
                ["result"] = true, ["errorCode"] = "", ["errorMessage"] = "",
                ["apndData"] = request.SelectToken("elements.APND_DATA_NO"),
                ["ListData"] = new JArray(form["items"].Select(i => new JObject { ["url"] = form["url"], ["formCd"] = formCd, ["itemCd"] = i["itemCd"], ["itemNm"] = i["itemNm"] }))
            };
        }

        private static JObject List(JArray rows)
        {
            return new JObject { ["result"] = true, ["errorCode"] = "", ["errorMessage"] = "", ["data"] = rows };
        }

        private static JObject Single(JToken data, string errorCode)
        {
            return new JObject { ["result"] = data != null, ["errorCode"] = data != null ? "" : errorCode, ["errorMessage"] = "", ["data"] = data };
        }

        private static string Html(string title, string text)
        {
            return string.Format("<html><head><title>{0}</title></head><body>{1}</body></html>", HttpUtility.HtmlEncode(title), HttpUtility.HtmlEncode(text));
        }
    }
}
