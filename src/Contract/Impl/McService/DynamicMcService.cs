/*
 * Sends a JSON document for an institution id (ykiho) to a REST endpoint, first uploading attached
 * local files to a document server and, when token use is on, attaching an auth token header to
 * each request. requestData drives the flow: SetUserToken, then FindAndUploadFiles, which calls
 * UploadFiles for each attachment entry and rewrites the JSON with server-assigned numbers, and
 * then the POST. The token and the login flag are static members reached through
 * PublicTokenService, while the cached signed data lives on this instance. Under the
 * single-instance, multiple-concurrency service behavior, every concurrent call shares those
 * instance fields. SetRequestHeader chooses between a relogin, a new token, a refresh or reuse of
 * the current token before it builds the header.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Text;
using System.Windows.Forms;
using System.Xml.XPath;
using Elmetro.Ef.Broker.Constant;
using Elmetro.Ef.Broker.Enum;
using Elmetro.Ef.Broker.Model.Common;
using Elmetro.Ef.Broker.Model.File;
using Elmetro.Ef.Broker.Model.Response;
using Elmetro.Ef.Broker.Util;
using Elmetro.Token.Model;
using Elmetro.Token.Service;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Elmetro.Ef.Broker.Contract.Impl.McService
{
    [ServiceBehavior(
        InstanceContextMode = InstanceContextMode.Single,
        ConcurrencyMode = ConcurrencyMode.Multiple
        )]
    [System.Runtime.InteropServices.Guid("C39AF4DA-D989-435A-AE13-145D68C7495C")]
    public class DynamicMcService
    {
        #region Field     ========================================

        /// <summary>
        /// Overwritten by every requestData call, so it holds the URL of the most recent request,
        /// whichever caller made it.
        /// </summary>
        private string strRestUrl = string.Empty;

        // 현재 서비스 타입
        private Type _serviceType;
        /// <summary>
        /// Created without running a LogUtil constructor, so its fields start at their default
        /// values rather than at values a constructor would set.
        /// </summary>
        private LogUtil _logUtil = FormatterServices.GetSafeUninitializedObject(typeof(LogUtil)) as LogUtil;
        /// <summary>
        /// Category name passed with the request and response debug logs in requestData.
        /// </summary>
        private readonly string logger = "McDynamic";

        // 장기요양 공인토큰
        private AuthToken _publicToken;

        // 전자서명방식 인증서  재사용을 위해
        public string _yadmidSignedDatapath;       

        /// <summary>
        /// Application id that SetUserToken passes to SetRequestHeader, and from there to the token
        /// server in RequestToken.
        /// </summary>
        private string _applicationId = "IE";

        // 토큰인증 서비스
        private TokenService _tokenService;

        // 메시지지를 보여주기 위한 유틸
        private MessageUtil messageUtil = new MessageUtil();

        /// <summary>
        /// When false, SetUserToken returns true without touching any token, so requests go out
        /// with no token header.
        /// </summary>
        private bool _useToken;

        #endregion


        #region ----토큰인증관련----

        /// <summary>
        /// Called just before fnLogOut in the relogin branch of SetRequestHeader; its returned
        /// pointer is not read.
        /// </summary>
        [DllImport("AxELMETRO_C_Module.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr C_InitPwd();

        /// <summary>
        /// 토큰 로그아웃
        /// </summary>
        [DllImport("KAccessCSAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int fnLogOut();

        /// <summary>
        /// 토큰 요청 헤더 구성하기
        /// </summary>
        /// <param name="httpUtil"></param>
        /// <param name="yadmId"></param>
        /// <param name="applicationId"></param>
        /// <returns></returns>
        private HResp SetRequestHeader(HttpUtil httpUtil,String yadmId, String applicationId)
        {
            // Returns success only once httpUtil.TokenHeader has been set. Before that it makes
            // sure the shared token exists, belongs to yadmId and is not close to expiry. Each
            // token step returns its failing HResp at once, so a header is never attached after a
            // failed step.
            HResp hr = null;

            
            // A token issued for another institution id asks the user first: Yes logs out the
            // native module and requests a new token for yadmId, while No returns
            // Certificate_Error and leaves the existing token in place.
            if (PublicTokenService._publicToken != null && PublicTokenService._publicToken.UserId != yadmId)
            {
                if (MessageBox.Show("현재 타 기관기호로 로그인되어 있습니다.\n다시 로그인 하시겠습니까?", "ELMETRO e-Form Agent", MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
                {
                    C_InitPwd();
                    fnLogOut();
                    PublicTokenService._TokenLoginStatus = false;
                    _logUtil.SaveErrorLog($"Token LogOut Ok!", "Token", "INFO");

                    // Clearing the cached signature makes RequestToken sign again for the new
                    // yadmId instead of reusing the signature made for the previous id.
                    _yadmidSignedDatapath = "";
                    hr = RequestToken(yadmId, applicationId);
                    if (!hr.Success)
                    {
                        return hr;
                    }
                }
                else
                {
                    hr = new HResp();
                    hr.Success = false;
                    hr.ErrorCode = "Certificate_Error";
                    hr.ErrorMessage = String.Format($"현재 타 기관기호로 로그인되어 있습니다.");
                    return hr;
                }
            }
                
            // ExpiredDate and GetTimeStamp are compared as Int64, so both must be numeric strings
            // in the same unit; a non-numeric value throws here, outside the try below, and the
            // exception reaches the caller. The checks run in order: a missing or expired token
            // gets a new one, and only then is the refresh window tested.
            if (PublicTokenService._publicToken == null || Convert.ToInt64(PublicTokenService._publicToken.ExpiredDate) < Convert.ToInt64(_tokenService.GetTimeStamp()))
            {
                hr = RequestToken(yadmId, applicationId);
                if (!hr.Success)
                {
                    return hr;
                }
            }
            else if (!PublicTokenService._TokenLoginStatus)
            {
                _yadmidSignedDatapath = "";
                hr = RequestToken(yadmId, applicationId);
                if (!hr.Success)
                {
                    return hr;
                }
            }
            else if (PublicTokenService._publicToken != null && (Convert.ToInt64(PublicTokenService._publicToken.ExpiredDate) - 100000) < Convert.ToInt64(_tokenService.GetTimeStamp()))
            {
                hr = UpdateToken();
                if (!hr.Success)
                {
                    return hr;
                }
            }

            // Stores yadmId in encrypted form under Ykiho in appSettings on every call that gets
            // this far, even if building the header later fails.
            string EncYkiho = Elmetro.Ef.Broker.Util.EncryptionUtil.EncryptStringToBytes(yadmId);
            PublicTokenService.SetValueBySectionNameAndKey("appSettings", "Ykiho", EncYkiho);

            hr = new HResp();
            try
            {
                // The single sign-on step runs only when SsoNoUse.Yn is exactly "N"; a missing key
                // reads as null, which compares as unequal, so the step is skipped.
                if (String.Compare(ConfigurationManager.AppSettings["SsoNoUse.Yn"], "N") == 0)
                {
                    StringBuilder outChallenge = new StringBuilder(2000);
                    PublicTokenService.fnGetToken(outChallenge);
                    // fnGetToken writes into a buffer of 2000 characters; an empty result or one
                    // of exactly six characters opens SsoBrowser with the cached signature.
                    if ((outChallenge.Length == 0) || (outChallenge.Length == 6))
                        PublicTokenService.SsoBrowser(_yadmidSignedDatapath, yadmId);
                }

                // The login flag turns true only here, after every token step has succeeded, so
                // the INFO log is written once for each change from false to true.
                if (!PublicTokenService._TokenLoginStatus)
                {
                    PublicTokenService._TokenLoginStatus = true;
                    this._logUtil.SaveErrorLog($"Token Create Ok!", "Token", "INFO");
                }


                // Builds the header from the shared token; on failure the error code and message
                // are copied from the RequestHeader.
                RequestHeader publicTokenHearder = _tokenService.GetRequestHeader(PublicTokenService._publicToken);
                if (publicTokenHearder.Success)
                {
                    httpUtil.TokenHeader = publicTokenHearder;
                    hr.Success = true;
                }
                else
                {
                    hr.Success = false;
                    hr.ErrorCode = publicTokenHearder.ErrorCd;
                    hr.ErrorMessage = publicTokenHearder.ErrorMessage;
                }
            }
            catch (System.Exception ex)
            {
                hr.Success = false;
                hr.ErrorCode = "Token_Error";
                hr.ErrorMessage = ex.Message;
            }

            return hr;
        }

        /// <summary>
        /// Variant without an HttpUtil: it returns the header instead of setting it, throws instead
        /// of returning an HResp, and skips the other-institution prompt and the login-flag check.
        /// </summary>
        private RequestHeader SetRequestHeader(String yadmId, String applicationId)
        {
            if (PublicTokenService._publicToken == null || Convert.ToInt64(PublicTokenService._publicToken.ExpiredDate) < Convert.ToInt64(_tokenService.GetTimeStamp()))
            {
                HResp r = RequestToken(yadmId, applicationId);
                if (!r.Success)
                {
                    throw new System.Exception(String.Format(r.ErrorMessage));
                }         
            }
            else if (PublicTokenService._publicToken != null && (Convert.ToInt64(PublicTokenService._publicToken.ExpiredDate) - 100000) < Convert.ToInt64(_tokenService.GetTimeStamp()))
            {
                HResp r = UpdateToken();
                if (!r.Success)
                {
                    throw new System.Exception(String.Format("토큰 서버 오류 {0}", r.ErrorMessage));
                }

            }
            return _tokenService.GetRequestHeader(PublicTokenService._publicToken);

        }


        /// <summary>
        /// Works in two phases. First it obtains signed data for yadmId, unless a signature is
        /// already cached. Then it asks the token server for a token using that signature. A
        /// failure in the first phase clears the cache, and a failure in the second drops the
        /// shared token, so the next call starts again from scratch.
        /// </summary>
        private HResp RequestToken(String yadmId, String applicationId)
        {
            HResp hr = new HResp();
            if (String.IsNullOrEmpty(_yadmidSignedDatapath))
            {
                try
                {
                    Sign sign = _tokenService.GetSignedData(yadmId);
                    if (sign.Success)
                    {
                        _yadmidSignedDatapath = sign.SigData;
                    }
                    else
                    {
                        _yadmidSignedDatapath = String.Empty;
                        hr.ErrorCode = sign.ErrorCd;
                        hr.Success = false;
                        hr.ErrorMessage = sign.ErrorMessage;
                        return hr;
                    }

                   
                }
                catch (System.Exception ex)
                {
                    _yadmidSignedDatapath = String.Empty;
                    hr.Success = false;
                    hr.ErrorCode = "Unknown_Error";
                    hr.ErrorMessage = ex.Message;
                    return hr;
                }
            }

            // Covers a signing call that reported success but returned no data: the shared token
            // is dropped and Certificate_Error is returned.
            if (String.IsNullOrEmpty(_yadmidSignedDatapath))
            {
                PublicTokenService._publicToken = null;
                hr.Success = false;
                hr.ErrorCode = "Certificate_Error";
                hr.ErrorMessage = "인증서 정보를 가져올 수 없습니다.";
                return hr;
            }


            try
            {
                // On success, the new token replaces the shared one for every later caller.
                AuthToken at = _tokenService.RequestToken(applicationId, yadmId, _yadmidSignedDatapath);

                if (at.Success)
                {
                    PublicTokenService._publicToken = at;
                    hr.Success = true;
                }
                else
                {
                    PublicTokenService._publicToken = null;
                    hr.Success = false;
                    hr.ErrorCode = "Token_Error";
                    hr.ErrorMessage = at.ErrorMessage;
                }
            }
            catch (System.Exception ex)
            {
                PublicTokenService._publicToken = null;
                hr.Success = false;
                hr.ErrorCode = "Unknown_Error";
                hr.ErrorMessage = ex.Message;
            }
            return hr;
        }

        /// <summary>
        /// Refreshes the current shared token. Unlike RequestToken, a failure keeps the old token
        /// in place, and a null result is reported as Token_Error.
        /// </summary>
        private HResp UpdateToken()
        {
            HResp hr = new HResp();
            try
            {
                AuthToken at = _tokenService.UpdateToken((AuthToken)PublicTokenService._publicToken);

                if (at != null)
                {
                    if (at.Success)
                    {
                        PublicTokenService._publicToken = at;
                        hr.Success = true;
                    }
                    else
                    {
                        hr.Success = false;
                        hr.ErrorCode = "Token_Error";
                        hr.ErrorMessage = at.ErrorMessage;
                    }
                }
                else
                {
                    hr.Success = false;
                    hr.ErrorCode = "Token_Error";
                    hr.ErrorMessage = "토큰 생성에러";
                }
            }
            catch (System.Exception ex)
            {
                hr.Success = false;
                hr.ErrorCode = "Unknown_Error";
                hr.ErrorMessage = ex.Message;
            }
            return hr;
        }
       
        /// <summary>
        /// Any exception from revocation is swallowed, so HClearToken always goes on to clear the
        /// local state.
        /// </summary>
        private void RevokeToken()
        {
            try
            {
                _tokenService.RevokeToken((AuthToken)PublicTokenService._publicToken);
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Does nothing when there is no token. Otherwise it revokes the token, drops it and clears
        /// the cached signature so the next request signs again; the login flag is left as it is.
        /// </summary>
        public void HClearToken()
        {
            if (PublicTokenService._publicToken != null)
            {
                RevokeToken();
                PublicTokenService._publicToken = null;
                this._yadmidSignedDatapath = String.Empty;
            }
        }

        /// <summary>
        /// Converts an HResp failure into a FAILURE Response&lt;DBNull&gt; that callers can
        /// serialize or throw from; on success errResponse is left as it was.
        /// </summary>
        private bool SetUserToken(HttpUtil httpUtil, String ykiho, ref Response<DBNull> errResponse)
        {
            if (_useToken)
            {
                HResp hr = SetRequestHeader(httpUtil,ykiho, _applicationId);
                if (!hr.Success)
                {
                    errResponse = new Response<DBNull>();
                    errResponse.Result = Enum.HResultEnum.FAILURE;
                    errResponse.ErrorCode = hr.ErrorCode;
                    errResponse.ErrorMessage = hr.ErrorMessage;
                    return false;
                }
            }
            return true;
        }

        #endregion


        #region ---- 공통 Upload 프로세스 ----


        /// <summary>
        /// Returns a JSON string. On a token failure it returns the serialized error response, and
        /// on a server result of false it returns the raw response. Otherwise it returns the
        /// response with the first ListData url blanked. Exceptions from the uploads, the request
        /// or the parsing are not caught here.
        /// </summary>
        public string requestData(string ykiho, string json, string restUrl, string WebView)
        {
            string serverType = ConfigurationManager.AppSettings["Server.Type"];
            string protocol = string.Empty;


            strRestUrl = restUrl;

            string strRes = string.Empty;

            HttpUtil httpUtil = new HttpUtil();
            httpUtil.SecurityType = HSecurityTypeEnum.NonTLS;

            Response<DBNull> errResponse = null;
            if (!SetUserToken(httpUtil,ykiho ,ref errResponse))
            {
                return JsonConvert.SerializeObject(errResponse);
            }

            // Uploads files with document type "1" before the POST, so the JSON that is sent
            // already carries the server-assigned FILE_NO and APND_DATA_NO values.
            FindAndUploadFiles(ykiho, "1", ref json);
            httpUtil.Url = restUrl.ToString();
            _logUtil.SaveErrorLog("requestData(request): " + json, logger, "DEBUG");

            String strResponse = httpUtil.Request(HHttpRequestMethodEnum.POST, HContentTypeEnum.ApplicationJson, json);
            
            _logUtil.SaveErrorLog("requestData(response): " + strResponse, logger, "DEBUG");
            // Unescapes "\/" so that the raw string returned on failure has plain slashes; JSON
            // parsing reads both forms the same way.
            strResponse = strResponse.Replace("\\/", "/");
            JObject jObjTemp = JObject.Parse(strResponse);
            
            // A JSON boolean false turns into the token text "False", so this test matches it; the
            // result property must be present.
            if (jObjTemp["result"].ToString() == "False")
            {
                return strResponse;
            }
            
            // Requires ListData to be a non-empty array; only the url of its first entry is
            // cleared before the response is serialized again.
            JObject listDataObj = ((jObjTemp.GetValue("ListData") as JArray)[0]) as JObject;
            string temp = listDataObj["url"].ToString();
            listDataObj["url"] = "";
            strResponse = JsonConvert.SerializeObject(jObjTemp);
            return strResponse;
        }

        #endregion


        #region ---- 파일 전송 프로세스 ----

        /// <summary>
        /// Goes through elements.APND_DATA_NO and uploads each entry whose TYPE is apnd_data.
        /// Entries are edited in place, so jsonObj picks up the new numbers. Every entry after the
        /// first is uploaded with the first entry's current APND_DATA_NO. For example, entry 0 goes
        /// up with "0" and gets back 123, and entry 1 then goes up with 123, grouping both files
        /// under one number.
        /// </summary>
        public void FindAndUploadFiles(string ykiho, string doc_type, ref string json)
        {
            bool isUpload = false;

            JObject jsonObj = JObject.Parse(json);
            // Acts only when elements is present and has content; without an APND_DATA_NO key the
            // JSON is returned unchanged.
            if (jsonObj["elements"] != null && jsonObj.GetValue("elements").HasValues)
            {
                JObject eleObj = jsonObj.GetValue("elements") as JObject;
                if (eleObj.ContainsKey("APND_DATA_NO"))
                {
                    JArray jArr = eleObj["APND_DATA_NO"] as JArray;
                    for (int jIdx = 0;jIdx < jArr.Count;jIdx++)
                    {
                        string strBefApndDataNo = string.Empty;
                        JObject tmp;
                        JObject apndObj = jArr[jIdx] as JObject;
                        tmp = apndObj;

                        //최초 부여받은 데이터번호를 한건이라도 기재서식에서 넘겨주지 않으면 파일 첨부가 정상 작동하지 않는다.
                        //처리: 파일이 첨부될 건이 있는 경우 임의의 ApndDataNo로 업로드를 진행 > json에 ApndDataNo업데이트 > UploadFiles로 호출
                        if (jIdx > 0)
                        {
                           strBefApndDataNo = jArr[0]["APND_DATA_NO"].ToString();
                        }

                        if (apndObj.ContainsKey("TYPE") && apndObj["TYPE"].ToString().Equals("apnd_data"))
                        {
                            if (UploadFiles(ykiho, strBefApndDataNo, doc_type, ref tmp))
                            {
                                isUpload = true;
                            }
                        }                       
                    }
                }
            }

            // 첨부파일 관련 데이터가 변경된 경우 재작성
            if (isUpload)
            {
                // The JSON is serialized again only after at least one upload, so otherwise the
                // caller's string keeps its original text and formatting.
                json = JsonConvert.SerializeObject(jsonObj);
            }
        }

        /// <summary>
        /// Uploads only rows whose ROW_STAT is C, in either case, and returns false for any other
        /// row without making a request. Each call uses a new DocFileUpDownloader with its own
        /// token header. Failures are thrown as exceptions rather than returned as false.
        /// </summary>
        private bool UploadFiles(string ykiho, string strBefApndDataNo, string doc_type, ref JObject apndObj)
        {
            bool resultFlag = false;
            DocFileUpDownloader docFileUpDownLoader = new DocFileUpDownloader();
            docFileUpDownLoader.SecurityType = HSecurityTypeEnum.NonTLS;

            docFileUpDownLoader.Url = GetFileUrl("upload");

            string strApndDataNo = strBefApndDataNo;

            // A missing property reaches Convert.ToString as null and becomes an empty string, so
            // these three fields are sent empty rather than causing an error.
            string formtype = Convert.ToString(apndObj.GetValue("FORM_TYPE"));
            string insuptpcd = Convert.ToString(apndObj.GetValue("INSUP_TP_CD"));
            string fomrefbiztpcd = Convert.ToString(apndObj.GetValue("FOM_REF_BIZ_TP_CD"));

            if (apndObj.GetValue("ROW_STAT").ToString().ToUpper().Equals("C"))
            {
                string strpath = "";
                var jPro = apndObj.Property("LOCAL_FILE_PTH");
                if (jPro != null)
                {
                    strpath = apndObj.Property("LOCAL_FILE_PTH").Value.ToString();
                }

                if (string.IsNullOrEmpty(strpath))
                {
                    throw new InvalidOperationException("업로드할 파일이 지정되지 않아 파일 업로드를 실패하였습니다.");
                }

                // FileInfo resolves a relative path against the current directory; the full path
                // and the bare file name are sent as separate fields.
                FileInfo fileInfo = new FileInfo(strpath);
                DocFileInfo docFile = new DocFileInfo();

                // An empty previous number, as for the first entry, is sent as "0".
                docFile.ApndDataNo = string.IsNullOrEmpty(strApndDataNo) ? "0" : strApndDataNo;
                docFile.LocalFilePth = fileInfo.FullName;
                docFile.ApndFileNm = fileInfo.Name;

                docFile.formtype = formtype;
                docFile.DocType = doc_type;
                docFile.InsupTpCd = insuptpcd;
                docFile.FomRefBizTpCd = fomrefbiztpcd;

                Response<DBNull> errResponse = null;
                if (!SetUserToken(docFileUpDownLoader,ykiho, ref errResponse))
                {
                    throw new System.Exception(errResponse.ErrorMessage);
                }

                DocSingleResponse<DocFileInfo> singleResponse = docFileUpDownLoader.Upload<DocSingleResponse<DocFileInfo>>(docFile);

                if (!singleResponse.Result)
                {
                    throw new System.Exception(singleResponse.ErrorMessage);
                }

               
                // Writes the server's file number and attachment data number into the entry, which
                // FindAndUploadFiles then reads for the entries after it.
                apndObj.Property("FILE_NO").Value = (JToken)singleResponse.Data.FileNo;
                apndObj.Property("APND_DATA_NO").Value = (JToken)singleResponse.Data.ApndDataNo;

                strApndDataNo = singleResponse.Data.ApndDataNo;
                resultFlag = true;
            }

            return resultFlag;
        }

        /// <summary>
        /// Carries out the same steps as UploadFiles: the C-row filter, the "0" default, the token
        /// header and the write-back of FILE_NO and APND_DATA_NO.
        /// </summary>
        private bool UploadFiles_Brk(string ykiho, string strBefApndDataNo, string doc_type, ref JObject apndObj)
        {
            bool resultFlag = false;
            DocFileUpDownloader docFileUpDownLoader = new DocFileUpDownloader();
            docFileUpDownLoader.SecurityType = HSecurityTypeEnum.NonTLS;

            docFileUpDownLoader.Url = GetFileUrl("upload");

            string strApndDataNo = strBefApndDataNo;

            string formtype = Convert.ToString(apndObj.GetValue("FORM_TYPE"));
            string insuptpcd = Convert.ToString(apndObj.GetValue("INSUP_TP_CD"));
            string fomrefbiztpcd = Convert.ToString(apndObj.GetValue("FOM_REF_BIZ_TP_CD"));

            if (apndObj.GetValue("ROW_STAT").ToString().ToUpper().Equals("C"))
            {
                string strpath = "";
                var jPro = apndObj.Property("LOCAL_FILE_PTH");
                if(jPro != null)
                {
                    strpath = apndObj.Property("LOCAL_FILE_PTH").Value.ToString();
                }

                if (string.IsNullOrEmpty(strpath))
                {
                    throw new InvalidOperationException("업로드할 파일이 지정되지 않아 파일 업로드를 실패하였습니다.");
                }

                FileInfo fileInfo = new FileInfo(strpath);
                DocFileInfo docFile = new DocFileInfo();

                docFile.ApndDataNo = string.IsNullOrEmpty(strApndDataNo) ? "0" : strApndDataNo;
                docFile.LocalFilePth = fileInfo.FullName;
                docFile.ApndFileNm = fileInfo.Name;

                docFile.formtype = formtype;
                docFile.DocType = doc_type;
                docFile.InsupTpCd = insuptpcd;
                docFile.FomRefBizTpCd = fomrefbiztpcd;

                Response<DBNull> errResponse = null;
                if (!SetUserToken(docFileUpDownLoader,ykiho, ref errResponse))
                {
                    throw new System.Exception(errResponse.ErrorMessage);
                }

                DocSingleResponse<DocFileInfo> singleResponse = docFileUpDownLoader.Upload<DocSingleResponse<DocFileInfo>>(docFile);

                if (!singleResponse.Result)
                {
                    throw new System.Exception(singleResponse.ErrorMessage);
                }

                apndObj.Property("FILE_NO").Value = (JToken)singleResponse.Data.FileNo;
                apndObj.Property("APND_DATA_NO").Value = (JToken)singleResponse.Data.ApndDataNo;

                strApndDataNo = singleResponse.Data.ApndDataNo;
                resultFlag = true;
            }

            return resultFlag;
        }

        private string GetFileUrl(string addUrl = null)
        {
            string protocol;
            string svrIP = "";
            string svrPort = "";
            string serverType = ConfigurationManager.AppSettings["Server.Type"];

            try
            {
                // AppSettings returns null for an absent key, so a missing entry leaves the host
                // or port empty in the URL; the catch deals with errors in reading the
                // configuration itself.
                svrIP = ConfigurationManager.AppSettings[String.Format("DocServer.{0}.IPAddress", serverType)];
                svrPort = ConfigurationManager.AppSettings[String.Format("DocServer.{0}.Port", serverType)];
            }
            catch
            {
                throw new InvalidOperationException($"config 파일에서 " + String.Format("DocServer.{0}.IPAddress", serverType) + " 또는 " + String.Format("DocServer.{0}.Port", serverType) + " 에 해당하는 값을 찾을 수 없습니다.");
            }

            string apiName = String.Empty;

            // The server type Brk reads its API path from DocServer.Brk.File; every other type
            // shares DocServer.File.
            if (serverType.Equals("Brk"))
            {
                apiName = ConfigurationManager.AppSettings[String.Format("DocServer.Brk.File", serverType)];
            }
            else
            {
                apiName = ConfigurationManager.AppSettings["DocServer.File"];
            }
            

            string svrSecure = ConfigurationManager.AppSettings["Server.Secure"];

            // Only "Y" or "y" selects https; any other value gives http.
            if (svrSecure.Equals("Y") || svrSecure.Equals("y"))
            {
                protocol = "https";
            }
            else
            {
                protocol = "http";
            }

            // Without addUrl the URL ends at the API path; UploadFiles and UploadFiles_Brk both
            // pass "upload".
            if (addUrl == null)
            {
                return String.Format("{0}://{1}:{2}/{3}", protocol, svrIP, svrPort, apiName);
            }

            return String.Format("{0}://{1}:{2}/{3}/{4}", protocol, svrIP, svrPort, apiName, addUrl);
        }

#endregion
        }
}
