/*
 * Renders one stored version of an item inside a div. OnInit reads the item ID, version number and
 * culture from the request, and control state carries them, with the provider name, across
 * postbacks. CreateChildControls loads that version through a VersionManager and instantiates the
 * item template, or a default list with one literal per data entry, into a private container. Each
 * data entry whose key is found among the container's text controls then fills that control's
 * Text, after optional dynamic link resolving. Setting ProviderName, Culture or
 * UseDynamicLinkResolving marks the child controls for rebuilding, so the next build uses the new
 * value.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.Globalization;
using Telerik.Versioning.WebControls;
using Telerik.Cms.Web.UI;
using Telerik.Web;

namespace Telerik.Versioning.WebControls
{
    [ToolboxData("<{0}:VersionView runat=\"server\"></{0}:VersionView>")]
    public class VersionView : CompositeControl
    {
        [Category("Data")]
        public string ProviderName
        {
            get
            {
                return this.providerName;
            }
            set
            {
                this.providerName = value;
                // Clearing the flag makes ASP.NET call CreateChildControls again when children are
                // next needed, so the new provider is used.
                ChildControlsCreated = false;
            }
        }

        [Category("Behavior")]
        public virtual CultureInfo Culture
        {
            get
            {
                // A culture that is null, whether never set or restored as null from control
                // state, falls back to the invariant culture and is stored.
                if (this.culture == null)
                    this.culture = CultureInfo.InvariantCulture;
                
                return this.culture;
            }
            set
            {
                this.culture = value;
                ChildControlsCreated = false;
            }
        }

        [Category("Behavior")]
        public virtual bool UseDynamicLinkResolving
        {
            get
            {
                return this.useDynamicLinkResolving;
            }
            set
            {
                this.useDynamicLinkResolving = value;
                ChildControlsCreated = false;
            }
        }

        /// <summary>
        /// When no template is given, CreateChildControls assigns a DefaultTemplate here, and later
        /// rebuilds reuse it.
        /// </summary>
        [Browsable(false)]
        [TemplateContainer(typeof(VersionList), BindingDirection.TwoWay)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DefaultValue((string)null)]
        public ITemplate ItemTemplate
        {
            get
            {
                return this.template;
            }
            set
            {
                this.template = value;
            }
        }

        protected override HtmlTextWriterTag TagKey
        {
            get
            {
                return HtmlTextWriterTag.Div;
            }
        }

        // Methods
        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);

            // The class attribute is added only for a non-empty CssClass.
            if (!string.IsNullOrEmpty(CssClass))
                writer.AddAttribute(HtmlTextWriterAttribute.Class, this.CssClass);
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            // The following lines are needed because we allow
            // a different version to be viewed within the CMS user interface
            if (this.Page != null)
            {
                // Registering makes SaveControlState and LoadControlState run. On postback
                // LoadControlState runs after OnInit, so saved values replace the ones read from
                // the request below.
                this.Page.RegisterRequiresControlState(this);
                
                HttpRequest request = this.Page.Request;
                
                // A malformed value leaves the item ID or the version empty, so nothing is shown.
                string value = request["sfvrsid"];
                if (!string.IsNullOrEmpty(value))
                    Guid.TryParse(value, out this.itemId);

                value = request["sfvrsver"];
                if (!string.IsNullOrEmpty(value))
                    int.TryParse(value, out this.version);

                value = request["sfvrscult"];
                // Only null is skipped: an empty string gives the invariant culture. An unknown
                // name resets the version to 0, which makes CreateChildControls render nothing.
                if (value != null)
                {
                    try
                    {
                        this.culture = CultureInfo.GetCultureInfo(value);
                    }
                    catch (CultureNotFoundException)
                    {
                        this.version = 0;
                    }
                }
            }
        }

        protected override object SaveControlState()
        {
            // The slot order here must match the indices read back in LoadControlState.
            object[] state = new object[4];
            state[0] = this.providerName;
            state[1] = this.itemId;
            state[2] = this.version;
            state[3] = this.culture;
            return state;
        }

        protected override void LoadControlState(object savedState)
        {
            if (savedState != null)
            {
                // The casts rely on the four-slot layout written by SaveControlState.
                object[] state = (object[])savedState;
                this.providerName = (string)state[0];
                this.itemId = (Guid)state[1];
                this.version = (int)state[2];
                this.culture = (CultureInfo)state[3];
            }
        }

        // Overrides
        protected override void CreateChildControls()
        {
            // Clearing first keeps a rebuild after a property change from adding a second
            // container.
            Controls.Clear();

            // If an item ID or a version is not provided, exit
            if (this.itemId == Guid.Empty || this.version == 0)
                return;

            // The container is created before the item is known, but it is added to Controls only
            // at the end, so a missing version renders an empty div.
            this.container = new VersionView.Container(this);

            // Check if the manager was already initialized for the specified providerName
            if (this.manager == null || this.manager.Provider.Name != this.providerName)
                this.manager = new VersionManager(this.providerName);

            // Read the requested version of the item
            this.item = manager.GetItem(this.itemId, Culture, this.version);

            // If the requested version does not exist, exit
            if (this.item == null)
                return;

            // If the template is not defined, use the default template
            if (this.template == null)
                this.template = new VersionView.DefaultTemplate();

            // The template must be instantiated before Fields is first read, because Fields caches
            // its lookup on first access. DefaultTemplate also reads this.item, so the item must
            // be loaded first.
            this.template.InstantiateIn(this.container);
            
            Control c;
            string value;

            // Read all the version data attached to the current version
            foreach (IVersionData data in item.Data)
            {
                // If the control for this key is found, populate it
                if (container.Fields.TryGetValue(data.Key, out c))
                {
                    value = ReadData(data);

                    // For example, with resolving on and an entry that has dynamic links, the text
                    // is passed by ref to the content URL service, and whatever it rewrites is
                    // what gets displayed. If no service is available, the raw text is used.
                    if (this.useDynamicLinkResolving && data.HasDynamicLinks)
                    {
                        IUrlService urlService = UrlServices.GetContentService();
                        if (urlService != null)
                            urlService.TryResolveDynamicLinks(ref value);
                    }

                    ((ITextControl)c).Text = value;
                }
            }

            Controls.Add(container);
        }

        /// <summary>
        /// Null data yields an empty string, and anything else yields its ToString(), so an int 5
        /// becomes "5". Subclasses can override this to format values differently.
        /// </summary>
        protected virtual string ReadData(IVersionData data)
        {
            if (data.Data != null)
                return data.Data.ToString();
            return String.Empty;
        }

        // Members
        private Guid itemId;
        private IVersionItem item;
        private int version;
        private CultureInfo culture;
        private string providerName;
        private bool useDynamicLinkResolving = true;

        private ITemplate template;
        private VersionView.Container container;

        private VersionManager manager;

        /// <summary>
        /// Holds the instantiated template and gives keyed access to its text controls for
        /// CreateChildControls.
        /// </summary>
        private class Container : GenericContainer<VersionView>
        {
            private Dictionary<string, Control> fields;

            public Container(VersionView owner)
                : base(owner)
            {}

            public Dictionary<string, Control> Fields
            {
                get
                {
                    // The lookup runs once and is cached, so text controls added after the first
                    // access are not found.
                    if (this.fields == null)
                        this.fields = FindControls<ITextControl>();

                    return this.fields;
                }
            }
        }

        private sealed class DefaultTemplate : ITemplate
        {
            // Methods
            public void InstantiateIn(Control container)
            {
                // As a nested class it can read the owner's private item, which
                // CreateChildControls sets before calling InstantiateIn.
                VersionView view = ((VersionView.Container)container).Owner;
                HtmlGenericControl ul = new HtmlGenericControl("ul");
                HtmlGenericControl li;
                LiteralControl lc;
                foreach (IVersionData data in view.item.Data)
                {
                    li = new HtmlGenericControl("li");
                    ul.Controls.Add(li);

                    lc = new LiteralControl();
                    // Using the data key as the literal's ID lets CreateChildControls find this
                    // literal for the same entry and fill its text.
                    lc.ID = data.Key;
                    li.Controls.Add(lc);
                }
                container.Controls.Add(ul);
            }
        }
    }
}
