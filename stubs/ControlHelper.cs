// Stand-in for the host CMS's ControlHelper, which can't be had here: only the member that the
// versioning controls use.
namespace Telerik.Cms.Web.UI
{
    using System;
    using System.Collections.Generic;
    using System.Web.UI;

    public static class ControlHelper
    {
        /// <summary>
        /// Gets the first control under <paramref name="parent"/> that is of the given type, or null.
        /// </summary>
        public static Control GetControl(Control parent, Type type)
        {
            foreach (Control control in Descendants(parent))
            {
                if (type.IsInstanceOfType(control))
                {
                    return control;
                }
            }
            return null;
        }

        internal static IEnumerable<Control> Descendants(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control descendant in Descendants(child))
                {
                    yield return descendant;
                }
            }
        }
    }
}
