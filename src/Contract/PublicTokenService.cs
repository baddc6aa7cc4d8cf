/*
 * Reads deployment settings from a config file beside the executable and uses them to build the
 * SSO server base URL, then opens a single SSO browser window that posts signed data to that
 * server. GetSsoUrl and SsoBrowser both read settings through GetAppConfig, which opens the file
 * fresh on every call. SsoBrowser shares the static bExec flag with a timer thread so that
 * repeated calls within five seconds open no further windows. SetValueBySectionNameAndKey writes
 * the running AppDomain's config file instead and reads the value back through
 * ConfigurationManager.
 */
using Elmetro.Ef.Broker.Util;
using Elmetro.Token.Model;
using Elmetro.TokenUtil;
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using System.Web;
using System.Windows;
using System.Xml;
using System.Windows.Forms;

namespace Elmetro.Ef.Broker.Contract
{
    public class PublicTokenService
    {
        public static AuthToken _publicToken;

        /// <summary>
        /// Cdecl must match the native export's calling convention, or the stack is left unbalanced
        /// after each call.
        /// </summary>
        [DllImport("KAccessCSAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int fnGetToken(StringBuilder getToken);

        [DllImport("KAccessCSAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int fnLogOut();
        private static string _currentPath = System.Windows.Forms.Application.StartupPath;

        private static bool bExec = false;

        /// <summary>
        /// GetSafeUninitializedObject runs no constructor, so every LogUtil field starts at its
        /// default value.
        /// </summary>
        private static LogUtil _logUtil = FormatterServices.GetSafeUninitializedObject(typeof(LogUtil)) as LogUtil;

        private static readonly string logger = "API";

        private static string currentPath = System.Windows.Forms.Application.StartupPath;

        private static string _configFileName = "NorvaTix.exe.config";

        public static bool _TokenLoginStatus = false;

        public static string GetSsoUrl()
        {
            string ssoSchema = "http";
            string ip = "";
            string port = "";

            // A missing key gives an empty string rather than null, so the Equals call below
            // cannot throw.
            string serverType = PublicTokenService.GetAppConfig("Server.Type");

            //서버타입이 Brk 타입이면 SSO 호출하지 않음 > "" 반환
            if (serverType.Equals("Brk"))
            {
                return string.Empty;
            }

            // A missing key also yields an empty string here, so the catch only sees failures in
            // opening or reading the file itself.
            try
            {
                //config 에서 배포서버타입에 해당하는 SSO ip, port 가져오기
                ip = PublicTokenService.GetAppConfig(string.Format("DocServer.{0}.IPAddress", serverType));
                port = PublicTokenService.GetAppConfig(string.Format("DocServer.{0}.Port", serverType));
            }
            catch 
            {
                throw new InvalidOperationException($"config 파일에서 {"DocServer." + serverType + ".IPAddress"} 또는 {"DocServer." + serverType + ".Port"} 에 해당하는 값을 찾을 수 없습니다.");
            }


            string isSecure = PublicTokenService.GetAppConfig("Server.Secure");

            // Only "Y" or "y" selects https; any other value, including an empty one, keeps http.
            if (isSecure.Equals("Y") || isSecure.Equals("y"))
            {
                ssoSchema = "https";
            }

            return string.Format("{0}://{1}:{2}/", new object[3]
            {
            ssoSchema,
            ip,
            port
            });
        }
        /// <summary>
        /// 통합요양기관번호 조회 후 전자문서서버 브라우저를 로딩함으로 세션건립.
        /// </summary>
        /// <param name="yadmidSignedDatapath"></param>
        /// <param name="ykiho"></param>
        /// <returns></returns>
        public static string SsoBrowser(string yadmidSignedDatapath, string ykiho)
        {
            // Every path returns an empty string, so callers can learn nothing from the result.
            try
            {
                //한번에 브라우저가 하나만 뜨도록 확인
                if(bExec == false)
                {
                    // The flag is set before any work, so calls arriving while the window is
                    // opening are turned away.
                    bExec = true;

                    string url, yadmidData;
                    string ssoUrl = PublicTokenService.GetSsoUrl();

                    //ssoUrl 이 "" 일 경우 sso 다이렉트 연결임으로 SSO브라우저 띄우지 않고 return "" 한다.
                    if (string.IsNullOrEmpty(ssoUrl))
                    {
                        // The flag is cleared at once here because no timer thread is started on
                        // this path.
                        bExec = false;
                        return string.Empty;
                    }

                    url = string.Format("{0}{1}", ssoUrl, "efweb/kcase/agentMakeToken.jsp");//sso세션브라우저 접속 URL

                    // The body becomes "signedData=<path>&CF=ok&ykiho=<ykiho>", with both values
                    // inserted exactly as passed.
                    yadmidData = "signedData=" + yadmidSignedDatapath + "&CF=ok" + "&ykiho=" + ykiho;//POST array send to SSO

                    SSOWebBrowser.getSSOWebBrowserInstance().NavigateWithPostData(url, yadmidData);
                    _logUtil.SaveErrorLog("SsoBrowser : 브라우저가 실행 되었습니다.", logger, "DEBUG");

                    //최초 한번 호출 후 5초동안은 다시 호출 하지 않는다.
                    Thread thread = new Thread(() =>
                    {
                        // The flag is cleared only after the sleep, so this thread sets the length
                        // of the lockout.
                        Thread.Sleep(5000);
                        bExec = false;
                        _logUtil.SaveErrorLog("SsoBrowser : bExec false 완료", logger, "DEBUG");
                    });
                    thread.Start();
                }
                else
                {
                    _logUtil.SaveErrorLog("SsoBrowser : 최초 브라우저 실행 이후 대기중입니다.", logger, "DEBUG");
                }

                return string.Empty;
            }
            catch (System.Exception ex)
            {
                string message = ex.ToString();
                // no browser was opened: the next call may try again
                bExec = false;
                _logUtil.SaveErrorLog("SsoBrowser : " + message, logger, "ERROR");
                return string.Empty;
            }
        }


        /// <summary>
        /// This writes the config file of the running AppDomain, while GetAppConfig reads
        /// NorvaTix.exe.config under the startup path.
        /// </summary>
        public static string SetValueBySectionNameAndKey(string sectionName, string key, string value)
        {
            XmlDocument doc = new XmlDocument();

            doc.Load(System.AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);

            // The XPath matches an add element under the named section with the given key
            // attribute, anywhere in the document.
            var node = doc.SelectSingleNode(string.Format("//{0}/add[@key='{1}']", sectionName, key));

            if (node != null)
            {
                // An existing entry must carry a value attribute for this assignment to succeed.
                node.Attributes["value"].Value = value;

            }
            else
            {
                var element = doc.CreateElement("add");
                element.SetAttribute("key", key);
                element.SetAttribute("value", value);
                var appSettings = doc.SelectSingleNode("//" + sectionName);
                // If the section element does not exist, no entry is added, but the file is still
                // saved unchanged.
                if (appSettings != null)
                {
                    appSettings.AppendChild(element);
                }
            }
            doc.Save(System.AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);
            // RefreshSection makes the next GetSection read the saved file rather than its cached
            // copy.
            System.Configuration.ConfigurationManager.RefreshSection(sectionName);

            // The value read back is empty if the section was missing or its handler does not
            // produce a NameValueCollection.
            return GetValueBySectionNameAndKey(sectionName, key);
        }
        private static string GetValueBySectionNameAndKey(string sectionName, string key)
        {
            string retVal = string.Empty;


            var section = System.Configuration.ConfigurationManager.GetSection(sectionName) as NameValueCollection;

            if (section != null)
            {
                var settings = section[key];
                if (settings != null)
                {
                    retVal = settings.ToString();
                }
            }

            return retVal;
        }
        private static string GetValueBySectionNameAndKeyUpdate(string sectionName, string key)
        {
            string retVal = string.Empty;
            
            // Same lookup as GetValueBySectionNameAndKey.
            var section = System.Configuration.ConfigurationManager.GetSection(sectionName) as NameValueCollection;
            
            if (section != null)
            {
                var settings = section[key];
                if (settings != null)
                {
                    retVal = settings.ToString();
                }
            }

            return retVal;
        }


        private static System.Configuration.Configuration Openconfigurtion(string configFile)
        {
            System.Configuration.Configuration config = null;
            // A blank path opens the running executable's own config; any other path is mapped as
            // an exe config file.
            if (string.IsNullOrWhiteSpace(configFile))
                config = System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.None);
            else
            {
                config = System.Configuration.ConfigurationManager.OpenMappedExeConfiguration(new System.Configuration.ExeConfigurationFileMap() { ExeConfigFilename = configFile }, System.Configuration.ConfigurationUserLevel.None);
            }
            return config;
        }




        public static string GetAppConfig(string key, string configfile)
        {
            System.Configuration.Configuration config = Openconfigurtion(configfile);
            string value = string.Empty;
            // Checking AllKeys first means an absent key returns an empty string instead of
            // dereferencing a missing element.
            if (config.AppSettings.Settings.AllKeys.Contains(key))
            {
                value = config.AppSettings.Settings[key].Value;
            }
            return value;
        }
        public static string GetAppConfig(string key)
        {
            // Reads the settings file next to the executable, e.g. "<startup
            // folder>\NorvaTix.exe.config".
            return PublicTokenService.GetAppConfig(key, string.Format("{0}\\{1}", currentPath, _configFileName));
        }

    }
}
