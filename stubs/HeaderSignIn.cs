// Stand-in for the sign-in service: signs each request in from its headers, with no password.
using System;
using System.Linq;
using System.Security.Claims;
using Microsoft.AspNetCore.Builder;

namespace Stubs
{
    public static class HeaderSignIn
    {
        /// <summary>
        /// X-User is the NameIdentifier claim, X-Roles comma-separated role claims, X-Locale the
        /// "locale" claim; with no X-User the request stays anonymous.
        /// </summary>
        public static IApplicationBuilder UseHeaderSignIn(this IApplicationBuilder app)
        {
            return app.Use((context, next) =>
            {
                var headers = context.Request.Headers;
                string? userId = headers["X-User"];
                if (!string.IsNullOrEmpty(userId))
                {
                    var claims = headers["X-Roles"].ToString().Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
                        .Select(s => new Claim(ClaimTypes.Role, s))
                        .Append(new Claim(ClaimTypes.NameIdentifier, userId));
                    string? locale = headers["X-Locale"];
                    if (!string.IsNullOrEmpty(locale))
                        claims = claims.Append(new Claim("locale", locale));
                    context.User = new ClaimsPrincipal(new ClaimsIdentity(claims, "Header"));
                }
                return next();
            });
        }
    }
}
