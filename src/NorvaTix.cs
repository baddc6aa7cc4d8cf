/*
 * Runs a borderless WinForms window that hosts a local HTTP broker. On start it fetches the form
 * list, decrypts the stored institution code into ykiho, checks component versions, optionally
 * verifies a token, then listens on a configured prefix. StartServer_EF hands each request to
 * ProcessMessage on a pool thread. Paths whose first segment is "proxy" are forwarded to a server
 * chosen from app settings by the second segment; other paths go to local document, invoked-method
 * or dynamic-form services. Request threads share ykiho, the detail-log checkbox and PrintMessage,
 * which marshals log lines onto the UI thread. Settings are read through ConfigurationManager;
 * writes edit the config XML directly.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Web;
using System.Windows.Forms;
using System.Data;
using System.ServiceModel;
using System.Xml;
using Elmetro.Ef.Broker.Contract;
using Elmetro.Ef.Broker.Enum;
using Elmetro.Ef.Broker.Extension;
using Elmetro.Ef.Broker.Model;
using Elmetro.Ef.Broker.Model.Common;
using Elmetro.Ef.Broker.Model.Response;
using Elmetro.Ef.Broker.Properties;
using Elmetro.Ef.Broker.Util;
using Elmetro.Ef.Broker.Control;
using Elmetro.Ef.Broker.Contract.Impl;
using ELMETRO.DynamicEntry.Service.Library;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using static Elmetro.Ef.Broker.Contract.PublicTokenService;
using Elmetro.Token.Service;
using Elmetro.Token.Model;
using System.Configuration;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using SHDocVw;
using System.Threading;
using System.ComponentModel;

namespace Elmetro.Ef.Broker
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public partial class NorvaTix : CommonForm
    {
        /// <summary>
        /// Guard for SsoBrowser. Set true when a browser navigation starts, then cleared by a
        /// worker five seconds later or by the catch on failure. Calls made while it is true only
        /// log and return an empty string. It is static, so every instance shares it.
        /// </summary>
        private static bool bExec = false;
        /// <summary>
        /// Built without running any LogUtil constructor, so its fields start at their defaults.
        /// Every SaveErrorLog call in this class, static or not, goes through this one instance.
        /// </summary>
        private static LogUtil _logUtil = System.Runtime.Serialization.FormatterServices.GetSafeUninitializedObject(typeof(LogUtil)) as LogUtil;
        /// <summary>
        /// Source name passed as the second argument of every SaveErrorLog call here.
        /// </summary>
        private static readonly string logger = "NorvaTix";
        /// <summary>
        /// Process id as text, read once when the type is first used.
        /// </summary>
        private static string _pid = Process.GetCurrentProcess().Id.ToString();

        /// <summary>
        /// Win32 window style bits. WebSocket_Load casts the value from GetWindowLong to this type,
        /// edits bits with these members and writes the result back.
        /// </summary>
        public enum WindowStyle : int
        {
            WS_OVERLAPPED = 0x00000000,
            /// <summary>
            /// 0x80000000 is larger than int.MaxValue, so the unchecked cast is needed; it yields
            /// int.MinValue, the sign bit.
            /// </summary>
            WS_POPUP = unchecked((int)0x80000000),
            WS_CHILD = 0x40000000,
            WS_MINIMIZE = 0x20000000,
            WS_VISIBLE = 0x10000000,
            WS_DISABLED = 0x08000000,
            WS_CLIPSIBLINGS = 0x04000000,
            WS_CLIPCHILDREN = 0x02000000,
            WS_MAXIMIZE = 0x01000000,//최대화 창
            WS_CAPTION = 0x00C00000,//= WS_BORDER || WS_DLGFRAME
            WS_BORDER = 0x00800000,
            WS_DLGFRAME = 0x00400000,//윈도우 둘레에 대화창 형태의 테두리
            WS_VSCROLL = 0x00200000,//= WS_VSCROLL.윈도우의 우측에 수직 스크롤바가 붙음
            WS_HSCROLL = 0x00100000,//= WS_HSCROLL.윈도우의 하단에 수평 스크롤바가 붙음
            WS_SYSMENU = 0x00080000,
            WS_THICKFRAME = 0x00040000,//윈도우의 테두리를 두껍게하고 테두리에 사이즈 핸들을 붙임
            WS_GROUP = 0x00020000,
            WS_TABSTOP = 0x00010000,
            /// <summary>
            /// Shares its bit with WS_GROUP, and WS_MAXIMIZEBOX shares its bit with WS_TABSTOP.
            /// Enum members with equal values are interchangeable, so a value printed through this
            /// enum may show either name.
            /// </summary>
            WS_MINIMIZEBOX = 0x00020000,// 윈도우 캡션에 최소화 버튼 생성
            WS_MAXIMIZEBOX = 0x00010000,// 윈도우 캡션에 최대화 버튼 생성
            WS_TILED = WS_OVERLAPPED,
            WS_ICONIC = WS_MINIMIZE,
            WS_SIZEBOX = WS_THICKFRAME,
            /// <summary>
            /// Refers to WS_OVERLAPPEDWINDOW, which is declared further down; C# allows this as
            /// long as no cycle forms. Both equal 0 | 0x00C00000 | 0x00080000 | 0x00040000 |
            /// 0x00020000 | 0x00010000 = 0x00CF0000.
            /// </summary>
            WS_TILEDWINDOW = WS_OVERLAPPEDWINDOW,

            // Common Window Styles
            WS_OVERLAPPEDWINDOW = (WS_OVERLAPPED | WS_CAPTION | WS_SYSMENU | WS_THICKFRAME | WS_MINIMIZEBOX | WS_MAXIMIZEBOX),
            /// <summary>
            /// 0x80000000 | 0x00800000 | 0x00080000 = 0x80880000, seen as a negative int.
            /// </summary>
            WS_POPUPWINDOW = (WS_POPUP | WS_BORDER | WS_SYSMENU),
            WS_CHILDWINDOW = (WS_CHILD)
        }

        // Window 타이틀 삭제
        [DllImport("user32.dll")]
        public static extern int GetWindowLong(IntPtr hWnd, int Offset);
        /// <summary>
        /// SetWindowLong replaces the whole style word. WebSocket_Load therefore reads the current
        /// word first, changes bits and writes it all back.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int SetWindowLong(IntPtr hWnd, int Offset, int newLong);
        /// <summary>
        /// Offset that makes GetWindowLong and SetWindowLong act on the window style word.
        /// </summary>
        private const int GWL_STYLE = (-16);

        /// <summary>
        /// 0xA1 is the Win32 non-client left-button-down message. pnMain_MouseDown sends it with
        /// HT_CAPTION (2) so a press on the title panel drags the captionless form like a real
        /// caption would.
        /// </summary>
        public readonly int WM_NLBUTTONDOWN = 0xA1;
        public readonly int HT_CAPTION = 0x2;

        /// <summary>
        /// Returns the same message id to every caller that registers the same string. The
        /// constructor stores it in _uid, and WndProc shows the window when a message with that id
        /// arrives.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern uint RegisterWindowMessage(string IpString);
        /// <summary>
        /// Ends any mouse capture held by the title panel so the caption-drag message sent right
        /// after can take over the mouse.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();
        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);

        /// <summary>
        /// Native logout. It is called on exit and on a failed token check, but only while
        /// _TokenLoginStatus is true or right before that flag is cleared.
        /// </summary>
        [DllImport("KAccessCSAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int fnLogOut();
        /// <summary>
        /// The native side writes into the caller's StringBuilder, so its capacity must be large
        /// enough for the returned token.
        /// </summary>
        [DllImport("KAccessCSAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int fnGetToken(StringBuilder getToken);
        /// <summary>
        /// Called together with fnLogOut when the token check at server start fails. The returned
        /// pointer is ignored.
        /// </summary>
        [DllImport("AxELMETRO_C_Module.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr C_InitPwd();

        /// <summary>
        /// Base folder for the .dll/.tlb checks, installed-file version checks, ExecProgram and the
        /// _configFileName file.
        /// </summary>
        private string currentPath = Application.StartupPath;
        /// <summary>
        /// Config file read and written by configExists and the ...Agent get/set methods. It is
        /// separate from the process config that ConfigurationManager and
        /// SetValueBySectionNameAndKey use.
        /// </summary>
        private string _configFileName = "hiraiea.exe.config";
        // 2021.01.27 업데이트 시 폴더분리
        private string currentUpdatePath = Application.StartupPath + "\\Update";

        //For Tray
        private uint _uid;
        /// <summary>
        /// Replaced in the constructor by Server.ApplicationId, which becomes null when that key is
        /// missing.
        /// </summary>
        private string _applicationId = "IE";
        /// <summary>
        /// Turns message keys and arguments into the text used for logs and dialogs.
        /// </summary>
        private MessageUtil messageUtil = new MessageUtil();
       
        private bool _compress = true;
        /// <summary>
        /// Reads gzip.compress again on every get. Exactly "Y" gives true; any other value,
        /// including a missing key, gives false. An exception while reading gives true. _compress
        /// only keeps the last answer.
        /// </summary>
        public bool isCompress
        {
            get {
                try
                {
                    if ("Y".Equals(ConfigurationManager.AppSettings["gzip.compress"]))
                    {
                        _compress = true;
                    }
                    else {
                        _compress = false;
                    }
                    
                }
                catch {
                    _compress = true;
                }
                return _compress;
            }
        }
        //For Tray
        //HTTP
        const int nLogLimit = 1000;
        /// <summary>
        /// Height of the log row, taken once in the constructor (294 from the designer).
        /// btnLogHide_Click shrinks and grows the form by this same amount.
        /// </summary>
        int nLogAreaHeight = 0;
        /// <summary>
        /// Holds the lines shown in txtLog. PrintMessage appends to it, drops its oldest entry when
        /// the box exceeds nLogLimit lines, and assigns the whole list back to txtLog.Lines.
        /// </summary>
        List<string> logLines;
        private StringBuilder sbCmd = new StringBuilder();
        /// <summary>
        /// Update error text, written by BackAgentUpdate_DoWork and tlb_ReCheck. A non-empty value
        /// makes BackHide_RunWorkerCompleted show it instead of exiting.
        /// </summary>
        private string updateErrlog = string.Empty;
        /// <summary>
        /// One "[file]" header plus remark per file downloaded by BackAgentUpdate_DoWork. A
        /// non-empty value makes the completion handler list it and stay open.
        /// </summary>
        private string updatelog = string.Empty;
        /// <summary>
        /// Lets only one BackAgentUpdate_DoWork run at a time.
        /// </summary>
        private readonly object Locker = new object();
        /// <summary>
        /// Supplies the token checks: SetUserToken in the proxy branches and userToken at server
        /// start.
        /// </summary>
        private DocService servicelibrary = new DocService();
        /// <summary>
        /// Applied as the HttpUtil timeout for both version-list requests, in
        /// BackAgentUpdate_DoWork and in CheckAvailableAgentUpdateVersion.
        /// </summary>
        private int _timeout = 60000;   // 업데이트 Timeout = 60초
        /// <summary>
        /// Receives the raw version-list response at the end of BackAgentUpdate_DoWork.
        /// </summary>
        private string UpdateLog = string.Empty;
        private readonly BackgroundWorker backAgentUpdate = new BackgroundWorker();

        private TokenService _tokenService;
        public static string _yadmidSignedDatapath;
        public static AuthToken _publicToken;
        private Type _serviceType;
        public NotifyIcon ni;

        /// <summary>
        /// InitializeComponent must run first, because every following line touches controls it
        /// creates, including RowStyles[1] of tableLayoutPanel1.
        /// </summary>
        public NorvaTix(Common SYS) : base(SYS) {
            InitializeComponent();
            InitBinding();
            // before the window exists: under Mono a later change recreates the window and raises Load again
            ShowInTaskbar = !"Y".Equals(ConfigurationManager.AppSettings["Broker.Minimize"]);

            // The tray icon is visible from construction on. Double-click restores the window, and
            // the context menu holds the exit item.
            ni = new NotifyIcon();
            ni.Icon = Resources.Elmetro_Broker2;
            ni.Visible = true;
            ni.ContextMenuStrip = CreateMenu();
            ni.DoubleClick += ni_DoubleClick;
            // WndProc compares each incoming message with this id. Any sender that registers the
            // same string can make a hidden broker window visible again.
            _uid = RegisterWindowMessage("SetBrokerVisibleTrue");

            logLines = new List<string>();
            // RowStyles heights are floats; the designer's 294F becomes 294.
            nLogAreaHeight = (int)tableLayoutPanel1.RowStyles[1].Height;

            // Start state: only starting is possible. StartServer_EF and btnServerStop_Click flip
            // these controls later.
            btnServerStart.Enabled = true;
            txtIpAddress.Enabled = true;
            btnServerStop.Enabled = false;

            _applicationId = ConfigurationManager.AppSettings["Server.ApplicationId"];

            string _useTokenYn = ConfigurationManager.AppSettings["Server.UseToken"];
            string _serverType = ConfigurationManager.AppSettings["Server.Type"];

            // Matches "Y" or "y". The key must exist, since ToUpper is called on its value
            // directly.
            if (_useTokenYn.ToUpper().Equals("Y"))
            {
                _useToken = true;
            }

            // Exactly "Y" turns on auto start, and WebSocket_Load then calls btnServerStart_Click
            // itself.
            if (ConfigurationManager.AppSettings["Broker.ReStartToken"] == "Y") {
                _autostart = true;
            }

        }
        /// <summary>
        /// Folder for files received by ClientHandle. FileListeners creates it when missing, and
        /// GetReceiveFilePath keeps every written file inside it.
        /// </summary>
        private string _Path = Common.GetCurrentPath();
        private string _PathDb = Common.GetCurrentPath() + "\\data";
        /// <summary>
        /// Encrypted institution code as read from the config file. btnServerStart_Click decrypts
        /// it into ykiho.
        /// </summary>
        private string tmpykiho = string.Empty;
        /// <summary>
        /// Institution code shared by all request threads. It is set at server start and
        /// overwritten by the YKIHO metadata of document requests. When non-empty, it triggers the
        /// token check in the proxy branches and is passed to the document and dynamic-data calls.
        /// </summary>
        private string ykiho = string.Empty;

        /// <summary>
        /// Picks one of three outcomes. Both logs empty means a clean update, and the app exits.
        /// Only updatelog set means the list of changes is shown and the close button is enabled. A
        /// non-empty updateErrlog means the error is shown. The three tests exclude each other and
        /// cover every case.
        /// </summary>
        private void BackHide_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                if (updateErrlog == string.Empty && updatelog == string.Empty)
                {
                    System.Threading.Thread.Sleep(500);
                    txtLog.Text += "업데이트가 완료되었습니다." + "\r\n";
                    txtLog.Update();
                    txtLog.Select(txtLog.Text.Length, 0);
                    txtLog.ScrollToCaret();
                    // Pumps pending messages so the appended line is painted before
                    // Application.Exit ends the message loop.
                    Application.DoEvents();                    
                    Application.Exit();
                }
                else if (updateErrlog == string.Empty && updatelog != string.Empty)
                {
                    txtLog.Text += "업데이트가 완료되었습니다. 업데이트 내역 확인해주세요." + "\r\n\r\n" + updatelog + "\r\n\r\n";
                    txtLog.Update();
                    txtLog.Select(txtLog.Text.Length, 0);
                    txtLog.ScrollToCaret();
                    btnClose.Enabled = true;
                }
                else if (updateErrlog != string.Empty)
                {
                    txtLog.Text += updateErrlog + "\r\n";
                    txtLog.Update();
                    txtLog.Select(txtLog.Text.Length, 0);
                    txtLog.ScrollToCaret();
                    txtLog.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                txtLog.Text += ex.Message;
                txtLog.Update();
                txtLog.Select(txtLog.Text.Length, 0);
                txtLog.ScrollToCaret();
                // Clears the error text so a later completion does not show it again.
                updateErrlog = string.Empty;
            }
        }

        /// <summary>
        /// Same test as tlbCheck, but a failure is written into updateErrlog and the error log
        /// instead of being returned. The second FileInfo points at the same .tlb path as the
        /// first.
        /// </summary>
        private void tlb_ReCheck(string Filenm) {
            string dllpath = currentPath + "\\" + Filenm + ".dll";
            string tlbpath = currentPath + "\\" + Filenm + ".tlb";
            FileInfo dllFile = new FileInfo(dllpath);
            FileInfo tlbFile = new FileInfo(tlbpath);
            FileInfo GACFile = new FileInfo(tlbpath);
            // A missing file reports the earliest possible write time. So with no .tlb, any
            // existing .dll counts as newer. Example: .dll written 10:05 and .tlb written 10:00
            // gives an error.
            if (dllFile.LastWriteTime > tlbFile.LastWriteTime || !GACFile.Exists || GACFile.Length == 0)
            {
                updateErrlog = messageUtil.SetMessage("error.agentupdate.update : " + Filenm + ".tlb GAC 및 Registry 등록에 오류가 발생하였습니다. 실행되고 있는 프로그램(OCS/EMR 등) 종료 이후 재시도 버튼을 클릭해주세요.");
                _logUtil.SaveErrorLog(updateErrlog, logger, "ERROR");
            }
        }

        /// <summary>
        /// Asks the server for the component list. Each item not marked EX or AU is downloaded into
        /// the Update folder when its file there is missing, empty or differs in size from
        /// apnd_file_sz. Its name and remark are then appended to updatelog. Web and other failures
        /// become updateErrlog.
        /// </summary>
        private void BackAgentUpdate_DoWork()
        {
            lock (Locker)
            {
                try
                {
                    var downloadType = string.Empty;// 업데이트 확인시 전송되는 Type값
                    string strRes = string.Empty;
                    var httputil = new HttpUtil();
                    httputil.Url = string.Format("{0}", GetRestUrlUpdate("selectSwVersion"));
                    httputil.Timeout = _timeout;
                    httputil.SecurityType = HSecurityTypeEnum.NonTLS;
                    strRes = httputil.Request(HHttpRequestMethodEnum.POST, HContentTypeEnum.ApplicationJson);
                    // An empty response deserializes to null. Reading ret.Data then throws, and
                    // the general catch records the unknown-error message.
                    var ret = JsonConvert.DeserializeObject<JsonResponse>(strRes);

                    if (ret.Data != null)
                    {
                        for (int i = 0; i < ret.LenOfData(); i++)
                        {
                            var item = ret.Data[i];

                            // Checks the copy in the Update subfolder, unlike
                            // CheckAvailableAgentUpdateVersion, which checks the install folder.
                            FileInfo UpdateFile = new FileInfo(currentUpdatePath + "\\" + item.apnd_file_nm);

                            if (item.sw_Biz_tp_cd != "EX" && item.sw_Biz_tp_cd != "AU")
                            {
                                if (!UpdateFile.Exists || UpdateFile.Length == 0)
                                {
                                    // Size mismatch also forces a download. Example: 10240 bytes
                                    // on disk and "10241" from the server downloads again.
                                    // Convert.ToInt32 throws for a file of 2 GiB or more.
                                    DownloadNewAgentBroker(item.sw_Biz_tp_cd, item.Compo_Ver, item.apnd_file_nm);
                                    updatelog += "[" + item.apnd_file_nm + "]" + "\r\n" + item.rmk_dtl_txt + "\r\n\r\n";
                                    if (item.sw_Biz_tp_cd == "ET")
                                    {
                                        var filenm = item.apnd_file_nm;
                                    }
                                }
                                else if (Convert.ToInt32(UpdateFile.Length) != Convert.ToInt32(item.apnd_file_sz))
                                {
                                    DownloadNewAgentBroker(item.sw_Biz_tp_cd, item.Compo_Ver, item.apnd_file_nm);
                                    updatelog += "[" + item.apnd_file_nm + "]" + "\r\n" + item.rmk_dtl_txt + "\r\n\r\n";
                                    if (item.sw_Biz_tp_cd == "ET")
                                    {
                                        var filenm = item.apnd_file_nm;
                                    }
                                }
                            }
                        }
                    }
                    // 확인된 프로그램 버전 정보 표시
                    UpdateLog = strRes;
                    // Leaving by return still releases the lock.
                    return;
                }
                catch (WebException ex)
                {
                    // The WebException status name, such as Timeout, goes into the message as its
                    // argument.
                    updateErrlog = messageUtil.SetMessage("error.agentupdate.update", ex.Status.ToString());
                    _logUtil.SaveErrorLog(updateErrlog, logger, "ERROR");
                }
                catch (Exception ex)
                {
                    updateErrlog = messageUtil.SetMessage("error.agentupdate.unknown", ex.Message);
                    _logUtil.SaveErrorLog(updateErrlog, logger, "ERROR");
                }
            }
        }
        private void DownloadNewAgentBroker(string sw_biz_tp_cd, string compo_ver, string apnd_file_nm) {
            string fileUrl = GetAgentFileUrl(HSecurityTypeEnum.NonTLS);
            string saveFolder = Path.Combine(Application.StartupPath + @"\Update");

            savedFilePath = Path.Combine(saveFolder, apnd_file_nm);

            if (!Directory.Exists(saveFolder))
            {
                Directory.CreateDirectory(saveFolder);
            }

            if (string.IsNullOrEmpty(saveFolder))
                throw new Exception("다운로드 받을 로컬파일경로 정보가 누락되었습니다.");

            var fileName = string.Format("{0}/agentDownload?sw_biz_tp_cd={1}&compo_ver={2}", fileUrl, sw_biz_tp_cd, compo_ver);
            client = new WebClient();
            //HTTPS 요청 보안 프로토콜 설정       ////////////////////////////////////////////////////////
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls;

            // Tells whether the runtime's SecurityProtocolType has a member with value 3072, which
            // is the value of Tls12. An enum's GetHashCode returns its underlying number.
            bool chkTls12 = false;
            foreach (SecurityProtocolType protocol in System.Enum.GetValues(typeof(SecurityProtocolType)))
            {
                if (protocol.GetHashCode() == 3072)
                {
                    chkTls12 = true;
                }
            }

            // The line above has just set Tls (192) alone, so when Tls12 exists it is added: 192 |
            // 3072 = 3264. ServicePointManager is process-wide, so this applies to every later
            // request.
            if (!ServicePointManager.SecurityProtocol.HasFlag(SecurityProtocolType.Tls12))
            {
                if (chkTls12)
                {
                    ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
                }
            }

            // Also process-wide: from here on, a server certificate passes only when it has no
            // policy errors at all.
            ServicePointManager.ServerCertificateValidationCallback = delegate (object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
            { return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None; };
            ////////////////////////////////////////////////////////////////////////////////////////////


            client.DownloadFileAsync(new Uri(fileName), savedFilePath);

            // Polls IsBusy on the calling thread without pumping messages, unlike the wait in
            // DownloadNewAgent.
            do
            {
            }
            while (client.IsBusy);
            // Completion is logged at INFO level through SaveErrorLog, which takes the level as
            // its last argument.
            var dowunload_log = messageUtil.SetMessage("msg.agentupdate.completed", apnd_file_nm, compo_ver);
            _logUtil.SaveErrorLog(dowunload_log, logger, "INFO");
        }

        private string GetDocRestUrl(string addUrl)
        {
            string scheme;
            string ip = "";
            string port = "";

            string ServerType = ConfigurationManager.AppSettings["Server.Type"];

            try
            {
                // A missing key yields null, not an exception, so String.Format then renders an
                // empty host or port.
                ip = ConfigurationManager.AppSettings[String.Format("DocServer.{0}.IPAddress", ServerType)];
                port = ConfigurationManager.AppSettings[String.Format("DocServer.{0}.Port", ServerType)];
            }
            catch
            {
                throw new InvalidOperationException("config 파일에서 " + String.Format("DocServer.{0}.IPAddress", ServerType) + " 또는 " + String.Format("DocServer.{0}.Port", ServerType) + " 에 해당하는 값을 찾을 수 없습니다.");
            }

            string rest = string.Empty;
            rest = ConfigurationManager.AppSettings["DocServer.Rest"];

            string secure = ConfigurationManager.AppSettings["Server.Secure"];

            // Server.Secure must be present. "Y" or "y" selects https, and any other value selects
            // http.
            if (secure.Equals("Y") || secure.Equals("y"))
            {
                scheme = "https";
            }
            else
            {
                scheme = "http";
            }

            return String.Format("{0}://{1}:{2}/{3}/{4}", scheme, ip, port, rest, addUrl);
        }

        /// <summary>
        /// Restores the window from the tray and brings it to the front.
        /// </summary>
        private void ni_DoubleClick(Object Sender, EventArgs e)
        {
            Visible = true;
            ShowInTaskbar = true;
            Activate();
        }

        private ContextMenuStrip CreateMenu() {
            ContextMenuStrip ctx = new ContextMenuStrip();
            ToolStripMenuItem mnuExit = new ToolStripMenuItem();

            mnuExit.Name = "mnuExit";
            mnuExit.Text = "종료";
            // The only tray menu item. It logs out and ends the application.
            mnuExit.Click += Exit_Click;

            ctx.Items.Add(mnuExit);

            return ctx;
        }

        void Exit_Click(Object sender, EventArgs e)
        {
            if (_TokenLoginStatus)
            {
                fnLogOut();
            }

            // Kills every process whose name starts with this text, using a case-sensitive
            // comparison, before Application.Exit runs.
            KillApplication("NorvaTix");
            Application.Exit();
        }

        void KillApplication(string programName)
        {
            System.Threading.Thread.Sleep(200);
            foreach (Process pp in Process.GetProcesses()) {
                if (pp.ProcessName.StartsWith(programName)) {
                    try
                    {
                        pp.Kill();
                    }
                    catch (Exception ex)
                    {
                        // A failed kill is reported, and the loop goes on with the next process.
                        MessageBox.Show("process Kill failed: " + ex.Message);
                    }
                }
            }
        }

        private bool _autostart = false;
        private bool _useToken = false;
        #region - HTTP
        /// <summary>
        /// True from listener creation until btnServerStop_Click clears it before Stop.
        /// StartServer_EF's catch uses it to tell a requested stop from a real listener error.
        /// </summary>
        private bool _isHttpListening = false;
        /// <summary>
        /// A new listener is created on every start and closed in StartServer_EF's finally.
        /// </summary>
        HttpListener httplistener_EF;
        /// <summary>
        /// HTTP Listner
        /// </summary>
        #region 바인딩 설정 (binding)
        private WSHttpBinding binding;
        public WSHttpBinding Binding
        {
            get { return binding; }
            set { binding = value; }
        }

        private string url;
        public string Url
        {
            get { return url; }
            set { url = value; }
        }

        #endregion
        #region  binding 설정 메서드 (InitBinding)
        /// <summary>
        /// 윈도우 생성자로 호출 되고  
        /// binding을 설정한다.
        /// </summary>        
        private void InitBinding()
        {
            // Sets three-minute open, close, receive and send timeouts, int.MaxValue size limits,
            // text UTF-8 messages, and no security or cookies.
            Binding = new WSHttpBinding();
            // TimeSpan(0, 3, 0) is zero hours, three minutes, zero seconds.
            Binding.OpenTimeout = new TimeSpan(0, 3, 0);
            Binding.CloseTimeout = new TimeSpan(0, 3, 0);
            Binding.ReceiveTimeout = new TimeSpan(0, 3, 0);
            Binding.SendTimeout = new TimeSpan(0, 3, 0);
            Binding.BypassProxyOnLocal = false;

            // Overridden to false at the end of this method, so the final value is false.
            Binding.UseDefaultWebProxy = true;
            Binding.AllowCookies = false;

            Binding.MaxBufferPoolSize = int.MaxValue;
            Binding.MaxReceivedMessageSize = int.MaxValue;
            Binding.MessageEncoding = WSMessageEncoding.Text;
            Binding.TextEncoding = System.Text.Encoding.UTF8;

            // Caps XML nesting at 32 levels and each read at 4096 bytes. The other quotas are
            // int.MaxValue.
            Binding.ReaderQuotas.MaxDepth = 32;
            Binding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
            Binding.ReaderQuotas.MaxArrayLength = int.MaxValue;
            Binding.ReaderQuotas.MaxBytesPerRead = 4096;
            Binding.ReaderQuotas.MaxNameTableCharCount = int.MaxValue;

            Binding.Security.Transport.ProxyCredentialType = HttpProxyCredentialType.None;
            Binding.Security.Transport.Realm = "";

            // With Mode None no transport or message security is applied, so the credential types
            // set around it do not take part.
            Binding.Security.Mode = SecurityMode.None;
            Binding.Security.Transport.ClientCredentialType = HttpClientCredentialType.Windows;
            Binding.UseDefaultWebProxy = false;     //##이거 없으면 평문처리되지 않아서 무한대기 걸림.// ELMETRO_EFORMBROKERAGENT 에러의 원인이 된다.
        }
        #endregion
        #region  서버 가동 메서드 (StartServer_EF)
        /// <summary>
        /// 서버를 시작한다. 예상치 못한 오류 발생시 로그에 표시한다.
        /// </summary>
        /// <param name="httpPrefix"></param>
        public async void StartServer_EF(string httpPrefix)
        {
            // Any failure, including one from Start, ends in the finally block. That block closes
            // the listener, restores the stopped-state controls and logs the stop.
            try
            {
                // A listener cannot be started again after Close, so each start builds a new one.
                httplistener_EF = new HttpListener();
                // Set before Start so that the catch below can tell a requested stop from a real
                // error.
                _isHttpListening = true;

                // HttpListener prefixes must end in "/". A "*" host, as set by
                // btnServerStart_Click for an empty IP, accepts any host name.
                httplistener_EF.Prefixes.Add(httpPrefix);
                httplistener_EF.Start();

                PrintMessage(string.Format("{0}  Elmetro e-Form Broker Server Started", DateTime.Now));

                btnServerStart.Enabled = false;
                btnServerStop.Enabled = true;
                txtIpAddress.Enabled = false;
                btnServerStart.Text = "실행 중";
                btnLogStop.Enabled = true;
                chkDtlLog.Enabled = true;

                // StartServer_EF is async void, so its caller continues at the first await.
                // Continuations come back on the UI thread through the WinForms synchronization
                // context, which lets the finally block touch controls directly.
                while (true)
                {
                    // Each accepted context goes to the thread pool, so requests run concurrently
                    // with each other and with the UI thread.
                    WaitCallback waitCallback = new WaitCallback(ProcessMessage);
                    HttpListenerContext ctx = await httplistener_EF.GetContextAsync();
                    ThreadPool.QueueUserWorkItem(waitCallback, ctx);
                }
            }
            catch (HttpListenerException ex)
            {
                // After btnServerStop_Click stops the listener, the pending GetContextAsync fails
                // with this exception. With the flag cleared, nothing is printed, and the finally
                // block still runs.
                if (!_isHttpListening) return;
                PrintMessage(string.Format("{0}  {1}", DateTime.Now, ex.Message));
            }
            catch (Exception ex)
            {
                PrintMessage(string.Format("{0}  {1}", DateTime.Now, ex.Message));
            }
            finally
            {
                // Closing frees the prefix so a later start can bind it again.
                if (httplistener_EF != null)
                    httplistener_EF.Close();

                btnServerStart.Enabled = true;
                txtIpAddress.Enabled = true;
                btnServerStop.Enabled = false;
                btnServerStart.Text = "서버시작";
                btnLogStop.Enabled = false;
                chkDtlLog.Enabled = false;

                PrintMessage(string.Format("{0}  Elmetro e-Form Broker Stopped", DateTime.Now));
            }
        }
        #endregion
        #region HTTP request 요청분기 처리(ProcessMessage)
        /// <summary>
        /// The request's Origin when it is the document server's, whose pages call the broker;
        /// otherwise empty, so that a page of any other site cannot read the answer.
        /// </summary>
        private string AllowedOrigin(HttpListenerRequest request)
        {
            // Returns the request's Origin only when its scheme, host and port match the document
            // server URL, compared case-insensitively. Otherwise it returns an empty string.
            Uri origin;
            Uri docServer = new Uri(GetDocRestUrl(string.Empty));
            if (!Uri.TryCreate(request.Headers.Get("Origin"), UriKind.Absolute, out origin)
                || Uri.Compare(origin, docServer, UriComponents.SchemeAndServer, UriFormat.Unescaped, StringComparison.OrdinalIgnoreCase) != 0)
                return string.Empty;
            return request.Headers.Get("Origin");
        }

        private async void ProcessMessage(object obj)
        {
            // Filled by whichever branch answers, and logged at the end when detail logging is on.
            // It stays empty in the download branches.
            string responseMsg = string.Empty;
            string json;

            HttpListenerContext ctx = (HttpListenerContext)obj;
            HttpUtil httputil = new HttpUtil();
            httputil.SecurityType = HSecurityTypeEnum.NonTLS;

            //Llocalhost:9000/requestCreateDoc어떤 서비스에 대한 client의 요청인 지 판단
            HttpListenerRequest request = ctx.Request;
            string urlData = string.Empty;
            // Takes the last path segment. When RawUrl ends in "/", the segment before it is taken
            // with the slash kept: /proxy/emrmgr/selectDoc/ gives "selectDoc/". /a/b?x=1 gives
            // "b?x=1", and a query holding "/", as in /a/b?p=c/d, gives "d". "/" alone gives "".
            if (request.RawUrl.Length > 1 && request.RawUrl.LastIndexOf('/') == request.RawUrl.Length - 1)
                urlData = request.RawUrl.Substring(request.RawUrl.LastIndexOf('/', request.RawUrl.Length - 2) + 1);
            else
                urlData = request.RawUrl.Substring(request.RawUrl.LastIndexOf('/') + 1);

            //warrant query 부분 처리
            string strdata = string.Empty;
            string ServerType = string.Empty;
            try
            {
                //proxy 방식으로 동작하지 않는 다른 기기의 Open API는 그대로 통과시키기 위해
                bool bResult = false;

                //proxy 방식 Url분석
                //ex> http://localhost:9000/proxy/[IP]:[Port]/[mgr명]/[service명]/[xml|json]?[parameters]
                //fileserver download: http://localhost:9000/proxy/[IP]:[Port]/[service명]/[파일다운로드service명]?[parameters]
                //fileserver upload: http://localhost:9000/proxy/[IP]:[Port]/[service명]/[파일업로드service명]?[parameters]
                string[] strUrlSplit = request.RawUrl.Split('/');
                // RawUrl starts with "/", so index 0 is empty and index 1 is the first path
                // segment. /proxy/rm/file/upload sets ServerType to "rm".
                if (strUrlSplit[1].Equals("proxy"))
                {
                    bResult = true;
                    ServerType = strUrlSplit[2];
                }

                //비정상 Request
                if (urlData == "favicon.ico")
                {
                    // Closed with the default 200 status and no body.
                    ctx.Response.Close();
                    return;
                }

                if (string.Empty == urlData)
                {
                    ctx.Response.StatusCode = 404;
                    ctx.Response.Close();

                    return;
                }
                
                //HttpGet 요청 parse
                if (urlData.Contains("?"))
                {
                    // Example: "selectDoc?a=1" becomes strdata "a=1" and urlData "selectDoc".
                    strdata = urlData.Substring(urlData.IndexOf('?') + 1);
                    urlData = urlData.Substring(0, urlData.IndexOf('?'));
                }

                //요청정보 로그 생성
                PrintMessage(string.Format("{0}  {1}({2})", DateTime.Now, urlData, ctx.Request.RemoteEndPoint.Address));

                // Detail logging adds the full URL and headers. The request body is added later in
                // the branches that read it as text.
                if (chkDtlLog.Checked)
                {
                    PrintMessage(string.Format("<<<<<<<< {0} >>>>>>>>\n{1}\n", "Request URL", ctx.Request.RawUrl));
                    PrintMessage(string.Format("<<<<<<<< {0} >>>>>>>>\n{1}\n", "Request Header", ctx.Request.Headers.ToString()));
                }

                //프락시 방식이면 처리
                if (bResult)
                {
                    using (Stream body = request.InputStream)
                    {
                        //업로드, 다운로드일 경우 처리
                        if (urlData.Equals("upload"))
                        {
                            // Reads exactly Content-Length bytes. For a request without a known
                            // length the value is -1, ReadBytes(-1) throws, and the outer catch
                            // sends an empty body.
                            using (var reader = new BinaryReader(body, Encoding.UTF8))
                            {
                                //Token 점검 패치 : 요양기관기호 header가 없는 경우 인증토큰 체크를 통과함 (2020.09.08)
                                if (!String.IsNullOrEmpty(ykiho))
                                {
                                    Response<DBNull> res = null;
                                    // Applies the token for ykiho to httputil. On failure res
                                    // carries the error text that is thrown.
                                    bool isTokenlogin = servicelibrary.SetUserToken(httputil, ykiho, ref res);

                                    if (!isTokenlogin)
                                        throw new Exception(res.ErrorMessage); // the catch below answers and closes the response
                                }

                                //Byte 배열 변경
                                byte[] readByte = reader.ReadBytes(Convert.ToInt32(request.ContentLength64));

                                //Request Url 변경
                                if (ServerType == "rm")
                                {
                                    urlData = request.RawUrl.Substring(request.RawUrl.LastIndexOf("/proxy/") + 7);
                                    httputil.Url = string.Format("{0}", GetRestUrl(urlData, ServerType));
                                }
                                else
                                {
                                    // Other server types post the upload to the document server's
                                    // file path setting, followed by "/upload".
                                    httputil.Url = string.Format("{0}", GetFileUrl("EF", urlData));
                                }

                                //Http Request                                
                                responseMsg = httputil.RequestUpload(HHttpRequestMethodEnum.POST, ctx.Request.Headers.Get("Content-Type"), readByte);

                                // The body is forwarded unchanged with the caller's Content-Type,
                                // which keeps a multipart boundary valid.
                                ctx.Response.StatusCode = 200;
                                ctx.Response.ContentType = "application/json";

                                // With Encoding.UTF8 the StreamWriter writes a byte-order mark
                                // before the text, and WriteLine adds a line break after it. The
                                // same holds for every reply written this way.
                                StreamWriter streamWriter = new StreamWriter(ctx.Response.OutputStream, Encoding.UTF8);
                                streamWriter.WriteLine(responseMsg);
                                streamWriter.Close();
                                // Closing the response sends it. The writer's Close has already
                                // closed its output stream.
                                ctx.Response.Close();
                            }
                        }
                        else if (urlData.Equals("agentDownload") || urlData.Equals("downloadDbFile"))
                        {
                            // The query string is passed on only when present, so the remote URL
                            // gets no dangling "?".
                            if (string.IsNullOrEmpty(strdata))
                                httputil.Url = string.Format("{0}", GetRestUrl(urlData, ServerType));
                            else
                                httputil.Url = string.Format("{0}?{1}", GetRestUrl(urlData, ServerType), strdata);

                            // status and type must be set before the body starts: they go out with the headers
                            ctx.Response.StatusCode = 200;
                            ctx.Response.ContentType = "application/json";
                            // Streams the remote body straight into the response instead of
                            // buffering it.
                            httputil.RequestDownload(ctx.Request.Headers.Get("Content-Type"), ctx.Response.OutputStream);

                            ctx.Response.Close();
                        }
                        else if (urlData.Equals("download") || request.RawUrl.Contains("/rm/file/download/"))
                        {
                            //Token 점검 패치 : 요양기관기호 header가 없는 경우 인증토큰 체크를 통과함 (2020.09.08)
                            if (!String.IsNullOrEmpty(ykiho))
                            {
                                // Same token check as the upload branch. A failure is thrown to
                                // the outer catch.
                                Response<DBNull> res = null;
                                bool isTokenlogin = servicelibrary.SetUserToken(httputil, ykiho, ref res);
                                
                                if (!isTokenlogin)
                                    throw new Exception(res.ErrorMessage); // the catch below answers and closes the response
                            }

                            // "rm" forwards the full path, as in the upload branch. Other types
                            // use the file server URL plus "?" and strdata, even when strdata is
                            // empty.
                            if (ServerType == "rm")
                            {
                                urlData = request.RawUrl.Substring(request.RawUrl.LastIndexOf("/proxy/") + 7);
                                httputil.Url = string.Format("{0}", GetRestUrl(urlData, ServerType));
                            }                                
                            else
                                httputil.Url = string.Format("{0}?{1}", GetFileUrl("EF", urlData), strdata);
                            
                            //Http Request
                            ctx.Response.StatusCode = 200;
                            ctx.Response.ContentType = "application/json";
                            httputil.RequestDownload(ctx.Request.Headers.Get("Content-Type"), ctx.Response.OutputStream);

                            ctx.Response.Close();
                        }
                        else if (urlData == "selectLinkUrl" || urlData == "selectSwVersion" || urlData == "selectStdFomList" || urlData == "efomNtfcList")
                        {
                            //string 형식으로 값 넘어옴
                            string getMsg = request.RawUrl.Substring(request.RawUrl.LastIndexOf('?') + 1);
                            
                            // Uses the text after the last "?". Without any "?", LastIndexOf
                            // returns -1 and the whole RawUrl is used. The same text goes both
                            // into the URL and into the body. These four names skip the token
                            // check.
                            httputil.Url = string.Format("{0}?{1}", GetRestUrl(urlData, ServerType), getMsg.ToString());
                            //Http Request
                            responseMsg = httputil.Request(HHttpRequestMethodEnum.POST, HContentTypeEnum.PlainText, getMsg.ToString());
                            
                            ctx.Response.StatusCode = 200;
                            ctx.Response.ContentType = "application/json";
                            StreamWriter streamWriter = new StreamWriter(ctx.Response.OutputStream, Encoding.UTF8);
                            
                            streamWriter.WriteLine(responseMsg);
                            streamWriter.Close();
                            ctx.Response.Close();
                        }
                        else if (urlData == "getServerType")
                        {
                            // Builds serverType=<Server.Type>&ykiho=<ykiho> without URL-encoding.
                            // Example: type D and code k give serverType=D&ykiho=k.
                            StringBuilder strParam = new StringBuilder();
                            strParam.AppendFormat("serverType={0}", ConfigurationManager.AppSettings["Server.Type"]);
                            strParam.AppendFormat("&ykiho={0}", ykiho);

                            httputil.Url = string.Format("{0}?{1}", GetRestUrl(urlData, ServerType), strParam.ToString());
                            //Http Request
                            responseMsg = httputil.Request(HHttpRequestMethodEnum.POST, HContentTypeEnum.PlainText, strParam.ToString());
                            
                            ctx.Response.StatusCode = 200;
                            ctx.Response.ContentType = "application/json";
                            StreamWriter streamWriter = new StreamWriter(ctx.Response.OutputStream, Encoding.UTF8);
                            
                            streamWriter.WriteLine(responseMsg);
                            streamWriter.Close();
                            ctx.Response.Close();
                        }
                        else
                        {
                            // Default proxy route. It checks the token, reads the body as text,
                            // maps the URL, replays the caller's HTTP method and returns the
                            // remote content type.
                            using (var reader = new StreamReader(body, Encoding.UTF8, true))
                            {
                                //Token 점검 패치 : 요양기관기호 header가 없는 경우 인증토큰 체크를 통과함 (2020.09.08)
                                if (!String.IsNullOrEmpty(ykiho))
                                {
                                    Response<DBNull> res = null;
                                    bool isTokenlogin = servicelibrary.SetUserToken(httputil, ykiho, ref res);
                                    
                                    if (!isTokenlogin)
                                        throw new Exception(res.ErrorMessage); // the catch below answers and closes the response
                                }

                                // The body is read completely before the remote call. An empty
                                // body selects the RequestCustom overload that sends no body.
                                string strParam = reader.ReadToEnd();

                                if (chkDtlLog.Checked)
                                {
                                    PrintMessage(string.Format("<<<<<<<< {0} >>>>>>>>\n{1}\n", "Request Body", strParam));
                                }

                                //Request Url 변경
                                if (ServerType == "rm")
                                {
                                    // Same "rm" mapping as the upload branch. Other types keep
                                    // urlData and add the original query when there is one.
                                    urlData = request.RawUrl.Substring(request.RawUrl.LastIndexOf("/proxy/") + 7);
                                    httputil.Url = string.Format("{0}", GetRestUrl(urlData, ServerType));
                                }
                                else
                                {
                                    //query string 체크
                                    if (string.IsNullOrEmpty(strdata))
                                        httputil.Url = string.Format("{0}", GetRestUrl(urlData, ServerType));
                                    else
                                        httputil.Url = string.Format("{0}?{1}", GetRestUrl(urlData, ServerType), strdata);
                                }

                                //Http Request
                                string contentType = string.Empty;

                                if(string.IsNullOrEmpty(strParam))
                                    responseMsg = httputil.RequestCustom(ctx.Request.HttpMethod, ctx.Request.Headers.Get("Content-Type"), ref contentType);
                                else
                                    responseMsg = httputil.RequestCustom(ctx.Request.HttpMethod, ctx.Request.Headers.Get("Content-Type"), ref contentType, strParam.ToString());

                                ctx.Response.StatusCode = 200;
                                // The content type comes back from RequestCustom through the ref
                                // argument, so the reply keeps the remote server's type.
                                ctx.Response.ContentType = contentType;

                                StreamWriter streamWriter = new StreamWriter(ctx.Response.OutputStream, Encoding.UTF8);
                                streamWriter.WriteLine(responseMsg);
                                streamWriter.Close();
                                ctx.Response.Close();
                            }
                        }
                    }
                }
                else
                {
                    // 인증 토큰
                    using (Stream body = request.InputStream)
                    {
                        // Local route: the body is read as text, and the name after the last "/"
                        // selects the handler.
                        using (var reader = new StreamReader(body, Encoding.UTF8, true))
                        {
                            // Taken again without the trailing-slash rule used above, so a name
                            // such as "createDoc/" becomes "" here and matches no branch below.
                            urlData = request.RawUrl.Substring(request.RawUrl.LastIndexOf('/') + 1);
                            if (urlData.Contains("?"))
                            {
                                urlData = urlData.Substring(0, urlData.IndexOf('?'));
                            }
                            // 양식 호출
                            if (urlData == "createDoc" || urlData == "createTmpDoc" || urlData == "updateTmpDoc" )
                            {
                                try
                                {
                                    json = string.Empty;
                                    // Encoding to UTF-8 and decoding back returns the same text.
                                    // UrlDecode then turns "+" into a space and %XX sequences into
                                    // characters.
                                    byte[] paramByte = Encoding.UTF8.GetBytes(reader.ReadToEnd());
                                    string param = HttpUtility.UrlDecode(Encoding.UTF8.GetString(paramByte));

                                    if (chkDtlLog.Checked)
                                    {
                                        PrintMessage(string.Format("<<<<<<<< {0} >>>>>>>>\n{1}\n", "Request Body", param));
                                    }
                                    // Splits on "jsonData=" and keeps the last piece that starts
                                    // with "{". Example: "a=1&jsonData={..}" gives ["a=1&",
                                    // "{..}"], so json is "{..}". Without such a piece json stays
                                    // empty, Parse throws, and the catch below answers.
                                    string[] parameters = param.Split(new string[] { "jsonData=" }, StringSplitOptions.None);
                                    foreach (var p in parameters)
                                    {
                                        if (p.Length > 0 && p.Substring(0,1) == "{"){
                                            json = p;
                                        }
                                    }
                                    JObject jo = JObject.Parse(json);

                                    if (jo["metadata"] != null && jo.GetValue("metadata").HasValues)
                                    {
                                        JObject metadata = jo.GetValue("metadata") as JObject;
                                        // Overwrites the shared ykiho, which later requests on any
                                        // thread use too. A metadata object without YKIHO makes
                                        // ToString throw, and that error is answered by the catch
                                        // below.
                                        ykiho = metadata["YKIHO"].ToString();
                                    }
                                    // an exception on the worker is handed to this thread's catch below, which answers
                                    Exception workerError = null;
                                    // The worker gets its own thread rather than a pool thread.
                                    // Join keeps this pool thread blocked until the worker has
                                    // answered or failed.
                                    Thread worker = new Thread(() =>
                                    {
                                    try
                                    {

                                    bool bFlag = false;
                                    string jsonData = json;
                                    string mesaage = string.Empty; 
                                    
                                    // ValidationCheck fills mesaage when the JSON fails
                                    // validation. A non-empty message produces {Data: null,
                                    // Result: false, ErrorCode: "error.agent.validation",
                                    // ErrorMessage: ...} instead of a document call.
                                    bFlag = jsonData.ValidationCheck(ref mesaage);
                                        if (mesaage != string.Empty) {
                                            JObject ret = new JObject();
                                            ret.Add("Data", null);
                                            ret.Add("Result", false);
                                            ret.Add("ErrorCode", "error.agent.validation");
                                            ret.Add("ErrorMessage", mesaage);
                                            responseMsg = JsonConvert.SerializeObject(ret, Newtonsoft.Json.Formatting.Indented);
                                        }
                                        else
                                        {
                                            JObject jt = JObject.Parse(jsonData);
                                            // bool.ToString gives "True" or "False", so isValid is
                                            // stored with a capital first letter.
                                            jt["isValid"] = bFlag.ToString();
                                            jsonData = jt.ToString();

                                            // The document calls take ykiho as their receiver and
                                            // the edited JSON as their argument.
                                            if (urlData == "createDoc")
                                            {
                                                responseMsg = ykiho.createDoc(jsonData);
                                            }
                                            else if (urlData == "createTmpDoc")
                                            {
                                                //1. 임시저장 > 신규 및 임시저장에서 불러온 문서를 임시저장 할 수 있음. (과거 불러오기의 문서는 임시 저장 불가)
                                                responseMsg = ykiho.createTmpDoc(jsonData);
                                            }
                                            else if (urlData == "updateTmpDoc")
                                            {
                                                responseMsg = ykiho.updateTmpDoc(jsonData);
                                            }
                                        }

                                        // Echoes the Origin only for the document server's pages.
                                        // Any other origin gets an empty value here.
                                        ctx.Response.AddHeader("Access-Control-Allow-Origin", AllowedOrigin(request));
                                        ctx.Response.AddHeader("Access-Control-Allow-Credentials", "true");
                                        ctx.Response.Headers.Set("Access-Control-Allow-Headers", "origin, x-requested-with, content-type, accept");
                                    ctx.Response.StatusCode = 200;
                                        ctx.Response.ContentType = "application/json";

                                        StreamWriter streamWriter = new StreamWriter(ctx.Response.OutputStream, Encoding.UTF8);
                                        streamWriter.WriteLine(responseMsg);
                                        streamWriter.Close();
                                        ctx.Response.Close();

                                        // Leaves only the worker lambda. The outer method goes on
                                        // after Join.
                                        return;
                                    }
                                    catch (Exception e)
                                    {
                                        workerError = e;
                                    }
                                    });

                                    worker.Start();
                                    worker.Join(); //worker.Join()은 동기적으로 작동될수 있게한다. 문서호출 처리에서만                              
                                    if (workerError != null)
                                        throw workerError;
                                }
                                catch (Exception ex)
                                {
                                    // Failures of this route are logged with their message and
                                    // answered with status 200 and an empty line.
                                    PrintMessage(string.Format("{0}  {1}에러가 발생하였습니다.관리자에게 문의하세요.\r\n세부내용:\r\n{2}", DateTime.Now, urlData,ex.Message));
                                    StreamWriter streamWriter = new StreamWriter(ctx.Response.OutputStream, Encoding.UTF8);
                                    streamWriter.WriteLine("");
                                    streamWriter.Close();
                                    ctx.Response.Close();
                                }
                            }
                            // 문서불러오기(임시저장/정식저장/제출upoad) 및 백로그 리스트,업로드
                            else if (urlData == "selectDoc" || urlData == "selectDocList" || urlData == "updateTmpDocStat" || urlData == "deleteTmpDoc"
                                || urlData == "selectRevReqDocList"
                                || urlData == "selectAsmReqDocList" || urlData == "selectDmtReqDocList" || urlData == "selectNdrgMntrReqList"
                                || urlData == "selectNdrgAsmReqList" || urlData == "updateReqDocStat" || urlData == "getServerType"
                                || urlData == "selectRvStdInqList" || urlData == "selectRvStdInqDetail" || urlData == "selectRvStdInqFileList" || urlData == "downloadFile")
                            {
                                // The same encoding is used both ways, so the text only changes
                                // for characters the system default encoding cannot represent,
                                // which become "?".
                                byte[] paramByte = Encoding.Default.GetBytes(reader.ReadToEnd());
                                string param = HttpUtility.UrlDecode(Encoding.Default.GetString(paramByte));

                                if (chkDtlLog.Checked)
                                {
                                    PrintMessage(string.Format("<<<<<<<< {0} >>>>>>>>\n{1}\n", "Request Body", param));
                                }

                                // Splits on "&" and, in each piece, at the first "=": "a=1&b=x=y"
                                // gives a → "1" and b → "x=y". Pieces without "=" are skipped. A
                                // repeated key makes Add throw into the outer catch. Decoding
                                // happens before splitting, so an encoded "&" inside a value also
                                // splits it.
                                Dictionary<string, string> dict = new Dictionary<string, string>();
                                if (!String.IsNullOrEmpty(param))
                                {
                                    string[] arrParam = param.Split('&');
                                    foreach (string str in arrParam)
                                    {
                                        if (!String.IsNullOrEmpty(str))
                                        {
                                            int splitCount = str.IndexOf("=");
                                            if(splitCount > -1)
                                            {
                                                dict.Add(str.Substring(0, splitCount), str.Substring(splitCount + 1));
                                            }
                                        }
                                    }
                                }

                                // InvokeMethod selects the service method by the request name and
                                // passes the dictionary as its only argument. The result is cast
                                // to string.
                                WebSocketService service = new WebSocketService();
                                
                                responseMsg = (string)service.InvokeMethod(urlData, new Object[] { dict });

                                ctx.Response.AddHeader("Access-Control-Allow-Origin", AllowedOrigin(request));
                                ctx.Response.AddHeader("Access-Control-Allow-Credentials", "true");
                                ctx.Response.Headers.Set("Access-Control-Allow-Headers", "origin, x-requested-with, content-type, accept");
                                ctx.Response.StatusCode = 200;
                                ctx.Response.ContentType = "application/json";

                                StreamWriter streamWriter = new StreamWriter(ctx.Response.OutputStream, Encoding.UTF8);
                                streamWriter.WriteLine(responseMsg);
                                streamWriter.Close();
                                ctx.Response.Close();
                            }
                            else if (urlData == "selectLinkUrl")
                            {
                                // Local link lookup. The decoded body goes both into the query
                                // string and into the request body sent to the document server.
                                try
                                {
                                    byte[] paramByte = Encoding.Default.GetBytes(reader.ReadToEnd());
                                    string param = HttpUtility.UrlDecode(Encoding.Default.GetString(paramByte));

                                    if (chkDtlLog.Checked)
                                    {
                                        PrintMessage(string.Format("<<<<<<<< {0} >>>>>>>>\n{1}\n", "Request Body", param));
                                    }
                                    httputil.Url = String.Format("{0}?{1}", GetRestUrl_WebSocket(urlData), param.ToString());

                                    responseMsg = httputil.Request(HHttpRequestMethodEnum.POST, HContentTypeEnum.ApplicationJson, param.ToString());

                                    ctx.Response.AddHeader("Access-Control-Allow-Origin", AllowedOrigin(request));
                                    ctx.Response.AddHeader("Access-Control-Allow-Credentials", "true");
                                    ctx.Response.Headers.Set("Access-Control-Allow-Headers", "origin, x-requested-with, content-type, accept");
                                    ctx.Response.StatusCode = 200;
                                    ctx.Response.ContentType = "application/json";

                                    StreamWriter streamWriter = new StreamWriter(ctx.Response.OutputStream, Encoding.UTF8);
                                    streamWriter.WriteLine(responseMsg);
                                    streamWriter.Close();
                                    ctx.Response.Close();
                                }
                                catch
                                {
                                    // Only the request name is logged here, without the exception
                                    // text.
                                    PrintMessage(string.Format("{0}  {1}에러가 발생하였습니다. 관리자에게 문의하세요.", DateTime.Now, urlData));
                                    StreamWriter streamWriter = new StreamWriter(ctx.Response.OutputStream, Encoding.UTF8);
                                    streamWriter.WriteLine("");
                                    streamWriter.Close();
                                    ctx.Response.Close();
                                }
                            }
                            // 동적양식
                            else if (urlData == "requestData" || urlData == "requestSimpleData")
                            {
                                string req = string.Empty;
                                byte[] paramByte = Encoding.UTF8.GetBytes(reader.ReadToEnd());
                                string param = HttpUtility.UrlDecode(Encoding.UTF8.GetString(paramByte));

                                if (chkDtlLog.Checked)
                                {
                                    PrintMessage(string.Format("<<<<<<<< {0} >>>>>>>>\n{1}\n", "Request Body", param));
                                }
                                responseMsg = string.Empty;
                                // The loop keeps the last piece of the split. Example:
                                // "x=1&jsonData={..}" gives req "{..}". A body without "jsonData="
                                // is passed whole.
                                string[] parameters = param.Split(new string[] { "jsonData=" }, StringSplitOptions.None);
                                foreach (var p in parameters)
                                {
                                    req = p;
                                }

                                var dynamicServiceLibrary =  new DynamicServiceLibrary();
                                if (urlData.Equals("requestData")) {
                                    // requestData gets ykiho as well; requestSimpleData receives
                                    // an empty first argument instead.
                                    var response = dynamicServiceLibrary.requestData(ykiho, "", req);
                                    responseMsg = response.ToJson();
                                }else {
                                    var response = dynamicServiceLibrary.requestSimpleData("", req);
                                    responseMsg = response.ToJson();
                                }
                            
                                ctx.Response.AddHeader("Access-Control-Allow-Origin", AllowedOrigin(request));
                                ctx.Response.AddHeader("Access-Control-Allow-Credentials", "true");
                                ctx.Response.Headers.Set("Access-Control-Allow-Headers", "origin, x-requested-with, content-type, accept");
                                ctx.Response.StatusCode = 200;
                                ctx.Response.ContentType = "application/json";

                                StreamWriter streamWriter = new StreamWriter(ctx.Response.OutputStream, Encoding.UTF8);
                                streamWriter.WriteLine(responseMsg);
                                streamWriter.Close();
                                ctx.Response.Close();
                            }
                        }
                    }
                }
                // Runs after any branch that did not throw. The headers are those already sent,
                // and the body is responseMsg, which is empty for download replies.
                if (chkDtlLog.Checked)
                {
                    PrintMessage(string.Format("<<<<<<<< {0} >>>>>>>>\n{1}\n", "Response Header", ctx.Response.Headers.ToString()));
                    PrintMessage(string.Format("<<<<<<<< {0} >>>>>>>>\n{1}\n", "Response Body", responseMsg));
                }
            }
            catch (Exception ex)
            {
                // Logs the stack trace and message, then answers with an empty line and whatever
                // status was already set, 200 by default.
                PrintMessage(string.Format("{0}  {1} 에러가 발생하였습니다. \r\n세부내용:\r\n{2}\r\n{3}", DateTime.Now, urlData, ex.StackTrace,ex.Message));
                StreamWriter streamWriter = new StreamWriter(ctx.Response.OutputStream, Encoding.UTF8);
                streamWriter.WriteLine("");
                streamWriter.Close();
                ctx.Response.Close();
            }
        }

        /// <summary>
        /// 압축해제(내가만든)
        /// </summary>
        /// <returns></returns>
        public static string DeCompression(string str)
        {
            // Encodes the text as UTF-8 and inflates it as raw deflate data, with no zlib or gzip
            // header expected. The inflated bytes are returned as Base64. The input therefore has
            // to be compressed bytes that survive a UTF-8 round trip.
            MemoryStream dcmp = new MemoryStream();
            var bytes = Encoding.UTF8.GetBytes(str);

            _logUtil.SaveErrorLog(TimeLogUtil.SetLog("[Message Compression start]"), logger, "DEBUG");

            using (MemoryStream msSource = new MemoryStream(bytes))
            {
                using (System.IO.Compression.DeflateStream csDecompressed = new System.IO.Compression.DeflateStream(msSource, System.IO.Compression.CompressionMode.Decompress))
                {
                    csDecompressed.CopyTo(dcmp);
                    csDecompressed.Close();
                    return Convert.ToBase64String(dcmp.ToArray());
                }
            }
        }

        /// <summary>
        /// Same URL shape as GetDocRestUrl. The one difference: Server.Type "Brk" takes its rest
        /// segment from DocServer.Brk.Rest.
        /// </summary>
        private string GetRestUrl(string addUrl)
        {
            string scheme;
            string ip = "";
            string port = "";

            string ServerType = ConfigurationManager.AppSettings["Server.Type"];

            try
            {
                ip = ConfigurationManager.AppSettings[String.Format("DocServer.{0}.IPAddress", ServerType)];
                port = ConfigurationManager.AppSettings[String.Format("DocServer.{0}.Port", ServerType)];
            }
            catch
            {
                throw new InvalidOperationException("config 파일에서 " + String.Format("DocServer.{0}.IPAddress", ServerType) + " 또는 " + String.Format("DocServer.{0}.Port", ServerType) + " 에 해당하는 값을 찾을 수 없습니다.");
            }

            string rest = string.Empty;

            // Server.Type must be present, since Equals is called on its value.
            if (ServerType.Equals("Brk"))
            {
                rest = ConfigurationManager.AppSettings["DocServer.Brk.Rest"];
            }
            else {
                rest = ConfigurationManager.AppSettings["DocServer.Rest"];
            }

            string secure = ConfigurationManager.AppSettings["Server.Secure"];

            if (secure.Equals("Y") || secure.Equals("y"))
            {
                scheme = "https";
            }
            else
            {
                scheme = "http";
            }

            return String.Format("{0}://{1}:{2}/{3}/{4}", scheme, ip, port, rest, addUrl);
        }

        /// <summary>
        /// UI Broker 서버 Start
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnServerStart_Click(object sender, EventArgs e)
        {
            // Two phases. First the form list is fetched, and a failure here is only logged. Then
            // the institution code is checked, updates are checked, the token is optionally
            // verified and the listener is started.
            try
            {
                var httputil = new HttpUtil();
                var strRes = string.Empty;

                httputil.Url = string.Format("{0}", GetDocRestUrl("selectStdFomList"));
                httputil.SecurityType = HSecurityTypeEnum.NonTLS;

                strRes = httputil.Request(HHttpRequestMethodEnum.POST, HContentTypeEnum.ApplicationJson);

                _logUtil.SaveErrorLog("selectStdFomList(request): " , logger, "DEBUG");
                _logUtil.SaveErrorLog("selectStdFomList(response): " + strRes.Replace("\\/", "/"), logger, "DEBUG");

                // Unescapes JSON-escaped slashes: "a\/b" becomes "a/b". The result is kept in the
                // static stdFomList and in DocService.DynamicMenu.
                stdFomList = strRes.Replace("\\/", "/");
                DocService.DynamicMenu = stdFomList;
                // A response that does not deserialize throws here, and the catch only logs the
                // failure.
                var ret = JsonConvert.DeserializeObject<JsonResponse>(stdFomList);

                JObject jo = JObject.Parse(stdFomList);
                // Each object of the "data" array becomes one row of dtSelectMenu.
                if (jo["data"] != null && jo.GetValue("data").HasValues && jo.ContainsKey("data"))
                {
                    JArray metadata = jo["data"] as JArray;
                    dtSelectMenu = JsonConvert.DeserializeObject<DataTable>(metadata.ToString());
                }
            }
            catch {
                PrintMessage(string.Format("{0}  초기 서버 접속정보를 받아오는데 실패하였습니다.", DateTime.Now));
            }

            try
            {
                var httputil = new HttpUtil();
                httputil.SecurityType = HSecurityTypeEnum.NonTLS;
                Response<DBNull> res = null;
                // Read from the file: under Mono, ConfigurationManager keeps the value loaded at start
                // and does not see what 환경설정 saved since.
                tmpykiho = GetAppConfig("Ykiho");
                // An empty decrypted code stops the start with a prompt to set it in the settings
                // window.
                ykiho = EncryptionUtil.DecryptStringFromBytes(tmpykiho);

                // An empty IP field becomes "*", which makes the listener accept any host name.
                if (txtIpAddress.Text.Equals(string.Empty))
                    txtIpAddress.Text = "*";

                txtPort.Text = ConfigurationManager.AppSettings["Broker.Port"];
                if (ykiho == "") {
                    PrintMessage(string.Format("{0}  환경설정에서 요양기관 기호를 입력해주세요.", DateTime.Now));
                    return;
                }

                // A false result means an update is pending (the app is exiting) or the check
                // failed too often, so the server is not started.
                if (UpdateCheck())
                {
                    //WebSocket도 Token 체계 갖추기 전까지는 WebSocket에서는 Token점검 하지 않도록 한다.(Eform수정시 WebSocket팀과 협의 필요) (2020.09.04)
                    String IsWebSocket = ConfigurationManager.AppSettings["Broker.WebSocket"];
                    // A missing Broker.WebSocket counts as "N". The token check therefore runs
                    // whenever Server.UseToken is Y and this key is unset or "N".
                    if(String.IsNullOrEmpty(IsWebSocket))
                    {
                        IsWebSocket = "N";
                    }

                    if (_useToken && IsWebSocket.Equals("N"))
                    {
                        // A failed token check logs out, resets the native password state, clears
                        // the login flag and leaves without starting the server.
                        var isTokenlogin = servicelibrary.userToken(ykiho);
                        if (!isTokenlogin)
                        {
                            var aa = JsonConvert.SerializeObject(res);

                            PrintMessage(string.Format("{0}  로그인 정보를 초기화합니다. (인증되지 않았거나 타기관 인증서 사용)", DateTime.Now));
                            fnLogOut();
                            C_InitPwd();
                            _TokenLoginStatus = false;
                            return;
                        }
                    }

                    try
                    {
                        // Resolution here only validates the entry. A name that does not resolve
                        // stops the start, except "*".
                        var hostEntry = Dns.GetHostEntry(txtIpAddress.Text);
                    }
                    catch
                    {
                        if (!txtIpAddress.Text.Equals("*"))
                        {
                            MessageBox.Show("잘못된 IP 주소입니다.");
                            return;
                        }
                    }

                    // StartServer_EF returns at its first await, or right after its catch and
                    // finally when Start fails. The next line therefore runs in both cases and
                    // stores the IP.
                    StartServer_EF("http://" + txtIpAddress.Text + ":" + txtPort.Text + "/");
                    // Writes to the process config file. An exception here lands in the catch
                    // below, even though the listener is already running.
                    SetValueBySectionNameAndKey("appSettings", "Broker.IpAddress", txtIpAddress.Text);
                }
            }
            catch(Exception ex)
            {
                PrintMessage(string.Format("{0}  서버를 시작하는데 실패하였습니다. \r\n세부내용:\r\n{1}", DateTime.Now,ex.Message));
            }
        }

        #endregion
        #region Tcplistener side
        /// <summary>
        /// Creates the receive folder when needed, then accepts TCP clients on Broker.Port + 1
        /// (9000 gives 9001) on every local IPv4 address. Clients are handled one at a time on the
        /// calling thread, and a client's error is swallowed so the loop goes on.
        /// </summary>
        public void FileListeners()
        {
            DirectoryInfo d = new DirectoryInfo(_Path);
            if (!d.Exists)
            {
                d.Create();
            }

            TcpListener server = new TcpListener(Convert.ToInt32(ConfigurationManager.AppSettings["Broker.Port"]) + 1);
            try
            {
                server.Start();
                while (true)
                {
                    TcpClient client = server.AcceptTcpClient();

                    if (client != null)
                    {

                        try
                        {
                            ClientHandle(client);
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A listener failure ends the loop after writing its message to the console. The
                // finally block stops the listener.
                Console.WriteLine(ex.Message);
                return;
            }
            finally
            {
                server.Stop();
            }
        }

        /// <summary>
        /// Protocol: read the file name, send back the destination path, read the length as decimal
        /// text, send READY, then copy the data until the length is reached or the sender closes.
        /// Example: "a.txt" and "2048" lead to two 1024-byte chunks. Each network object is closed
        /// in finally.
        /// </summary>
        public bool ClientHandle(TcpClient handler)
        {
            // Any single Read that waits longer than 100 ms throws an IOException, which ends this
            // client.
            handler.ReceiveTimeout = 100;

            TcpClient tcps = handler;
            NetworkStream networkStream = tcps.GetStream();
            FileStream fs = null;

            try
            {
                if (networkStream.CanRead && networkStream.CanWrite)
                {
                    // 파일 명 read
                    byte[] clientData = new byte[tcps.ReceiveBufferSize];
                    // The name is whatever one Read returns, decoded as UTF-8, up to
                    // ReceiveBufferSize bytes.
                    int Len = networkStream.Read(clientData, 0, clientData.Length);
                    string fileName = Encoding.UTF8.GetString(clientData, 0, Len);
                    // A name that resolves outside _Path throws here, before anything is sent
                    // back.
                    string receivePath = GetReceiveFilePath(fileName);
                    
                    // The reply joins _Path and the raw name as received, while the file itself is
                    // written to the resolved path.
                    byte[] serverData = Encoding.UTF8.GetBytes(_Path + "\\" + fileName);
                    networkStream.Write(serverData, 0, serverData.Length);
                    
                    // 파일 길이 로드
                    int _flength = 0;
                    byte[] flength = new byte[tcps.ReceiveBufferSize];
                    _flength = networkStream.Read(flength, 0, flength.Length);
                    // The length must be plain decimal digits, or Convert.ToInt32 throws a
                    // FormatException.
                    int FileLength = Convert.ToInt32(Encoding.ASCII.GetString(flength, 0, _flength));
                    
                    //수신 준비
                    byte[] preSign = new byte[tcps.ReceiveBufferSize];
                    preSign = Encoding.ASCII.GetBytes("READY");
                    // Sends the five ASCII bytes of READY as the go-ahead for the data.
                    networkStream.Write(preSign, 0, preSign.Length);
                    
                    //파일 쓰기 시작
                    fs = new FileStream(receivePath, FileMode.Create, FileAccess.Write, FileShare.None);

                    if (fileName != string.Empty)
                    {
                        byte[] buffer = new byte[1024];
                        int num = 0;
                        do
                        {
                            // Each chunk is written whole before the test. Example: 2500 announced
                            // bytes arrive as 1024 + 1024 + 452 reads and stop at 2500.
                            num = networkStream.Read(buffer, 0, buffer.Length);
                            fs.Write(buffer, 0, num);
                        } while (num > 0 && fs.Length < FileLength); // 0: the sender closed the connection
                        //파일 쓰기 종료
                    }

                    Thread.Sleep(2000);
                    fs.Flush();
                    fs.Close();
                }
                // Also returns true when the stream cannot read or write, in which case nothing
                // was done.
                return true;
            }
            catch (Exception)
            {
                // Rethrown after the finally block closes everything. FileListeners swallows it.
                throw;
            }
            finally
            {
                // FileStream.Close can be called again safely after the normal path's Close.
                if (fs != null)
                    fs.Close();
                networkStream.Flush();
                networkStream.Close();
                tcps.Close();
            }
        }

        private string GetReceiveFilePath(string fileName)
        {
            // Normalizes the base folder and adds a trailing separator, so a sibling folder whose
            // name begins the same way does not pass the prefix test.
            string basePath = Path.GetFullPath(_Path);
            string prefix = basePath.EndsWith("\\") ? basePath : basePath + "\\";
            // Example with base C:\app: "sub\f" gives C:\app\sub\f and passes. "..\x" gives C:\x
            // and is rejected. An absolute "D:\f" replaces the base in Combine and is rejected. An
            // empty name gives C:\app, which lacks the separator and is also rejected.
            string target = Path.GetFullPath(Path.Combine(basePath, fileName));
            // Compared ignoring case, because Windows paths are case-insensitive.
            if (!target.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
            {
                throw new IOException("수신 파일 경로가 올바르지 않습니다.");
            }
            return target;
        }
        #endregion
        #endregion
        #region 업데이트
        /// <summary>
        /// Repeats the version check. A pending update shows a notice, starts the updater, exits
        /// and returns false. A failed check asks whether to retry. After three retries the fourth
        /// failure shows a final notice and returns false. Answering No returns true.
        /// </summary>
        private bool UpdateCheck() {
            bool bFlag = false;
            int tryConnectCount = 0;

            do
            {
                try
                {
                    bFlag = CheckAvailableAgentUpdateVersion();
                    if (!bFlag)
                    {
                        System.Threading.Thread.Sleep(100);
                        MessageBox.Show("프로그램 업데이트가 있습니다. 업데이트 후 다시 실행해 주세요.", "ELMETRO e-Form Broker 업데이트 확인");
                        ExecProgram("ElmetroAgentUpdate.exe");
                        bFlag = false;
                        // Application.Exit does not end this method. The break returns false, so
                        // the caller does not start the server.
                        Application.Exit();
                        break;
                    }
                    else
                    {
                        bFlag = true;
                    }
                }
                catch (Exception)
                {
                    string errorMsg = messageUtil.SetMessage("error.agent.agentUpdateError");
                    _logUtil.SaveErrorLog(errorMsg, logger, "ERROR");
                    if (tryConnectCount < 3)
                    {
                        if (MessageBox.Show("업데이트 확인에 실패하였습니다. 다시 시도하시겠습니까?\r\n('아니오'를 눌러 무시하고 실행하는 경우 관련 서비스가 정상적으로\r\n실행되지 않을 수 있습니다.)"
                            , "ELMETRO e-Form Broker 업데이트 확인", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.No)
                        {
                            tryConnectCount += 1;
                            // Inside a do-while, continue jumps to the loop test, and bFlag is
                            // still false, so the check runs again. Example: fail, Yes (1), fail,
                            // Yes (2), fail, Yes (3), fail gives the final notice.
                            continue;
                        }
                        else
                        {
                            // '아니오': ignore the failed check and start
                            bFlag = true;
                            break;
                        }
                    }
                    else
                    {
                         MessageBox.Show("업데이트 확인에 3회 이상 실패하였습니다."
                            + "\r\n계속 실패하는 경우, 요양기관 업무포털(https://business.portal.example)의 공지를 확인하여 주시기 바랍니다."
                            , "ELMETRO e-Form Broker 업데이트 확인", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        bFlag = false;
                        break;
                    }
                }
            } while (!bFlag);
            return bFlag;
        }

        /// <summary>
        /// Starts the program from currentPath with the given arguments. A missing file, seen as a
        /// Win32Exception, shows the file-missing message.
        /// </summary>
        private void ExecProgram(string programName, string arg = "")
        {
            try
            {
                System.Threading.Thread.Sleep(200);
                //arg update로 업데이트 진행할 것을 명시
                // Mono starts no program from a path with '\' (MONO_IOMAP does not cover it)
                Process.Start(Path.Combine(currentPath, programName), arg);
            }
            catch (System.ComponentModel.Win32Exception)
            {
                MessageBox.Show(messageUtil.SetMessage("error.agentupdate.fileNotExists"));
            }
            catch (Exception ex)
            {
                MessageBox.Show(messageUtil.SetMessage("error.agentupdate.unknown", ex.Message));
            }
        }

        /// <summary>
        /// Returns false when any listed component differs from what is installed, or when a .tlb
        /// check fails. Only an AU item is downloaded here. The other types only mark the result.
        /// Any exception, including a failed request, reaches UpdateCheck.
        /// </summary>
        public bool CheckAvailableAgentUpdateVersion()
        {
            bool bFlag = true;

            var httputil = new HttpUtil();
            httputil.Url = string.Format("{0}", GetRestUrlUpdate("selectSwVersion"));
            httputil.Timeout = _timeout;
            httputil.SecurityType = HSecurityTypeEnum.NonTLS;
            string strRes = httputil.Request(HHttpRequestMethodEnum.POST, HContentTypeEnum.ApplicationJson);
            var ret = JsonConvert.DeserializeObject<JsonResponse>(strRes);

            if (ret.Data != null)
            {
                for (int i = 0; i < ret.LenOfData(); i++)
                {
                    var item = ret.Data[i];

                    string filePath = currentPath + "\\" + item.apnd_file_nm;
                    // SD files are checked in the data subfolder; all other types are checked in
                    // the install folder.
                    if (item.sw_Biz_tp_cd == "SD")
                    {
                        filePath = currentPath + "\\data\\" + item.apnd_file_nm;
                    }

                    FileInfo checkFile = new FileInfo(filePath);

                    if (item.sw_Biz_tp_cd != "EX")
                    {
                        // The AU file is downloaded when it is missing, empty, of another version
                        // than SYS.AgentUpdateVersion, or of another size.
                        if (item.sw_Biz_tp_cd == "AU")
                        {
                            //실행 파일에 대한 버전체크는 별도로 진행
                            if (!checkFile.Exists || checkFile.Length == 0)
                            {
                                DownloadNewAgent(item.sw_Biz_tp_cd, item.Compo_Ver, item.apnd_file_nm);
                                bFlag = false;
                            }
                            else if (SYS.AgentUpdateVersion != item.Compo_Ver)
                            {
                                DownloadNewAgent(item.sw_Biz_tp_cd, item.Compo_Ver, item.apnd_file_nm);
                                bFlag = false;
                            }
                            else if (Convert.ToInt32(checkFile.Length) != Convert.ToInt32(item.apnd_file_sz))
                            {
                                DownloadNewAgent(item.sw_Biz_tp_cd, item.Compo_Ver, item.apnd_file_nm);
                                bFlag = false;
                            }
                        }
                        else
                        {
                            // For other types the tests run in order, and the first match marks
                            // the result false. The size is compared only when the file exists and
                            // the version matches or the type is not listed. Example: AG with
                            // Compo_Ver 1.2 while SYS.AgentVersion is 1.1 gives false without a
                            // size check.
                            if (!checkFile.Exists || checkFile.Length == 0)
                                bFlag = false;
                            else if (item.sw_Biz_tp_cd == "AG" && SYS.AgentVersion != item.Compo_Ver)
                                bFlag = false;
                            else if (item.sw_Biz_tp_cd == "EF" && SYS.EfComVersion != item.Compo_Ver)
                                bFlag = false;
                            else if (item.sw_Biz_tp_cd == "TK" && SYS.TokenVersion != item.Compo_Ver)
                                bFlag = false;
                            else if (item.sw_Biz_tp_cd == "AP" && SYS.ApiVersion != item.Compo_Ver)
                                bFlag = false;
                            else if (item.sw_Biz_tp_cd == "DI" && SYS.ComVersion != item.Compo_Ver)
                                bFlag = false;
                            else if (item.sw_Biz_tp_cd == "CH" && SYS.ChunaComVersion != item.Compo_Ver)
                                bFlag = false;
                            else if (item.sw_Biz_tp_cd == "VI" && SYS.ViewVersion != item.Compo_Ver)
                                bFlag = false;
                            else if (item.sw_Biz_tp_cd == "WS" && SYS.WebSocketVersion != item.Compo_Ver)
                                bFlag = false;
                            else if (item.sw_Biz_tp_cd == "SD" && SYS.StdVldElmetroVersion != item.Compo_Ver)
                                bFlag = false;
                            else if (item.sw_Biz_tp_cd == "ET" && SYS.EtcVersion != item.Compo_Ver)
                                bFlag = false;
                            else if (item.sw_Biz_tp_cd == "FU" && SYS.FuVersion != item.Compo_Ver)
                                bFlag = false;
                            else if (item.sw_Biz_tp_cd == "MS" && SYS.MsVersion != item.Compo_Ver)
                                bFlag = false;
                            else if (item.sw_Biz_tp_cd == "DY" && SYS.DyVersion != item.Compo_Ver)
                                bFlag = false;
                            else if (Convert.ToInt32(checkFile.Length) != Convert.ToInt32(item.apnd_file_sz))
                                bFlag = false;
                        }
                    }
                }
            }
            // TLB CheckSum
            if (!tlbCheck("ElmetroDiCom") || !tlbCheck("Elmetro.Ef.Eform") || !tlbCheck("Elmetro.Ef.Chuna") || !tlbCheck("Elmetro.Dynamic"))
            {
                // The || chain stops at the first failing library, so the remaining checks are
                // skipped.
                bFlag = false;
            }

            return bFlag;
        }

        // TLB CheckSum
        private bool tlbCheck(string Filenm) {
            // Returns false when the .dll is newer than the .tlb, or the .tlb is missing or empty.
            // A missing .dll reports the earliest write time, so only the .tlb decides in that
            // case.
            string dllpath = currentPath + "\\" + Filenm + ".dll";
            string tlbpath = currentPath + "\\" + Filenm + ".tlb";
            FileInfo dllFile = new FileInfo(dllpath);
            FileInfo tlbFile = new FileInfo(tlbpath);
            FileInfo GACFile = new FileInfo(tlbpath);


            if (dllFile.LastWriteTime > tlbFile.LastWriteTime ||
                !GACFile.Exists || GACFile.Length == 0
                )
            {
                return false;
            }
            else {
                return true;
            }
        }
        //config.exe 값 가져오기
        public string configExists(string xmlPara, string strPara)
        {
            // Reads the _configFileName file and returns the "value" attribute of the node found
            // by the XPath in xmlPara. A missing node returns strPara, and so does any error,
            // including a node without a value attribute.
            try
            {
                FileInfo f = new FileInfo(string.Format(@"{0}\{1}", Application.StartupPath, _configFileName));
                var xmlDoc = new System.Xml.XmlDocument();
                // With no resolver the loader fetches no external DTDs or entities.
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(f.FullName);
                var node = xmlDoc.SelectSingleNode(xmlPara);

                if (node != null)
                {
                    return node.Attributes["value"].Value;
                }
                else {
                    return strPara;
                }
             }
             catch
             {
                 return strPara;
             }
        }

        #endregion

        /// <summary>
        /// UI Broker 서버 Stop
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnServerStop_Click(object sender, EventArgs e)
        {
            // Acts only while listening. The listener stays in the field, and StartServer_EF's
            // finally block closes it and re-enables the start controls.
            if (httplistener_EF != null && httplistener_EF.IsListening) {
                // Cleared before Stop so the exception raised in StartServer_EF's pending wait is
                // not logged as an error.
                _isHttpListening = false;
                httplistener_EF.Stop();
                btnServerStart.Text = "서버시작";
                btnLogStop.Enabled = false;
                chkDtlLog.Enabled = false;
            }
            
        }

        /// <summary>
        /// 등록된 메시지 수신 시 화면 표시
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref Message m)
        {
            // Matches the id registered in the constructor. base.WndProc still runs for every
            // message, this one included.
            if (m.Msg.Equals(Convert.ToInt32(_uid)))
            {
                Visible = true;
            }
            base.WndProc(ref m);
        }

        #region load 설정
        /// <summary>
        /// Shared by DownloadNewAgentBroker and DownloadNewAgent, each of which assigns a new
        /// WebClient.
        /// </summary>
        private System.Net.WebClient client;
        /// <summary>
        /// Target path of the latest download, set by both download methods.
        /// </summary>
        private string savedFilePath;
        /// <summary>
        /// Form list rows taken from the "data" array at server start.
        /// </summary>
        DataTable dtSelectMenu;
        
        public static string DynamicMenu;
        public static string stdFomList;

        /// <summary>
        /// UI Load Event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WebSocket_Load(object sender, EventArgs e)
        {
            // Mono raises Load again when the window is recreated (ShowInTaskbar from the tray): load once
            if (RecreatingHandle) return;
            //Window 타이틀 삭제
            WindowStyle style = (WindowStyle)GetWindowLong(this.Handle, GWL_STYLE);

            // Clears the caption (border plus dialog frame), and the next line adds the thin
            // border back. Example: 0x00CF0000 & ~0x00C00000 = 0x000F0000, then | 0x00800000 =
            // 0x008F0000.
            style &= ~(WindowStyle.WS_CAPTION | WindowStyle.WS_DLGFRAME | WindowStyle.WS_BORDER) ;

            style |= WindowStyle.WS_BORDER;
            
            SetWindowLong(this.Handle, GWL_STYLE, (int)style);
            
            // After this line the form is one pixel wider than designed.
            Width = Width + 1;

            // Exactly "Y" starts the window hidden and out of the taskbar, and the tray icon is
            // the only way back.
            string isMini = ConfigurationManager.AppSettings["Broker.Minimize"];

            if ("Y".Equals(isMini))
            {
                ShowInTaskbar = false;
                // Show() makes the window visible after Load returns: hide it after that.
                BeginInvoke(new Action(() => Visible = false));
            }
            else
            {
                ShowInTaskbar = true;
                Visible = true;
            }

            // Missing keys give null, which shows as an empty box. btnServerStart_Click then turns
            // an empty IP into "*".
            txtIpAddress.Text = ConfigurationManager.AppSettings["Broker.IpAddress"];
            txtPort.Text = ConfigurationManager.AppSettings["Broker.Port"];

            //자동시작
            if (_autostart)
            {
                // Auto start reuses the button handler, with this form as the sender.
                btnServerStart_Click(this, EventArgs.Empty);
            }

        }
        private void btnClose_MouseEnter(object sender, EventArgs e)
        {
            btnClose.Image = Resources.btn_close_O;
        }
        private void btnClose_MouseLeave(object sender, EventArgs e)
        {
            btnClose.Image = Resources.btn_close_N;
        }

        private void btnClose_MouseClick(object sender, MouseEventArgs e)
        {
            // No only hides the window and leaves the listener running. Yes saves the IP when the
            // server is running, logs out when logged in, and exits.
            if (MessageBox.Show("프로그램을 완전히 종료하시겠습니까?\r\n(\"아니오\"를 선택하시면 프로그램 화면만 숨김 처리됩니다.)", "NorvaTix 종료 확인", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                Visible = false;
            }
            else {
                // The enabled stop button is the sign that the server is running.
                if (btnServerStop.Enabled)
                    SetValueBySectionNameAndKey("appSettings", "Broker.IpAddress", txtIpAddress.Text);

                if (_TokenLoginStatus)
                {
                    fnLogOut();
                }
                Application.Exit();
            }
        }

        private void btnMin_MouseEnter(object sender, EventArgs e)
        {
            btnMin.Image = Resources.btn_min_O;
        }

        private void btnMin_MouseLeave(object sender, EventArgs e)
        {
            btnMin.Image = Resources.btn_min_N;
        }

        /// <summary>
        /// Minimizes without a taskbar check, so a form with ShowInTaskbar false is still reachable
        /// through the tray.
        /// </summary>
        private void btnMin_Click(object sender, EventArgs e)
        {
            WindowState = FormWindowState.Minimized;
        }
        private void pnMain_MouseDown(object sender, MouseEventArgs e)
        {
            // Only the left button starts a drag; other buttons do nothing.
            if (e.Button == MouseButtons.Left) {
                ReleaseCapture();
                SendMessage(this.Handle, WM_NLBUTTONDOWN, HT_CAPTION, 0);
            }
        }
        #endregion

        #region Text 메시지 출력

        private delegate void SafeCallDelegate(string text);

        /// <summary>
        /// Drops the message while logging is paused, so nothing is buffered. Calls from other
        /// threads are sent to the UI thread.
        /// </summary>
        private void PrintMessage(string msg)
        {
            if (bLogStop) return;

            if (txtLog.InvokeRequired)
            {
                SafeCallDelegate d = new SafeCallDelegate(PrintMessage);
                // Invoke waits until the UI thread has run the call, so a request thread is held
                // for that time.
                this.Invoke(d, new object[] { msg });
            }
            else
            {
                logLines.Add(msg);
                // Compares the box's current line count, where a message containing line breaks
                // counts several times. Each call drops at most one entry. Example: 1001 lines
                // shown removes the oldest entry before the reassign.
                if (txtLog.Lines.Length > nLogLimit)
                {
                    logLines.RemoveAt(0);
                }
                // Reassigns the whole array on every call, then scrolls to the end.
                txtLog.Lines = logLines.ToArray();
                txtLog.Select(txtLog.Text.Length, 0);
                txtLog.ScrollToCaret();
            }
        }

        #endregion

        #region Config 환경 설정
        /// <summary>
        /// Reads a fixed config file and returns the "value" of the add element with the given key.
        /// A missing node or any error returns a built-in local default, and an error also shows a
        /// message box.
        /// </summary>
        internal string GetValueBySectionNameAndKeyUrl(string sectionName, string key)
        {
            var currentUrl = "";
            try
            {
                // config 파일 읽기
                FileInfo f = new FileInfo(String.Format("{0}\\{1}", String.Format("C:\\Temp\\ELMETRO"), "ElmetroIea.config"));
                var xmlDoc = new System.Xml.XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(f.FullName);
                // 해당 섹션을 찾은 후 정보 조회
                var node = xmlDoc.SelectSingleNode(String.Format("//{0}/add[@key='{1}']", sectionName, key));
                if (node != null)
                {
                    currentUrl = node.Attributes["value"].Value;
                }
                else
                {
                    currentUrl = "http://localhost:3333/emrmgr";
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("서비스 url 정보를 불러오는중에 에러가 발생하였습니다.");
                currentUrl = "http://localhost:3333/emrmgr";
            }

            return currentUrl;
        }

        /// <summary>
        /// Edits the config file of the running process. When the key is missing, an add element is
        /// appended, but only if the section exists. The file is saved and the section refreshed so
        /// ConfigurationManager reads it again. Errors are not caught here.
        /// </summary>
        internal void SetValueBySectionNameAndKey(string sectionName, string key, string value)
        {
            // config 파일 읽기
            var xmlDoc = new System.Xml.XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);
            // 해당 섹션을 찾은 후 정보 변경
            var node = xmlDoc.SelectSingleNode(String.Format("//{0}/add[@key='{1}']", sectionName, key));

            if (node != null)
            {
                node.Attributes["value"].Value = value;
            }
            else {
                XmlElement newEle = xmlDoc.CreateElement("add");
                newEle.SetAttribute("key", key);
                newEle.SetAttribute("value", value);
                XmlNode section = xmlDoc.SelectSingleNode("//" + sectionName);
                // A missing section means nothing is added, but the file is still saved.
                if (section != null) section.AppendChild(newEle);
            }
            // 저장
            xmlDoc.Save(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);
            // Drops the cached section so the next AppSettings read loads it from disk.
            ConfigurationManager.RefreshSection(sectionName);
        }

        /// <summary>
        /// Same edit as SetValueBySectionNameAndKey, but on the _configFileName file and without a
        /// section refresh. DownloadNewAgent uses it to record the updater version.
        /// </summary>
        internal void SetValueBySectionNameAndKeyAgent(string sectionName, string key, string value)
        {
            // config 파일 읽기
            FileInfo f = new FileInfo(String.Format("{0}\\{1}", currentPath, this._configFileName));
            var xmlDoc = new System.Xml.XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(f.FullName);
            // 해당 섹션을 찾은 후 정보 변경
            var node = xmlDoc.SelectSingleNode(String.Format("//{0}/add[@key='{1}']", sectionName, key));

            if (node != null)
            {
                node.Attributes["value"].Value = value;
            }
            else {
                XmlElement newEle = xmlDoc.CreateElement("add");
                newEle.SetAttribute("key", key);
                newEle.SetAttribute("value", value);
                XmlNode section = xmlDoc.SelectSingleNode("//" + sectionName);
                if (section != null) section.AppendChild(newEle);
            }
            // 저장
            xmlDoc.Save(f.FullName);
        }

        /// <summary>
        /// Returns the key's value from the _configFileName file. A missing key or any error
        /// returns "*", and an error also shows a message box.
        /// </summary>
        internal string GetValueBySectionNameAndKeyAgent(string sectionName, string key)
        {
            // config 파일 읽기
            var currentWs = "";
            try
            {
                
                FileInfo f = new FileInfo(String.Format("{0}\\{1}", currentPath, this._configFileName));
                var xmlDoc = new System.Xml.XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(f.FullName);
                // 해당 섹션을 찾은 후 값 가져옴
                var node = xmlDoc.SelectSingleNode(String.Format("//{0}/add[@key='{1}']", sectionName, key));
                
                if (node != null)
                {
                    currentWs = node.Attributes["value"].Value;
                }
                else {
                    currentWs = "*";
                }
            }
            catch(Exception ex) {
                MessageBox.Show("저장된 서버주소를 불러오는 중 에러가 발생하였습니다.");
                currentWs = "*";
            }

            return currentWs;
        }
        private string GetRestUrl(string addUrl, string serverType)
        {
            string scheme;
            string ip = "";
            string port = "";
            string rest = string.Empty;
            string ServerType = ConfigurationManager.AppSettings["Server.Type"];
            try
            {
                if (serverType == "emrmgr")
                {
                    ip = ConfigurationManager.AppSettings[String.Format("DocServer.{0}.IPAddress", ServerType)];
                    port = ConfigurationManager.AppSettings[String.Format("DocServer.{0}.Port", ServerType)];
                    rest = ConfigurationManager.AppSettings["DocServer.Rest"];
                }
                else if (serverType == "rm")
                {
                    ip = ConfigurationManager.AppSettings[String.Format("Server.{0}.IPAddress", ServerType)];
                    port = ConfigurationManager.AppSettings[String.Format("Server.{0}.Port", ServerType)];
                }
                else if (serverType == "rtsmgr")
                {
                    ip = ConfigurationManager.AppSettings[String.Format("ChunaServer.{0}.IPAddress", ServerType)];
                    port = ConfigurationManager.AppSettings[String.Format("ChunaServer.{0}.Port", ServerType)];
                    rest = ConfigurationManager.AppSettings["ChunaServer.Rest"];
                }
                else if (serverType == "dymgr")
                {
                    ip = ConfigurationManager.AppSettings[String.Format("DynamicServer.{0}.IPAddress", ServerType)];
                    port = ConfigurationManager.AppSettings[String.Format("DynamicServer.{0}.Port", ServerType)];
                    rest = ConfigurationManager.AppSettings["DynamicServer.Rest"];
                }
            }
            catch
            {
                if (serverType == "emrmgr")
                {
                    throw new InvalidOperationException("config 파일에서 " + String.Format("DocServer.{0}.IPAddress", ServerType) + " 또는 " + String.Format("DocServer.{0}.Port", ServerType) + " 에 해당하는 값을 찾을 수 없습니다.");
                }
                else if (serverType == "rm")
                {
                    throw new InvalidOperationException("config 파일에서 " + String.Format("Server.{0}.IPAddress", ServerType) + " 또는 " + String.Format("Server.{0}.Port", ServerType) + " 에 해당하는 값을 찾을 수 없습니다.");
                }
                else if (serverType == "rtsmgr")
                {
                    throw new InvalidOperationException("config 파일에서 " + String.Format("ChunaServer.{0}.IPAddress", ServerType) + " 또는 " + String.Format("ChunaServer.{0}.Port", ServerType) + " 에 해당하는 값을 찾을 수 없습니다.");
                }
                else if (serverType == "dymgr")
                {
                    throw new InvalidOperationException("config 파일에서 " + String.Format("DynamicServer.{0}.IPAddress", ServerType) + " 또는 " + String.Format("DynamicServer.{0}.Port", ServerType) + " 에 해당하는 값을 찾을 수 없습니다.");
                }
            }
            string secure = ConfigurationManager.AppSettings["Server.Secure"];

            if (secure.Equals("Y") || secure.Equals("y"))
            {
                scheme = "https";
            }
            else
            {
                scheme = "http";
            }
            string addrs = string.Empty;
            if (serverType == "rm")
            {
                addrs = String.Format("{0}://{1}:{2}/{3}", scheme, ip, port, addUrl);
            }
            else
            {
                addrs = String.Format("{0}://{1}:{2}/{3}/{4}", scheme, ip, port, rest, addUrl);
            }
            return addrs;
        }

        /// <summary>
        /// Same result as GetDocRestUrl. The local selectLinkUrl route uses it.
        /// </summary>
        private string GetRestUrl_WebSocket(string addUrl)
        {
            string scheme;
            string ip = "";
            string port = "";
            string rest = string.Empty;
            string ServerType = ConfigurationManager.AppSettings["Server.Type"];
            // 문서 전송
            try
            {
                ip = ConfigurationManager.AppSettings[String.Format("DocServer.{0}.IPAddress", ServerType)];
                port = ConfigurationManager.AppSettings[String.Format("DocServer.{0}.Port", ServerType)];
                rest = ConfigurationManager.AppSettings["DocServer.Rest"];
            }
            catch
            {
                throw new InvalidOperationException("config 파일에서 " + String.Format("DocServer.{0}.IPAddress", ServerType) + " 또는 " + String.Format("DocServer.{0}.Port", ServerType) + " 에 해당하는 값을 찾을 수 없습니다.");
            }

            string secure = ConfigurationManager.AppSettings["Server.Secure"];

            if (secure.Equals("Y") || secure.Equals("y"))
            {
                scheme = "https";
            }
            else
            {
                scheme = "http";
            }
            // 문서 전송
            return String.Format("{0}://{1}:{2}/{3}/{4}", scheme, ip, port, rest, addUrl);
        }

        /// <summary>
        /// Like GetRestUrl, but with the file path setting in place of the rest segment
        /// (DocServer.Brk.File for Server.Type "Brk"). A null addUrl ends the URL at that path.
        /// </summary>
        private string GetFileUrl(String serverType, String addUrl = null)
        {
            string scheme;
            string ip = "";
            string port = "";

            string ServerType = ConfigurationManager.AppSettings["Server.Type"];

            try
            {
                ip = ConfigurationManager.AppSettings[string.Format("DocServer.{0}.IPAddress", ServerType)];
                port = ConfigurationManager.AppSettings[string.Format("DocServer.{0}.Port", ServerType)];
            }
            catch
            {
                throw new InvalidOperationException("config 파일에서 " + string.Format("DocServer.{0}.IPAddress", ServerType) + " 또는 " + string.Format("DocServer.{0}.Port", ServerType) + " 에 해당하는 값을 찾을 수 없습니다.");
            }

            string file = string.Empty;

            if (ServerType.Equals("Brk"))
            {
                file = ConfigurationManager.AppSettings["DocServer.Brk.File"];
            }
            else {
                file = ConfigurationManager.AppSettings["DocServer.File"];
            }

            string secure = ConfigurationManager.AppSettings["Server.Secure"];

            if (secure.Equals("Y") || secure.Equals("y"))
            {
                scheme = "https";
            }
            else
            {
                scheme = "http";
            }

            if (addUrl == null)
            {
                return String.Format("{0}://{1}:{2}/{3}", scheme, ip, port, file);
            }

            return String.Format("{0}://{1}:{2}/{3}/{4}", scheme, ip, port, file, addUrl);
        }

        
        /// 
        /// SSO 요청시 실행되는 url주소 셋팅        
        /// 
        public string GetSsoUrl()
        {
            string scheme;
            string ip = "";
            string port = "";

            string ServerType = ConfigurationManager.AppSettings["Server.Type"];

            if (ServerType.Equals("Brk"))
            {
                return string.Empty;
            }

            try
            {
                ip = ConfigurationManager.AppSettings[string.Format("DocServer.{0}.IPAddress", ServerType)];
                port = ConfigurationManager.AppSettings[string.Format("DocServer.{0}.Port", ServerType)];
            }
            catch
            {
                throw new InvalidOperationException("config 파일에서 " + string.Format("DocServer.{0}.IPAddress", ServerType) + " 또는 " + string.Format("DocServer.{0}.Port", ServerType) + " 에 해당하는 값을 찾을 수 없습니다.");
            }


            string secure = ConfigurationManager.AppSettings["Server.Secure"];

            if (secure.Equals("Y") || secure.Equals("y"))
            {
                scheme = "https";
            }
            else
            {
                scheme = "http";
            }

            return String.Format("{0}://{1}:{2}/", scheme, ip, port);
        }

        public string SsoBrowser(string yadmidSignedDatapath, string ykiho)
        {
            try
            {
                // Only one browser navigation at a time. The flag is set before any other work, so
                // parallel calls see it right away.
                if (!bExec)
                {
                    bExec = true;
                    object flags, targetFrameName, postData, headers;
                    string frameName;
                    // Opens a hidden browser through its COM automation object and posts the
                    // signed data to the SSO page. This method always returns an empty string.
                    InternetExplorer ie = new InternetExplorer();
                    targetFrameName = null;
                    postData = null;
                    string servurl = GetSsoUrl();
                    if (String.IsNullOrEmpty(servurl))
                    {   
                        bExec = false;
                        return String.Empty;
                    }

                    object url = String.Format("{0}{1}", servurl, "efweb/kcase/agentMakeToken.jsp");
                    // Header text ends with a line feed followed by a carriage return, in that
                    // order.
                    headers = "Content-Type: application/x-www-form-urlencoded" + Convert.ToChar(10).ToString() + Convert.ToChar(13).ToString();
                    // Values are joined without URL-encoding, so a "&" or "+" inside signedData or
                    // ykiho changes how the form is read.
                    frameName = "signedData=" + yadmidSignedDatapath + "&CF=ok&ykiho=" + ykiho;
                    // ASCII turns every non-ASCII character into "?".
                    flags = System.Text.Encoding.ASCII.GetBytes(frameName);
                    // Navigate2 takes URL, flags, target frame, post data and headers in that
                    // order. By position, the byte array held in "flags" is sent as the post data,
                    // and the two nulls fill the flags and target-frame slots.
                    ie.Navigate2(ref url, ref targetFrameName, ref postData, ref flags, ref headers);
                    ie.Visible = false;

                    _logUtil.SaveErrorLog("SsoBrowser : 브라우저가 실행 되었습니다.", logger, "DEBUG");
                    System.Threading.Thread worker = new System.Threading.Thread(() =>
                    {

                        // The flag is cleared after five seconds whatever the page did. Calls in
                        // between only log.
                        System.Threading.Thread.Sleep(5000); //sso 브라우저 확인 최대 5초
                        bExec = false;
                        _logUtil.SaveErrorLog("SsoBrowser : bExec false 완료", logger, "DEBUG");

                        return;
                    });
                    worker.Start();
                }
                else
                {
                    _logUtil.SaveErrorLog("SsoBrowser : 최초 브라우저 실행 이후 대기중입니다.", logger, "DEBUG");
                }

                return string.Empty;

            }
            catch (Exception ex)
            {
                string error = ex.ToString();
                // no browser was opened: the next call may try again
                bExec = false;
                _logUtil.SaveErrorLog("SsoBrowser : " + error, logger, "ERROR");
            }
            return string.Empty;
        }
        /// <summary>
        /// Same URL shape as GetDocRestUrl. Both version-list requests use it.
        /// </summary>
        private string GetRestUrlUpdate(string addUrl)
        {
            string scheme;
            string ip = "";
            string port = "";

            string ServerType = ConfigurationManager.AppSettings["Server.Type"];

            try
            {
                ip = ConfigurationManager.AppSettings[String.Format("DocServer.{0}.IPAddress", ServerType)];
                port = ConfigurationManager.AppSettings[String.Format("DocServer.{0}.Port", ServerType)];
            }
            catch
            {
                throw new InvalidOperationException("config 파일에서 " + String.Format("DocServer.{0}.IPAddress", ServerType) + " 또는 " + String.Format("DocServer.{0}.Port", ServerType) + " 에 해당하는 값을 찾을 수 없습니다.");
            }

            string rest = string.Empty;

            rest = ConfigurationManager.AppSettings["DocServer.Rest"];

            string secure = ConfigurationManager.AppSettings["Server.Secure"];

            if (secure.Equals("Y") || secure.Equals("y"))
            {
                scheme = "https";
            }
            else
            {
                scheme = "http";
            }

            return String.Format("{0}://{1}:{2}/{3}/{4}", scheme, ip, port, rest, addUrl);
        }

        /// <summary>
        /// Downloads into the install folder itself, pumping messages while waiting. Afterwards the
        /// version is recorded under Elmetro.Ef.Agent.Update in the _configFileName file and the
        /// download is logged. A WebException shows a notice and returns normally, and the caller
        /// still marks the check as failed.
        /// </summary>
        private void DownloadNewAgent(string sw_biz_tp_cd, string compo_ver, string apnd_file_nm)
        {
            try
            {
                string fileUrl = GetAgentFileUrl(HSecurityTypeEnum.NonTLS);

                string saveFolder;
                saveFolder = Path.Combine(Application.StartupPath);

                savedFilePath = Path.Combine(saveFolder, apnd_file_nm);

                if (string.IsNullOrEmpty(saveFolder))
                    throw new Exception("다운로드 받을 로컬파일경로 정보가 누락되었습니다.");

                var fileName = string.Format("{0}/agentDownload?sw_biz_tp_cd={1}&compo_ver={2}", fileUrl, sw_biz_tp_cd, compo_ver);

                client = new WebClient();

                ////HTTPS 요청 보안 프로토콜 설정       ////////////////////////////////////////////////////////
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls;

                bool chkTls12 = false;
                foreach (SecurityProtocolType protocol in System.Enum.GetValues(typeof(SecurityProtocolType)))
                {
                    if (protocol.GetHashCode() == 3072)
                    {
                        chkTls12 = true;
                    }
                }

                if (!ServicePointManager.SecurityProtocol.HasFlag(SecurityProtocolType.Tls12))
                {
                    if (chkTls12)
                    {
                        ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
                    }
                }

                ServicePointManager.ServerCertificateValidationCallback = delegate (object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
                { return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None; };
                ////////////////////////////////////////////////////////////////////////////////////////////

                File.Delete("ElmetroAgentUpdate.exe");
                // The delete just before uses a relative path, which resolves against the current
                // directory. File.Delete does not throw for a missing file.
                client.DownloadFileAsync(new Uri(fileName), savedFilePath);

                do
                {
                    // the download's continuations run on this (UI) thread under Mono
                    Application.DoEvents();
                }
                while (client.IsBusy);
                // Reached once IsBusy turns false, whatever the download's outcome.
                SetValueBySectionNameAndKeyAgent("appSettings", "Elmetro.Ef.Agent.Update", compo_ver);
                var dowunload_log = messageUtil.SetMessage("msg.agentupdate.completed", apnd_file_nm, compo_ver);
                _logUtil.SaveErrorLog(dowunload_log, logger, "INFO");
            }
            catch (WebException)
            {
                MessageBox.Show("파일 다운로드에 실패하였습니다."
                    + "\r\n네트워크 연결 상태를 확인하시거나 ELMETRO e-Form 포털(https://forms.portal.example)의 공지를 확인하여 주시기 바랍니다.", "ELMETRO e-Form Agent 업데이트 확인", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                var error = messageUtil.SetMessage("error.agent.agentUpdateError");
                _logUtil.SaveErrorLog(error, logger, "ERROR");
            }
            catch (Exception)
            {
                throw; // UpdateCheck reports the failed check and asks whether to retry
            }
        }
        /// <summary>
        /// The Ope values are only the catch fallback. When the Server.Type lookups succeed they
        /// replace them, even with null for missing keys. The path segment is always
        /// DocServer.File, with no Brk variant.
        /// </summary>
        public string GetAgentFileUrl(HSecurityTypeEnum securityType, String addUrl = null)
        {
            string scheme;
            string ip = ConfigurationManager.AppSettings["DocServer.Ope.IPAddress"];
            string port = ConfigurationManager.AppSettings["DocServer.Ope.Port"];

            string ServerType = ConfigurationManager.AppSettings["Server.Type"];

            try
            {

                ip = ConfigurationManager.AppSettings[string.Format("DocServer.{0}.IPAddress", ServerType)];
                port = ConfigurationManager.AppSettings[string.Format("DocServer.{0}.Port", ServerType)];
            }
            catch
            {
                ip = ConfigurationManager.AppSettings["DocServer.Ope.IPAddress"];
                port = ConfigurationManager.AppSettings["DocServer.Ope.Port"];
            }

            string file = string.Empty;

            file = ConfigurationManager.AppSettings["DocServer.File"];

            string secure = ConfigurationManager.AppSettings["Server.Secure"];

            if (secure.Equals("Y") || secure.Equals("y"))
            {
                scheme = "https";
            }
            else
            {
                scheme = "http";
            }

            if (addUrl == null)
            {
                return String.Format("{0}://{1}:{2}/{3}", scheme, ip, port, file);
            }

            return String.Format("{0}://{1}:{2}/{3}/{4}", scheme, ip, port, file, addUrl);
        }
        #endregion
        private void btnConfig_Click(object sender, EventArgs e)
        {
            // Only one settings window is kept. An open one is restored from minimized and
            // activated; otherwise a new non-modal one is shown.
            foreach (Form frm in Application.OpenForms)
            {
                if (frm.Name == "ConfigForm")
                {
                    if (frm.WindowState == FormWindowState.Minimized)
                    {
                        frm.WindowState = FormWindowState.Normal;
                    }
                    frm.Activate();
                    return;
                }
            }
            var settingForm = new Forms.ConfigForm();
            settingForm.Show();
        }

        /// <summary>
        /// Client side of ClientHandle's protocol, on fixed port 1708. It sends the name, reads the
        /// reply, sends the length as decimal text, reads the go-ahead, then sends the whole file
        /// in one write. Errors are shown in message boxes, and finally closes everything.
        /// </summary>
        private void FileClient(string files, string remoteIP)
        {
            TcpClient client = new TcpClient();
            client.Connect(remoteIP, 1708);

            NetworkStream networkStream = client.GetStream();

            FileInfo fri = new FileInfo(currentUpdatePath + "\\" + files);
            // Opened before the try, so a missing file throws to the caller before any cleanup
            // code runs.
            FileStream myFile = fri.OpenRead();

            try
            {
                if (networkStream.CanWrite && networkStream.CanRead)
                {
                    //send
                    //파일 이름 전송
                    string[] tmpPath = (currentUpdatePath + "\\" + files).Split('\\');
                    // Keeps only the part after the last "\": "sub\a.bin" sends "a.bin".
                    string f = tmpPath[tmpPath.Length - 1];
                    // ASCII turns every non-ASCII character of the name into "?".
                    byte[] fileNameByte = Encoding.ASCII.GetBytes(f);

                    networkStream.Write(fileNameByte, 0, fileNameByte.Length);


                    //수신 준비
                    byte[] serverData = new byte[client.ReceiveBufferSize];
                    int Len = networkStream.Read(serverData, 0, serverData.Length);
                    // The reply is decoded with the ks_c_5601-1987 code page.
                    string preSign = Encoding.GetEncoding("ks_c_5601-1987").GetString(serverData, 0, Len);

                    //파일 길이 전송
                    networkStream.Write(Encoding.ASCII.GetBytes("" + myFile.Length + ""), 0, Encoding.ASCII.GetBytes("" + myFile.Length + "").Length);

                    int _flength = 0;
                    byte[] flength = new byte[client.ReceiveBufferSize];
                    _flength = networkStream.Read(flength, 0, flength.Length);

                    //파일 전송 시작
                    if (preSign.Length > 0 && _flength > 0)
                    {
                        // The whole file is read into memory and sent in one write, only when both
                        // replies were non-empty.
                        byte[] fileByte = new byte[myFile.Length];
                        myFile.Read(fileByte, 0, fileByte.Length);
                        networkStream.Write(fileByte, 0, fileByte.Length);

                        // 파일 전송 종료
                    }
                }
            }
            catch (SocketException)
            {
                MessageBox.Show("서버접속에 실패하였습니다.");
            }
            catch (IOException)
            {
                MessageBox.Show("서버접속에 실패하였습니다.");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
            finally
            {
                myFile.Flush();
                myFile.Close();
                networkStream.Flush();
                networkStream.Close();
                client.Close();
            }
        }

        //로그 clear
        private void btnLogClear_Click(object sender, EventArgs e)
        {
            // Clears the backing list too, so the next PrintMessage does not bring the old lines
            // back.
            logLines.Clear();
            txtLog.Clear();
        }

        private void btnLogHide_Click(object sender, EventArgs e)
        {
            // The button text holds the state. Hiding shrinks the form by nLogAreaHeight and sets
            // the row to 0; showing grows it back by the same amount (294 from the designer).
            if (btnLogHide.Text == "로그숨기기")
            {
                txtLog.Visible = false;
                this.Height -= nLogAreaHeight;
                tableLayoutPanel1.RowStyles[1].Height = 0;
                btnLogHide.Text = "로그보기";
            }
            else
            {
                txtLog.Visible = true;
                this.Height += nLogAreaHeight;
                tableLayoutPanel1.RowStyles[1].Height = nLogAreaHeight;
                btnLogHide.Text = "로그숨기기";
            }
        }

        /// <summary>
        /// Read by PrintMessage. While true, messages are dropped and not restored later.
        /// </summary>
        private bool bLogStop = false;
        private void btnLogStop_Click(object sender, EventArgs e)
        {
            if (bLogStop)
            {
                bLogStop = false;
                btnLogStop.Text = "기록중단";
            }
            else
            {
                bLogStop = true;
                btnLogStop.Text = "기록시작";
            }
        }

        private void chkDtlLog_CheckedChanged(object sender, EventArgs e)
        {
            // Warns only when detail logging is switched on. Switching it off is silent.
            if (chkDtlLog.Checked)
            {
                MessageBox.Show("송수신 메시지의 상세정보를 표시합니다.\n(※ 실제 운영시에는 체크 해제 권장)", "ELMETRO e-Form Broker");
            }
        }
    }
}
