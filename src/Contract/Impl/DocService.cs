/*
 * Acts as a client agent that forwards document, list, file and menu-link requests to a configured
 * document server and returns each server reply as a JSON string. Nearly every remote call follows
 * one path: build a query string or JSON body, resolve the endpoint from app settings through
 * GetRestUrl or GetFileUrl, attach an authentication header through SetUserToken, send with
 * HttpUtil, log request and response, and on any exception return a serialized error object
 * instead of throwing. Token state lives in static members of PublicTokenService plus the cached
 * signed data, so every instance sees the same login. SetRequestHeader decides whether to request,
 * reissue or refresh that token and may prompt the user. Document saves first upload referenced
 * local files and rewrite the JSON with server-assigned numbers.
 */
using Elmetro.Ef.Broker.Enum;
using Elmetro.Ef.Broker.Model.Common;
using Elmetro.Ef.Broker.Model.File;
using Elmetro.Ef.Broker.Model.Response;
using Elmetro.Ef.Broker.Util;
using Elmetro.Token.Model;
using Elmetro.Token.Service;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Windows.Forms;

namespace Elmetro.Ef.Broker.Contract.Impl
{
    /// <summary>
    /// The GUID fixes the type's COM identity. With a single service instance and multiple
    /// concurrency, one object serves every call, possibly at the same time. Instance fields such
    /// as _tokenErrorResponse and _compress are therefore shared by concurrent callers, as is the
    /// static token state.
    /// </summary>
    [Guid("1BBB08FF-F51B-49CE-B30D-0EC2061B13FE")]
    [System.ServiceModel.ServiceBehaviorAttribute(InstanceContextMode = System.ServiceModel.InstanceContextMode.Single, ConcurrencyMode = System.ServiceModel.ConcurrencyMode.Multiple)]
    public class DocService : IDocService
    {
        /// <summary>
        /// Category name passed with every request, response and error log entry written by the
        /// document calls.
        /// </summary>
        private readonly static string logger = "NorvaTix";
        /// <summary>
        /// Created with FormatterServices.GetSafeUninitializedObject, so no LogUtil constructor
        /// runs and its fields start at their default values. This one static instance is shared by
        /// all DocService instances.
        /// </summary>
        private static LogUtil _logUtil = System.Runtime.Serialization.FormatterServices.GetSafeUninitializedObject(typeof(LogUtil)) as LogUtil;

        private Type _serviceType;
        
        /// <summary>
        /// Cached signed data for the last signed ykiho. RequestToken signs again only when this is
        /// null or empty, so every path that must force a new signature clears it first. Being
        /// public and static, it is shared across instances and is also handed to SsoBrowser.
        /// </summary>
        public static string _yadmidSignedDatapath;

        /// <summary>
        /// Built in the constructor against the auth endpoint. It supplies signing, token request,
        /// update and revoke, the current timestamp and the request header built from a token.
        /// </summary>
        private TokenService _tokenService;

        /// <summary>
        /// Stays false unless Server.UseToken is "y" in any case. While false, SetUserToken
        /// attaches no header and every call goes out without a token.
        /// </summary>
        private bool _useToken = false;

        /// <summary>
        /// Holds the failure captured by userToken. It stays null until such a failure, is replaced
        /// by the next one, and is shared by concurrent callers of the single instance.
        /// </summary>
        private Response<DBNull> _tokenErrorResponse;

        /// <summary>
        /// The "IE" default is replaced in the constructor by Server.ApplicationId, which becomes
        /// null if that setting is absent.
        /// </summary>
        private string _applicationId = "IE";

        /// <summary>
        /// Menu JSON parsed by selectLink and selectLinkList on each call; it must be assigned
        /// before they run, since a null value makes parsing throw and the call returns an error.
        /// </summary>
        public static string DynamicMenu;

        public Response<DBNull> TokenErrorResponse { get { return _tokenErrorResponse; } }

        /// <summary>
        /// Maps error codes to log text and caches the standard validation data returned by
        /// GetStdVldData.
        /// </summary>
        private MessageUtil messageUtil = new MessageUtil();

        private string currentPath = Path.Combine(Application.StartupPath);

        /// <summary>
        /// Native cdecl entry point used in the re-login path of SetRequestHeader, always called
        /// just before fnLogOut.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("AxELMETRO_C_Module.dll", EntryPoint = "C_InitPwd", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern IntPtr C_InitPwd();

        /// <summary>
        /// Native logout used in SetRequestHeader's re-login path; its int result is ignored by the
        /// callers.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("KAccessCSAPI.dll", EntryPoint = "fnLogOut", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal static extern int fnLogOut();
        
        /// <summary>
        /// Reads settings in a fixed order: the auth URL for the TokenService, then the application
        /// id, then Server.UseToken. Server.UseToken must be present, because ToUpper is called on
        /// it directly and a missing key would make the constructor throw. selectLink and
        /// selectDocLink build throwaway instances through this constructor, and those instances
        /// still share the static token state.
        /// </summary>
        public DocService()
        {
            _serviceType = Type.GetType("Elmetro.Di.Api.Contract.Impl.DocService");
            // GetRestUrl builds the same scheme, host, port and rest prefix as every other call,
            // so the auth endpoint sits under the document server's REST root; the "{0}" format
            // only copies the string.
            String url1 = String.Format("{0}", GetRestUrl("auth"));
            _tokenService = new TokenService(url1);
            _applicationId = ConfigurationManager.AppSettings["Server.ApplicationId"];

            String UseToken = ConfigurationManager.AppSettings["Server.UseToken"];
            // Upper-casing first means both "Y" and "y" turn token use on; any other value leaves
            // it off.
            if (UseToken.ToUpper().Equals("Y"))
            {
	            _useToken = true;
            }
        }
        private bool _compress = true;
        /// <summary>
        /// Re-reads gzip.compress on every get and caches the result in _compress. Only an exact
        /// "Y" enables compression; any other value, including lower-case "y" or a missing key read
        /// as null, disables it. createDoc, createTmpDoc and updateTmpDoc pass this to
        /// HttpUtil.Request, while the plain-text calls always pass false.
        /// </summary>
        public bool isCompress
        {
            get
            {
                try
                {
                    string cp = ConfigurationManager.AppSettings["gzip.compress"];
                    if ("Y".Equals(cp))
                    {
                        _compress = true;
                    }
                    else
                    {
                        _compress = false;
                    }
                }
                catch (Exception ex)
                {
                    // If reading settings throws, compression falls back to on.
                    _compress = true;
                }
                return _compress;
            }
        }

