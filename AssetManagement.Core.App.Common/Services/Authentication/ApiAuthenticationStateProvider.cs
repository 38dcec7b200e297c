/*
 * Derives the Blazor authentication state from a JWT kept in local storage under "authToken",
 * decoding the token's payload into claims. GetAuthenticationStateAsync treats a missing, exp-less
 * or expired token as anonymous and otherwise returns a principal built from every payload claim.
 * TokenExists, IsTokenExpired, GetTokenExpirey and GetRolesFromToken each reread the stored token.
 * The Mark methods push a new state to subscribers after login or logout.
 */
using AssetManagement.Core.App.Common.Interfaces.Utilities;
using AssetManagement.Core.Models.Users;
using Microsoft.AspNetCore.Components.Authorization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Text.Json;
using System.Threading.Tasks;

namespace AssetManagement.Core.App.Common.Services.Authentication
{
    public class ApiAuthenticationStateProvider : AuthenticationStateProvider
    {
        private readonly ILocalStorage _localStorage;

        public ApiAuthenticationStateProvider(ILocalStorage localStorage)
        {
            _localStorage = localStorage;
        }

        public async Task<bool> TokenExists()
        {
            // Null and empty both count as absent, but a whitespace-only token counts as present,
            // unlike in GetAuthenticationStateAsync.
            string savedToken = await _localStorage.GetItemAsync<string>("authToken");
            if (!string.IsNullOrEmpty(savedToken))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public async Task<bool> IsTokenExpired()
        {
            var datetime = await GetTokenExpirey();
            // An expiry equal to the current time already counts as expired.
            if(datetime <= DateTime.UtcNow)
            {
                return true;
            }
            return false;
        }

        public async Task<List<UserRole>> GetRolesFromToken()
        {
            string savedToken = await _localStorage.GetItemAsync<string>("authToken");
            IEnumerable<Claim> claims = ParseClaimsFromJwt(savedToken);
            var claimRoles = claims.Where(x => x.Type == ClaimTypes.Role).ToList();
            List<UserRole> roles = new List<UserRole>();
            foreach(var claimRole in claimRoles)
            {
                UserRole role;
                // The result of TryParse is ignored, so a role string that matches no UserRole
                // member still adds default(UserRole).
                Enum.TryParse(claimRole.Value, out role);
                roles.Add(role);
            }

            return roles;
        }

        public async Task<DateTime> GetTokenExpirey()
        {
            string savedToken = await _localStorage.GetItemAsync<string>("authToken");
            IEnumerable<Claim> claims = ParseClaimsFromJwt(savedToken);
            // With no exp claim, expirey is null and reading its Value throws
            // NullReferenceException; GetAuthenticationStateAsync checks for this case instead.
            var expirey = claims.Where(claim => claim.Type.Equals("exp")).FirstOrDefault();
            // exp holds whole seconds since the Unix epoch, and long.Parse throws on a non-integer
            // value.
            var datetime = DateTimeOffset.FromUnixTimeSeconds(long.Parse(expirey.Value));
            return datetime.UtcDateTime;
        }

        public override async Task<AuthenticationState> GetAuthenticationStateAsync()
        {
            string savedToken = await _localStorage.GetItemAsync<string>("authToken");
            var anonymous = new ClaimsPrincipal(new ClaimsIdentity());

            if (string.IsNullOrWhiteSpace(savedToken))
            {
                return new AuthenticationState(anonymous);
            }

            IEnumerable<Claim> claims = ParseClaimsFromJwt(savedToken);
            var expirey = claims.Where(claim => claim.Type.Equals("exp")).FirstOrDefault();

            if (expirey == null)
            {
                return new AuthenticationState(anonymous);
            }

            var datetime = DateTimeOffset.FromUnixTimeSeconds(long.Parse(expirey.Value));
            // An expired token yields anonymous, and the stored token is left in place.
            if(datetime.UtcDateTime <= DateTime.UtcNow)
            {
                return new AuthenticationState(anonymous);
            }

            // Every payload claim goes into the identity, with role arrays split, and the "jwt"
            // authentication type is what makes IsAuthenticated true.
            return new AuthenticationState(new ClaimsPrincipal(new ClaimsIdentity(claims, "jwt")));
        }

        public void MarkUserAsAuthenticatedWithToken(string token)
        {
            var claims = ParseClaimsFromJwt(token);
            var email = claims.SingleOrDefault(x => x.Type == ClaimTypes.Name);
            if (email == null)
            {
                throw new Exception("Invalid Token");
            }
            MarkUserAsAuthenticated(email.Value);
        }
        public void MarkUserAsAuthenticated(string email)
        {
            // This principal carries only the Name claim, with no roles or exp, until
            // GetAuthenticationStateAsync is called again and rebuilds it from the stored token.
            var authenticatedUser = new ClaimsPrincipal(new ClaimsIdentity(new[] {
                new Claim(ClaimTypes.Name, email),
            }, "apiauth"));

            var authState = Task.FromResult(new AuthenticationState(authenticatedUser));
            NotifyAuthenticationStateChanged(authState);
        }

        public void MarkUserAsLoggedOut()
        {
            var anonymousUser = new ClaimsPrincipal(new ClaimsIdentity());
            var authState = Task.FromResult(new AuthenticationState(anonymousUser));
            NotifyAuthenticationStateChanged(authState);
        }

        public IEnumerable<Claim> ParseClaimsFromJwt(string jwt)
        {
            List<Claim> claims = new List<Claim>();

            //split and extract the payload from the jwt
            var payload = jwt.Split('.')[1];

            //decode the payload
            var jsonBytes = ParseBase64WithoutPadding(payload);

            //deserialize to key value pairs
            var keyValuePairs = JsonSerializer.Deserialize<Dictionary<string, object>>(jsonBytes);

            //extract roles from the key value pairs
            keyValuePairs.TryGetValue(ClaimTypes.Role, out object roles);

            // System.Text.Json stores each value as a JsonElement. Its ToString gives a string's
            // text unquoted and an array's raw JSON, which is why an array is recognized by its
            // leading bracket.
            if (roles != null)
            {
                if (roles.ToString().Trim().StartsWith("["))
                {
                    // Example: a role value of ["Admin","Client"] becomes two Role claims, while a
                    // plain "Admin" becomes one.
                    var parsedRoles = JsonSerializer.Deserialize<string[]>(roles.ToString());
                    foreach (var parsedRole in parsedRoles)
                    {
                        claims.Add(new Claim(ClaimTypes.Role, parsedRole));
                    }
                }
                else
                {
                    claims.Add(new Claim(ClaimTypes.Role, roles.ToString()));
                }
                // The role entry is removed so the AddRange below does not add it again as one
                // combined claim.
                keyValuePairs.Remove(ClaimTypes.Role);
            }

            // Each remaining entry becomes one claim named by its key. Nested objects or arrays
            // under other keys stay as raw JSON text in a single claim.
            claims.AddRange(keyValuePairs.Select(kvp => new Claim(kvp.Key, kvp.Value.ToString())));

            return claims;

        }

        private byte[] ParseBase64WithoutPadding(string base64)
        {
            base64 = base64.Replace('-', '+').Replace('_', '/');
            // JWT segments use the URL-safe base64 alphabet and drop padding, and this step
            // restores both. Example: a 22-character segment gives 22 % 4 = 2, so "==" is appended
            // to reach 24. A remainder of 1 is left unchanged, and FromBase64String then throws
            // FormatException.
            switch (base64.Length % 4)
            {
                case 2: base64 += "=="; break;
                case 3: base64 += "="; break;
            }

            return Convert.FromBase64String(base64);
        }
    }
}
