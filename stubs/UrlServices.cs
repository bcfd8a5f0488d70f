// Stand-in for the host CMS's URL services, which can't be had here: the content service resolves
// the site's app-relative links.
namespace Telerik.Web
{
    using System.Text.RegularExpressions;
    using System.Web;

    public interface IUrlService
    {
        /// <summary>
        /// Rewrites the dynamic links in the text; true when it changed something.
        /// </summary>
        bool TryResolveDynamicLinks(ref string text);
    }

    public static class UrlServices
    {
        public static IUrlService GetContentService()
        {
            return new ContentUrlService();
        }

        private class ContentUrlService : IUrlService
        {
            private static readonly Regex AppRelativeLink = new Regex("(?<=[\"'])~/[^\"']*");

            public bool TryResolveDynamicLinks(ref string text)
            {
                string resolved = AppRelativeLink.Replace(text, link => VirtualPathUtility.ToAbsolute(link.Value));
                bool changed = resolved != text;
                text = resolved;
                return changed;
            }
        }
    }
}
