/*
 * Tests for helper classes that run in the test's own domain: reading component versions from
 * settings, checking and sending HTTP requests, and loading the rule and message database. The
 * constructor resets the app folder's settings before every test. Two tests open an HttpListener
 * on fixed local ports, so those ports must be free. One test briefly renames the database file.
 */
using System;
using System.IO;
using Elmetro.Ef.Broker.Control;
using Elmetro.Ef.Broker.Enum;
using Elmetro.Ef.Broker.Util;
using Xunit;

namespace NorvaTix.Tests
{
    public class RuleTests
    {
        /// <summary>
        /// xunit makes a new instance of the class for each test, so every test starts from freshly
        /// reset settings.
        /// </summary>
        public RuleTests()
        {
            AppFolder.ResetSettings();
        }

        [Fact]
        public void Common_reads_component_versions_from_hiraiea_config()
        {
            // Only two keys are written, so the agent key is missing and is expected to come back
            // as an empty string rather than null.
            AppFolder.WriteVersions("<add key=\"Elmetro.Ef.Agent.Update\" value=\"1.2.0\" /><add key=\"Elmetro.Ef.Eform\" value=\"3.1\" />");

            Common sys = new Common();

            Assert.Equal("1.2.0", sys.AgentUpdateVersion);
            Assert.Equal("3.1", sys.EfComVersion);
            Assert.Equal("", sys.AgentVersion);
        }

        [Fact]
        public void HttpUtil_Validate_refuses_a_request_without_url_or_p12_certificate()
        {
            // With NonTLS and no Url the first check fails; once a Url is set the same call
            // passes, so NonTLS needs only a Url.
            HttpUtil http = new HttpUtil { SecurityType = HSecurityTypeEnum.NonTLS };
            Assert.Equal("Url 정보가 누락 되었습니다.", Assert.Throws<Exception>(() => http.Validate()).Message);

            http.Url = "http://127.0.0.1:9080/emrmgr/selectDoc";
            http.Validate();

            // P12 adds two checks, and they fail in this order: first the certificate path, then
            // its password.
            http.SecurityType = HSecurityTypeEnum.P12;
            Assert.Equal("인증서 파일경로는 필수 정보 입니다.", Assert.Throws<Exception>(() => http.Validate()).Message);
            http.CertFilePath = "cert.p12";
            Assert.Equal("인증서의 비밀번호를 알 수 없습니다.", Assert.Throws<Exception>(() => http.Validate()).Message);
            // Validation() gathers the failures instead of throwing: with a Url but P12 and no
            // certificate data, both the path and the password are missing, which gives 2.
            Assert.Equal(2, new HttpUtil { Url = "x", SecurityType = HSecurityTypeEnum.P12 }.Validation().Count);
        }

        [Fact]
        public void HttpUtil_sends_plain_text_as_text_plain()
        {
            System.Net.HttpListener server = new System.Net.HttpListener();
            server.Prefixes.Add("http://127.0.0.1:9081/");
            server.Start();
            try
            {
                // The accept starts before the request is sent so the listener is already waiting;
                // closing the response ends the exchange so the client is not left waiting for a
                // reply.
                var asked = server.GetContextAsync();
                asked.ContinueWith(c => c.Result.Response.Close());
                new HttpUtil { Url = "http://127.0.0.1:9081/emrmgr/selectDoc", SecurityType = HSecurityTypeEnum.NonTLS }.Request(HHttpRequestMethodEnum.POST, HContentTypeEnum.PlainText, "docNo=D000000001");
                // PlainText must reach the server with the UTF-8 charset attached.
                Assert.Equal("text/plain;charset=UTF-8", asked.Result.Request.ContentType);
            }
            finally
            {
                server.Close();
            }
        }

        [Fact]
        public void MessageUtil_loads_todays_rules_and_formats_messages()
        {
            MessageUtil messages = new MessageUtil();
            messages.GetStdVldData();

            Assert.True(messages.IsConnected);
            Assert.Equal("", messages.StrErrMsg);
            // The database is expected to hold exactly two rule rows, in this order.
            Assert.Equal(new[] { "PAT_NM", "DIAG_TXT" }, Array.ConvertAll(messages.DsData.Tables[0].Select(), r => r["FOM_CZITM_CD"].ToString()));
            // The code prefixes the text, and the label and item code are filled into that code's
            // template.
            Assert.Equal("error.agent.required : 환자성명(PAT_NM) 항목은 필수입니다.", messages.SetMessage("error.agent.required", "환자성명", "PAT_NM"));
            Assert.Equal("error.unknown", messages.SetMessage("error.unknown"));
        }

        [Fact]
        public void MessageUtil_without_the_database_is_not_connected_and_returns_codes()
        {
            string db = Path.Combine(AppFolder.Path, "data", "std_vld_elmetro.db");
            // Renaming the file takes the database away; the finally deletes whatever the test
            // left at the path and moves the file back so later tests still find it.
            File.Move(db, db + ".off");
            try
            {
                MessageUtil messages = new MessageUtil();
                messages.GetStdVldData();

                Assert.False(messages.IsConnected);
                Assert.NotEqual("", messages.StrErrMsg);
                Assert.Equal("error.agent.required", messages.SetMessage("error.agent.required", "환자성명", "PAT_NM"));
            }
            finally
            {
                File.Delete(db);
                File.Move(db + ".off", db);
            }
        }
    }
}
