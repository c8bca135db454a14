/*
 * Reads the user id from the NameIdentifier claim and the language from the "locale" claim; each
 * gives null when the principal is not a ClaimsPrincipal or lacks that claim.
 */
using System.Security.Claims;
using System.Security.Principal;

namespace Evrerel.Core.Common
{
    public static class PrincipalExtensions
    {
        /// <summary>
        /// 用户ID (NameIdentifier)
        /// </summary>
        public static string? GetUserId(this IPrincipal user)
        {
            return (user as ClaimsPrincipal)?.FindFirst(ClaimTypes.NameIdentifier)?.Value;
        }

        /// <summary>
        /// 用户语言 (OpenID 的 locale)
        /// </summary>
        public static string? UserLanguage(this IPrincipal user)
        {
            return (user as ClaimsPrincipal)?.FindFirst("locale")?.Value;
        }
    }
}
