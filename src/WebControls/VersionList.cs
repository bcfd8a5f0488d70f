namespace Telerik.Versioning.WebControls
{
    using System;
    using System.ComponentModel;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using Telerik.Versioning.Configuration;
    using Telerik.Cms.Web.UI;
    using Telerik.Versioning.Resources;
    using System.Globalization;
    using Telerik.Web.UI;

    /// <summary>
    /// Web control for preview versions of the specified item.
    /// </summary>
    [ToolboxData("<{0}:VersionList runat=\"server\"></{0}:VersionList>")]
    public class VersionList : CompositeControl
    {
        private static readonly object EventCommandKey = new object();
        private static readonly object EventBeforeRollbackKey = new object();
        private static readonly object EventAfterRollbackKey = new object();
        private Guid itemId;
        private CultureInfo culture;
        private string providerName;
        private ITemplate template;
        private Container container;
        private VersionManager manager;
        /// <summary>
        /// Stays -1 when no preview column is in use, which turns off the view-link wiring in
        /// Grid_RowDataBound.
        /// </summary>
        private int viewColIdx = -1;
        
        private RadWindow preview;
        private RadWindowManager winManager;

        /// <summary>
        /// Gets or sets the name of the provider that should be used for retriving versions.
        /// </summary>
        /// <value>The name of the provider.</value>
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
                // Forces CreateChildControls to run again so the grid and data source are rebuilt
                // for the new provider.
                this.ChildControlsCreated = false;
            }
        }


        /// <summary>
        /// Gets or sets a value indicating whether allow rollback.
        /// </summary>
        /// <value><c>true</c> if allow rollback; otherwise, <c>false</c>.</value>
        [Category("Behavior")]
        [Themeable(false)]
        public virtual bool AllowRollback
        {
            get
            {
                object value = this.ViewState["AllowRollback"];
                // Rollback is allowed unless it is turned off explicitly.
                return value == null ? true : (bool)value;
            }
            set
            {
                this.ViewState["AllowRollback"] = value;
            }
        }

        [Themeable(false)]
        [DefaultValue("")]
        [Category("Behavior")]
        public virtual string PreviewUrl
        {
            get
            {
                object value = this.ViewState["PreviewUrl"];
                return value == null ? string.Empty : (string)value;
            }
            set
            {
                this.ViewState["PreviewUrl"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the item ID.
        /// </summary>
        /// <value>The item ID.</value>
        [Category("Data")]
        public virtual Guid ItemId
        {
            get { return this.itemId; }
            set
            {
                this.itemId = value;       
                this.ChildControlsCreated = false;
            }
        }

        /// <summary>
        /// Gets or sets the culture.
        /// </summary>
        /// <value>The culture.</value>
        [Category("Behavior")]
        public virtual CultureInfo Culture
        {
            get
            {
                if (this.culture == null)
                {
                    // Falls back to the invariant culture, so the data source always gets a
                    // culture name even when none was set.
                    this.culture = CultureInfo.InvariantCulture;
                }
                return this.culture;
            }
            set
            {
                this.culture = value;
                this.ChildControlsCreated = false;
            }
        }

        /// <summary>
        /// The IItemTemplate object to use when rendering the version list.
        /// </summary>
        /// <value>The list template.</value>
        [TemplateContainer(typeof(VersionList), BindingDirection.TwoWay)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DefaultValue((string)null)]
        [Browsable(false)]
        public ITemplate ListTemplate
        {
            get { return this.template; }
            set { this.template = value; }
        }

        /// <summary>
        /// When overridden in a derived class, gets the HTML tag.
        /// </summary>
        /// <value></value>
        /// <returns>The HTML tag.</returns>
        protected override HtmlTextWriterTag TagKey
        {
            get
            {
                return HtmlTextWriterTag.Div;
            }
        }

        /// <summary>
        /// Adds the CSS properties as Attributes to the specified <see cref="T:System.Web.UI.HtmlTextWriter"></see>.
        /// </summary>
        /// <param name="writer">An <see cref="T:System.Web.UI.HtmlTextWriter"></see> that represents the output stream to render HTML content on the client.</param>
        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);
            if (!string.IsNullOrEmpty(this.CssClass))
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Class, this.CssClass);
            }
        }


        /// <summary>
        /// Raises the <see cref="E:System.Web.UI.Control.Init"></see> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"></see> object that contains the event data.</param>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            if (this.Page != null)
            {
                // Provider, item and culture are kept in control state so they survive postbacks
                // even with view state turned off.
                this.Page.RegisterRequiresControlState(this);
            }
        }


        /// <summary>
        /// Saves the control-state changes that have occurred since the time the page was posted back to the server.
        /// </summary>
        /// <returns>Returns the saved view state.</returns>
        protected override object SaveControlState()
        {
            // The order here must match LoadControlState: provider, item ID, culture.
            object[] savedState = new object[3];
            savedState[0] = this.providerName;
            savedState[1] = this.itemId;
            savedState[2] = this.culture;

            return savedState;
        }

        /// <summary>
        /// Loads the state of the control that was saved by the <see cref="M:System.Web.UI.Control.SaveControlState"></see> method.
        /// </summary>
        /// <param name="savedState">An object that represents the control state to be restored.</param>
        protected override void LoadControlState(object savedState)
        {
            if (savedState != null)
            {
                object[] state = (object[])savedState;
                this.providerName = (string)state[0];
                // Unboxed directly, so the state must come from SaveControlState with the same
                // layout.
                this.itemId = (Guid)state[1];
                this.culture = (CultureInfo)state[2];
            }
        }


        /// <summary>
        /// Handles the <see cref="E:System.Web.UI.Control.PreRender"></see> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"></see> object that contains the event data.</param>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            if (this.Page != null && !string.IsNullOrEmpty(this.PreviewUrl))
            {
                this.Page.ClientScript.RegisterClientScriptResource(this.GetType(), "Telerik.Versioning.Resources.versioning.js");
                // The preview script gets the resolved preview URL and the item ID, and only when
                // a preview URL is set.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "create", String.Format("SfVersion.Create(\"{0}\",\"{1}\");", this.ResolveUrl(this.PreviewUrl), this.itemId.ToString()), true);
            }
        }

        /// <summary>
        /// Creates the child controls.
        /// </summary>
        protected override void CreateChildControls()
        {
            // Mono's Page keeps a removed grid in its list of controls with control state, where
            // the old grid's data keys would be saved in place of the new grid's.
            if (this.container != null && this.Page != null)
            {
                this.Page.UnregisterRequiresControlState(this.container.Grid);
            }
            this.Controls.Clear();

            // Without an item there is nothing to list, so no grid, data source or preview window
            // is created.
            if (this.itemId == Guid.Empty)
            {
                return;
            }

            this.container = new Container(this);
            
            // The manager is reused across rebuilds unless the provider name has changed.
            if (this.manager == null || this.manager.Provider.Name != this.providerName)
            {
                this.manager = new VersionManager(this.providerName);
            }

            if (this.template == null)
            {
                this.template = new DefaultTemplate();
            }
            this.template.InstantiateIn(this.container);
           
            ObjectDataSource dataSource = new ObjectDataSource();
            dataSource.ID = "VersionDataSource";
            // The name of the class that provides the data.
            dataSource.TypeName = typeof(VersionManager).FullName;
            // The name of the method that should be used retrieving the data.
            dataSource.SelectMethod = "GetItems";
            // The names and values of the parameters that will be passed to the above method.

            dataSource.SelectParameters.Add("id", this.itemId.ToString());
            // Passed as the culture name; dataSource_Selecting hands GetItems the CultureInfo
            // itself, as Mono's ObjectDataSource doesn't convert it back.
            dataSource.SelectParameters.Add("culture", this.Culture.Name);
           
            // These names must match the parameters of VersionManager.GetItems(id, culture, from,
            // max).
            dataSource.MaximumRowsParameterName = "max";
            dataSource.StartRowIndexParameterName = "from";
            // Read after the select by ObjectDataSource; it relies on the count left by the paged
            // GetItems on the same manager instance.
            dataSource.SelectCountMethod = "SelectCount";

            if (this.AllowRollback)
            {
                // The grid's Delete command is reused for rollback; the placeholder values only
                // declare the parameters, because Grid_RowDeleting cancels the delete and calls
                // the manager itself.
                dataSource.DeleteMethod = "RollbackItem";
                dataSource.DeleteParameters.Add("id", Guid.Empty.ToString());
                dataSource.DeleteParameters.Add("culture", "");
                dataSource.DeleteParameters.Add("version", "0");
            }
            // Allow paging of the returned data set
            dataSource.EnablePaging = true;
            // Without this handler ObjectDataSource would create a fresh VersionManager with the
            // default provider and a separate count.
            dataSource.ObjectCreating += new ObjectDataSourceObjectEventHandler(dataSource_ObjectCreating);
            dataSource.Selecting += new ObjectDataSourceSelectingEventHandler(dataSource_Selecting);

            this.container.Controls.Add(dataSource);

            // configure the new grid object
            this.container.Grid.DataKeyNames = new string[] { "ID", "Version", "Culture"  };
            // Set it's data source to our new data source object
            this.container.Grid.DataSourceID = dataSource.ID;
            this.container.Grid.RowDataBound += new GridViewRowEventHandler(Grid_RowDataBound);
            this.container.Grid.RowCommand += new GridViewCommandEventHandler(Grid_RowCommand);

            if (this.AllowRollback)
            {
                this.container.Grid.RowDeleting += new GridViewDeleteEventHandler(Grid_RowDeleting);
            }
            else
            {
                // With rollback off, any Delete button column is hidden instead.
                foreach (DataControlField field in this.container.Grid.Columns)
                {
                    ButtonField deleteButton = field as ButtonField;
                    if (deleteButton != null && deleteButton.CommandName == "Delete")
                    {
                        deleteButton.Visible = false;
                    }
                }
            }

            
            int colIdx = 0;
            // Only the first TemplateField is treated as the preview column; its index is kept for
            // RowDataBound.
            foreach (DataControlField field in this.container.Grid.Columns)
            {
                TemplateField viewField = field as TemplateField;
                if (viewField != null )
                {
                    if (string.IsNullOrEmpty(this.PreviewUrl))
                    {
                        viewField.Visible = false;
                    }
                    else
                    {
                        this.viewColIdx = colIdx;
                    }
                    break;
                }
                colIdx++;
            }
            
            this.Controls.Add(this.container);
            
            if (!string.IsNullOrEmpty(PreviewUrl))
            {

                // The popup preview needs a window manager and window, created only when a preview
                // URL is set.
                this.winManager = new RadWindowManager();
                this.winManager.EnableEmbeddedSkins = false;
                this.winManager.Skin = "Sitefinity";
                this.winManager.ID = "versViewMngr";
                this.winManager.VisibleOnPageLoad = false;
                this.winManager.ReloadOnShow = true;

                this.Controls.Add(this.winManager);


                this.preview = new RadWindow();
                this.preview.ID = "versViewWin";

             

                this.preview.EnableEmbeddedSkins = false;
                this.preview.Skin = "Sitefinity";
                this.preview.Behaviors =  WindowBehaviors.Reload
                   | WindowBehaviors.Close | WindowBehaviors.Maximize | WindowBehaviors.Minimize;

                this.preview.Width = Unit.Pixel(800);
                this.preview.Height = Unit.Pixel(500);
                this.preview.Title = "Preview";

               
                this.winManager.Windows.Add(this.preview);
            }
        }

        /// <summary>
        /// Raises the <see cref="E:Command"></see> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Web.UI.WebControls.CommandEventArgs"></see> object that contains the event data.</param>
        protected void OnCommand(CommandEventArgs e)
        {
            CommandEventHandler handler = (CommandEventHandler)this.Events[EventCommandKey];

            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="E:BeforeRollback"></see> event.
        /// </summary>
        /// <param name="e">A <see cref="T:Telerik.Versioning.WebControls.RollbackEventArgs"></see> object that contains the event data.</param>
        protected void OnBeforeRollback(RollbackEventArgs e)
        {
            EventHandler<RollbackEventArgs> handler = (EventHandler<RollbackEventArgs>)this.Events[EventBeforeRollbackKey];

            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="E:AfterRollback"></see> event.
        /// </summary>
        /// <param name="e">A <see cref="T:Telerik.Versioning.WebControls.RollbackEventArgs"></see> object that contains the event data.</param>
        protected void OnAfterRollback(RollbackEventArgs e)
        {
            EventHandler<RollbackEventArgs> handler = (EventHandler<RollbackEventArgs>)this.Events[EventAfterRollbackKey];

            if (handler != null)
            {
                handler(this, e);
            }
        }

        #region VersionList CommandEvent
        /// <summary>
        /// Change event.
        /// </summary>
        [Category("Action")]
        public event CommandEventHandler Command
        {
            add
            {
                this.Events.AddHandler(EventCommandKey, value);
            }
            remove
            {
                this.Events.RemoveHandler(EventCommandKey, value);
            }
        }
        /// <summary>
        /// BeforeRollback event.
        /// </summary>
        [Category("Action")]
        public event EventHandler<RollbackEventArgs> BeforeRollback
        {
            add
            {
                this.Events.AddHandler(EventBeforeRollbackKey, value);
            }
            remove
            {
                this.Events.RemoveHandler(EventBeforeRollbackKey, value);
            }
        }
        /// <summary>
        /// AfterRollback event.
        /// </summary>
        [Category("Action")]
        public event EventHandler<RollbackEventArgs> AfterRollback
        {
            add
            {
                this.Events.AddHandler(EventAfterRollbackKey, value);
            }
            remove
            {
                this.Events.RemoveHandler(EventAfterRollbackKey, value);
            }
        }
        #endregion


        /// <summary>
        /// Handles the RowDeleting event of the Grid control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Web.UI.WebControls.GridViewDeleteEventArgs"/> instance containing the event data.</param>
        private void Grid_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // The delete is always cancelled so that no delete call reaches the data source;
            // rollback is done by hand below.
            e.Cancel = true;

            // The key order follows DataKeyNames: ID, Version, Culture.
            Guid id = (Guid)e.Keys[0];
            int version = (int)e.Keys[1];
            CultureInfo culture = (CultureInfo)e.Keys[2];
            RollbackEventArgs eventArgs = new RollbackEventArgs(id, version);

            this.OnBeforeRollback(eventArgs);

            // A BeforeRollback handler can set Cancel to stop the rollback; AfterRollback is then
            // never raised.
            if (!eventArgs.Cancel)
            {
                this.manager.RollbackItem(id, culture, version);
                this.OnAfterRollback(eventArgs);
            }
        }

        /// <summary>
        /// Handles the RowCommand event of the Grid control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Web.UI.WebControls.GridViewCommandEventArgs"/> instance containing the event data.</param>
        private void Grid_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            this.OnCommand(new CommandEventArgs(e.CommandName, e.CommandArgument));
        }


        /// <summary>
        /// Handles the RowDataBound event of the Grid control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Web.UI.WebControls.GridViewRowEventArgs"/> instance containing the event data.</param>
        private void Grid_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowIndex >= 0)
            {
                int index = 0;
                foreach (DataControlField field in this.container.Grid.Columns)
                {
                    ButtonField deleteButton = field as ButtonField;
                    if (deleteButton != null && deleteButton.CommandName == "Delete")
                    {
                        Control control = ControlHelper.GetControl(e.Row.Cells[index], typeof(IButtonControl));

                        // The first row of the first page is the current version, so its
                        // rollback button is hidden.
                        if (control != null && e.Row.RowIndex == 0 && this.container.Grid.PageIndex == 0)
                        {
                            control.Visible = false;
                        }
                        MonitorChanges.BypassButtons(control as IButtonControl);
                        break;
                    }
                    index++;
                }
            }

            if(viewColIdx > -1 && e.Row.RowType == DataControlRowType.DataRow)
            {
                IVersionItem vi = (IVersionItem)e.Row.DataItem;
                HyperLink view = e.Row.Cells[viewColIdx].FindControl("view") as HyperLink;

                if (view != null)
                {
                    // Builds a client call to the sfVersion script object with the version number
                    // and culture name, for example version 3 in "en-US" gives View(3,'en-US').
                    view.NavigateUrl = string.Format("javascript:sfVersion.View({0},'{1}')", vi.Version, vi.Culture.Name);
                    MonitorChanges.BypassModifiedMethod(view);
                }

            }
        }


        /// <summary>
        /// This event handler is required to associate this VersionList instance with the created
        /// VersionManager instance.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataSource_ObjectCreating(object sender, ObjectDataSourceEventArgs e)
        {
            // Supplies this control's manager, so the select and count calls share one instance
            // and its provider.
            e.ObjectInstance = this.manager;
        }

        /// <summary>
        /// Hands the select and count methods this control's item ID and culture as such; Mono's
        /// ObjectDataSource passes the string select parameters on unconverted.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataSource_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
        {
            e.InputParameters["id"] = this.itemId;
            e.InputParameters["culture"] = this.Culture;
        }

       
        /// <summary>
        /// Default generic template holder.
        /// </summary>
        private class DefaultTemplate : ITemplate
        {
            #region ITemplate Members

            public void InstantiateIn(Control container)
            {
                System.Web.UI.WebControls.GridView grid = new GridView();
                grid.AutoGenerateColumns = false;

                TemplateField viewTemplate = new TemplateField();
                viewTemplate.ItemTemplate = new ViewTemplate();

                // The view column comes first because CreateChildControls treats the first
                // TemplateField as the preview column.
                grid.Columns.Add(viewTemplate);



                ButtonField buttonColumn = new ButtonField();

                // The Delete command name links this button to the data source's DeleteMethod,
                // which is set to RollbackItem.
                buttonColumn.CommandName = "Delete";
                buttonColumn.Text = "Rollback";
                grid.Columns.Add(buttonColumn);

                BoundField boundColumn = new BoundField();

                boundColumn.DataField = "Version";
                boundColumn.HeaderText = "Version";

                grid.Columns.Add(boundColumn);

                boundColumn = new BoundField();

                boundColumn.DataField = "TimeStamp";
                boundColumn.HeaderText = "Date";

                grid.Columns.Add(boundColumn);

                boundColumn = new BoundField();

                boundColumn.DataField = "Modifier";
                boundColumn.HeaderText = "Modifier";

                grid.Columns.Add(boundColumn);


                boundColumn = new BoundField();

                boundColumn.DataField = "Description";
                boundColumn.HeaderText = "Description";

                grid.Columns.Add(boundColumn);

                container.Controls.Add(grid);
            }

            private class ViewTemplate : ITemplate
            {
                #region ITemplate Members

                public void InstantiateIn(Control container)
                {
                    HyperLink link = new HyperLink();
                    // RowDataBound looks up the link by this ID to set its preview URL.
                    link.ID = "view";
                    link.Text = "View";
                    
                    container.Controls.Add(link);

                    MonitorChanges.BypassModifiedMethod(link);
                }


                #endregion
            }


            #endregion

            
        }

        /// <summary>
        /// Generic container holding the current control as owner.
        /// </summary>
        private class Container : GenericContainer<VersionList>
        {
            GridView grid;

            public Container(VersionList owner)
                : base(owner)
            {
            }

            /// <summary>
            /// Gets the sortable grid.
            /// </summary>
            /// <value>The sortable grid.</value>
            public GridView Grid
            {
                get
                {
                    if (this.grid == null)
                    {
                        // Found lazily; a custom ListTemplate must contain a GridView.
                        this.grid = this.FindRequiredControl<GridView>();
                    }
                    return this.grid;
                }
            }
        }
        
    }
}
