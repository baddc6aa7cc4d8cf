using System;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using Elmetro.Ef.Broker.Contract.Impl;
using Elmetro.Ef.Broker.Contract.Impl.McService;
using Elmetro.Ef.Broker.Util;
using Newtonsoft.Json.Linq;
using Xunit;
using static NorvaTix.Tests.WindowTests;

namespace NorvaTix.Tests
{
    /// <summary>
    /// The broker started with its 서버시작 button against the stand-in server, called over HTTP as a
    /// web page calls it, and DocService / DynamicMcService created as callers create them.
    /// </summary>
    public class BrokerTests
    {
        /// <summary>
        /// Must equal metadata.YKIHO in Form. The server refuses createDoc with
        /// error.server.noYkiho when that field is empty, and it filters lists by this value.
        /// </summary>
        internal const string Ykiho = "12345678";
        /// <summary>
        /// SUPL_DATA_FOM_CD and PAT_NM are the fields the server copies into each selectDocList
        /// row; the other tests cut or replace PAT_NM and DIAG_TXT in this text.
        /// </summary>
        internal const string Form = "{\"metadata\":{\"YKIHO\":\"12345678\",\"SUPL_DATA_FOM_CD\":\"EF001\"},\"elements\":{\"PAT_NM\":\"홍길동\",\"DIAG_TXT\":\"감기\"}}";

        /// <summary>
        /// xUnit builds a new instance for every test, so each test starts from the shipped config
        /// with the encrypted Ykiho and an empty hiraiea.exe.config.
        /// </summary>
        public BrokerTests()
        {
            StandIn.Start();
            AppFolder.ResetSettings("Ykiho", EncryptionUtil.EncryptStringToBytes(Ykiho));
        }

        internal static Elmetro.Ef.Broker.NorvaTix StartBroker()
        {
            var window = Open();
            Click(window, "btnServerStart");
            // The log text is the failure message, so a start that did not happen shows the
            // broker's own reason.
            Assert.True(Find<Button>(window, "btnServerStop").Enabled, Log(window));
            return window;
        }

        internal static JObject Call(string operation, string body)
        {
            // Throws if the broker answers with anything but JSON, so a non-JSON answer fails the
            // test here.
            return JObject.Parse(StandIn.Post(operation, body));
        }

        /// <summary>The Access-Control-Allow-Origin that selectDoc answers a page of that origin with.</summary>
        private static string AllowedOrigin(string origin)
        {
            return StandIn.Pump(() =>
            {
                using (WebClient client = new WebClient())
                {
                    client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                    client.Headers["Origin"] = origin;
                    // The docNo has the server's D plus nine-digit format; only the response
                    // header is read, not the result.
                    client.UploadString("http://127.0.0.1:9000/selectDoc", "ykiho=12345678&docNo=D000000001");
                    // A missing header gives "", which is what an unlisted origin is compared
                    // with.
                    return client.ResponseHeaders["Access-Control-Allow-Origin"] ?? "";
                }
            });
        }

        [Fact]
        public void Server_start_listens_and_stop_closes()
        {
            Sandbox.Run(() =>
            {
                var window = StartBroker();
                Assert.Contains("Elmetro e-Form Broker Server Started", Log(window));
                Assert.Equal("실행 중", Find<Button>(window, "btnServerStart").Text);
                // The connect succeeding proves port 9000 is open; the same connect after stopping
                // must throw.
                new TcpClient("127.0.0.1", 9000).Close();

                Click(window, "btnServerStop");
                // Waits 300 ms inside StandIn.Pump before the window and port are checked.
                StandIn.Pump(() => { System.Threading.Thread.Sleep(300); return 0; });
                Assert.True(Find<Button>(window, "btnServerStart").Enabled);
                Assert.Contains("Elmetro e-Form Broker Stopped", Log(window));
                Assert.Throws<SocketException>(() => new TcpClient("127.0.0.1", 9000));
            });
        }

