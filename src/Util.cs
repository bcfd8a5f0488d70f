/*
 * Resolves the current user's name, preferring the ASP.NET request user when hosted, then the
 * thread principal, and returning an empty string when neither has an identity.
 */
namespace Telerik.Versioning
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Web;
    using System.Web.Hosting;
    using System.Security.Principal;
    using System.Threading;


    public static class Util
    {
        public static string GetCurrentUserName()
        {
            if (HostingEnvironment.IsHosted)
            {
                HttpContext context = HttpContext.Current;

                if (context != null && context.User != null)
                {
                    return context.User.Identity.Name;
                }
            }
            
            // Reached outside ASP.NET, or when a hosted call has no current request or request
            // user.
            IPrincipal threadPrincipal = Thread.CurrentPrincipal;

            if (threadPrincipal != null && threadPrincipal.Identity != null)
            {
                return threadPrincipal.Identity.Name;
            }

            // Callers get an empty string, not null, when no principal is found.
            return String.Empty;
        }
    }
}
