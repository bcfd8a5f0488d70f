// Stand-in for the host CMS's monitor of unsaved changes, which doesn't exist here: it does
// nothing.
namespace Telerik.Cms.Web.UI
{
    using System.Web.UI;
    using System.Web.UI.WebControls;

    public static class MonitorChanges
    {
        public static void BypassButtons(IButtonControl button)
        {
        }

        public static void BypassModifiedMethod(Control control)
        {
        }
    }
}