        /// <summary>
        /// Makes sure the shared token is valid for yadmId and copies its header onto httpUtil,
        /// returning an HResp whose Success tells SetUserToken whether to proceed. The first check
        /// handles a token held for another user while logged in. After that, exactly one of three
        /// branches may run: no token or an expired one, the logged-out flag, or a token within
        /// 100000 of expiry. Example: ExpiredDate 500000 and GetTimeStamp 450000 give 400000 &lt;
        /// 450000, so the token is refreshed. Every failure returns early, so the header is only
        /// built once all checks pass.
        /// </summary>
        private HResp SetRequestHeader(HttpUtil httpUtil, string yadmId, string applicationId)
	    {

            HResp _resp = null;

            // First check: a token exists for a different user. Answering Yes resets the native
            // session and requests a token for yadmId. Answering No returns Certificate_Error and
            // leaves the existing token in place.
            if (PublicTokenService._publicToken != null)
            {
                // The user mismatch only counts while _TokenLoginStatus is true; a leftover token
                // for another user that is marked logged out falls through to the checks below.
                if (PublicTokenService._publicToken.UserId != yadmId && PublicTokenService._TokenLoginStatus)
                {
                    if (MessageBox.Show("현재 타 기관기호로 로그인되어 있습니다.\n다시 로그인 하시겠습니까?", "ELMETRO e-Form Agent", MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        // The order matters: native reset and logout first, then clear the shared
                        // login flag and log it, then clear the cached signature so RequestToken
                        // signs yadmId instead of reusing the other user's data.
                        C_InitPwd();
                        fnLogOut();
                        PublicTokenService._TokenLoginStatus = false;
                        _logUtil.SaveErrorLog("Token LogOut Ok!", "Token", "INFO");

                        _yadmidSignedDatapath = "";
                        // Because _TokenLoginStatus was just cleared, a successful request here
                        // still meets the logged-out branch below when the new token is unexpired,
                        // and that branch signs and requests once more.
                        _resp = RequestToken(yadmId, applicationId);

                        if (!_resp.Success)
                        {
                            return _resp;
                        }
                    }
                    else
                    {
                        _resp = new HResp();
                        _resp.Success = false;
                        _resp.ErrorCode = "Certificate_Error";
                        _resp.ErrorMessage = string.Format("현재 타 기관기호로 로그인되어 있습니다.");
                        return _resp;
                    }
                }
            }
            
            // Second check: no token, or ExpiredDate already earlier than the current timestamp.
            // Both values go through Convert.ToInt64 outside the try block, so a non-numeric
            // ExpiredDate throws here, and the exception reaches the catch block of the calling
            // document method.
            if (PublicTokenService._publicToken == null || Convert.ToInt64(PublicTokenService._publicToken.ExpiredDate) < Convert.ToInt64(_tokenService.GetTimeStamp()))
	    	{
                _yadmidSignedDatapath = "";
                _resp = RequestToken(yadmId, applicationId);

		        if (!_resp.Success)
		        {
                    // Only Sso_Error leads to the re-login prompt; any other failure code from
                    // RequestToken is returned unchanged.
                    if (_resp.ErrorCode == "Sso_Error")
                    {
                        // Yes repeats the reset, logout and request sequence; No returns
                        // Certificate_Error carrying the SSO message.
                        if (MessageBox.Show("현재 타 기관기호로 로그인(SSO)되어 있습니다.\n다시 로그인 하시겠습니까?", "ELMETRO e-Form Agent", MessageBoxButtons.YesNo) == DialogResult.Yes)
                        {
                            C_InitPwd();
                            fnLogOut();
                            PublicTokenService._TokenLoginStatus = false;
                            _logUtil.SaveErrorLog("Token LogOut Ok!", "Token", "INFO");

                            _yadmidSignedDatapath = "";
                            _resp = RequestToken(yadmId, applicationId);

                            if (!_resp.Success)
                            {
                                return _resp;
                            }
                        }
                        else
                        {
                            _resp = new HResp();
                            _resp.Success = false;
                            _resp.ErrorCode = "Certificate_Error";
                            _resp.ErrorMessage = string.Format("현재 타 기관기호로 로그인(SSO)되어 있습니다.");
                            return _resp;
                        }
                    }
                    else
                    {
                        return _resp;
                    }
		        }
	        }
            else if (!PublicTokenService._TokenLoginStatus)
	    	{
                // Third case: an unexpired token exists but the shared flag says logged out. The
                // cached signature is dropped and a new token is requested, with the same
                // Sso_Error prompt handling as the branch above.
                _yadmidSignedDatapath = "";
                _resp = RequestToken(yadmId, applicationId);

		        if (!_resp.Success)
		        {
                    if (_resp.ErrorCode == "Sso_Error")
                    {
                        if (MessageBox.Show("현재 타 기관기호로 로그인(SSO)되어 있습니다.\n다시 로그인 하시겠습니까?", "ELMETRO e-Form Agent", MessageBoxButtons.YesNo) == DialogResult.Yes)
                        {
                            C_InitPwd();
                            fnLogOut();
                            PublicTokenService._TokenLoginStatus = false;
                            _logUtil.SaveErrorLog("Token LogOut Ok!", "Token", "INFO");

                            _yadmidSignedDatapath = "";
                            _resp = RequestToken(yadmId, applicationId);

                            if (!_resp.Success)
                            {
                                return _resp;
                            }
                        }
                        else
                        {
                            _resp = new HResp();
                            _resp.Success = false;
                            _resp.ErrorCode = "Certificate_Error";
                            _resp.ErrorMessage = string.Format("현재 타 기관기호로 로그인(SSO)되어 있습니다.");
                            return _resp;
                        }
                    }
                    else
                    {
                        return _resp;
                    }
		        }
	        }
            else if(PublicTokenService._publicToken != null && Convert.ToInt64(PublicTokenService._publicToken.ExpiredDate) - 100000 < Convert.ToInt64(_tokenService.GetTimeStamp()))
            {
                // Fourth case: the token is still valid but within 100000 of ExpiredDate. It is
                // reissued from the current token without signing again. A null token cannot reach
                // this branch, because the second check catches it first.
                _resp = UpdateToken();

                if (!_resp.Success)
                {
                    return _resp;
                }
            }
            // A new HResp is built for the final result, so a successful HResp from an earlier
            // branch is not reused.
            _resp = new HResp();
	    	try
	        {
                // Reads the native token into a buffer with a capacity of 2000 characters. A
                // length of 0 or 6 is the condition that opens the SSO browser, with the cached
                // signed data and yadmId.
                StringBuilder lpbuf = new StringBuilder(2000);
                PublicTokenService.fnGetToken(lpbuf);
                if (lpbuf.Length == 0 || lpbuf.Length == 6)
                {
                    PublicTokenService.SsoBrowser(_yadmidSignedDatapath, yadmId);
                }

                // The shared flag is set only on the first pass that gets here, so "Token Create
                // Ok!" is logged once per login.
                if (!PublicTokenService._TokenLoginStatus)
                {
                    PublicTokenService._TokenLoginStatus = true;
                    _logUtil.SaveErrorLog("Token Create Ok!", "Token", "INFO");
                }
                // The header is derived from the shared token. On success it is stored in
                // httpUtil.TokenHeader for the request that follows. On failure the header's
                // ErrorCd and ErrorMessage are copied into the HResp.
                RequestHeader _requestHeader = _tokenService.GetRequestHeader(PublicTokenService._publicToken);

		        if (_requestHeader.Success)
		        {
		            httpUtil.TokenHeader = _requestHeader;
                    _resp.Success = true;
		            return _resp;
		        }
		        else
	    		{
                    _resp.Success = false;
                    _resp.ErrorCode = _requestHeader.ErrorCd;
                    _resp.ErrorMessage = _requestHeader.ErrorMessage;
		            return _resp;
		        }
	    	}
            catch (Exception e)
	        {
                // Exceptions from the native token read, the SSO browser or header building are
                // all reported as Token_Error with the exception message.
                _resp.Success = false;
                _resp.ErrorCode = "Token_Error";
                _resp.ErrorMessage = e.Message;
		        return _resp;
	        }
	    }

        /// <summary>
        /// Overload that returns the header instead of attaching it, and throws instead of
        /// returning an HResp on failure. It only requests a missing or expired token or refreshes
        /// one within the same 100000 margin. It skips the user-mismatch prompt, the login flag and
        /// the SSO browser steps of the overload above.
        /// </summary>
        private RequestHeader SetRequestHeader(string yadmId, string applicationId)
	    {
             if (PublicTokenService._publicToken == null || Convert.ToInt64(PublicTokenService._publicToken.ExpiredDate) < Convert.ToInt64(_tokenService.GetTimeStamp()))
	        {
                HResp _resp = RequestToken(yadmId, applicationId);

	            if (!_resp.Success)
	            {
	            	throw new Exception(string.Format(_resp.ErrorMessage));
	            }
	        }
            else if (PublicTokenService._publicToken != null && Convert.ToInt64(PublicTokenService._publicToken.ExpiredDate) - 100000 < Convert.ToInt64(_tokenService.GetTimeStamp()))
            {
                HResp _resp = UpdateToken();

                if (!_resp.Success)
                {
                    throw new Exception(string.Format("토큰 서버 오류 {0}", _resp.ErrorMessage));
                }
            }
            return _tokenService.GetRequestHeader(PublicTokenService._publicToken);
	    }

        /// <summary>
        /// Obtains a token in two steps: sign yadmId unless _yadmidSignedDatapath already holds
        /// data, then request a token with the application id, yadmId and that signature. On
        /// success the new token goes into the shared PublicTokenService._publicToken, seen by
        /// every instance; on any failure of the request step that token is set to null. A signing
        /// failure clears the cache, keeps the signer's own error code and leaves the current token
        /// untouched.
        /// </summary>
        private HResp RequestToken(string yadmId, string applicationId)
        {
            HResp _resp = new HResp();

            if (string.IsNullOrEmpty(_yadmidSignedDatapath))
		    {
			    try
		        {
			        // Signing happens only here, and the result is reused for later token requests
			        // until some path clears the cache.
			        Sign signedData = _tokenService.GetSignedData(yadmId);
			        if (signedData.Success)
			        {
                        _yadmidSignedDatapath = signedData.SigData;
			        }
			        else
		    		{
                        _yadmidSignedDatapath = string.Empty;
                        _resp.ErrorCode = signedData.ErrorCd;
                        _resp.Success = false;
                        _resp.ErrorMessage = signedData.ErrorMessage;
	                    return _resp;
	                }
		        }
		        catch (Exception e)
		        {
                    // Exceptions while signing become Unknown_Error and empty the cache, so the
                    // next call signs again.
                    _yadmidSignedDatapath = string.Empty;
                    _resp.Success = false;
                    _resp.ErrorCode = "Unknown_Error";
                    _resp.ErrorMessage = e.Message;
	                return _resp;
		        }
		    }

            // Reached when signing reported success but returned empty data. The shared token is
            // dropped and Certificate_Error is returned.
            if (string.IsNullOrEmpty(_yadmidSignedDatapath))
            {
                PublicTokenService._publicToken = null;
                _resp.Success = false;
                _resp.ErrorCode = "Certificate_Error";
                _resp.ErrorMessage = "인증서 정보를 가져올 수 없습니다.";
                return _resp;
            }
		    try
	        {
		        // The token server receives the application id, yadmId and the cached signature. A
		        // failed answer nulls the shared token, so the next SetRequestHeader takes the
		        // missing-token branch.
		        AuthToken _authToken = _tokenService.RequestToken(applicationId, yadmId, _yadmidSignedDatapath);
                if (_authToken.Success)
		        {
                    PublicTokenService._publicToken = _authToken;
                    _resp.Success = true;
				    return _resp;
		        }
		        else
	    		{
                    PublicTokenService._publicToken = null;
                    _resp.Success = false;
                    _resp.ErrorCode = "Token_Error";
                    _resp.ErrorMessage = _authToken.ErrorMessage;
		            return _resp;
		        }
		    }
	        catch (Exception e)
	        {
                PublicTokenService._publicToken = null;
                _resp.Success = false;
                _resp.ErrorCode = "Unknown_Error";
                _resp.ErrorMessage = e.Message;
			    return _resp;
		    }
	    }

        /// <summary>
        /// Reissues the shared token from the current one. Unlike RequestToken, a failed or null
        /// result leaves the existing token in place and only reports Token_Error, or Unknown_Error
        /// for exceptions. The caller's still-valid token therefore stays in use until it actually
        /// expires.
        /// </summary>
        private HResp UpdateToken()
        {
            HResp _resp = new HResp();
	    	try
	        {
                AuthToken _authToken = _tokenService.UpdateToken(PublicTokenService._publicToken);
                if(_authToken != null)
                {
                    if (_authToken.Success)
		            {
                        PublicTokenService._publicToken = _authToken;
                        _resp.Success = true;
		                return _resp;
		            }
		            else
		    		{
                        _resp.Success = false;
                        _resp.ErrorCode = "Token_Error";
                        _resp.ErrorMessage = _authToken.ErrorMessage;
		                return _resp;
		            }
                }
                else
                {
                    _resp.Success = false;
                    _resp.ErrorCode = "Token_Error";
                    _resp.ErrorMessage = "토큰 생성에러";
                    return _resp;
                }
            }
            catch (Exception e)
            {
                _resp.Success = false;
                _resp.ErrorCode = "Unknown_Error";
                _resp.ErrorMessage = e.Message;
			    return _resp;
		    }
	    }
        /// <summary>
        /// Any exception from the revoke call is swallowed, so HClearToken always goes on to clear
        /// local state.
        /// </summary>
        private void RevokeToken()
        {
		    try
	        {
                _tokenService.RevokeToken(PublicTokenService._publicToken);
            }
            catch (Exception e)
	        {
		    }
	    }

        /// <summary>
        /// Revokes and forgets the shared token and cached signature, which affects every instance.
        /// It does nothing when no token is held. _TokenLoginStatus is not changed here, so the
        /// next SetRequestHeader goes through the missing-token branch.
        /// </summary>
        public void HClearToken()
        {
            if (PublicTokenService._publicToken != null)
            {
                RevokeToken();
                PublicTokenService._publicToken = null;

                _yadmidSignedDatapath = string.Empty;
            }
        }

        /// <summary>
        /// This is the pattern of the query-style calls. Each argument is appended as key=value in
        /// a fixed order, and the same string serves both as the URL query and as the plain-text
        /// POST body. Values are inserted as given, without URL encoding. The string starts with
        /// "&amp;", so the URL reads "?&amp;ykiho=...".
        /// </summary>
        public string selectDocList(string ykiho, string rcvYr, string patNm, string patAge, string smitYn, string delYn, string suplDataFomCd, string connYn, string rcvNo, string spSnoFrom, string spSnoTo, string hospRno, string smitDtFrom, string smitDtTo, int currentPage, int recordCountPerPage)
        {

            string rtnstr;
            
            try
            {
                HttpUtil httpUtil = new HttpUtil();
                httpUtil.SecurityType = HSecurityTypeEnum.NonTLS;
                StringBuilder sendData = new StringBuilder();
                sendData.AppendFormat("&ykiho={0}", ykiho);
                sendData.AppendFormat("&rcvYr={0}", rcvYr);
                sendData.AppendFormat("&patNm={0}", patNm);
                sendData.AppendFormat("&patAge={0}", patAge);
                sendData.AppendFormat("&smitYn={0}", smitYn);
                sendData.AppendFormat("&delYn={0}", delYn);
                sendData.AppendFormat("&suplDataFomCd={0}", suplDataFomCd);
                sendData.AppendFormat("&connYn={0}", connYn);
                sendData.AppendFormat("&rcvNo={0}", rcvNo);
                sendData.AppendFormat("&spSnoFrom={0}", spSnoFrom);
                sendData.AppendFormat("&spSnoTo={0}", spSnoTo);
                sendData.AppendFormat("&hospRno={0}", hospRno);
                sendData.AppendFormat("&smitDtFrom={0}", smitDtFrom);
                sendData.AppendFormat("&smitDtTo={0}", smitDtTo);
                sendData.AppendFormat("&currentPage={0}", currentPage);
                sendData.AppendFormat("&recordCountPerPage={0}", recordCountPerPage);

                httpUtil.Url = string.Format("{0}?{1}", GetRestUrl("selectDocList"), sendData.ToString());

                _logUtil.SaveErrorLog("selectDocList(request): " + sendData.ToString(), logger, "DEBUG");

                Response<DBNull> errResp = null;
                // SetUserToken must run after the URL is set and before Request, because it places
                // the token header on httpUtil. On failure the returned JSON has the
                // Response<DBNull> shape with HResultEnum.FAILURE, not the DocResponse shape of
                // the catch block, so callers can receive either shape.
                if (!SetUserToken(httpUtil, ykiho, ref errResp))
                    return JsonConvert.SerializeObject(errResp);

                // The server body is returned as received; it is not parsed or checked here.
                rtnstr = httpUtil.Request(HHttpRequestMethodEnum.POST, HContentTypeEnum.PlainText, sendData.ToString(), false);

                _logUtil.SaveErrorLog("selectDocList(response): " + rtnstr, logger, "DEBUG");
            }
            catch
            {
                // Any exception, including ones raised during token handling or URL building,
                // becomes a DocResponse with Result false and a fixed code. Only the message
                // mapped from that code is logged, not the exception itself.
                DocResponse<DBNull> result = new DocResponse<DBNull>();
                result.Result = false;
                result.ErrorCode = "error.agent.selectError";

                _logUtil.SaveErrorLog(messageUtil.SetMessage(result.ErrorCode), logger, "ERROR");
                rtnstr = JsonConvert.SerializeObject(result);
            }

            return rtnstr;
        }

        /// <summary>
        /// (수신/수신이 끝난)접수문서 상세 정보(JSON)를 조회
        /// </summary>
        /// <param name="docNo">접수문서번호</param>
        /// <returns></returns>
        public string selectDoc(string ykiho, string docNo)
        {
            // Fetches one document by docNo and ykiho using the same query-as-body pattern, with
            // no leading "&" in the query.
            string rtnstr;

            try
            {
                HttpUtil httpUtil = new HttpUtil();
                httpUtil.SecurityType = HSecurityTypeEnum.NonTLS;
                StringBuilder sendData = new StringBuilder();
                sendData.AppendFormat("docNo={0}", docNo);
                sendData.AppendFormat("&ykiho={0}", ykiho);

                httpUtil.Url = string.Format("{0}?{1}", GetRestUrl("selectDoc"), sendData.ToString());

                _logUtil.SaveErrorLog("selectDoc(request): " + sendData.ToString(), logger, "DEBUG");


                Response<DBNull> errResp = null;
                // Token failure returns the Response<DBNull> error JSON before any request is
                // sent.
                if (!SetUserToken(httpUtil, ykiho, ref errResp))
                    return JsonConvert.SerializeObject(errResp);

                rtnstr = httpUtil.Request(HHttpRequestMethodEnum.POST, HContentTypeEnum.PlainText, sendData.ToString(), false);

                _logUtil.SaveErrorLog("selectDoc(response): " + rtnstr, logger, "DEBUG");
            }
            catch
            {
                // Single-document calls report errors as DocSingleResponse, while list calls use
                // DocResponse.
                DocSingleResponse<DBNull> result = new DocSingleResponse<DBNull>();
                result.Result = false;
                result.ErrorCode = "error.agent.selectError";

                _logUtil.SaveErrorLog(messageUtil.SetMessage(result.ErrorCode), logger, "ERROR");
                rtnstr = JsonConvert.SerializeObject(result);
            }

            return rtnstr;
        }

        /// <summary>
        /// Saves a document. FindAndUploadFiles first uploads local attachments with doc type "1"
        /// and rewrites json with the file and attachment numbers the server assigns. The possibly
        /// rewritten JSON is then posted, compressed when isCompress is true. An upload failure
        /// throws, so nothing is posted and saveError is returned.
        /// </summary>
        public string createDoc(string ykiho, string json)
        {

            string rtnstr;
            try
            {
                // Must come before logging and posting, so that both see the JSON with server
                // numbers instead of local file paths.
                FindAndUploadFiles(ykiho, "1", ref json);
                HttpUtil httpUtil = new HttpUtil();
                httpUtil.SecurityType = HSecurityTypeEnum.NonTLS;
                // JSON calls use the bare endpoint URL, with no query string.
                httpUtil.Url = GetRestUrl("createDoc");

                _logUtil.SaveErrorLog("createDoc(request): " + json, logger, "DEBUG");

                Response<DBNull> errResp = null;
                if (!SetUserToken(httpUtil, ykiho, ref errResp))
                    return JsonConvert.SerializeObject(errResp);

                // The whole JSON is sent as the body with an application/json content type.
                rtnstr = httpUtil.Request(HHttpRequestMethodEnum.POST, HContentTypeEnum.ApplicationJson, json, isCompress);

                _logUtil.SaveErrorLog("createDoc(response): " + rtnstr, logger, "DEBUG");
            }
            catch
            {
                DocSingleResponse<DBNull> result = new DocSingleResponse<DBNull>();
                result.Result = false;
                result.ErrorCode = "error.agent.saveError";

                _logUtil.SaveErrorLog(messageUtil.SetMessage(result.ErrorCode), logger, "ERROR");
                rtnstr = JsonConvert.SerializeObject(result);
            }

            return rtnstr;
        }

        /// <summary>
        /// Same flow as createDoc, but attachments are uploaded with doc type "2" and posted to
        /// createTmpDoc.
        /// </summary>
        public string createTmpDoc(string ykiho, string json)
        {

            string rtnstr;
            try
            {
                FindAndUploadFiles(ykiho, "2", ref json);
                HttpUtil httpUtil = new HttpUtil();
                httpUtil.SecurityType = HSecurityTypeEnum.NonTLS;
                httpUtil.Url = GetRestUrl("createTmpDoc");

                _logUtil.SaveErrorLog("createTmpDoc(request): " + json, logger, "DEBUG");

                Response<DBNull> errResp = null;
                if (!SetUserToken(httpUtil, ykiho, ref errResp))
                    return JsonConvert.SerializeObject(errResp);

                rtnstr = httpUtil.Request(HHttpRequestMethodEnum.POST, HContentTypeEnum.ApplicationJson, json, isCompress);

                _logUtil.SaveErrorLog("createTmpDoc(response): " + rtnstr, logger, "DEBUG");
            }
            catch
            {
                DocSingleResponse<DBNull> result = new DocSingleResponse<DBNull>();
                result.Result = false;
                result.ErrorCode = "error.agent.saveError";

                _logUtil.SaveErrorLog(messageUtil.SetMessage(result.ErrorCode), logger, "ERROR");
                rtnstr = JsonConvert.SerializeObject(result);
            }

            return rtnstr;
        }

        /// <summary>
        /// Same flow as createTmpDoc, including doc type "2" uploads, but posted to updateTmpDoc;
        /// failures report updateError.
        /// </summary>
        public string updateTmpDoc(string ykiho, string json)
        {

            string rtnstr;
            try
            {
                FindAndUploadFiles(ykiho, "2", ref json);
                HttpUtil httpUtil = new HttpUtil();
                httpUtil.SecurityType = HSecurityTypeEnum.NonTLS;
                httpUtil.Url = GetRestUrl("updateTmpDoc");

                _logUtil.SaveErrorLog("updateTmpDoc(request): " + json, logger, "DEBUG");

                Response<DBNull> errResp = null;
                if (!SetUserToken(httpUtil, ykiho, ref errResp))
                    return JsonConvert.SerializeObject(errResp);

                rtnstr = httpUtil.Request(HHttpRequestMethodEnum.POST, HContentTypeEnum.ApplicationJson, json, isCompress);

                _logUtil.SaveErrorLog("updateTmpDoc(response): " + rtnstr, logger, "DEBUG");
            }
            catch
            {
                DocSingleResponse<DBNull> result = new DocSingleResponse<DBNull>();
                result.Result = false;
                result.ErrorCode = "error.agent.updateError";

                _logUtil.SaveErrorLog(messageUtil.SetMessage(result.ErrorCode), logger, "ERROR");
                rtnstr = JsonConvert.SerializeObject(result);
            }

            return rtnstr;
        }


        /// <summary>
        /// Sends docNo and ykiho to updateTmpDocStat as both query and body; errors map to
        /// updateError.
        /// </summary>
        public string updateTmpDocStat(string ykiho, string docNo)
        {
            string rtnstr;

            try
            {
                HttpUtil httpUtil = new HttpUtil();
                httpUtil.SecurityType = HSecurityTypeEnum.NonTLS;
                StringBuilder sendData = new StringBuilder();
                sendData.AppendFormat("docNo={0}", docNo);
                sendData.AppendFormat("&ykiho={0}", ykiho);

                httpUtil.Url = string.Format("{0}?{1}", GetRestUrl("updateTmpDocStat"), sendData.ToString());

                _logUtil.SaveErrorLog("updateTmpDocStat(request): " + sendData.ToString(), logger, "DEBUG");


                Response<DBNull> errResp = null;
                if (!SetUserToken(httpUtil, ykiho, ref errResp))
                    return JsonConvert.SerializeObject(errResp);

                rtnstr = httpUtil.Request(HHttpRequestMethodEnum.POST, HContentTypeEnum.PlainText, sendData.ToString(), false);

                _logUtil.SaveErrorLog("updateTmpDocStat(response): " + rtnstr, logger, "DEBUG");
            }
            catch
            {
                DocSingleResponse<DBNull> result = new DocSingleResponse<DBNull>();
                result.Result = false;
                result.ErrorCode = "error.agent.updateError";

                _logUtil.SaveErrorLog(messageUtil.SetMessage(result.ErrorCode), logger, "ERROR");
                rtnstr = JsonConvert.SerializeObject(result);
            }

            return rtnstr;
        }

        /// <summary>
        /// Sends docNo and ykiho to updateSmitDocCncl with the same query-as-body pattern; errors
        /// map to updateError.
        /// </summary>
        public string updateSmitDocCncl(string ykiho, string docNo)
        {
            string rtnstr;

            try
            {
                HttpUtil httpUtil = new HttpUtil();
                httpUtil.SecurityType = HSecurityTypeEnum.NonTLS;
                StringBuilder sendData = new StringBuilder();
                sendData.AppendFormat("docNo={0}", docNo);
                sendData.AppendFormat("&ykiho={0}", ykiho);

                httpUtil.Url = string.Format("{0}?{1}", GetRestUrl("updateSmitDocCncl"), sendData.ToString());

                _logUtil.SaveErrorLog("updateSmitDocCncl(request): " + sendData.ToString(), logger, "DEBUG");


                Response<DBNull> errResp = null;
                if (!SetUserToken(httpUtil, ykiho, ref errResp))
                    return JsonConvert.SerializeObject(errResp);

                rtnstr = httpUtil.Request(HHttpRequestMethodEnum.POST, HContentTypeEnum.PlainText, sendData.ToString(), false);

                _logUtil.SaveErrorLog("updateSmitDocCncl(response): " + rtnstr, logger, "DEBUG");
            }
            catch
            {
                DocSingleResponse<DBNull> result = new DocSingleResponse<DBNull>();
                result.Result = false;
                result.ErrorCode = "error.agent.updateError";

                _logUtil.SaveErrorLog(messageUtil.SetMessage(result.ErrorCode), logger, "ERROR");
                rtnstr = JsonConvert.SerializeObject(result);
            }

            return rtnstr;
        }

        /// <summary>
        /// 임시작성문서를 삭제한다.
        /// </summary>
        /// <returns></returns>
        public string deleteTmpDoc(string ykiho, string docNo)
        {
            // Sends docNo and ykiho to deleteTmpDoc; errors map to deleteError.
            string rtnstr;

            try
            {
                HttpUtil httpUtil = new HttpUtil();
                httpUtil.SecurityType = HSecurityTypeEnum.NonTLS;
                StringBuilder sendData = new StringBuilder();
                sendData.AppendFormat("docNo={0}", docNo);
                sendData.AppendFormat("&ykiho={0}", ykiho);

                httpUtil.Url = string.Format("{0}?{1}", GetRestUrl("deleteTmpDoc"), sendData.ToString());

                _logUtil.SaveErrorLog("deleteTmpDoc(request): " + sendData.ToString(), logger, "DEBUG");


                Response<DBNull> errResp = null;
                if (!SetUserToken(httpUtil, ykiho, ref errResp))
                    return JsonConvert.SerializeObject(errResp);

                rtnstr = httpUtil.Request(HHttpRequestMethodEnum.POST, HContentTypeEnum.PlainText, sendData.ToString(), false);

                _logUtil.SaveErrorLog("deleteTmpDoc(response): " + rtnstr, logger, "DEBUG");
            }
            catch
            {
                DocSingleResponse<DBNull> result = new DocSingleResponse<DBNull>();
                result.Result = false;
                result.ErrorCode = "error.agent.deleteError";

                _logUtil.SaveErrorLog(messageUtil.SetMessage(result.ErrorCode), logger, "ERROR");
                rtnstr = JsonConvert.SerializeObject(result);
            }

            return rtnstr;
        }

        /// <summary>
        /// The DocFileUpDownloader is passed to SetUserToken as an HttpUtil, so it carries the
        /// token header into Download. Its SecurityType is left as the handler sets it by default,
        /// unlike in UploadFiles. The handler's result is serialized directly.
        /// </summary>
        public string downloadFile(string ykiho, string apndDataNo, string fileNo, string downloadPath)
        {

            DocSingleResponse<DBNull> result;
            try
            {
                DocFileUpDownloader handler = new DocFileUpDownloader();
                handler.Url = GetFileUrl("download");

                Response<DBNull> errResp = null;
                // A token failure returns the Response<DBNull> error before any download starts.
                if (!SetUserToken(handler, ykiho, ref errResp))
                    return JsonConvert.SerializeObject(errResp);

                result = handler.Download(apndDataNo, fileNo, downloadPath);

                return JsonConvert.SerializeObject(result);
            }
            catch
            {
                result = new DocSingleResponse<DBNull>();
                result.Result = false;
                result.ErrorCode = "error.agent.downloadError";

                _logUtil.SaveErrorLog(messageUtil.SetMessage(result.ErrorCode), logger, "ERROR");
                return JsonConvert.SerializeObject(result);
            }
        }

        /// <summary>
        ///  기준정보 파일을 다운로드 한다.
        /// </summary>
        public string downRvStdInqFile(string apndGrpDocNo, string apndFileId, string downloadPath)
        {

            // Downloads a standard-inquiry file through the file server's downRvStdInqFile
            // endpoint; no token is attached.
            DocSingleResponse<DBNull> result;
            try
            {
                DocFileUpDownloader handler = new DocFileUpDownloader();
                handler.Url = GetFileUrl("downRvStdInqFile");

                result = handler.downRvStdInqFile(apndGrpDocNo, apndFileId, downloadPath);

                return JsonConvert.SerializeObject(result);
            }
            catch
            {
                result = new DocSingleResponse<DBNull>();
                result.Result = false;
                result.ErrorCode = "error.agent.downloadError";

                _logUtil.SaveErrorLog(messageUtil.SetMessage(result.ErrorCode), logger, "ERROR");
                return JsonConvert.SerializeObject(result);
            }
        }

        /// <summary>
        /// Loads standard validation data and free data into messageUtil only while HasFreeData is
        /// false; later calls reuse what is cached. The ref arguments receive the cached DataSet
        /// and error text. The return value is messageUtil.IsConnected, which reflects
        /// messageUtil's state, not whether a load happened on this call.
        /// </summary>
        public bool GetStdVldData(ref DataSet dsData, ref string strErrMsg)
        {
            if (!messageUtil.HasFreeData)
            {
                messageUtil.GetStdVldData();
                messageUtil.GetFreeData();
            }

            dsData    = messageUtil.DsData;
            strErrMsg = messageUtil.StrErrMsg;

            return messageUtil.IsConnected;
        }

        public void SaveErrorLog(List<string> lstErrMsg)
        {
            // Writes the whole list under category "Eform" at ERROR level.
            _logUtil.SaveErrorLog(lstErrMsg, "Eform", "ERROR");
        }

        // SSO 유저토큰 확인
        public bool userToken(string ykiho)
        {
            // Runs SetUserToken on a scratch HttpUtil only to obtain or check the token; the
            // header itself is thrown away. On a reported failure the error is kept in
            // TokenErrorResponse for the caller to inspect. When an exception is thrown instead,
            // it returns false and leaves TokenErrorResponse as it was, which may be null.
            try
            {
                HttpUtil httpUtil = new HttpUtil();
                httpUtil.SecurityType = HSecurityTypeEnum.NonTLS;
                Response<DBNull> errResp = null;
                if (!SetUserToken(httpUtil, ykiho, ref errResp))
                {
                    _tokenErrorResponse = errResp;
                    return false;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Review-request list: the query starts with reqGb, so there is no leading "&amp;".
        /// currentPage and recordCountPerPage arrive as strings and are sent unchanged.
        /// </summary>
        public string selectRevReqDocList(string reqGb, string insupTpCd, string ykiho, string rcvNo, string rcvYr, string ipatOpatTpCd, string spSnoFrom, string spSnoTo, string reRvRcvId, string reRvMgmtId, string currentPage, string recordCountPerPage)
        {

            string rtnstr;

            try
            {
                HttpUtil httpUtil = new HttpUtil();
                httpUtil.SecurityType = HSecurityTypeEnum.NonTLS;
                StringBuilder sendData = new StringBuilder();

                sendData.AppendFormat("reqGb={0}", reqGb);
                sendData.AppendFormat("&insupTpCd={0}", insupTpCd);
                sendData.AppendFormat("&ykiho={0}", ykiho);
                sendData.AppendFormat("&rcvNo={0}", rcvNo);
                sendData.AppendFormat("&rcvYr={0}", rcvYr);
                sendData.AppendFormat("&ipatOpatTpCd={0}", ipatOpatTpCd);
                sendData.AppendFormat("&spSnoFrom={0}", spSnoFrom);
                sendData.AppendFormat("&spSnoTo={0}", spSnoTo);
                sendData.AppendFormat("&reRvRcvId={0}", reRvRcvId);
                sendData.AppendFormat("&reRvMgmtId={0}", reRvMgmtId);
                sendData.AppendFormat("&currentPage={0}", currentPage);
                sendData.AppendFormat("&recordCountPerPage={0}", recordCountPerPage);

                httpUtil.Url = string.Format("{0}?{1}", GetRestUrl("selectRevReqDocList"), sendData.ToString());

                _logUtil.SaveErrorLog("selectRevReqDocList(request): " + sendData.ToString(), logger, "DEBUG");


                Response<DBNull> errResp = null;
                if (!SetUserToken(httpUtil, ykiho, ref errResp))
                    return JsonConvert.SerializeObject(errResp);

                rtnstr = httpUtil.Request(HHttpRequestMethodEnum.POST, HContentTypeEnum.PlainText, sendData.ToString(), false);

                _logUtil.SaveErrorLog("selectRevReqDocList(response): " + rtnstr, logger, "DEBUG");
            }
            catch
            {
                DocResponse<DBNull> result = new DocResponse<DBNull>();
                result.Result = false;
                result.ErrorCode = "error.agent.selectError";

                _logUtil.SaveErrorLog(messageUtil.SetMessage(result.ErrorCode), logger, "ERROR");
                rtnstr = JsonConvert.SerializeObject(result);
            }

            return rtnstr;

        }

        /// <summary>
        /// Assessment-request list with the same query-as-body pattern and token check; errors map
        /// to selectError.
        /// </summary>
        public string selectAsmReqDocList(string reqGb, string ykiho, string asmCzitmCd, string asmTgtYr, string exttOno, string patNm, string patBth, string quesID, string invtSno, string currentPage, string recordCountPerPage)
        {

            string rtnstr;

            try
            {
                HttpUtil httpUtil = new HttpUtil();
                httpUtil.SecurityType = HSecurityTypeEnum.NonTLS;
                StringBuilder sendData = new StringBuilder();
                sendData.AppendFormat("reqGb={0}", reqGb);
                sendData.AppendFormat("&ykiho={0}", ykiho);
                sendData.AppendFormat("&asmCzitmCd={0}", asmCzitmCd);
                sendData.AppendFormat("&asmTgtYr={0}", asmTgtYr);
                sendData.AppendFormat("&exttOno={0}", exttOno);
                sendData.AppendFormat("&patNm={0}", patNm);
                sendData.AppendFormat("&patBth={0}", patBth);
                sendData.AppendFormat("&quesID={0}", quesID);
                sendData.AppendFormat("&invtSno={0}", invtSno);
                sendData.AppendFormat("&currentPage={0}", currentPage);
                sendData.AppendFormat("&recordCountPerPage={0}", recordCountPerPage);

                httpUtil.Url = string.Format("{0}?{1}", GetRestUrl("selectAsmReqDocList"), sendData.ToString());

                _logUtil.SaveErrorLog("selectAsmReqDocList(request): " + sendData.ToString(), logger, "DEBUG");


                Response<DBNull> errResp = null;
                if (!SetUserToken(httpUtil, ykiho, ref errResp))
                    return JsonConvert.SerializeObject(errResp);

                rtnstr = httpUtil.Request(HHttpRequestMethodEnum.POST, HContentTypeEnum.PlainText, sendData.ToString(), false);

                _logUtil.SaveErrorLog("selectAsmReqDocList(response): " + rtnstr, logger, "DEBUG");
            }
            catch
            {
                DocResponse<DBNull> result = new DocResponse<DBNull>();
                result.Result = false;
                result.ErrorCode = "error.agent.selectError";

                _logUtil.SaveErrorLog(messageUtil.SetMessage(result.ErrorCode), logger, "ERROR");
                rtnstr = JsonConvert.SerializeObject(result);
            }

            return rtnstr;

        }

        /// <summary>
        /// Dmt request list with the same pattern; errors map to selectError.
        /// </summary>
        public string selectDmtReqDocList(string reqGb, string ykiho, string patNm, string patJno, string patBth, string hospRno, string diagTpCd, string diagFrDd, string diagEndDd, string currentPage, string recordCountPerPage)
        {

            string rtnstr;

            try
            {
                HttpUtil httpUtil = new HttpUtil();
                httpUtil.SecurityType = HSecurityTypeEnum.NonTLS;
                StringBuilder sendData = new StringBuilder();
                sendData.AppendFormat("reqGb={0}", reqGb);
                sendData.AppendFormat("&ykiho={0}", ykiho);
                sendData.AppendFormat("&patNm={0}", patNm);
                sendData.AppendFormat("&patJno={0}", patJno);
                sendData.AppendFormat("&patBth={0}", patBth);
                sendData.AppendFormat("&hospRno={0}", hospRno);
                sendData.AppendFormat("&diagTpCd={0}", diagTpCd);
                sendData.AppendFormat("&diagFrDd={0}", diagFrDd);
                sendData.AppendFormat("&diagEndDd={0}", diagEndDd);
                sendData.AppendFormat("&currentPage={0}", currentPage);
                sendData.AppendFormat("&recordCountPerPage={0}", recordCountPerPage);

                httpUtil.Url = string.Format("{0}?{1}", GetRestUrl("selectDmtReqDocList"), sendData.ToString());

                _logUtil.SaveErrorLog("selectDmtReqDocList(request): " + sendData.ToString(), logger, "DEBUG");


                Response<DBNull> errResp = null;
                if (!SetUserToken(httpUtil, ykiho, ref errResp))
                    return JsonConvert.SerializeObject(errResp);

                rtnstr = httpUtil.Request(HHttpRequestMethodEnum.POST, HContentTypeEnum.PlainText, sendData.ToString(), false);

                _logUtil.SaveErrorLog("selectDmtReqDocList(response): " + rtnstr, logger, "DEBUG");
            }
            catch
            {
                DocResponse<DBNull> result = new DocResponse<DBNull>();
                result.Result = false;
                result.ErrorCode = "error.agent.selectError";

                _logUtil.SaveErrorLog(messageUtil.SetMessage(result.ErrorCode), logger, "ERROR");
                rtnstr = JsonConvert.SerializeObject(result);
            }

            return rtnstr;
        }

        /// <summary>
        /// Drg request list; ddType selects which date the ddTypeFrom and ddTypeTo range applies to
        /// on the server side, and the values are sent unchanged.
        /// </summary>
        public string selectDrgReqDocList(string reqGb, string ykiho, string ddType, string ddTypeFrom, string ddTypeTo, string rcvNo, string drgReqDataTpCd, string prsStat, string currentPage, string recordCountPerPage)
        {
            string rtnstr;

            try
            {
                HttpUtil httpUtil = new HttpUtil();
                httpUtil.SecurityType = HSecurityTypeEnum.NonTLS;
                StringBuilder sendData = new StringBuilder();
                sendData.AppendFormat("reqGb={0}", reqGb);
                sendData.AppendFormat("&ykiho={0}", ykiho);
                sendData.AppendFormat("&ddType={0}", ddType);
                sendData.AppendFormat("&ddTypeFrom={0}", ddTypeFrom);
                sendData.AppendFormat("&ddTypeTo={0}", ddTypeTo);
                sendData.AppendFormat("&rcvNo={0}", rcvNo);
                sendData.AppendFormat("&drgReqDataTpCd={0}", drgReqDataTpCd);
                sendData.AppendFormat("&prsStat={0}", prsStat);
                sendData.AppendFormat("&currentPage={0}", currentPage);
                sendData.AppendFormat("&recordCountPerPage={0}", recordCountPerPage);

                httpUtil.Url = string.Format("{0}?{1}", GetRestUrl("selectDrgReqDocList"), sendData.ToString());

                _logUtil.SaveErrorLog("selectDrgReqDocList(request): " + sendData.ToString(), logger, "DEBUG");


                Response<DBNull> errResp = null;
                if (!SetUserToken(httpUtil, ykiho, ref errResp))
                    return JsonConvert.SerializeObject(errResp);

                rtnstr = httpUtil.Request(HHttpRequestMethodEnum.POST, HContentTypeEnum.PlainText, sendData.ToString(), false);

                _logUtil.SaveErrorLog("selectDrgReqDocList(response): " + rtnstr, logger, "DEBUG");
            }
            catch
            {
                DocResponse<DBNull> result = new DocResponse<DBNull>();
                result.Result = false;
                result.ErrorCode = "error.agent.selectError";

                _logUtil.SaveErrorLog(messageUtil.SetMessage(result.ErrorCode), logger, "ERROR");
                rtnstr = JsonConvert.SerializeObject(result);
            }

            return rtnstr;
        }

        /// <summary>
        /// Posts to the selectNdrgAsmReqList endpoint, while its log entries use the label
        /// selectNdrgAsmReqDocList, so search the logs by that label.
        /// </summary>
        public string selectNdrgAsmReqList(string ykiho, string asmYm, string rcvNo, string dmdNo, string spSno, string insupTpCd, string patNm, string hospRno, string smitYn, string currentPage, string recordCountPerPage)
        {
            string rtnstr;

            try
            {
                HttpUtil httpUtil = new HttpUtil();
                httpUtil.SecurityType = HSecurityTypeEnum.NonTLS;
                StringBuilder sendData = new StringBuilder();
                sendData.AppendFormat("ykiho={0}", ykiho);
                sendData.AppendFormat("&asmYm={0}", asmYm);
                sendData.AppendFormat("&rcvNo={0}", rcvNo);
                sendData.AppendFormat("&dmdNo={0}", dmdNo);
                sendData.AppendFormat("&spSno={0}", spSno);
                sendData.AppendFormat("&insupTpCd={0}", insupTpCd);
                sendData.AppendFormat("&patNm={0}", patNm);
                sendData.AppendFormat("&hospRno={0}", hospRno);
                sendData.AppendFormat("&smitYn={0}", smitYn);
                sendData.AppendFormat("&currentPage={0}", currentPage);
                sendData.AppendFormat("&recordCountPerPage={0}", recordCountPerPage);

                httpUtil.Url = string.Format("{0}?{1}", GetRestUrl("selectNdrgAsmReqList"), sendData.ToString());

                _logUtil.SaveErrorLog("selectNdrgAsmReqDocList(request): " + sendData.ToString(), logger, "DEBUG");


                Response<DBNull> errResp = null;
                if (!SetUserToken(httpUtil, ykiho, ref errResp))
                    return JsonConvert.SerializeObject(errResp);

                rtnstr = httpUtil.Request(HHttpRequestMethodEnum.POST, HContentTypeEnum.PlainText, sendData.ToString(), false);

                _logUtil.SaveErrorLog("selectNdrgAsmReqDocList(response): " + rtnstr, logger, "DEBUG");
            }
            catch
            {
                DocResponse<DBNull> result = new DocResponse<DBNull>();
                result.Result = false;
                result.ErrorCode = "error.agent.selectError";

                _logUtil.SaveErrorLog(messageUtil.SetMessage(result.ErrorCode), logger, "ERROR");
                rtnstr = JsonConvert.SerializeObject(result);
            }

            return rtnstr;
        }

        /// <summary>
        /// (전자수신 알림 확인용) 병의원 문서 작업 정보를 조회
        /// </summary>
        /// <returns></returns>
        public string efomNtfcList(string reqDataNo, string ykiho, string ntfcTySym)
        {

            // Unlike the other calls, the token is checked before the parameters are built, and
            // neither request nor response is logged.
            try
            {
                HttpUtil httpUtil = new HttpUtil();
                httpUtil.SecurityType = HSecurityTypeEnum.NonTLS;

                Response<DBNull> errResp = null;
                if (!SetUserToken(httpUtil, ykiho, ref errResp))
                    return JsonConvert.SerializeObject(errResp);

                StringBuilder sendData = new StringBuilder();
                sendData.AppendFormat("reqDataNo={0}", reqDataNo);
                sendData.AppendFormat("&ykiho={0}", ykiho);
                sendData.AppendFormat("&ntfcTySym={0}", ntfcTySym);
                

                //Server Type에 맞는 URL 구하기.
                httpUtil.Url = string.Format("{0}?{1}", GetRestUrl("efomNtfcList"), sendData.ToString());

                string rtnstr = httpUtil.Request(HHttpRequestMethodEnum.POST, HContentTypeEnum.PlainText, sendData.ToString(), false);

                return rtnstr;
            }
            catch
            {
                DocSingleResponse<DBNull> result = new DocSingleResponse<DBNull>();
                result.Result = false;
                result.ErrorCode = "error.agent.selectError";

                _logUtil.SaveErrorLog(messageUtil.SetMessage(result.ErrorCode), logger, "ERROR");
                return JsonConvert.SerializeObject(result);
            }

        }

        /// <summary>
        ///  접수문서 조회 완료 표시를 한다.
        /// </summary>
        /// <returns></returns>
        public string updateReqDocStat(string ykiho, string reqDataNo)
        {
            // Marks a received document as viewed by sending reqDataNo and ykiho; errors map to
            // updateError.
            string rtnstr;

            try
            {
                HttpUtil httpUtil = new HttpUtil();
                httpUtil.SecurityType = HSecurityTypeEnum.NonTLS;
                StringBuilder sendData = new StringBuilder();
                sendData.AppendFormat("reqDataNo={0}", reqDataNo);
                sendData.AppendFormat("&ykiho={0}", ykiho);

                httpUtil.Url = string.Format("{0}?{1}", GetRestUrl("updateReqDocStat"), sendData.ToString());

                _logUtil.SaveErrorLog("updateReqDocStat(request): " + sendData.ToString(), logger, "DEBUG");


                Response<DBNull> errResp = null;
                if (!SetUserToken(httpUtil, ykiho, ref errResp))
                    return JsonConvert.SerializeObject(errResp);

                rtnstr = httpUtil.Request(HHttpRequestMethodEnum.POST, HContentTypeEnum.PlainText, sendData.ToString(), false);

                _logUtil.SaveErrorLog("updateReqDocStat(response): " + rtnstr, logger, "DEBUG");
            }
            catch
            {
                DocSingleResponse<DBNull> result = new DocSingleResponse<DBNull>();
                result.Result = false;
                result.ErrorCode = "error.agent.updateError";

                _logUtil.SaveErrorLog(messageUtil.SetMessage(result.ErrorCode), logger, "ERROR");
                rtnstr = JsonConvert.SerializeObject(result);
            }

            return rtnstr;
        }

        /// <summary>
        ///  서버 타입
        /// </summary>
        public string getServerType()
        {
            // Reports this agent's Server.Type and the configured Ykiho setting to the server. The
            // request goes out without calling SetUserToken, so no token header is attached.
            // Failures map to networkError.
            try
            {
                HttpUtil httpUtil = new HttpUtil();
                httpUtil.SecurityType = HSecurityTypeEnum.NonTLS;

                string _ykiho = ConfigurationManager.AppSettings["Ykiho"];

                StringBuilder sendData = new StringBuilder();
                sendData.AppendFormat("serverType={0}", GetServerType());
                sendData.AppendFormat("&ykiho={0}", _ykiho);              

                httpUtil.Url = string.Format("{0}?{1}", GetRestUrl("getServerType"), sendData.ToString());

                string rtnstr = httpUtil.Request(HHttpRequestMethodEnum.POST, HContentTypeEnum.PlainText, sendData.ToString(), false);
                return rtnstr;
            }
            catch
            {
                DocSingleResponse<DBNull> result = new DocSingleResponse<DBNull>();
                result.Result = false;
                result.ErrorCode = "error.agent.networkError";

                _logUtil.SaveErrorLog(messageUtil.SetMessage(result.ErrorCode), logger, "ERROR");
                return JsonConvert.SerializeObject(result);
            }
        }

        /// <summary>
        /// Opens GetWebUrl(callpage) through Process.Start, which on .NET Framework uses shell
        /// execution by default, so the URL goes to the system's default handler. Dispose releases
        /// only the Process object; the started program keeps running.
        /// </summary>
        public void WebViewer(string callpage)
        {
            string webViewer = GetWebUrl(callpage);
            var process = new System.Diagnostics.Process
            {
                StartInfo = { FileName = webViewer }
            };
            if (Type.GetType("Mono.Runtime") != null)
            {
                // Mono's shell execute opens no URL (mono/mono#19836): the desktop's opener does
                process.StartInfo.FileName = "xdg-open";
                // The URL is quoted so xdg-open receives it as one argument even if it contains
                // spaces.
                process.StartInfo.Arguments = "\"" + webViewer + "\"";
            }
            process.Start();
            process.Dispose();
        }

        public string selectRvStdInqList(string openStDt, string openEdDt, string subject, string gubun1, string gubun2, string sysTpCd, string currentPage, string recordCountPerPage)
        {
            // Standard-inquiry list sent without a token; errors map to selectError.
            string rtnstr;

            try
            {
                HttpUtil httpUtil = new HttpUtil();
                httpUtil.SecurityType = HSecurityTypeEnum.NonTLS;
                StringBuilder sendData = new StringBuilder();
                sendData.AppendFormat("openStDt={0}", openStDt);
                sendData.AppendFormat("&openEdDt={0}", openEdDt);
                sendData.AppendFormat("&subject={0}", subject);
                sendData.AppendFormat("&gubun1={0}", gubun1);
                sendData.AppendFormat("&gubun2={0}", gubun2);
                sendData.AppendFormat("&sysTpCd={0}", sysTpCd);
                sendData.AppendFormat("&currentPage={0}", currentPage);
                sendData.AppendFormat("&recordCountPerPage={0}", recordCountPerPage);

                httpUtil.Url = string.Format("{0}?{1}", GetRestUrl("selectRvStdInqList"), sendData.ToString());

                _logUtil.SaveErrorLog("selectRvStdInqList(request): " + sendData.ToString(), logger, "DEBUG");

                rtnstr = httpUtil.Request(HHttpRequestMethodEnum.POST, HContentTypeEnum.PlainText, sendData.ToString(), false);

                _logUtil.SaveErrorLog("selectRvStdInqList(response): " + rtnstr, logger, "DEBUG");

            }
            catch
            {
                DocResponse<DBNull> result = new DocResponse<DBNull>();
                result.Result = false;
                result.ErrorCode = "error.agent.selectError";

                _logUtil.SaveErrorLog(messageUtil.SetMessage(result.ErrorCode), logger, "ERROR");
                rtnstr = JsonConvert.SerializeObject(result);
            }

            return rtnstr;

        }

        /// <summary>
        /// Standard-inquiry detail, also sent without a token.
        /// </summary>
        public string selectRvStdInqDetail(string openDt, string seqNo, string matrSeqNo)
        {
            string rtnstr;

            try
            {
                HttpUtil httpUtil = new HttpUtil();
                httpUtil.SecurityType = HSecurityTypeEnum.NonTLS;
                StringBuilder sendData = new StringBuilder();
                sendData.AppendFormat("openDt={0}", openDt);
                sendData.AppendFormat("&seqNo={0}", seqNo);
                sendData.AppendFormat("&matrSeqNo={0}", matrSeqNo);

                httpUtil.Url = string.Format("{0}?{1}", GetRestUrl("selectRvStdInqDetail"), sendData.ToString());

                _logUtil.SaveErrorLog("selectRvStdInqDetail(request): " + sendData.ToString(), logger, "DEBUG");

                rtnstr = httpUtil.Request(HHttpRequestMethodEnum.POST, HContentTypeEnum.PlainText, sendData.ToString(), false);

                _logUtil.SaveErrorLog("selectRvStdInqDetail(response): " + rtnstr, logger, "DEBUG");

            }
            catch
            {
                DocResponse<DBNull> result = new DocResponse<DBNull>();
                result.Result = false;
                result.ErrorCode = "error.agent.selectError";

                _logUtil.SaveErrorLog(messageUtil.SetMessage(result.ErrorCode), logger, "ERROR");
                rtnstr = JsonConvert.SerializeObject(result);
            }

            return rtnstr;
        }

        /// <summary>
        /// Lists the files of one attachment group; this too is sent without a token.
        /// </summary>
        public string selectRvStdInqFileList(string apndGrpDocNo)
        {
            string rtnstr;

            try
            {
                HttpUtil httpUtil = new HttpUtil();
                httpUtil.SecurityType = HSecurityTypeEnum.NonTLS;
                StringBuilder sendData = new StringBuilder();
                sendData.AppendFormat("apndGrpDocNo={0}", apndGrpDocNo);

                httpUtil.Url = string.Format("{0}?{1}", GetRestUrl("selectRvStdInqFileList"), sendData.ToString());

                _logUtil.SaveErrorLog("selectRvStdInqFileList(request): " + sendData.ToString(), logger, "DEBUG");

                rtnstr = httpUtil.Request(HHttpRequestMethodEnum.POST, HContentTypeEnum.PlainText, sendData.ToString(), false);

                _logUtil.SaveErrorLog("selectRvStdInqFileList(response): " + rtnstr, logger, "DEBUG");
            }
            catch
            {
                DocResponse<DBNull> result = new DocResponse<DBNull>();
                result.Result = false;
                result.ErrorCode = "error.agent.selectError";

                _logUtil.SaveErrorLog(messageUtil.SetMessage(result.ErrorCode), logger, "ERROR");
                rtnstr = JsonConvert.SerializeObject(result);
            }

            return rtnstr;

        }

        public string selectRSDocList(string ykiho, string sndRcvTp, string inqYkiho, string inqYadmNm, string reqSdbkTp, string reqDataNo, string reqSdbkStat, string patNm, string patBirth, string patSex, string smitYn, string delYn, string suplDataFomCd, string creDtFrom, string creDtTo, int currentPage, int recordCountPerPage)
        {

            // The token is checked first, before the query is built. The query starts with "&",
            // and its key order differs from the parameter order: reqSdbkTp, reqDataNo and
            // reqSdbkStat come before inqYkiho.
            try
            {
                HttpUtil httpUtil = new HttpUtil();
                httpUtil.SecurityType = HSecurityTypeEnum.NonTLS;

                Response<DBNull> errResp = null;
                if (!SetUserToken(httpUtil, ykiho, ref errResp))
                    return JsonConvert.SerializeObject(errResp);

                StringBuilder sendData = new StringBuilder();

                sendData.AppendFormat("&ykiho={0}", ykiho);
                sendData.AppendFormat("&sndRcvTp={0}", sndRcvTp);
                sendData.AppendFormat("&reqSdbkTp={0}", reqSdbkTp);
                sendData.AppendFormat("&reqDataNo={0}", reqDataNo);
                sendData.AppendFormat("&reqSdbkStat={0}", reqSdbkStat);
                sendData.AppendFormat("&inqYkiho={0}", inqYkiho);
                sendData.AppendFormat("&inqYadmNm={0}", inqYadmNm);
                sendData.AppendFormat("&patNm={0}", patNm);
                sendData.AppendFormat("&patBirth={0}", patBirth);
                sendData.AppendFormat("&patSex={0}", patSex);
                sendData.AppendFormat("&smitYn={0}", smitYn);
                sendData.AppendFormat("&delYn={0}", delYn);
                sendData.AppendFormat("&suplDataFomCd={0}", suplDataFomCd);
                sendData.AppendFormat("&creDtFrom={0}", creDtFrom);
                sendData.AppendFormat("&creDtTo={0}", creDtTo);
                sendData.AppendFormat("&currentPage={0}", currentPage);
                sendData.AppendFormat("&recordCountPerPage={0}", recordCountPerPage);
                
                //Server Type에 맞는 URL 구하기.
                httpUtil.Url = string.Format("{0}?{1}", GetRestUrl("selectRSDocList"), sendData.ToString());

                _logUtil.SaveErrorLog("selectRSDocList(request): " + sendData.ToString(), logger, "DEBUG");

                string rtnstr = httpUtil.Request(HHttpRequestMethodEnum.POST, HContentTypeEnum.PlainText, sendData.ToString(), false);

                _logUtil.SaveErrorLog("selectRSDocList(response): " + rtnstr, logger, "DEBUG");

                return rtnstr;
            }
            catch
            {
                DocResponse<DBNull> result = new DocResponse<DBNull>();
                result.Result = false;
                result.ErrorCode = "error.agent.selectError";

                _logUtil.SaveErrorLog(messageUtil.SetMessage(result.ErrorCode), logger, "ERROR");
                return JsonConvert.SerializeObject(result);
            }

        }

        /// <summary>
        /// KEMUI 임시작성문서 의뢰청구번호 수정
        /// </summary>
        /// <returns></returns>
        public string updateTmpDocReqSdbkNo(string ykiho, string docNo, string reqDataNo)
        {
            string rtnstr;

            // The token is checked before reqDataNo is validated, so a token failure takes
            // priority over a bad number.
            try
            {
                HttpUtil httpUtil = new HttpUtil();
                httpUtil.SecurityType = HSecurityTypeEnum.NonTLS;

                Response<DBNull> errResp = null;
                if (!SetUserToken(httpUtil, ykiho, ref errResp))
                    return JsonConvert.SerializeObject(errResp);

                // reqDataNo is required. Null or empty throws, which the catch turns into
                // updateError, so the thrown text never reaches the caller.
                if (!string.IsNullOrEmpty(reqDataNo))
                {
                    // Accepts exactly 19 digits or a single "-". For example, "-" passes, while
                    // "12345" and a 20-digit value fail and return invalidReqDataNo without
                    // sending anything.
                    Regex regex = new Regex(@"^([0-9]{19}|-)$");
                    if (!regex.IsMatch(reqDataNo))
                    {
                        return JsonConvert.SerializeObject(new DocSingleResponse<DBNull>() { Result = false, ErrorCode = "error.agent.invalidReqDataNo" });
                    }
                }
                else
                    throw new Exception("REQ_DATA_NO 항목에 의뢰회송번호 또는 -을 입력해 주세요.");

                // Unlike most query calls, ykiho comes first here.
                StringBuilder param = new StringBuilder();
                param.AppendFormat("ykiho={0}", ykiho);
                param.AppendFormat("&docNo={0}", docNo);
                param.AppendFormat("&reqDataNo={0}", reqDataNo);

                //Server Type에 맞는 URL 구하기.
                httpUtil.Url = string.Format("{0}?{1}", GetRestUrl("updateTmpDocReqSdbkNo"), param.ToString());

                _logUtil.SaveErrorLog("updateTmpDocReqSdbkNo(request): " + param.ToString(), logger, "DEBUG");

                rtnstr = httpUtil.Request(HHttpRequestMethodEnum.POST, HContentTypeEnum.PlainText, param.ToString(), false);

                _logUtil.SaveErrorLog("updateTmpDocReqSdbkNo(response): " + rtnstr, logger, "DEBUG");
            }
            catch
            {
                DocSingleResponse<DBNull> result = new DocSingleResponse<DBNull>();
                result.Result = false;
                result.ErrorCode = "error.agent.updateError";

                _logUtil.SaveErrorLog(messageUtil.SetMessage(result.ErrorCode), logger, "ERROR");
                rtnstr = JsonConvert.SerializeObject(result);
            }

            return rtnstr;
        }

        /// <summary>
        /// KEMUI 선택한 링크 응답
        /// </summary>
        /// <returns></returns>
        public string selectLink(string ykiho, string json)
        {
            // Checks a menu link request. Element values are collected, MENUID is looked up in
            // DynamicMenu, and for menus whose mnuLnkyn is "Y" the SSO session must belong to
            // ykiho; the SSO browser is opened when the native token is empty. The returned JSON
            // carries only Result and ErrorCode.
            string data = string.Empty;
            string forms = string.Empty;
            string menuId = string.Empty;
            string var = "N";
            // Read outside the try block, but compared inside it, so a missing Server.Type ends in
            // selectError rather than an unhandled exception.
            string serverType = ConfigurationManager.AppSettings["Server.Type"];
            try
            {
                // Brk servers have no link targets, so every request is refused with emptyurl.
                if (serverType.Equals("Brk"))
                {
                    DocResponse<DBNull> response = new DocResponse<DBNull>();
                    response.Result = false;
                    response.ErrorCode = "error.agent.emptyurl";
                    _logUtil.SaveErrorLog(messageUtil.SetMessage(response.ErrorCode), logger, "ERROR");
                    return JsonConvert.SerializeObject(response);
                }
                JObject send = JObject.Parse(json);
                if ((send["elements"] != null) && (send.GetValue("elements").HasValues))
                {
                    // Every element except YKIHO and MENUID becomes "&KEY=value" via
                    // JToken.ToString. For example, {"A":"1","MENUID":"M1"} gives data "&A=1" and
                    // menuId "M1". If "elements" is not an object, the cast yields null and the
                    // loop throws, ending in selectError.
                    foreach (KeyValuePair<String, JToken> pair in send.GetValue("elements") as JObject)
                    {
                        if (!(pair.Key.Equals("YKIHO") || pair.Key.Equals("MENUID")))
                        {
                            data = data + "&" + pair.Key + "=" + pair.Value;
                        }
                        else if (pair.Key.Equals("MENUID"))
                        {
                            menuId = pair.Value.ToString();
                        }
                    }
                }
                // Parse json
                JsonResponse j = JsonConvert.DeserializeObject<JsonResponse>(DynamicMenu);
                // DynamicMenu is parsed again on every call. When several entries share the menuId
                // the last one wins, because the loop does not stop at a match.
                if (j.Data != null)
                {
                    for (int i = 0; i < j.LenOfData(); i++)
                    {
                        APIDataJson parse = j.Data[i];
                        if (menuId == parse.menuId)
                        {
                            // A menu whose address is about:blank has no target and is refused
                            // with emptyurl.
                            if (parse.menuUrlAddr == "about:blank")
                            {
                                DocResponse<DBNull> response = new DocResponse<DBNull>();
                                response.Result = false;
                                response.ErrorCode = "error.agent.emptyurl";
                                _logUtil.SaveErrorLog(messageUtil.SetMessage(response.ErrorCode), logger, "ERROR");
                                return JsonConvert.SerializeObject(response);
                            }
                            data = parse.menuUrlAddr + data;
                            string bizTxt = parse.bizTxt + " - " + parse.menuNm + " (" + parse.menuId + ")";
                            forms = parse.menuNm;
                            // mnuLnkyn decides whether the SSO checks below run. If no entry
                            // matches, var stays "N" and the call returns success without any
                            // check.
                            var = parse.mnuLnkyn;
                        }

                    }
                }

                if (var == "Y")
                {
                    // With SsoNoUse.Yn set to "Y", menus that need SSO are refused outright.
                    if (ConfigurationManager.AppSettings["SsoNoUse.Yn"] == "Y")
                    {
                        DocResponse<DBNull> response = new DocResponse<DBNull>();
                        response.Result = false;
                        response.ErrorCode = "error.agent.nossouse";
                        _logUtil.SaveErrorLog(messageUtil.SetMessage(response.ErrorCode), logger, "ERROR");
                        return JsonConvert.SerializeObject(response);
                    }

                    // An empty ykiho is refused with error.agent.ykiho, since the session check
                    // needs a value to compare against.
                    if (ykiho != "")
                    {
                        // A separate DocService is built only to call userToken. It reruns the
                        // constructor but shares the static token state, so any token it obtains
                        // is the one checked below.
                        DocService endTok = new DocService();
                        if (!endTok.userToken(ykiho))
                        {
                            DocResponse<DBNull> response = new DocResponse<DBNull>();
                            response.Result = false;
                            response.ErrorCode = "error.agent.token";
                            _logUtil.SaveErrorLog(messageUtil.SetMessage(response.ErrorCode), logger, "ERROR");
                            return JsonConvert.SerializeObject(response);
                        }
                        // 토큰 확인
                        StringBuilder lpbuf = new StringBuilder(2000);
                        // Reads the native token text into a buffer with a capacity of 2000
                        // characters, so the marker search below works on that text.
                        PublicTokenService.fnGetToken(lpbuf);
                        string winstr = lpbuf.ToString();
                        // Searches the token text for a fixed marker; when it is found, the value
                        // after it is compared with ykiho.
                        int loc = winstr.IndexOf("ElmetroOrganNo");
                        if (loc != -1)
                        {
                            // Takes the 20 characters starting at the marker, then the 8 at offset
                            // 12 within them, that is characters 12 to 19 counted from the
                            // marker's start. If fewer than 20 characters follow the marker start,
                            // Substring throws and the call ends in selectError.
                            winstr = winstr.Substring(loc, 20).Substring(12, 8);
                            if (ykiho != winstr)
                            {
                                // A session for another ykiho is logged out natively and the
                                // request is refused with error.agent.certificate.
                                PublicTokenService.fnLogOut();
                                DocResponse<DBNull> response = new DocResponse<DBNull>();
                                response.Result = false;
                                response.ErrorCode = "error.agent.certificate";
                                _logUtil.SaveErrorLog(messageUtil.SetMessage(response.ErrorCode), logger, "ERROR");
                                return JsonConvert.SerializeObject(response);
                            }
                        }
                        else
                        {
                            // 로그아웃
                            PublicTokenService.fnLogOut();
                            // The buffer is cleared and read again, so the length test below
                            // reflects the state after logout.
                            lpbuf.Clear();
                            PublicTokenService.fnGetToken(lpbuf);
                        }

                        // SSO 로그인
                        if (lpbuf.Length == 0 || lpbuf.Length == 6)
                        {
                            // Opens the SSO browser with the cached signed data, which is empty if
                            // no token request has signed yet.
                            PublicTokenService.SsoBrowser(_yadmidSignedDatapath, ykiho);
                        }

                    }
                    else
                    {
                        DocResponse<DBNull> response = new DocResponse<DBNull>();
                        response.Result = false;
                        response.ErrorCode = "error.agent.ykiho";
                        _logUtil.SaveErrorLog(messageUtil.SetMessage(response.ErrorCode), logger, "ERROR");
                        return JsonConvert.SerializeObject(response);
                    }

                }

                // Success is reported as msg.common.select and logged at ERROR level, the same
                // level as the failures.
                DocResponse<DBNull> result = new DocResponse<DBNull>();
                result.Result = true;
                result.ErrorCode = "msg.common.select";
                _logUtil.SaveErrorLog(messageUtil.SetMessage(result.ErrorCode), logger, "ERROR");
                return JsonConvert.SerializeObject(result);
            }
            catch
            {
                DocResponse<DBNull> result = new DocResponse<DBNull>();
                result.Result = false;
                result.ErrorCode = "error.agent.selectError";
                _logUtil.SaveErrorLog(messageUtil.SetMessage(result.ErrorCode), logger, "ERROR");
                return JsonConvert.SerializeObject(result);
            }
        }

        /// <summary>
        /// 선택한 문서 링크 응답
        /// </summary>
        /// <param name="ykiho"></param>
        /// <param name="json"></param>
        /// <returns></returns>
        public string selectDocLink(string ykiho, string json)
        {
            // Runs the same SSO session checks as selectLink, but always, with no menu lookup. A
            // token failure only stops the call when TokenErrorResponse has an ErrorCode;
            // otherwise the session check continues. The elements are then parsed the same way,
            // and only the success JSON is returned.
            string data = string.Empty;
            string spTpNo;
            string serverType = ConfigurationManager.AppSettings["Server.Type"];
            try
            {
                // Brk servers are refused with emptyurl before any SSO step.
                if (serverType.Equals("Brk"))
                {
                    DocResponse<DBNull> response = new DocResponse<DBNull>();
                    response.Result = false;
                    response.ErrorCode = "error.agent.emptyurl";
                    _logUtil.SaveErrorLog(messageUtil.SetMessage(response.ErrorCode), logger, "ERROR");
                    return JsonConvert.SerializeObject(response);
                }

                if (ConfigurationManager.AppSettings["SsoNoUse.Yn"] == "Y")
                {
                    DocResponse<DBNull> response = new DocResponse<DBNull>();
                    response.Result = false;
                    response.ErrorCode = "error.agent.nossouse";
                    _logUtil.SaveErrorLog(messageUtil.SetMessage(response.ErrorCode), logger, "ERROR");
                    return JsonConvert.SerializeObject(response);
                }

                if (ykiho != "")
                {
                    // A throwaway instance that shares the static token state, as in selectLink.
                    DocService endTok = new DocService();
                    if (!endTok.userToken(ykiho))
                    {
                        string temp = messageUtil.SetMessage( "error.agent.token");
                        _logUtil.SaveErrorLog(temp, logger, "ERROR");
                        // When userToken failed by an exception, TokenErrorResponse is null, so
                        // reading ErrorCode throws and the call ends in selectError.
                        if (!string.IsNullOrEmpty(endTok.TokenErrorResponse.ErrorCode))
                        {
                            DocResponse<DBNull> response = new DocResponse<DBNull>();
                            response.Result = false;
                            response.ErrorCode = "error.agent.token";
                            _logUtil.SaveErrorLog(messageUtil.SetMessage(response.ErrorCode), logger, "ERROR");
                            return JsonConvert.SerializeObject(response);
                        }
                    }
                    // 토큰 확인
                    StringBuilder lpbuf = new StringBuilder(2000);
                    PublicTokenService.fnGetToken(lpbuf);
                    string winstr = lpbuf.ToString();
                    int loc = winstr.IndexOf("ElmetroOrganNo");
                    if (loc != -1)
                    {
                        // Same extraction as in selectLink: characters 12 to 19 from the marker's
                        // start, compared with ykiho.
                        winstr = winstr.Substring(loc, 20).Substring(12, 8);
                        if (ykiho != winstr)
                        {
                            PublicTokenService.fnLogOut();
                            DocResponse<DBNull> response = new DocResponse<DBNull>();
                            response.Result = false;
                            response.ErrorCode = "error.agent.certificate";
                            _logUtil.SaveErrorLog(messageUtil.SetMessage(response.ErrorCode), logger, "ERROR");
                            return JsonConvert.SerializeObject(response);
                        }
                    }
                    else
                    {
                        // 로그아웃
                        PublicTokenService.fnLogOut();
                        // Cleared and read again after logout so the length check below sees the
                        // new state.
                        lpbuf.Clear();
                        PublicTokenService.fnGetToken(lpbuf);
                    }

                    // SSO 로그인
                    if (lpbuf.Length == 0 || lpbuf.Length == 6)
                    {
                        PublicTokenService.SsoBrowser(_yadmidSignedDatapath, ykiho);
                    }

                }
                else
                {
                    DocResponse<DBNull> response = new DocResponse<DBNull>();
                    response.Result = false;
                    response.ErrorCode = "error.agent.ykiho";
                    _logUtil.SaveErrorLog(messageUtil.SetMessage(response.ErrorCode), logger, "ERROR");
                    return JsonConvert.SerializeObject(response);
                }

                HttpUtil httpUtil = new HttpUtil();
                httpUtil.SecurityType = HSecurityTypeEnum.NonTLS;
                StringBuilder sendData = new StringBuilder();
                // The JSON is parsed only after the SSO steps, so a malformed json still goes
                // through the login checks before failing with selectError.
                JObject send = JObject.Parse(json);
                if ((send["elements"] != null) && (send.GetValue("elements").HasValues))
                {
                    foreach (KeyValuePair<String, JToken> pair in send.GetValue("elements") as JObject)
                    {
                        if (!(pair.Key.Equals("YKIHO") || pair.Key.Equals("MENUID")))
                        {
                            data = data + "&" + pair.Key + "=" + pair.Value;
                        }
                        else if (pair.Key.Equals("MENUID"))
                        {
                            spTpNo = pair.Value.ToString();
                        }
                    }
                }

                DocResponse<DBNull> result = new DocResponse<DBNull>();
                result.Result = true;
                result.ErrorCode = "msg.common.select";
                _logUtil.SaveErrorLog(messageUtil.SetMessage(result.ErrorCode), logger, "ERROR");
                return JsonConvert.SerializeObject(result);
            }
            catch
            {
                DocResponse<DBNull> result = new DocResponse<DBNull>();
                result.Result = false;
                result.ErrorCode = "error.agent.selectError";
                _logUtil.SaveErrorLog(messageUtil.SetMessage(result.ErrorCode), logger, "ERROR");
                return JsonConvert.SerializeObject(result);
            }
        }

        /// <summary>
        /// KEMUI 해당기관보유 동적으로 보내주는 Method
        /// </summary>
        /// <returns></returns>
        public string selectLinkList(string biztxt)
        {

            // Lists the menu entries from DynamicMenu that have a target address, optionally only
            // those of one biztxt. The result is trimmed to menuId, biztxt and menunm. The table
            // is returned as a JSON string nested inside the "data" field of a hand-built
            // envelope.
            try
            {
                // Parse json
                DataTable returnJson = null;
                JObject pars = JObject.Parse(DynamicMenu);
                // Rows are only built when "data" is present and non-empty; otherwise returnJson
                // stays null and the envelope's data is the string "null".
                if ((pars["data"] != null) && (pars.GetValue("data").HasValues) && (pars.ContainsKey("data")))
                {
                    // Json.NET's DataTable converter takes column names and types from the array's
                    // objects.
                    DataTable dt = JsonConvert.DeserializeObject<DataTable>(((JArray)pars["data"]).ToString());
                    DataRow[] drArray = null;
                    // An empty biztxt lists every entry with an address. A null biztxt takes the
                    // filter branch and is matched as an empty string.
                    if (biztxt == "")
                    {
                        drArray = dt.Select("menuUrlAddr is not null");
                    }
                    else
                    {
                        // Single quotes are doubled so the value stays one DataTable filter
                        // literal. For example, O'Neil becomes 'O''Neil'.
                        string strfilter = String.Format("menuUrlAddr is not null and biztxt = {0}", "'" + (biztxt ?? "").Replace("'", "''") + "'");
                        drArray = dt.Select(strfilter);
                    }
                    // With no matching rows, CopyToDataTable would throw, so an empty clone keeps
                    // the schema. ToTable then keeps only the three listed columns, with
                    // duplicates allowed because distinct is false.
                    returnJson = (drArray.Length > 0 ? drArray.CopyToDataTable() : dt.Clone()).DefaultView.ToTable(false, "menuId", "biztxt", "menunm");

                }
                JObject result = new JObject();
                result.Add("result", "true");
                result.Add("errorCode", "");
                result.Add("errorMessage", "");
                // The table is serialized on its own and added as a string, so callers must parse
                // "data" a second time.
                string print = JsonConvert.SerializeObject(returnJson);
                result.Add("data", print);
                return JsonConvert.SerializeObject(result);
            }
            catch
            {
                DocResponse<DBNull> result = new DocResponse<DBNull>();
                result.Result = false;
                // Any failure, such as a null or malformed DynamicMenu, is reported as wrongurl.
                result.ErrorCode = "error.agent.wrongurl";
                _logUtil.SaveErrorLog(messageUtil.SetMessage(result.ErrorCode), logger, "ERROR");
                return JsonConvert.SerializeObject(result);
            }
        }

        /// <summary>
        /// 토큰 설정
        /// </summary>
        /// <param name="httpUtil"></param>
        /// <param name="ykiho"></param>
        /// <returns></returns>
        public bool SetUserToken(HttpUtil httpUtil, string ykiho, ref Response<DBNull> errResponse)
        {
            // Gate used before every authenticated call. When token use is off, it returns true
            // and leaves httpUtil untouched. Otherwise SetRequestHeader either attaches the header
            // and true is returned, or its failure is copied into a new Response<DBNull> with
            // FAILURE and false is returned. errResponse is assigned only on failure, so callers
            // start it at null.
            if (_useToken)
            {
                HResp hResp = SetRequestHeader(httpUtil, ykiho, _applicationId);
                if (!hResp.Success)
                {
                    errResponse = new Response<DBNull>();
                    errResponse.Result = Elmetro.Ef.Broker.Enum.HResultEnum.FAILURE;
                    errResponse.ErrorCode = hResp.ErrorCode;
                    errResponse.ErrorMessage = hResp.ErrorMessage;

                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// KEMUI 요청 URL 구함.
        /// </summary>
        /// <param name="addUrl"></param>
        /// <returns></returns>
        private string GetRestUrl(string addUrl)
        {
            string scheme;
            string ip = "";
            string port = "";

            String serverType = ConfigurationManager.AppSettings["Server.Type"];
            try
            {
                ip = ConfigurationManager.AppSettings[$"DocServer.{serverType}.IPAddress"];
                port = ConfigurationManager.AppSettings[$"DocServer.{serverType}.Port"];
            }
            catch
            {
                throw new InvalidOperationException("config 파일에서 " + $"DocServer.{serverType}.IPAddress" + " 또는 " + $"DocServer.{serverType}.Port" + " 에 해당하는 값을 찾을 수 없습니다.");
            }

            string rest = string.Empty;

            // Brk servers have their own REST root setting; every other type shares
            // DocServer.Rest.
            if (serverType.Equals("Brk"))
            {
                rest = ConfigurationManager.AppSettings["DocServer.Brk.Rest"];
            }
            else
            {
                rest = ConfigurationManager.AppSettings["DocServer.Rest"];
            }

            String secure = ConfigurationManager.AppSettings["Server.Secure"];
            // Only "Y" or "y" select https. Server.Secure must be present, because Equals is
            // called on it directly.
            if (secure.Equals("Y") || secure.Equals("y"))
            {
                scheme = "https";
            }
            else
            {
                scheme = "http";
            }

            return $"{scheme}://{ip}:{port}/{rest}/{addUrl}";
        }

        /// <summary>
        /// KEMUI 바로가기 요청 URL 구함.
        /// </summary>
        /// <param name="addUrl"></param>
        /// <returns></returns>
        private string GetWebUrl(string addUrl)
        {
            string scheme;
            string ip = "";
            string port = "";

            String serverType = ConfigurationManager.AppSettings["Server.Type"];
            try
            {
                ip = ConfigurationManager.AppSettings[$"DocServer.{serverType}.IPAddress"];
                port = ConfigurationManager.AppSettings[$"DocServer.{serverType}.Port"];
            }
            catch
            {
                throw new InvalidOperationException("config 파일에서 " + $"DocServer.{serverType}.IPAddress" + " 또는 " + $"DocServer.{serverType}.Port" + " 에 해당하는 값을 찾을 수 없습니다.");
            }

            string rest = string.Empty;

            rest = "efweb/page";
            addUrl += ".html";
            String secure = ConfigurationManager.AppSettings["Server.Secure"];
            if (secure.Equals("Y") || secure.Equals("y"))
            {
                scheme = "https";
            }
            else
            {
                scheme = "http";
            }

            return $"{scheme}://{ip}:{port}/{rest}/{addUrl}";
        }

        /// <summary>
        /// KEMUI 서버 타입 구함.
        /// </summary>
        /// <returns></returns>
        private string GetServerType()
        {
            // Returns the raw Server.Type setting, or null when it is absent.
            return ConfigurationManager.AppSettings["Server.Type"];
        }



        /// <summary>
        /// 파일서버 요청 URL 구함.
        /// </summary>
        /// <param name="addUrl">파일서버 END POINT</param>
        /// <returns>파일 서버 경로</returns>
        private string GetFileUrl(string addUrl = null)
        {
            // Server Type 에 맞는 통신 Scheme 결정
            string scheme;

            // Server Type 에 맞는 Host 구하기.
            string host = string.Empty;

            // Server Type 에 맞는 통신 포트 확인
            string port = string.Empty;

            // Server Type 에 맞는 파일서버 Root 결정.
            string rootPath = string.Empty;

            // Host and port come from the same DocServer keys as the REST calls. Only the root
            // path differs: DocServer.Brk.File or DocServer.File.
            String serverType = ConfigurationManager.AppSettings["Server.Type"];
            try
            {
                host = ConfigurationManager.AppSettings[$"DocServer.{serverType}.IPAddress"];
                port = ConfigurationManager.AppSettings[$"DocServer.{serverType}.Port"];
            }
            catch
            {
                throw new InvalidOperationException("config 파일에서 " + $"DocServer.{serverType}.IPAddress" + " 또는 " + $"DocServer.{serverType}.Port" + " 에 해당하는 값을 찾을 수 없습니다.");
            }

            if (serverType.Equals("Brk"))
            {
                rootPath = ConfigurationManager.AppSettings["DocServer.Brk.File"];
            }
            else
            {
                rootPath = ConfigurationManager.AppSettings["DocServer.File"];
            }

            String secure = ConfigurationManager.AppSettings["Server.Secure"];
            if (secure.Equals("Y") || secure.Equals("y"))
            {
                scheme = "https";
            }
            else
            {
                scheme = "http";
            }

            // Without an endpoint the URL ends at the root path, with no trailing slash.
            if (addUrl == null)
            {
                return $"{scheme}://{host}:{port}/{rootPath}";
            }

            return $"{scheme}://{host}:{port}/{rootPath}/{addUrl}";
        }

        private void FindAndUploadFiles(string ykiho, string doc_type, ref string json)
        {
            // Uploads the local files of new attachment rows and writes the server's numbers back
            // into json. It looks at elements.APND_DATA_NO, which must be an array of objects; a
            // different shape makes the cast yield null and the loop throw, which ends the caller
            // in its error reply. json is replaced only when at least one row was uploaded, and
            // then it is serialized again without indentation.
            JObject send = JObject.Parse(json);
            bool isModify = false;

            if ((send["elements"] != null) && (send.GetValue("elements").HasValues))
            {

                JObject elem = send.GetValue("elements") as JObject;

                if (elem.ContainsKey("APND_DATA_NO"))
                {
                    JArray apndArray = elem["APND_DATA_NO"] as JArray;
                    for (int i = 0; i < apndArray.Count; i++)
                    {
                        string strBefApn = "";
                        JObject apndObj = apndArray[i] as JObject;
                        // inApndObj refers to the same JObject as the array item, so UploadFiles
                        // edits the item inside send directly.
                        JObject inApndObj = apndObj;

                        // Each row after the first reuses the first row's APND_DATA_NO, read after
                        // the first row may already have been uploaded. For example, if row 0
                        // uploads and the server returns number X, rows 1 and 2 are uploaded into
                        // group X. Row 0 itself gets an empty value, which UploadFiles sends as
                        // "0".
                        if (i > 0)
                            strBefApn = apndArray[0]["APND_DATA_NO"].ToString();
                            

                        // Only rows whose TYPE is exactly "apnd_data" are considered; rows without
                        // a TYPE are skipped.
                        if (apndObj.ContainsKey("TYPE") && apndObj["TYPE"].ToString().Equals("apnd_data"))
                        {
                            if (UploadFiles(ykiho, strBefApn, doc_type, ref inApndObj))
                                isModify = true;
                        }
                    }
                }
            }

            if (isModify)
            {
                // Reserializing send picks up the in-place edits to FILE_NO and APND_DATA_NO.
                json = JsonConvert.SerializeObject(send);
            }
        }

        private bool UploadFiles(string ykiho, string strBefApndDataNo, string doc_type, ref JObject apndObj)
        {
            // Uploads one attachment row when its ROW_STAT is "C" (any case) and writes the
            // returned numbers into the row; every other status returns false without any upload.
            // Failures throw, which stops the save: a missing file path, a token failure or a
            // server reply with Result false.
            bool isModified = false;
            DocFileUpDownloader handler = new DocFileUpDownloader();
            handler.SecurityType = HSecurityTypeEnum.NonTLS;
            // Every upload goes to the file server's upload endpoint on the default security type.
            handler.Url = GetFileUrl("upload");
            string strApndDataNo = strBefApndDataNo;
            string strFormType = Convert.ToString(apndObj.GetValue("FORM_TYPE"));
            string strInsupTpCd = Convert.ToString(apndObj.GetValue("INSUP_TP_CD"));
            string strBizParamData = Convert.ToString(apndObj.GetValue("FOM_REF_BIZ_TP_CD"));

            // ROW_STAT must be present, because ToString is called on it directly.
            if (apndObj.GetValue("ROW_STAT").ToString().ToUpper().Equals("C"))
            {

                string fullFileName = "";

                JProperty prop = apndObj.Property("LOCAL_FILE_PTH");

                if (prop != null)
                {
                    fullFileName = prop.Value.ToString();
                }

                // A row marked "C" without LOCAL_FILE_PTH cannot be uploaded and aborts the whole
                // save.
                if (string.IsNullOrEmpty(fullFileName))
                {
                    throw new System.InvalidOperationException("업로드할 파일이 지정되지 않아 파일 업로드를 실패하였습니다.");
                }

                FileInfo fileInfo = new FileInfo(fullFileName);
                DocFileInfo fileRequest = new DocFileInfo();
                // An empty group number is sent as "0", the value used for the first upload of a
                // document.
                fileRequest.ApndDataNo = String.IsNullOrEmpty(strApndDataNo) ? "0" : strApndDataNo;
                fileRequest.LocalFilePth = fileInfo.FullName;
                fileRequest.ApndFileNm = fileInfo.Name;
               
                fileRequest.formtype = strFormType;
                fileRequest.DocType = doc_type;
                fileRequest.InsupTpCd = strInsupTpCd;
                fileRequest.FomRefBizTpCd = strBizParamData;

                Response<DBNull> errResp = null;
                // The token header must be on the handler before Upload, just as for HttpUtil
                // requests.
                if (!SetUserToken(handler, ykiho, ref errResp))
                    throw new Exception(errResp.ErrorMessage);

                DocSingleResponse<DocFileInfo> result = handler.Upload<DocSingleResponse<DocFileInfo>>(fileRequest);
                if (!result.Result)
                {
                    throw new System.Exception(result.ErrorMessage);
                }

                // FILE_NO and APND_DATA_NO must already exist on the row, because Property returns
                // null for a missing name and the assignment would throw.
                apndObj.Property("FILE_NO").Value = result.Data.FileNo;
                apndObj.Property("APND_DATA_NO").Value = result.Data.ApndDataNo;
                strApndDataNo = result.Data.ApndDataNo;

                isModified = true;

            }

            return isModified;
        }

        /// <summary>
        /// KEMUI 요청 URL 구함.
        /// </summary>
        /// <param name="addUrl"></param>
        /// <returns></returns>
        private string GetRestUrlUpdate(string addUrl)
        {
            // Same as GetRestUrl except that the REST root is always DocServer.Rest, even when
            // Server.Type is Brk.
            string scheme;
            string ip = "";
            string port = "";

            String serverType = ConfigurationManager.AppSettings["Server.Type"];
            try
            {
                ip = ConfigurationManager.AppSettings[$"DocServer.{serverType}.IPAddress"];
                port = ConfigurationManager.AppSettings[$"DocServer.{serverType}.Port"];
            }
            catch
            {
                throw new InvalidOperationException("config 파일에서 " + $"DocServer.{serverType}.IPAddress" + " 또는 " + $"DocServer.{serverType}.Port" + " 에 해당하는 값을 찾을 수 없습니다.");
            }

            string rest = string.Empty;

            rest = ConfigurationManager.AppSettings["DocServer.Rest"];

            String secure = ConfigurationManager.AppSettings["Server.Secure"];
            if (secure.Equals("Y") || secure.Equals("y"))
            {
                scheme = "https";
            }
            else
            {
                scheme = "http";
            }

            return $"{scheme}://{ip}:{port}/{rest}/{addUrl}";
        }

        /// <summary>
        /// 연계문서서비스 요청 URL 구함.
        /// </summary>
        /// <returns></returns>
        private string GetDocLink()
        {
            // Builds the linked-document page URL with a fixed path and query. For Brk, host and
            // port come from the first prefix whose IP setting is not exactly an empty string,
            // tried in the order DocServer, Server, ChunaServer; a missing key reads as null,
            // which counts as not empty. Every other server type reads the DocServer keys
            // directly.
            string scheme;
            string ip = "";
            string port = "";

            String serverType = ConfigurationManager.AppSettings["Server.Type"];
            try
            {
                if (serverType == "Brk")
                {
                    if (ConfigurationManager.AppSettings[$"DocServer.{serverType}.IPAddress"] != "")
                    {
                        ip = ConfigurationManager.AppSettings[$"DocServer.{serverType}.IPAddress"];
                        port = ConfigurationManager.AppSettings[$"DocServer.{serverType}.Port"];
                    }
                    else if (ConfigurationManager.AppSettings[$"Server.{serverType}.IPAddress"] != "")
                    {
                        ip = ConfigurationManager.AppSettings[$"Server.{serverType}.IPAddress"];
                        port = ConfigurationManager.AppSettings[$"Server.{serverType}.Port"];
                    }
                    else if (ConfigurationManager.AppSettings[$"ChunaServer.{serverType}.IPAddress"] != "")
                    {
                        ip = ConfigurationManager.AppSettings[$"ChunaServer.{serverType}.IPAddress"];
                        port = ConfigurationManager.AppSettings[$"ChunaServer.{serverType}.Port"];
                    }
                }
                else
                {
                    ip = ConfigurationManager.AppSettings[$"DocServer.{serverType}.IPAddress"];
                    port = ConfigurationManager.AppSettings[$"DocServer.{serverType}.Port"];
                }
            }
            catch
            {
                throw new InvalidOperationException("config 파일에서 " + $"DocServer.{serverType}.IPAddress" + " 또는 " + $"DocServer.{serverType}.Port" + " 에 해당하는 값을 찾을 수 없습니다.");
            }

            // A fixed page and query string appended after host and port; no further segment is
            // added.
            string rest = "efweb/index.do?SSOServiceType=C&MENU_ID=EF02010099&SHOW_YN=Y";

            String secure = ConfigurationManager.AppSettings["Server.Secure"];
            // Same scheme rule as the other URL builders: "Y" or "y" means https.
            if (secure.Equals("Y") || secure.Equals("y"))
            {
                scheme = "https";
            }
            else
            {
                scheme = "http";
            }

            return $"{scheme}://{ip}:{port}/{rest}";
        }

    }
}
