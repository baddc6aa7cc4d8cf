/*
 * Sends HTTP requests to a configured Url and returns the response body as text, with typed JSON
 * variants that go through JsonUtil. Callers set Url, Timeout, TokenHeader and the certificate
 * settings, then call a Request method. Each call runs Validate, builds a fresh HttpWebRequest
 * into the shared HttpRequest property so SetTokenHeader and SetBody can reach it, sends it, reads
 * the body, and clears the property in its finally block. Because that property is shared, one
 * instance handles one request at a time. The constructor changes static ServicePointManager
 * settings, so creating any instance affects every other HTTP call in the process.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Web;
using Elmetro.Ef.Broker.Enum;
using Elmetro.Ef.Broker.Extension;
using Elmetro.Ef.Broker.Model.Validation;
using Elmetro.Ef.Broker.Util.Interface;
using Elmetro.Token.Model;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Net.NetworkInformation;
using System.Linq;

namespace Elmetro.Ef.Broker.Util
{
    /// <summary>
    /// HTTP Communication REST인터페이스 전용
    /// </summary>
    [Guid("783193DA-2C98-4508-9CF0-0C440923B9E7")]
    public class HttpUtil : IValidation, IDisposable
    {
        /// <summary>
        /// Created without running any LogUtil constructor, so its fields start at their default
        /// values; every debug log line in this class goes through this one shared static instance.
        /// </summary>
        private static LogUtil _logUtil = FormatterServices.GetSafeUninitializedObject(typeof(LogUtil)) as LogUtil;
        /// <summary>
        /// Log name passed, together with the DEBUG level, with every log entry this class writes.
        /// </summary>
        static readonly string logger = "ReferralManager";
        /// <summary>
        /// Holds a request only while a Request method is running. Each call reassigns it at the
        /// start and sets it to null in its finally block, so it is null between calls.
        /// </summary>
        private HttpWebRequest httpRequest;
        private string url;                        // 요청 URI
        private string authentication;             // 사용자계정
        private HSecurityTypeEnum securityType;    // 인증서타입 (P12/PEM)
        private string certFilePath;                  // 인증서파일 경로
        private string password;                   // 인증서 패스워드
        /// <summary>
        /// Measured in milliseconds and copied onto each request. A value of 0 skips the
        /// assignment, so the HttpWebRequest default stays in effect.
        /// </summary>
        private int timeout;                       // 서비스 요구시 자동 연장 타임아웃 설정 ( 0 ~ No TimeOut )
        /// <summary>
        /// Optional. When it is null, no authentication headers are added, and any empty property
        /// inside it is skipped on its own.
        /// </summary>
        private RequestHeader tokenHeader;

        /// <summary>
        /// 기본 생성자.
        /// </summary>
        public HttpUtil()
        {
            // TLS 1.2를 지원하면 추가로 사용함.
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls;
            // Looks for a SecurityProtocolType member whose numeric value is 3072. GetHashCode on
            // an enum value returns its underlying integer, so the loop compares raw values rather
            // than names.
            bool isTLSver12 = false;
            foreach (SecurityProtocolType prtcl in System.Enum.GetValues(typeof(SecurityProtocolType)))
            {
                if (prtcl.GetHashCode() == 3072)
                {
                    isTLSver12 = true;
                }
            }
            // SecurityProtocol was just replaced with a single protocol, and Tls12 is added with a
            // bitwise OR so that the protocol set above stays enabled alongside it.
            if ((!System.Net.ServicePointManager.SecurityProtocol.HasFlag(SecurityProtocolType.Tls12)))
            {
                if (isTLSver12)
                    System.Net.ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
            }
            // Replaces the process-wide server certificate check, so a certificate is accepted
            // only when SSL policy reports no errors, such as a name mismatch or an untrusted
            // chain. This handler and SecurityProtocol are static, so every new instance resets
            // them for all HTTP traffic in the process.
            ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, sslPolicyErrors) => { return sslPolicyErrors == SslPolicyErrors.None; };
        }

        /// <summary>
        /// 인증서 타입(P12(기본값), PEM)
        /// </summary>
        public HSecurityTypeEnum SecurityType
        {
            get { return this.securityType; }
            set { this.securityType = value; }
        }

        /// <summary>
        /// 인증서 파일경로
        /// </summary>
        public string CertFilePath
        {
            get { return this.certFilePath; }
            set { this.certFilePath = value; }
        }

        /// <summary>
        /// 인증서 패스워드
        /// </summary>
        public string Password
        {
            get { return this.password; }
            set { this.password = value; }
        }

        /// <summary>
        /// ID 계정
        /// </summary>
        public string Authentication
        {
            get { return this.authentication; }
            set { this.authentication = value; }
        }

        /// <summary>
        /// HTTP 요청 URI
        /// </summary>
        public string Url
        {
            get { return this.url; }
            set { this.url = value; }
        }

        /// <summary>
        /// HttpWebRequest
        /// </summary>
        public HttpWebRequest HttpRequest
        {
            get { return this.httpRequest; }
            set { this.httpRequest = value; }
        }
        public RequestHeader TokenHeader
        {
            get { return this.tokenHeader; }
            set { this.tokenHeader = value; }
        }
        public int Timeout
        {
            get { return this.timeout; }
            set { this.timeout = value; }
        }
        /// <summary>
        /// Copies the token fields into request headers. It must run after HttpRequest is created
        /// and before the body is written, because HttpWebRequest refuses header changes once
        /// writing to the request stream has started.
        /// </summary>
        public void SetTokenHeader()
        {
            // Both references are checked. Outside a Request call HttpRequest is null, and then
            // nothing happens.
            if (this.TokenHeader != null && this.HttpRequest != null)
            {
                if (!string.IsNullOrEmpty(this.TokenHeader.UserId)) this.HttpRequest.Headers["userId"] = this.TokenHeader.UserId;
                if (!string.IsNullOrEmpty(this.TokenHeader.AuthenticationTokenIdentifier)) this.HttpRequest.Headers["authentication-token-identifier"] = this.TokenHeader.AuthenticationTokenIdentifier;
                if (!string.IsNullOrEmpty(this.TokenHeader.AuthenticationTokenVerifier)) this.HttpRequest.Headers["authentication-token-verifier"] = this.TokenHeader.AuthenticationTokenVerifier;
                if (!string.IsNullOrEmpty(this.TokenHeader.AuthenticationTimestamp)) this.HttpRequest.Headers["authentication-timestamp"] = this.TokenHeader.AuthenticationTimestamp;
                if (!string.IsNullOrEmpty(this.TokenHeader.AuthenticationMac)) this.HttpRequest.Headers["authentication-mac"] = this.TokenHeader.AuthenticationMac;
            }
        }

        /// <summary>
        /// Writes a UTF-8 body to the current HttpRequest. A null or empty message writes nothing
        /// and leaves ContentLength as the caller set it, which is 0 in the Request methods.
        /// </summary>
        public void SetBody(string message, bool compress = false)
        {
            if (!String.IsNullOrEmpty(message))
            {
                _logUtil.SaveErrorLog(TimeLogUtil.SetLog("[Setbody start]"), logger, "DEBUG");
                // With compress set, the body is the Base64 text returned by Compression,
                // re-encoded as UTF-8, not raw gzip bytes. Lengths count bytes, not characters:
                // the message "가a" gives 4 bytes, 3 for the Korean character and 1 for the letter.
                var buffer = compress ? Encoding.UTF8.GetBytes(Compression(message)) : Encoding.UTF8.GetBytes(message);
                _logUtil.SaveErrorLog(TimeLogUtil.SetLog("[after UTF8Encoding.UTF8.GetBytes(message)] Length: " + buffer.Length.ToString()), logger, "DEBUG");
                // ContentLength must equal the number of bytes written, and it must be set before
                // GetRequestStream, after which it can no longer change.
                HttpRequest.ContentLength = buffer.Length;
                _logUtil.SaveErrorLog(TimeLogUtil.SetLog("[before HttpRequest.GetRequestStream()]"), logger, "DEBUG");
                using (Stream rWriteStream = HttpRequest.GetRequestStream())
                {
                    _logUtil.SaveErrorLog(TimeLogUtil.SetLog("[after HttpRequest.GetRequestStream()]"), logger, "DEBUG");
                    rWriteStream.Write(buffer, 0, buffer.Length);
                    _logUtil.SaveErrorLog(TimeLogUtil.SetLog("[after Write Stream Body]"), logger, "DEBUG");
                    rWriteStream.Close();
                }
                _logUtil.SaveErrorLog(TimeLogUtil.SetLog("[Setbody End]"), logger, "DEBUG");
            }
        }

        /// <summary>
        /// Byte-array counterpart of SetBody. It always opens the request stream, so an empty array
        /// still sends a zero-length body, and a null array throws when its Length is read.
        /// RequestUpload passes an empty array in place of null.
        /// </summary>
        public void SetBodybytes(byte[] message, bool compress = false)
        {
            HttpRequest.ContentLength = message.Length;
            using (Stream rWriteStream = HttpRequest.GetRequestStream())
            {
                rWriteStream.Write(message, 0, message.Length);
                rWriteStream.Close();
            }
            _logUtil.SaveErrorLog(TimeLogUtil.SetLog("[Setbody End]"), logger, "DEBUG");
        }

        /// <summary>
        /// HTTP 요청에 대한 기본 데이터타입은 JSON. 즉 JSON으로 요청할 데이터타입과 결과타입을 동일화한다.
        /// </summary>
        /// <typeparam name="T">응답메시지 데이터타입</typeparam>
        /// <returns></returns>
        public T Request<T>(HContentTypeEnum contentType)
        {
            try
            {
                // Sends a POST with no body, so ContentLength stays 0, then deserializes the
                // response text as JSON into T.
                return JsonUtil.DeserializeJS<T>(Request(HHttpRequestMethodEnum.POST, contentType, null));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        ///  HTTP 요청에 대한 기본 데이터타입은 JSON. 즉 JSON으로 요청할 데이터타입과 결과타입을 동일화한다.
        /// </summary>
        /// <typeparam name="T">요청메시지 데이터타입</typeparam>
        /// <typeparam name="E">응답메시지 데이터타입</typeparam>
        /// <param name="data">요청파라메터</param>
        /// <returns></returns>
        public E Request<T, E>(T data, HHttpRequestMethodEnum method, HContentTypeEnum contentType)
        {
            _logUtil.SaveErrorLog(TimeLogUtil.SetLog("[Start Request]"), logger, "DEBUG");
            // Data is serialized to indented JSON only when it is not null, so null data sends no
            // body. Even serialized data is written only for POST and PUT, and the response text
            // is then deserialized into E.
            string sRequestMessage = null;
            if (data != null)
                sRequestMessage = JsonUtil.SerializerJS(data);
            E rtn = JsonUtil.DeserializeJS<E>(Request(method, contentType, sRequestMessage));
            _logUtil.SaveErrorLog(TimeLogUtil.SetLog("[End Request]"), logger, "DEBUG");
            return rtn;
        }

        /// <summary>
        /// HTTP 요청
        /// </summary>
        /// <param name="message">요청메시지</param>
        /// <returns></returns>
        public string Request(HHttpRequestMethodEnum method, HContentTypeEnum contentType, string message = null, bool compress = false)
        {
            string responseMessage = null;

            try
            {
                // Validation throws before any network activity. A missing Url, or for P12 a
                // missing certificate path or password, stops the call here.
                Validate();
                // A new request is created on every call because an HttpWebRequest can be sent
                // only once.
                HttpRequest = (HttpWebRequest)WebRequest.Create(url);
                _logUtil.SaveErrorLog(TimeLogUtil.SetLog("[after create http request]"), logger, "DEBUG");

                HttpRequest.Method = method.ToStringValue();
                // A charset suffix is appended to the rendered enum value; for example, a value
                // rendering as application/json gives "application/json;charset=UTF-8".
                HttpRequest.ContentType = string.Format("{0};charset=UTF-8", contentType.ToStringValue());

                HttpRequest.Accept = "*/*";
                HttpRequest.Headers["Accept-Language"] = "ko-KR";
                HttpRequest.Headers["Pragma"] = "no-cache";
                // Looks up the local IPv4 address on every request. If the host has none,
                // GetIpaddress throws and the request is never sent.
                HttpRequest.Headers["IP_ADDRESS"] = GetIpaddress();

                // A null Proxy sends the request directly instead of through any system proxy.
                HttpRequest.Proxy = null;
                // Starts at 0, so bodiless methods and a POST or PUT with an empty message send an
                // explicit zero length. SetBody overwrites it when there is content.
                HttpRequest.ContentLength = 0;

                // A nonzero value is applied in milliseconds. At 0 the HttpWebRequest default of
                // 100,000 ms applies.
                if (!this.timeout.Equals(0)) HttpRequest.Timeout = timeout;

                SetTokenHeader();

                _logUtil.SaveErrorLog(TimeLogUtil.SetLog("[Before Setbody ]"), logger, "DEBUG");
                // The body is written only for POST and PUT; for any other method the message is
                // ignored. This step comes after every header assignment because writing the body
                // starts the request.
                if (method == HHttpRequestMethodEnum.POST || method == HHttpRequestMethodEnum.PUT)
                {
                    SetBody(message, compress);
                }

                _logUtil.SaveErrorLog(TimeLogUtil.SetLog("Send Http Request"), logger, "DEBUG");

                // GetResponse throws a WebException on its own for 4xx and 5xx statuses. The check
                // below therefore catches the remaining non-200 results, such as 201 or 204, and
                // turns them into exceptions too.
                using (HttpWebResponse response = (HttpWebResponse)HttpRequest.GetResponse())
                {
                    _logUtil.SaveErrorLog(TimeLogUtil.SetLog("Receive Http Request"), logger, "DEBUG");
                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        // http 응답코드가 200이 아니면 관리자가 확인하도록 Exception을 발생시킨다.
                        throw new Exception(String.Format("Request failed. Received HTTP {0}", response.StatusCode));
                    }
                    _logUtil.SaveErrorLog(TimeLogUtil.SetLog("[before GetResponseStream]"), logger, "DEBUG");
                    using (Stream responseStream = response.GetResponseStream())
                    {
                        // If the response has no stream, the method returns null rather than an
                        // empty string.
                        if (responseStream != null)
                        {
                            // The encoding comes from the charset in the response Content-Type,
                            // and the body is read as UTF-8 when none is given. An unrecognized
                            // charset name makes Encoding.GetEncoding throw.
                            var characterSet = response.CharacterSet;
                            Encoding responseEncoding = System.Text.Encoding.UTF8;
                            if (!string.IsNullOrEmpty(characterSet))
                            {
                                responseEncoding = Encoding.GetEncoding(characterSet);
                            }

                            using (StreamReader reader = new StreamReader(responseStream, responseEncoding))
                            {
                                responseMessage = reader.ReadToEnd();
                            }

                        }
                    }
                    _logUtil.SaveErrorLog(TimeLogUtil.SetLog("[after GetResponseStream]"), logger, "DEBUG");

                    return responseMessage;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs on success and failure alike, so HttpRequest is null again when the call
                // ends.
                HttpRequest = null;
            }
        }

        /// <summary>
        /// Follows the same flow as Request, except that method and content type are raw strings
        /// sent as given, with no charset added. The response Content-Type is handed back through
        /// resContentType.
        /// </summary>
        public string RequestCustom(string method, string contentType, ref string resContentType, string message = null, bool compress = false)
        {
            string responseMessage = null;

            try
            {
                Validate();
                HttpRequest = (HttpWebRequest)WebRequest.Create(url);
                _logUtil.SaveErrorLog(TimeLogUtil.SetLog("[after create http request]"), logger, "DEBUG");

                HttpRequest.Method = method;
                HttpRequest.ContentType = contentType;

                HttpRequest.Accept = "*/*";
                HttpRequest.Headers["Accept-Language"] = "ko-KR";
                HttpRequest.Headers["Pragma"] = "no-cache";
                HttpRequest.Headers["IP_ADDRESS"] = GetIpaddress();

                HttpRequest.Proxy = null;
                HttpRequest.ContentLength = 0;

                if (!this.timeout.Equals(0)) HttpRequest.Timeout = timeout;

                SetTokenHeader();

                _logUtil.SaveErrorLog(TimeLogUtil.SetLog("[Before Setbody ]"), logger, "DEBUG");
                // The comparison is ordinal and case-sensitive, so "post" or "Put" would skip the
                // body.
                if (method.Equals("POST") || method.Equals("PUT"))
                {
                    SetBody(message, compress);
                }

                _logUtil.SaveErrorLog(TimeLogUtil.SetLog("Send Http Request"), logger, "DEBUG");

                using (HttpWebResponse response = (HttpWebResponse)HttpRequest.GetResponse())
                {
                    _logUtil.SaveErrorLog(TimeLogUtil.SetLog("Receive Http Request"), logger, "DEBUG");
                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        // http 응답코드가 200이 아니면 관리자가 확인하도록 Exception을 발생시킨다.
                        throw new Exception(String.Format("Request failed. Received HTTP {0}", response.StatusCode));
                    }
                    // Set only after a 200 response. When the call throws, resContentType keeps
                    // the value the caller passed in.
                    resContentType = response.ContentType;
                    _logUtil.SaveErrorLog(TimeLogUtil.SetLog("[before GetResponseStream]"), logger, "DEBUG");
                    using (Stream responseStream = response.GetResponseStream())
                    {
                        if (responseStream != null)
                        {
                            var characterSet = response.CharacterSet;
                            Encoding responseEncoding = System.Text.Encoding.UTF8;
                            if (!string.IsNullOrEmpty(characterSet))
                            {
                                responseEncoding = Encoding.GetEncoding(characterSet);
                            }

                            using (StreamReader reader = new StreamReader(responseStream, responseEncoding))
                            {
                                responseMessage = reader.ReadToEnd();
                            }

                        }
                    }
                    _logUtil.SaveErrorLog(TimeLogUtil.SetLog("[after GetResponseStream]"), logger, "DEBUG");

                    return responseMessage;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                HttpRequest = null;
            }
        }

        /// <summary>
        /// OutputStream기반의 파일다운로드
        /// </summary>
        /// <param name="contentType"></param>
        /// <param name="outputStream"></param>
        public void RequestDownload(string contentType, Stream outputStream)
        {
            // Downloads from Url with WebClient rather than HttpRequest, sending the same IP and
            // token headers that SetTokenHeader would set. The body is copied into outputStream,
            // starting at its current position; the caller owns that stream and closes it.
            try
            {
                Validate();
                System.Net.WebClient wc = new System.Net.WebClient();
                wc.Headers["Accept"] = "*/*";
                wc.Headers["Content-Type"] = contentType;
                wc.Headers["IP_ADDRESS"] = GetIpaddress();
                if (this.TokenHeader != null)
                {
                    if (!string.IsNullOrEmpty(this.TokenHeader.UserId)) wc.Headers["userId"] = this.TokenHeader.UserId;
                    if (!string.IsNullOrEmpty(this.TokenHeader.AuthenticationTokenIdentifier)) wc.Headers["authentication-token-identifier"] = this.TokenHeader.AuthenticationTokenIdentifier;
                    if (!string.IsNullOrEmpty(this.TokenHeader.AuthenticationTokenVerifier)) wc.Headers["authentication-token-verifier"] = this.TokenHeader.AuthenticationTokenVerifier;
                    if (!string.IsNullOrEmpty(this.TokenHeader.AuthenticationTimestamp)) wc.Headers["authentication-timestamp"] = this.TokenHeader.AuthenticationTimestamp;
                    if (!string.IsNullOrEmpty(this.TokenHeader.AuthenticationMac)) wc.Headers["authentication-mac"] = this.TokenHeader.AuthenticationMac;
                }
                using (Stream stream = wc.OpenRead(this.Url))
                {
                    // CopyTo moves the body in chunks, so the whole download is never held in one
                    // buffer here.
                    stream.CopyTo(outputStream);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                HttpRequest = null;
            }
        }

        public string RequestUpload(HHttpRequestMethodEnum method, string contentType, byte[] message = null, bool compress = false)
        {
            string responseMessage = null;

            try
            {
                Validate();
                HttpRequest = (HttpWebRequest)WebRequest.Create(url);
                _logUtil.SaveErrorLog(TimeLogUtil.SetLog("[after create http request]"), logger, "DEBUG");

                HttpRequest.Method = method.ToStringValue();

                HttpRequest.Accept = "text/html,application/xhtml+xml,application/xml,application/json;q=0.9,*;q=0.8";
                // With redirects disabled, a 3xx reply comes back instead of being followed, and
                // the status check below then throws for it.
                HttpRequest.AllowAutoRedirect = false;
                // Buffers the whole written body in memory before it is sent.
                HttpRequest.AllowWriteStreamBuffering = true;

                HttpRequest.ContentType = contentType;
                if (!this.timeout.Equals(0)) HttpRequest.Timeout = timeout;
                SetTokenHeader();

                _logUtil.SaveErrorLog(TimeLogUtil.SetLog("[Before Setbody ]"), logger, "DEBUG");
                if (method == HHttpRequestMethodEnum.POST || method == HHttpRequestMethodEnum.PUT)
                {
                    // null becomes an empty array, so a POST or PUT without data still sends
                    // ContentLength 0.
                    SetBodybytes(message ?? new byte[0], compress);
                }

                _logUtil.SaveErrorLog(TimeLogUtil.SetLog("Send Http Request"), logger, "DEBUG");

                using (HttpWebResponse response = (HttpWebResponse)HttpRequest.GetResponse())
                {
                    _logUtil.SaveErrorLog(TimeLogUtil.SetLog("Receive Http Request"), logger, "DEBUG");
                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        // http 응답코드가 200이 아니면 관리자가 확인하도록 Exception을 발생시킨다.
                        throw new Exception(String.Format("Request failed. Received HTTP {0}", response.StatusCode));
                    }
                    _logUtil.SaveErrorLog(TimeLogUtil.SetLog("[before GetResponseStream]"), logger, "DEBUG");
                    using (Stream responseStream = response.GetResponseStream())
                    {
                        if (responseStream != null)
                        {
                            var characterSet = response.CharacterSet;
                            Encoding responseEncoding = System.Text.Encoding.UTF8;
                            if (!string.IsNullOrEmpty(characterSet))
                            {
                                responseEncoding = Encoding.GetEncoding(characterSet);
                            }

                            using (StreamReader reader = new StreamReader(responseStream, responseEncoding))
                            {
                                responseMessage = reader.ReadToEnd();
                            }

                        }
                    }
                    _logUtil.SaveErrorLog(TimeLogUtil.SetLog("[after GetResponseStream]"), logger, "DEBUG");

                    return responseMessage;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                HttpRequest = null;
            }
        }

        /// <summary>
        /// 입력된 인자를 기반으로 올바른 요청인지 유효성을 검사
        /// </summary>
        public void Validate()
        {
            // Throws on the first problem it finds, checking Url before the certificate fields.
            // Only P12 requires a certificate path and a password; every other security type needs
            // just a Url.
            if (string.IsNullOrEmpty(Url))
            {
                throw new Exception("Url 정보가 누락 되었습니다.");
            }

            if (SecurityType == HSecurityTypeEnum.P12)
            {
                if (string.IsNullOrEmpty(this.CertFilePath))
                {
                    throw new Exception("인증서 파일경로는 필수 정보 입니다.");
                }

                if (string.IsNullOrEmpty(Password))
                {
                    throw new Exception("인증서의 비밀번호를 알 수 없습니다.");
                }
            }
        }
        /// <summary>
        /// 입력된 인자를 기반으로 올바른 요청인지 유효성을 검사
        /// </summary>
        public List<ValidationResult> Validation()
        {
            // Collects every problem instead of stopping at the first, so an empty list means the
            // settings pass. For example, a P12 instance with an empty Url and no certificate path
            // yields two results, Url then CertFilePath, and a missing password adds a third.
            List<ValidationResult> validationResults = new List<ValidationResult>();

            if (string.IsNullOrEmpty(Url))
            {
                ValidationResult validationResult = new ValidationResult();

                // The lambda is built only to read the property name from its expression tree, so
                // VariableName becomes "Url" and follows the property if it is renamed.
                Expression<Func<dynamic>> expression = () => Url;

                validationResult.VariableName = (expression.Body as MemberExpression).Member.Name;
                validationResult.ValidationType = HValidationTypeEnum.Null;
                validationResult.Message = "Url 정보가 누락 되었습니다";

                validationResult.MakeErrorCode();

                validationResults.Add(validationResult);
            }

            if (SecurityType == HSecurityTypeEnum.P12)
            {
                if (string.IsNullOrEmpty(CertFilePath))
                {
                    ValidationResult validationResult = new ValidationResult();

                    Expression<Func<dynamic>> expression = () => CertFilePath;

                    validationResult.VariableName = (expression.Body as MemberExpression).Member.Name;
                    validationResult.ValidationType = HValidationTypeEnum.Null;
                    validationResult.Message = "인증서 파일경로는 필수 정보 입니다";

                    validationResult.MakeErrorCode();

                    validationResults.Add(validationResult);
                }

                if (string.IsNullOrEmpty(Password))
                {
                    ValidationResult validationResult = new ValidationResult();

                    Expression<Func<dynamic>> expression = () => Password;

                    validationResult.VariableName = (expression.Body as MemberExpression).Member.Name;
                    validationResult.ValidationType = HValidationTypeEnum.Null;
                    validationResult.Message = "인증서의 비밀번호를 알 수 없습니다.";

                    validationResult.MakeErrorCode();

                    validationResults.Add(validationResult);
                }
            }

            return validationResults;
        }

        private string GetIpaddress()
        {
            // Returns the first IPv4 address in the order DNS lists them. On a machine with
            // several adapters, that may not be the adapter the request actually leaves through.
            var host = Dns.GetHostName();

            int tester;
            // A host name that parses as an integer, such as "1234", ends the call with an
            // exception before any lookup.
            if (int.TryParse(host, out tester)) //only numeric host names are not supported so far
            {
                throw new Exception("GetHostEntry 실패: HostName은 숫자 형식이 될 수 없습니다!");
            }

            IPHostEntry ipHostEntry = Dns.GetHostEntry(Dns.GetHostName());

            foreach (IPAddress ipAddress in ipHostEntry.AddressList)
            {
                // Matching the enum name "InterNetwork" selects IPv4 addresses; IPv6 entries
                // report InterNetworkV6 and are skipped.
                if (ipAddress.AddressFamily.ToString() == "InterNetwork")
                {
                    return ipAddress.ToString();
                }
            }
            // Reached only when the host has no IPv4 address, and the exception also aborts the
            // surrounding request.
            throw new Exception("해당PC에 IPv4 주소가있는 네트워크 어댑터가 없습니다!");
        }

        /// <summary>
        /// Only drops the reference to the current request and releases no network resource.
        /// Between calls that reference is already null.
        /// </summary>
        public void Dispose()
        {
            if (this.HttpRequest != null)
            {
                this.HttpRequest = null;
            }
        }


        /// <summary>
        /// Gzips the UTF-8 bytes of str and returns them as Base64 text, which is longer than the
        /// gzip output: n bytes become 4 × ceil(n/3) characters, so 20 gzip bytes become 28
        /// characters.
        /// </summary>
        public static string Compression(string str)
        {
            byte[] buf = Encoding.UTF8.GetBytes(str);

            _logUtil.SaveErrorLog(TimeLogUtil.SetLog("[Message Compression start]"), logger, "DEBUG");
            using (var output = new MemoryStream())
            {
                using (var zipper = new System.IO.Compression.GZipStream(output, System.IO.Compression.CompressionMode.Compress, true))
                {
                    zipper.Write(buf, 0, buf.Length);
                    // leaveOpen is true so the MemoryStream survives this Close. Closing first
                    // flushes the gzip footer, so ToArray must come after it to return complete
                    // gzip data.
                    zipper.Close();
                    return Convert.ToBase64String(output.ToArray(), Base64FormattingOptions.None);
                }

            }
        }

    }
}