        [Fact]
        public void CreateDoc_submits_a_valid_form_and_refuses_a_missing_required_item_in_the_providers_words()
        {
            // the provider's own database (data/<ykiho>.db) overrides a standard message
            string provider = AppFolder.File("data/" + Ykiho + ".db");
            // WaitForExit makes sure the table exists before the broker starts. The row's template
            // takes an item's display name as {0} and its code as {1}.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("sqlite3", provider + " \"CREATE TABLE TBL_COMM_ELMETRO (COMM_TY_CD TEXT, COMM_CD TEXT, COMM_CD_NM TEXT);"
                + " INSERT INTO TBL_COMM_ELMETRO VALUES ('MSG_CD', 'error.agent.required', '{0}({1})을 입력하세요.');\"") { UseShellExecute = false }).WaitForExit();
            // The provider database is deleted even on failure, so later tests see only the
            // standard messages.
            try
            {
                Sandbox.Run(() =>
                {
                    StartBroker();
                    JObject created = Call("createDoc", "jsonData=" + Uri.EscapeDataString(Form));
                    Assert.True((bool)created["result"], created.ToString());
                    string docNo = (string)created["data"]["docNo"];

                    // The server drops currentPage and recordCountPerPage from filtering and keeps
                    // rows with ykiho 12345678 and smitYn Y. Summary gives smitYn Y only to SMIT
                    // documents, and 100 rows per page keeps the new one on page 1.
                    JObject list = Call("selectDocList", "ykiho=12345678&smitYn=Y&currentPage=1&recordCountPerPage=100");
                    Assert.Equal("SMIT", (string)list["data"].Single(d => (string)d["docNo"] == docNo)["stat"]);

                    // Without PAT_NM the template gives 환자성명(PAT_NM)을 입력하세요. The answer uses
                    // ErrorCode/ErrorMessage keys and an error.agent code, neither of which the
                    // server produces, so the refusal comes from the broker.
                    JObject refused = Call("createDoc", "jsonData=" + Uri.EscapeDataString(Form.Replace("\"PAT_NM\":\"홍길동\",", "")));
                    Assert.Equal("error.agent.validation", (string)refused["ErrorCode"]);
                    Assert.StartsWith("환자성명(PAT_NM)을 입력하세요.", (string)refused["ErrorMessage"]);
                });
            }
            finally
            {
                File.Delete(provider);
            }
        }

        [Fact]
        public void WebSocket_routes_select_and_change_a_temporary_document()
        {
            Sandbox.Run(() =>
            {
                StartBroker();
                // Uri.EscapeDataString sends + as %2B and % as %25. Reading the text back
                // unchanged shows neither the broker nor the server turned + into a space or
                // decoded twice.
                string docNo = (string)Call("createTmpDoc", "jsonData=" + Uri.EscapeDataString(Form.Replace("감기", "A+B 5%")))["data"]["docNo"];

                JObject doc = Call("selectDoc", "ykiho=12345678&docNo=" + docNo);
                Assert.Equal("TMP", (string)doc["data"]["stat"]);
                Assert.Equal("홍길동", (string)doc["data"]["elements"]["PAT_NM"]);
                Assert.Equal("A+B 5%", (string)doc["data"]["elements"]["DIAG_TXT"]);

                // the loaded document, changed and saved again as it came (with its isValid)
                JObject loaded = (JObject)doc["data"];
                // The server finds the document to update by metadata.DOC_NO and metadata.YKIHO.
                // The stored docNo is a top-level field, so it has to be copied in here.
                loaded["metadata"]["DOC_NO"] = docNo;
                loaded["elements"]["PAT_NM"] = "김철수";
                // Allowed only while stat is TMP. The server keeps docNo, ykiho, stat, creDt and
                // reqDataNo from the stored document and overwrites whatever loaded carries for
                // them.
                Assert.True((bool)Call("updateTmpDoc", "jsonData=" + Uri.EscapeDataString(loaded.ToString()))["result"]);
                Assert.Equal("김철수", (string)Call("selectDoc", "ykiho=12345678&docNo=" + docNo)["data"]["elements"]["PAT_NM"]);

                // only pages of the document server may read the answers
                Assert.Equal("http://127.0.0.1:9080", AllowedOrigin("http://127.0.0.1:9080"));
                // Another port is another origin, so no Access-Control-Allow-Origin comes back.
                Assert.Equal("", AllowedOrigin("http://127.0.0.1:8080"));

                // Turns the document from TMP into SMIT.
                Assert.True((bool)Call("updateTmpDocStat", "ykiho=12345678&docNo=" + docNo)["result"]);
                // deleteTmpDoc needs stat TMP, so after the change above the server answers
                // error.server.docStat with result false.
                Assert.False((bool)Call("deleteTmpDoc", "ykiho=12345678&docNo=" + docNo)["result"]);
                // No document with this number is created, so the server answers
                // error.server.noDoc.
                Assert.False((bool)Call("selectDoc", "ykiho=12345678&docNo=D999999999")["result"]);
            });
        }

        [Fact]
        public void SelectLinkUrl_answers_the_menus_address()
        {
            Sandbox.Run(() =>
            {
                StartBroker();
                JObject link = Call("selectLinkUrl", "menuId=EF0102");
                // menus.json holds this address. It points at the efweb/page route, where the
                // server answers an HTML page titled with the menu id.
                Assert.Equal("http://127.0.0.1:9080/efweb/page/EF0102.html", (string)link["data"]["menuUrlAddr"]);
            });
        }

        [Fact]
        public void RequestData_answers_the_forms_question_items()
        {
            Sandbox.Run(() =>
            {
                StartBroker();
                // The server picks DY001 from forms.json and answers one ListData entry per item,
                // in the file's order.
                JObject answer = Call("requestData", "jsonData=" + Uri.EscapeDataString("{\"formCd\":\"DY001\"}"));
                Assert.Equal(new[] { "Q01", "Q02" }, answer["ListData"].Select(i => (string)i["itemCd"]).ToArray());
            });
        }

        [Fact]
        public void Proxy_uploads_and_downloads_the_same_bytes_and_passes_other_calls()
        {
            Sandbox.Run(() =>
            {
                StartBroker();
                byte[] content = Encoding.UTF8.GetBytes("첨부 파일 내용 \u0001\u00ff");
                string boundary = "----test";
                // An apndDataNo of 0 makes the server give a new A plus nine-digit number. The
                // \r\n before the closing boundary is stripped from the file part, and the final
                // -- part has no header break, so it is skipped.
                byte[] body = Encoding.UTF8.GetBytes("--" + boundary + "\r\nContent-Disposition: form-data; name=\"apndDataNo\"\r\n\r\n0\r\n--" + boundary
                    + "\r\nContent-Disposition: form-data; name=\"file\"; filename=\"a.bin\"\r\n\r\n").Concat(content).Concat(Encoding.UTF8.GetBytes("\r\n--" + boundary + "--\r\n")).ToArray();
                JObject uploaded = JObject.Parse(StandIn.Pump(() =>
                {
                    using (WebClient client = new WebClient())
                    {
                        client.Headers[HttpRequestHeader.ContentType] = "multipart/form-data; boundary=" + boundary;
                        // A leading byte order mark is cut so the text begins at the JSON.
                        return Encoding.UTF8.GetString(client.UploadData("http://127.0.0.1:9000/proxy/emrmgr/upload", body)).TrimStart((char)0xFEFF);
                    }
                }));

                // Both numbers come from the upload answer; the download must match them both.
                byte[] downloaded = StandIn.Get("proxy/emrmgr/download?apndDataNo=" + uploaded["data"]["apndDataNo"] + "&fileNo=" + uploaded["data"]["fileNo"]);
                Assert.Equal(content, downloaded);

                // The body is empty and the server only echoes the serverType and ykiho it
                // receives, so Ope and the ykiho here were added by the broker.
                JObject type = Call("proxy/emrmgr/getServerType", "");
                Assert.Equal("Ope", (string)type["data"]["serverType"]);
                Assert.Equal(Ykiho, (string)type["data"]["ykiho"]);
            });
        }

        [Fact]
        public void Root_path_answers_404_and_the_broker_keeps_listening()
        {
            Sandbox.Run(() =>
            {
                StartBroker();
                // StandIn.Get("") requests the root path; the test requires a 404 rather than
                // another status or an exception.
                WebException notFound = Assert.Throws<WebException>(() => StandIn.Get(""));
                Assert.Equal(HttpStatusCode.NotFound, ((HttpWebResponse)notFound.Response).StatusCode);
                Assert.True((bool)Call("selectLinkUrl", "menuId=EF0101")["result"]);
            });
        }

        [Fact]
        public void DocService_calls_through_the_started_broker()
        {
            Sandbox.Run(() =>
            {
                StartBroker();
                DocService service = new DocService();
                string docNo = (string)JObject.Parse(service.createTmpDoc(Ykiho, Form))["data"]["docNo"];

                // A 19-digit number is accepted and stored on the document as reqDataNo.
                Assert.True((bool)JObject.Parse(service.updateTmpDocReqSdbkNo(Ykiho, docNo, "2024000000000000001"))["result"]);
                // The server sets reqDataNo whatever its value, so rejecting 12AB is the broker's
                // own check. The key here is lowercase errorCode.
                Assert.Equal("error.agent.invalidReqDataNo", (string)JObject.Parse(service.updateTmpDocReqSdbkNo(Ykiho, docNo, "12AB"))["errorCode"]);
                // The stored number is still the first one, so the rejected call changed nothing.
                Assert.Equal("2024000000000000001", (string)JObject.Parse(service.selectDoc(Ykiho, docNo))["data"]["reqDataNo"]);

                // The menu list arrives as a JSON string inside data and is parsed a second time.
                JArray links = JArray.Parse((string)JObject.Parse(service.selectLinkList("EF"))["data"]);
                Assert.Equal(new[] { "EF0101", "EF0102" }, links.Select(l => (string)l["menuId"]).ToArray());

                DataSet rules = null;
                string error = null;
                // Fills rules by reference; its first table must hold two rows.
                Assert.True(service.GetStdVldData(ref rules, ref error));
                Assert.Equal(2, rules.Tables[0].Rows.Count);
            });
        }

        [Fact]
        public void WebViewer_opens_the_document_server_page_in_the_browser()
        {
            string log = AppFolder.File(Path.Combine("browser", "Browser.log"));
            File.Delete(log);
            // The broker opens pages with the command in BROWSER, here Browser.exe run under mono.
            Environment.SetEnvironmentVariable("BROWSER", "mono " + AppFolder.File(Path.Combine("browser", "Browser.exe")));
            Sandbox.Run(() => new DocService().WebViewer("EF0101"));

            // Polls for up to 300 × 100 ms = 30 s, because the browser process writes its log
            // after the call has returned.
            for (int i = 0; i < 300 && !File.Exists(log); i++)
                System.Threading.Thread.Sleep(100);
            // The URL followed by 200 means the page was fetched from the server's efweb/page
            // route.
            Assert.Contains("http://127.0.0.1:9080/efweb/page/EF0101.html 200", File.ReadAllText(log));
        }

        [Fact]
        public void DynamicMcService_uploads_the_attached_file_before_the_request()
        {
            // No broker and no Sandbox here: DynamicMcService posts straight to the dymgr route of
            // the server on 9080.
            StandIn.Start();
            string file = Path.Combine(AppFolder.Path, "attached.txt");
            File.WriteAllText(file, "동적양식 첨부");
            string json = "{\"formCd\":\"DY001\",\"elements\":{\"APND_DATA_NO\":[{\"TYPE\":\"apnd_data\",\"ROW_STAT\":\"C\",\"APND_DATA_NO\":\"\",\"FILE_NO\":\"\",\"LOCAL_FILE_PTH\":\"" + file + "\"}]}}";

            // ROW_STAT C with empty APND_DATA_NO and FILE_NO marks a new attachment to send from
            // LOCAL_FILE_PTH.
            JObject answer = JObject.Parse(new DynamicMcService().requestData(Ykiho, json, "http://127.0.0.1:9080/dymgr/requestData", ""));

            // The server copies the form's url from forms.json into every ListData entry.
            Assert.Equal("", (string)answer["ListData"][0]["url"]);
            // The server returns elements.APND_DATA_NO as it received it. Numbers that download
            // the file's text therefore show the upload finished before the request was sent.
            JToken apnd = answer["apndData"][0];
            using (WebClient client = new WebClient())
                Assert.Equal("동적양식 첨부", Encoding.UTF8.GetString(client.DownloadData("http://127.0.0.1:9080/filemgr/download?apndDataNo=" + apnd["APND_DATA_NO"] + "&fileNo=" + apnd["FILE_NO"])));
        }

        [Fact]
        public void Stopping_the_log_records_no_new_lines()
        {
            Sandbox.Run(() =>
            {
                var window = StartBroker();
                Click(window, "btnLogStop");
                // After stopping, the button offers 기록시작, to start recording again.
                Assert.Equal("기록시작", Find<Button>(window, "btnLogStop").Text);
                string before = Log(window);
                Call("selectLinkUrl", "menuId=EF0101");
                Assert.Equal(before, Log(window));

                Click(window, "btnLogStop");
                Call("selectLinkUrl", "menuId=EF0101");
                // Once recording is back on, each call is logged as its operation name and the
                // caller's address.
                Assert.Contains("selectLinkUrl(127.0.0.1)", Log(window));
            });
        }

        [Fact]
        public void ReStartToken_setting_starts_the_server_on_load()
        {
            // This overrides the constructor's settings. Every key given must already exist in
            // shipped.config, or SelectSingleNode gives null and the reset throws.
            AppFolder.ResetSettings("Ykiho", EncryptionUtil.EncryptStringToBytes(Ykiho), "Broker.ReStartToken", "Y");
            Sandbox.Run(() =>
            {
                var window = Open();
                // No click: with Broker.ReStartToken Y the window has started the server by
                // itself.
                Assert.True(Find<Button>(window, "btnServerStop").Enabled, Log(window));
                new TcpClient("127.0.0.1", 9000).Close();
            });
        }

        [Fact]
        public void Requests_carry_the_sign_in_token_only_when_UseToken_is_Y()
        {
            Sandbox.Run(() =>
            {
                HttpUtil http = new HttpUtil();
                Elmetro.Ef.Broker.Model.Response.Response<DBNull> error = null;
                Assert.True(new DocService().SetUserToken(http, Ykiho, ref error));
                Assert.Equal(Ykiho, http.TokenHeader.UserId);
                Assert.False(string.IsNullOrEmpty(http.TokenHeader.AuthenticationMac));
            });
            // ResetSettings starts again from shipped.config, so the encrypted Ykiho set by the
            // constructor is replaced by the shipped value; the ykiho is passed as an argument
            // below.
            AppFolder.ResetSettings("Server.UseToken", "N");
            Sandbox.Run(() =>
            {
                HttpUtil http = new HttpUtil();
                Elmetro.Ef.Broker.Model.Response.Response<DBNull> error = null;
                Assert.True(new DocService().SetUserToken(http, Ykiho, ref error));
                Assert.Null(http.TokenHeader);
            });
        }

        [Fact]
        public void The_SSO_page_is_opened_again_after_an_attempt_that_failed()
        {
            // Stops the server so that port 9080 is free. The first SSO attempt then finds no
            // page, and the test can listen on that port itself.
            StandIn.Stop();
            Sandbox.Run(() =>
            {
                Elmetro.Ef.Broker.Contract.PublicTokenService.SsoBrowser("signed", Ykiho);   // no SSO page to open

                HttpListener page = new HttpListener();
                page.Prefixes.Add("http://127.0.0.1:9080/efweb/kcase/");
                page.Start();
                try
                {
                    var opened = page.GetContextAsync();
                    // Closing the response keeps the broker's browser from waiting on an open
                    // request.
                    opened.ContinueWith(c => c.Result.Response.Close());
                    Elmetro.Ef.Broker.Contract.PublicTokenService.SsoBrowser("signed", Ykiho);
                    // Waits up to 5 s for the second attempt to reach the page.
                    Assert.True(opened.Wait(5000), "the SSO page was not opened");
                    Assert.Equal("/efweb/kcase/agentMakeToken.jsp", opened.Result.Request.Url.AbsolutePath);
                }
                finally
                {
                    page.Close();
                }
            });
        }

        [Fact]
        public void Compressed_document_bodies_are_base64_gzip_of_the_json()
        {
            // The server's Text method undoes the same Base64-then-gzip packing when a body does
            // not start with {.
            string packed = HttpUtil.Compression(Form);
            using (GZipStream zip = new GZipStream(new MemoryStream(Convert.FromBase64String(packed)), CompressionMode.Decompress))
            using (StreamReader reader = new StreamReader(zip, Encoding.UTF8))
                Assert.Equal(Form, reader.ReadToEnd());
        }
    }
}
