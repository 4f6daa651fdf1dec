using System.IdentityModel.Tokens.Jwt;

namespace MitaLix.ClockWorksClientPortal.Client.Service.Adapters
{
    public static class SecurityTokenExtensions
    {
        /// <summary>
        /// Reads the JWT held in this string without checking its signature (the browser holds no key), or returns null when it is not a readable JWT.
        /// </summary>
        public static JwtSecurityToken GetSecurityToken(this string token)
        {
            var handler = new JwtSecurityTokenHandler();

            // Null, blank or oversized strings give null here instead of throwing. The claims keep
            // their raw JWT names, such as "role" and "unique_name".
            return handler.CanReadToken(token) ? handler.ReadJwtToken(token) : null;
        }
    }
}
