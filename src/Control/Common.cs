/*
 * Loads component version strings from hiraiea.exe.config in the executable's folder into string
 * properties when a Common is constructed. It also edits appSettings entries in config files at
 * the XML level. LoadSystemProperties reads each key through GetAppConfig. A missing or unreadable
 * key leaves its property empty, and SetValueBySectionNameAndKeyAgent writes the key back as an
 * empty entry. Each setter loads the whole file with XmlDocument, replaces or appends one add
 * element, and saves it. The three setters differ only in their target file and in whether
 * ConfigurationManager.RefreshSection follows the save.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using Elmetro.Ef.Broker.Util;

namespace Elmetro.Ef.Broker.Control
{
    [Guid("4F48C3DE-5665-40E1-9168-FCDC35EC3D3C")]
    public class Common
    {
        SystemProperties properties;

        /// <summary>
        /// LoadSystemProperties fills most version fields once, each from one appSettings key, and
        /// each is then a non-null string that is empty when its key was missing or could not be
        /// read. eformVersion, chunaVersion and bkVersion are not read there and stay null until
        /// their setters are called.
        /// </summary>
        string agentVersion;
        string comVersion;
        string apiVersion;
        string eformVersion;
        string tokenVersion;
        string agentUpdateVersion;
        string stdVldElmetroVersion;
        string viewVersion;
        string chunaVersion;
        string wsVersion;
        string etcVersion;
        string fuVersion;
        string msVersion;
        string dyVersion;
        string bkVersion;
        string efComVersion;
        string chunaComVersion;
        /// <summary>
        /// Path.Combine with a single argument returns it unchanged, so this is the executable's
        /// folder followed by \hiraiea.exe.config. Field initializers run before the constructor
        /// body, so the path is already set when LoadSystemProperties uses it.
        /// </summary>
        private string currentPath = Path.Combine(Application.StartupPath) + @"\hiraiea.exe.config";


        /// <summary>
        /// The file is read only once, here. Later changes to the file reach these properties only
        /// through their setters, and setting a property does not write back to the file.
        /// </summary>
        public Common()
        {

            LoadSystemProperties();
        }


        public SystemProperties Properties
        {
            get { return properties; }
            set { properties = value; }
        }

        public string AgentVersion
        {
            get { return agentVersion; }
            set { agentVersion = value; }
        }

        public string AgentUpdateVersion
        {
            get { return agentUpdateVersion; }
            set { agentUpdateVersion = value; }
        }

        public string ComVersion
        {
            get { return comVersion; }
            set { comVersion = value; }
        }

        public string ApiVersion
        {
            get { return apiVersion; }
            set { apiVersion = value; }
        }

        public string EformVersion
        {
            get { return eformVersion; }
            set { eformVersion = value; }
        }

        public string TokenVersion
        {
            get { return tokenVersion; }
            set { tokenVersion = value; }
        }

        public string StdVldElmetroVersion
        {
            get { return stdVldElmetroVersion; }
            set { stdVldElmetroVersion = value; }
        }
        public string ViewVersion
        {
            get { return viewVersion; }
            set { viewVersion = value; }
        }

        public string ChunaVersion
        {
            get { return chunaVersion; }
            set { chunaVersion = value; }
        }

        public string WebSocketVersion
        {
            get { return wsVersion; }
            set { wsVersion = value; }
        }


        /// <summary>
        /// Shares the etcVersion field with EtcVersion, so setting either one changes both.
        /// </summary>
        public string EtcFileVersion
        {
            get { return etcVersion; }
            set { etcVersion = value; }
        }

        public string FuVersion
        {
            get { return fuVersion; }
            set { fuVersion = value; }
        }

        public string MsVersion
        {
            get { return msVersion; }
            set { msVersion = value; }
        }

        public string DyVersion
        {
            get { return dyVersion; }
            set { dyVersion = value; }
        }

        public string BkVersion
        {
            get { return bkVersion; }
            set { bkVersion = value; }
        }

        public string EfComVersion
        {
            get { return efComVersion; }
            set { efComVersion = value; }
        }

        public string ChunaComVersion
        {
            get { return chunaComVersion; }
            set { chunaComVersion = value; }
        }

        public string EtcVersion
        {
            get { return etcVersion; }
            set { etcVersion = value; }
        }

        /// <summary>
        /// GetSafeUninitializedObject creates the logger without running any LogUtil constructor or
        /// field initializer. The one instance is shared by every Common object.
        /// </summary>
        private static LogUtil _logUtil = System.Runtime.Serialization.FormatterServices.GetSafeUninitializedObject(typeof(LogUtil)) as LogUtil;
        /// <summary>
        /// Source name passed with every error this class logs.
        /// </summary>
        static readonly string logger = "Agent Ef Broker SystemTray";

        /// <summary>
        /// Each key is read in its own try so that one failure does not stop the others. Config
        /// keys are component names, not property names: EfComVersion comes from Elmetro.Ef.Eform
        /// and ChunaComVersion from Elmetro.Ef.Chuna.
        /// </summary>
        private void LoadSystemProperties()
        {
            GetCurrentPath();

            // Every key below follows the same pattern. A present key, even with an empty value,
            // is kept as read. A missing key (null) becomes "" and an empty add entry is appended
            // to the file. A read that throws is logged, and the entry is rewritten as empty,
            // replacing any value the file held. Each write reloads and saves the whole file, so a
            // first run with all fourteen keys missing saves it fourteen times, each save
            // including the earlier additions.
            try
            {
                AgentVersion = GetAppConfig("Elmetro.Di.Agent");
                // GetAppConfig returns null for an absent key, so only an absent key triggers the
                // write; a stored empty value causes no save.
                if (AgentVersion == null)
                {
                    AgentVersion = "";
                    SetValueBySectionNameAndKeyAgent("appSettings", "Elmetro.Di.Agent", "");
                }


            }
            catch
            {
                AgentVersion = "";
                _logUtil.SaveErrorLog("현재 업데이트 대상 파일의 버전정보(AgentVersion)를 읽어오는데 실패했습니다.", logger, "ERROR");
                SetValueBySectionNameAndKeyAgent("appSettings", "Elmetro.Di.Agent", "");

            }

            try
            {
                ApiVersion = GetAppConfig("Elmetro.Di.Api");
                if (ApiVersion == null)
                {
                    ApiVersion = "";
                    SetValueBySectionNameAndKeyAgent("appSettings", "Elmetro.Di.Api", "");
                }

            }
            catch
            {
                ApiVersion = "";
                _logUtil.SaveErrorLog("현재 업데이트 대상 파일의 버전정보(ApiVersion)를 읽어오는데 실패했습니다.", logger, "ERROR");
                SetValueBySectionNameAndKeyAgent("appSettings", "Elmetro.Di.Api", "");

            }
            try
            {
                EfComVersion = GetAppConfig("Elmetro.Ef.Eform");
                if (EfComVersion == null)
                {
                    EfComVersion = "";
                    SetValueBySectionNameAndKeyAgent("appSettings", "Elmetro.Ef.Eform", "");
                }
            }
            catch
            {
                EfComVersion = "";
                _logUtil.SaveErrorLog("현재 업데이트 대상 파일의 버전정보(EfComVersion)를 읽어오는데 실패했습니다.", logger, "ERROR");
                SetValueBySectionNameAndKeyAgent("appSettings", "Elmetro.Ef.Eform", "");

            }
            try
            {
                TokenVersion = GetAppConfig("Elmetro.Token");
                if (TokenVersion == null)
                {
                    TokenVersion = "";
                    SetValueBySectionNameAndKeyAgent("appSettings", "Elmetro.Token", "");
                }
            }
            catch
            {
                TokenVersion = "";
                _logUtil.SaveErrorLog("현재 업데이트 대상 파일의 버전정보(TokenVersion)를 읽어오는데 실패했습니다.", logger, "ERROR");
                SetValueBySectionNameAndKeyAgent("appSettings", "Elmetro.Token", "");

            }
            try
            {
                ComVersion = GetAppConfig("Elmetro.Di.Com");
                if (ComVersion == null)
                {
                    ComVersion = "";
                    SetValueBySectionNameAndKeyAgent("appSettings", "Elmetro.Di.Com", "");
                }

            }
            catch
            {
                ComVersion = "";
                _logUtil.SaveErrorLog("현재 업데이트 대상 파일의 버전정보(ComVersion)를 읽어오는데 실패했습니다.", logger, "ERROR");
                SetValueBySectionNameAndKeyAgent("appSettings", "Elmetro.Di.Com", "");

            }

            try
            {
                AgentUpdateVersion = GetAppConfig("Elmetro.Ef.Agent.Update");
                if ((AgentUpdateVersion == null))
                {
                    AgentUpdateVersion = "";
                    SetValueBySectionNameAndKeyAgent("appSettings", "Elmetro.Ef.Agent.Update", "");
                }
            }
            catch
            {
                AgentUpdateVersion = "";
                _logUtil.SaveErrorLog("현재 업데이트 대상 파일의 버전정보(AgentUpdateVersion)를 읽어오는데 실패했습니다.", logger, "ERROR");
                SetValueBySectionNameAndKeyAgent("appSettings", "Elmetro.Ef.Agent.Update", "");

            }
            try
            {
                ChunaComVersion = GetAppConfig("Elmetro.Ef.Chuna");
                if (ChunaComVersion == null)
                {
                    ChunaComVersion = "";
                    SetValueBySectionNameAndKeyAgent("appSettings", "Elmetro.Ef.Chuna", "");
                }
            }
            catch
            {
                ChunaComVersion = "";
                _logUtil.SaveErrorLog("현재 업데이트 대상 파일의 버전정보(ChunaComVersion)를 읽어오는데 실패했습니다.", logger, "ERROR");
                SetValueBySectionNameAndKeyAgent("appSettings", "Elmetro.Ef.Chuna", "");

            }
            try
            {
                StdVldElmetroVersion = GetAppConfig("Std_Vld_Elmetro");
                if (StdVldElmetroVersion == null)
                {
                    StdVldElmetroVersion = "";
                    SetValueBySectionNameAndKeyAgent("appSettings", "Std_Vld_Elmetro", "");
                }
            }
            catch
            {
                StdVldElmetroVersion = "";
                _logUtil.SaveErrorLog("현재 업데이트 대상 파일의 버전정보(StdVldElmetroVersion)를 읽어오는데 실패했습니다.", logger, "ERROR");
                SetValueBySectionNameAndKeyAgent("appSettings", "Std_Vld_Elmetro", "");

            }
            try
            {
                ViewVersion = GetAppConfig("Elmetro.Ef.View");
                if (ViewVersion == null)
                {
                    ViewVersion = "";
                    SetValueBySectionNameAndKeyAgent("appSettings", "Elmetro.Ef.View", "");
                }
            }
            catch
            {
                ViewVersion = "";
                _logUtil.SaveErrorLog("현재 업데이트 대상 파일의 버전정보(ViewVersion)를 읽어오는데 실패했습니다.", logger, "ERROR");
                SetValueBySectionNameAndKeyAgent("appSettings", "Elmetro.Ef.View", "");

            }
            try
            {
                WebSocketVersion = GetAppConfig("Elmetro.Ef.WebSocket");
                if (WebSocketVersion == null)
                {
                    WebSocketVersion = "";
                    SetValueBySectionNameAndKeyAgent("appSettings", "Elmetro.Ef.WebSocket", "");
                }
            }
            catch
            {
                WebSocketVersion = "";
                _logUtil.SaveErrorLog("현재 업데이트 대상 파일의 버전정보(WebSocketVersion)를 읽어오는데 실패했습니다.", logger, "ERROR");
                SetValueBySectionNameAndKeyAgent("appSettings", "Elmetro.Ef.WebSocket", "");

            }
            try
            {
                EtcVersion = GetAppConfig("Elmetro.Ef.Etc");
                if (EtcVersion == null)
                {
                    EtcVersion = "";
                    SetValueBySectionNameAndKeyAgent("appSettings", "Elmetro.Ef.Etc", "");
                }
            }
            catch
            {
                EtcVersion = "";
                _logUtil.SaveErrorLog("현재 업데이트 대상 파일의 버전정보(EtcVersion)를 읽어오는데 실패했습니다.", logger, "ERROR");
                SetValueBySectionNameAndKeyAgent("appSettings", "Elmetro.Ef.Etc", "");

            }
            try
            {
                // This key's name differs from the property name, as do the keys read into
                // MsVersion and DyVersion below. Renaming a property does not change which key it
                // reads.
                FuVersion = GetAppConfig("Elmetro.Di.FileUpload");
                if (FuVersion == null)
                {
                    FuVersion = "";
                    SetValueBySectionNameAndKeyAgent("appSettings", "Elmetro.Di.FileUpload", "");
                }
            }
            catch
            {
                FuVersion = "";
                _logUtil.SaveErrorLog("현재 업데이트 대상 파일의 버전정보(ElmetroDiFileUpload)를 읽어오는데 실패했습니다.", logger, "ERROR");
                SetValueBySectionNameAndKeyAgent("appSettings", "Elmetro.Di.FileUpload", "");

            }
            try
            {
                MsVersion = GetAppConfig("Elmetro.Ef.Msc");
                if (MsVersion == null)
                {
                    MsVersion = "";
                    SetValueBySectionNameAndKeyAgent("appSettings", "Elmetro.Ef.Msc", "");
                }
            }
            catch
            {
                MsVersion = "";
                _logUtil.SaveErrorLog("현재 업데이트 대상 파일의 버전정보(ElmetroEfMsc)를 읽어오는데 실패했습니다.", logger, "ERROR");
                SetValueBySectionNameAndKeyAgent("appSettings", "Elmetro.Ef.Msc", "");

            }
            try
            {
                DyVersion = GetAppConfig("Elmetro.Dynamic");
                if (DyVersion == null)
                {
                    DyVersion = "";
                    SetValueBySectionNameAndKeyAgent("appSettings", "Elmetro.Dynamic", "");
                }
            }
            catch
            {
                DyVersion = "";
                _logUtil.SaveErrorLog("현재 업데이트 대상 파일의 버전정보(ElmetroDynamic)를 읽어오는데 실패했습니다.", logger, "ERROR");
                SetValueBySectionNameAndKeyAgent("appSettings", "Elmetro.Dynamic", "");

            }
        }

        

        /// <summary>
        /// Sets the value of one add element under sectionName in hiraiea.exe.config (currentPath),
        /// creating the element when no element has that key. LoadSystemProperties calls it to add
        /// missing version keys as empty entries.
        /// </summary>
        internal void SetValueBySectionNameAndKeyAgent(string sectionName, string key, string value)
        {
            var latestPropertiesFile = new FileInfo(this.currentPath);

            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, Load does not fetch external resources such as DTDs that the file
            // references.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(latestPropertiesFile.FullName);

            var str = string.Empty;

            // The key is placed inside a single-quoted XPath literal, so a key containing an
            // apostrophe makes the expression invalid and the select throws. The expression
            // matches the first add element with that key under any element named sectionName.
            XmlNode node = xmlDoc.SelectSingleNode(string.Format("//{0}/add[@key='{1}']", sectionName, key));
            if (node != null)
            {

                // The matched element must already carry a value attribute; otherwise the indexer
                // returns null and the assignment throws.
                node.Attributes["value"].Value = value; 
            }
            else
            {
                var ele = xmlDoc.CreateElement("add");
                ele.SetAttribute("key", key);
                ele.SetAttribute("value", value);

                // If no element is named sectionName, the new element is never attached and the
                // file is saved without the key, so the next GetAppConfig still returns null.
                var node2 = xmlDoc.SelectSingleNode("//" + sectionName);
                if (node2 != null)
                {
                    node2.AppendChild(ele);
                }
            }
            
            // Unlike the other two setters, this one does not call
            // ConfigurationManager.RefreshSection after saving.
            xmlDoc.Save(latestPropertiesFile.FullName);
        }

        /// <summary>
        /// Performs the same replace-or-append edit on the running application's own configuration
        /// file, then refreshes the section.
        /// </summary>
        internal void SetValueBySectionNameAndKey(string sectionName, string key, string value)
        {
            var str = string.Empty;
            var xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            // SetupInformation.ConfigurationFile is the config file the current AppDomain started
            // with, the same file that ConfigurationManager.AppSettings reads.
            xmlDoc.Load(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);

            XmlNode node = xmlDoc.SelectSingleNode(string.Format("//{0}/add[@key='{1}']", sectionName, key));
            if (node != null)
            {
                node.Attributes["value"].Value = value;
            }
            else
            {
                var ele = xmlDoc.CreateElement("add");
                ele.SetAttribute("key", key);
                ele.SetAttribute("value", value);

                var node2 = xmlDoc.SelectSingleNode("//" + sectionName);
                if (node2 != null)
                {
                    node2.AppendChild(ele);
                }
            }

            xmlDoc.Save(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);
            // Drops the process's cached copy of the section, so the next ConfigurationManager
            // read parses the saved file instead of returning the value loaded at startup.
            ConfigurationManager.RefreshSection(sectionName);
        }

        /// <summary>
        /// Application.StartupPath is the executable's folder and does not depend on the process's
        /// current directory.
        /// </summary>
        public static string GetCurrentPath()
        {
            return Application.StartupPath;
        }

        /// <summary>
        /// Same edit as above, applied to ElmetroAgentUpdate.exe.config in the executable's folder.
        /// </summary>
        internal void SetValueBySectionNameAndKeyAgentUpdate(string sectionName, string key, string value)
        {
            // Builds the path from the executable's folder with a literal backslash separator.
            var latestPropertiesFile = new FileInfo($@"{GetCurrentPath()}\{"ElmetroAgentUpdate.exe.config"}");

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(latestPropertiesFile.FullName);

            var str = string.Empty;

            XmlNode node = xmlDoc.SelectSingleNode(string.Format("//{0}/add[@key='{1}']", sectionName, key));
            if (node != null)
            {
                //현재 값으로 대치
                node.Attributes["value"].Value = value;
            }
            else
            {
                var ele = xmlDoc.CreateElement("add");
                ele.SetAttribute("key", key);
                ele.SetAttribute("value", value);

                var node2 = xmlDoc.SelectSingleNode("//" + sectionName);
                if (node2 != null)
                {
                    node2.AppendChild(ele);
                }
            }
            xmlDoc.Save(latestPropertiesFile.FullName);
            ConfigurationManager.RefreshSection(sectionName);
        }

        /// <summary>
        /// A null, empty or whitespace path opens the running executable's own config. Any other
        /// path is opened as a mapped exe configuration file.
        /// </summary>
        private Configuration Openconfigurtion(string configFile)
        {

            Configuration conf = null;
            if (string.IsNullOrWhiteSpace(configFile))
            {
                conf = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            }
            else
            {
                conf = ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap { ExeConfigFilename = configFile }, ConfigurationUserLevel.None);
            }
            return conf;

        }

        /// <summary>
        /// Opens the file on every call, so edits made through XmlDocument are seen without a
        /// refresh. Returns null when the key is absent, so that LoadSystemProperties adds it.
        /// </summary>
        public string GetAppConfig(string key, string configfile)
        {
            var conf = Openconfigurtion(configfile);
            string strReturn = null;
            // Enumerable.Contains compares keys case-sensitively, so a key that differs only in
            // letter case is treated as absent and null is returned.
            if (conf.AppSettings.Settings.AllKeys.Contains(key))
            {
                strReturn = conf.AppSettings.Settings[key].Value;
            }

            return strReturn;
        }

        /// <summary>
        /// Reads hiraiea.exe.config in the executable's folder, the same file that
        /// SetValueBySectionNameAndKeyAgent writes.
        /// </summary>
        public string GetAppConfig(string key)
        {
            return GetAppConfig(key, currentPath);
        }

        
    }
}
