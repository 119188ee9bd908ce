/*
 * Carries the login exchange with the web API: credentials go in, and a validity flag, the
 * authenticated user and an access and refresh token pair come back. A third type carries a token
 * to revoke.
 */
using Vellevex.ERP.Model.DTO;

namespace Vellevex.ERP.Model.Service
{
    public class AuthenticateRequest
    {
        public string SecurityIdentifier { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
    }

    public class AuthenticateResponse
    {
        public bool IsValid { get; set; }
        public UserInApp AuthenticatedUser { get; set; }
        public string Token { get; set; }
        public string RefreshToken { get; set; }
    }

    public class RevokeTokenRequest
    {
        public string Token { get; set; }
    }
}
