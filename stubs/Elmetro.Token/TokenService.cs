// Stand-in for the ELMETRO sign-in (token) service library Elmetro.Token.dll.
// It signs in locally: the signed data, tokens and request headers are made on this machine,
// no sign-in server is called. Only the members the broker calls are here.
using System;
using System.Security.Cryptography;
using System.Text;
using Elmetro.Token.Model;

namespace Elmetro.Token.Service
{
    public class TokenService
    {
        private readonly string _url;

        public TokenService(string url)
        {
            _url = url;
        }

        public string GetTimeStamp()
        {
            return DateTime.Now.ToString("yyyyMMddHHmmss");
        }

        public Sign GetSignedData(string yadmId)
        {
            if (string.IsNullOrEmpty(yadmId))
                return new Sign { Success = false, ErrorCd = "Certificate_Error", ErrorMessage = "인증서 정보를 가져올 수 없습니다." };
            return new Sign { Success = true, SigData = Convert.ToBase64String(Encoding.UTF8.GetBytes(yadmId + ":" + GetTimeStamp())) };
        }

        public AuthToken RequestToken(string applicationId, string yadmId, string signedData)
        {
            string signer = Encoding.UTF8.GetString(Convert.FromBase64String(signedData)).Split(':')[0];
            if (signer != yadmId)
                return new AuthToken { Success = false, ErrorMessage = "서명 정보가 요양기관기호와 다릅니다." };
            return new AuthToken
            {
                Success = true,
                UserId = yadmId,
                ApplicationId = applicationId,
                TokenIdentifier = Guid.NewGuid().ToString("N"),
                TokenVerifier = Guid.NewGuid().ToString("N"),
                ExpiredDate = DateTime.Now.AddMinutes(30).ToString("yyyyMMddHHmmss")
            };
        }

        public AuthToken UpdateToken(AuthToken token)
        {
            if (token == null || token.Revoked)
                return new AuthToken { Success = false, ErrorMessage = "토큰이 없습니다." };
            return new AuthToken
            {
                Success = true,
                UserId = token.UserId,
                ApplicationId = token.ApplicationId,
                TokenIdentifier = token.TokenIdentifier,
                TokenVerifier = token.TokenVerifier,
                ExpiredDate = DateTime.Now.AddMinutes(30).ToString("yyyyMMddHHmmss")
            };
        }

        public void RevokeToken(AuthToken token)
        {
            if (token != null)
                token.Revoked = true;
        }

        public RequestHeader GetRequestHeader(AuthToken token)
        {
            if (token == null || !token.Success || token.Revoked)
                return new RequestHeader { Success = false, ErrorCd = "Token_Error", ErrorMessage = "인증 토큰이 없거나 폐기되었습니다." };
            string timestamp = GetTimeStamp();
            using (HMACSHA256 hmac = new HMACSHA256(Encoding.UTF8.GetBytes(token.TokenVerifier)))
            {
                return new RequestHeader
                {
                    Success = true,
                    UserId = token.UserId,
                    AuthenticationTokenIdentifier = token.TokenIdentifier,
                    AuthenticationTokenVerifier = token.TokenVerifier,
                    AuthenticationTimestamp = timestamp,
                    AuthenticationMac = Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(token.TokenIdentifier + timestamp)))
                };
            }
        }
    }
}
