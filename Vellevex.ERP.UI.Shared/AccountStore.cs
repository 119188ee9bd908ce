/*
 * Holds the signed-in user and the access and refresh tokens in memory, as the state ApiHttpClient
 * reads for its Bearer header and writes on login, token renewal and logout. Login and Logout
 * raise OnAccountChanged so listeners can react, while TokenRenewed changes only the tokens and
 * raises nothing.
 */
using System;
using System.Linq;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Extensions;

namespace Vellevex.ERP.UI.Shared
{
    public class AccountStore
    {
        public UserInApp CurrentUser { get; private set; } = null;
        public string Token { get; private set; } = null;
        public string RefreshToken { get; private set; } = null;

        /// <summary>
        /// With FirstName "anna" and LastName "Smith" this gives "A.Smith" and UserInitials gives
        /// "AS"; with no user it gives ".".
        /// </summary>
        public string UserDisplay => $"{CurrentUser?.FirstName?.ToUpper()?.FirstOrDefault()}.{CurrentUser?.LastName}";
        public string UserInitials => $"{CurrentUser?.FirstName?.ToUpper()?.FirstOrDefault()}{CurrentUser?.LastName?.ToUpper()?.FirstOrDefault()}";
        public bool IsAuthenticated => CurrentUser != null;

        public event Action OnAccountChanged;

        public void Login(UserInApp authenticatedUser, string token, string refreshToken)
        {
            CurrentUser = authenticatedUser;
            authenticatedUser?.Rights?.ForEach(r => { });
            Token = token;
            RefreshToken = refreshToken;
            OnAccountChanged?.Invoke();
        }
        public void TokenRenewed(string token, string refreshToken)
        {
            Token = token;
            RefreshToken = refreshToken;
        }
        public void Logout()
        {
            RefreshToken = null;
            Token = null;
            CurrentUser = null;
            OnAccountChanged?.Invoke();
        }
    }
}
