// Stand-in for the maker's popup window controls, which can't be had here: the manager renders the
// client function radopen(url, name), which opens a browser window of the named window's size.
namespace Telerik.Web.UI
{
    using System;
    using System.Collections.Generic;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;

    [Flags]
    public enum WindowBehaviors
    {
        None = 0,
        Minimize = 1,
        Close = 2,
        Maximize = 4,
        Reload = 8
    }

    public class RadWindow : WebControl
    {
        public bool EnableEmbeddedSkins { get; set; }

        public string Skin { get; set; }

        public WindowBehaviors Behaviors { get; set; }

        public string Title { get; set; }
    }

    public class RadWindowManager : RadWindow
    {
        private readonly List<RadWindow> windows = new List<RadWindow>();

        public bool VisibleOnPageLoad { get; set; }

        public bool ReloadOnShow { get; set; }

        public List<RadWindow> Windows
        {
            get { return this.windows; }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.Write("<script type=\"text/javascript\">\nfunction radopen(url, name) {\n    var features = {");
            foreach (RadWindow window in this.windows)
            {
                writer.Write("\"{0}\": \"width={1},height={2}\", ", HttpUtility.JavaScriptStringEncode(window.ID), window.Width.Value, window.Height.Value);
            }
            writer.Write("};\n    return window.open(url, name, features[name] || \"\");\n}\n</script>");
        }
    }
}
