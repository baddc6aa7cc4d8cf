// Stand-in for the models of the ELMETRO sign-in library Elmetro.Token.dll (see TokenService.cs).
namespace Elmetro.Token.Model
{
    public class Sign
    {
        public bool Success { get; set; }
        public string SigData { get; set; }
        public string ErrorCd { get; set; }
        public string ErrorMessage { get; set; }
    }

    public class AuthToken
    {
        public bool Success { get; set; }
        public string ErrorMessage { get; set; }
        public string UserId { get; set; }
        public string ApplicationId { get; set; }
        public string TokenIdentifier { get; set; }
        public string TokenVerifier { get; set; }
        public string ExpiredDate { get; set; }
        public bool Revoked { get; set; }
    }

    public class RequestHeader
    {
        public bool Success { get; set; }
        public string ErrorCd { get; set; }
        public string ErrorMessage { get; set; }
        public string UserId { get; set; }
        public string AuthenticationTokenIdentifier { get; set; }
        public string AuthenticationTokenVerifier { get; set; }
        public string AuthenticationTimestamp { get; set; }
        public string AuthenticationMac { get; set; }
    }
}
