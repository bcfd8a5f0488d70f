namespace Telerik.Versioning
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System;

    /// <summary>
    /// Manager class holding versioning provider.
    /// </summary>
    public class VersionManager : ManagerBase<VersioningProvider>
    {
        /// <summary>
        /// Filled by the paged GetItems through its ref argument and returned by both SelectCount
        /// overloads, so it is only valid after a paged select on this same instance.
        /// </summary>
        private int count;
        private string filterExpression;

        /// <summary>
        /// Initializes a new instance of the <see cref="VersionManager"/> class.
        /// </summary>
        public VersionManager()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VersionManager"/> class.
        /// </summary>
        /// <param name="providerName">Name of the provider.</param>
        public VersionManager(string providerName)
            : base(providerName)
        { 
        }

        

        /// <summary>
        /// Cursor for a selection.
        /// </summary>
        /// <value></value>
        public int Count
        {
            get { return this.count; }
        }


        /// <summary>
        /// Gets or sets the filter expression.
        /// </summary>
        /// <value>The filter expression.</value>
        public string FilterExpression
        {
            get
            {
                return this.filterExpression;
            }
            set
            {
                this.filterExpression = value;
            }
        }

        #region Versioned item methods

        /// <summary>
        /// Creates new versioning item.
        /// </summary>
        /// <param name="id">The item ID.</param>
        /// <returns>New VersionItem instance.</returns>
        public IVersionItem CreateItem(Guid id)
        {
            return this.Provider.CreateItem(id);
        }

        /// <summary>
        /// Creates new versioning item.
        /// </summary>
        /// <param name="id">The item ID.</param>
        /// <param name="culture">The culture of the item.</param>
        /// <param name="data">The version data items.</param>
        /// <returns>New VersionItem instance.</returns>
        public IVersionItem CreateItem(Guid id, CultureInfo culture, IVersionData[] data)
        {
            return this.Provider.CreateItem(id, culture, data);
        }


        /// <summary>
        /// Creates new versioning item.
        /// </summary>
        /// <param name="id">The item ID.</param>
        /// <param name="culture">The culture of the item.</param>
        /// <param name="data">The version data items.</param>
        /// <param name="save">if set to <c>true</c> [save].</param>
        /// <returns>New VersionItem instance.</returns>
        public IVersionItem CreateItem(Guid id, CultureInfo culture, IVersionData[] data, bool save)
        {
            return this.Provider.CreateItem(id, culture, data, save);
        }

        /// <summary>
        /// Saves the item version.
        /// </summary>
        /// <param name="item">The item.</param>
        public void SaveItem(IVersionItem item)
        {
            this.Provider.SaveItem(item);
        }

        /// <summary>
        /// Rollbacks the item to specified version.
        /// </summary>
        /// <param name="id">The item ID.</param>
        /// <param name="culture">The culture.</param>
        /// <param name="version">The version.</param>
        public void RollbackItem(Guid id, CultureInfo culture, int version)
        {
            this.Provider.RollbackItem(id, culture, version);
        }

        /// <summary>
        /// Deletes the specified item.
        /// </summary>
        /// <param name="id">The item ID.</param>
        public void DeleteItem(Guid id)
        {
            this.Provider.DeleteItem(id);
        }

        /// <summary>
        /// Deletes the specified item.
        /// </summary>
        /// <param name="id">The item ID.</param>
        /// <param name="culture">The culture.</param>
        /// <param name="version">The version.</param>
        public void DeleteItem(Guid id, CultureInfo culture, int version)
        {
            this.Provider.DeleteItem(id, culture, version);
        }


        /// <summary>
        /// Deletes the item.
        /// </summary>
        /// <param name="item">The item.</param>
        public void DeleteItem(IVersionItem item)
        {
            this.Provider.DeleteItem(item);
        }

        /// <summary>
        /// Deletes the last version.
        /// </summary>
        /// <param name="id">The item id.</param>
        /// <param name="culture">The culture.</param>
        public void DeleteLastVersion(Guid id, CultureInfo culture)
        {
            this.Provider.DeleteLastVersion(id, culture);
        }


        /// <summary>
        /// Gets the new version.
        /// </summary>
        /// <param name="id">The item ID.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>VersionItem instance.</returns>
        public IVersionItem GetNewVersion(Guid id, CultureInfo culture)
        {
            return this.Provider.GetNewVersion(id, culture);
        }

        /// <summary>
        /// Commits the changes.
        /// </summary>
        /// <param name="id">The item ID.</param>
        /// <param name="cuture">The cuture.</param>
        public void CommitChanges(Guid id, CultureInfo cuture)
        {
            this.Provider.CommitChanges(id, cuture);
        }


        /// <summary>
        /// Gets the item.
        /// </summary>
        /// <param name="id">The item ID.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>VersionItem instance.</returns>
        public IVersionItem GetItem(Guid id, CultureInfo culture)
        {
            return this.Provider.GetItem(id, culture);
        }

        /// <summary>
        /// Gets the specific version of item.
        /// </summary>
        /// <param name="id">The item ID.</param>
        /// <param name="culture">The culture.</param>
        /// <param name="version">The version.</param>
        /// <returns>VersionItem instance.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Reviewed. Suppression is OK here.")]
        public IVersionItem GetItem(Guid id, CultureInfo culture, int version)
        {
            return this.Provider.GetItem(id, culture, version);
        }

        /// <summary>
        /// Gets all versions of specified item, related to given culture.
        /// </summary>
        /// <param name="id">The item ID.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>VersionItem list.</returns>
        public IList GetItems(Guid id, CultureInfo culture)
        {
            return this.Provider.GetItems(id, culture);
        }

        /// <summary>
        /// Gets all versions of specified item, related to given culture.
        /// </summary>
        /// <param name="id">The item ID.</param>
        /// <param name="culture">The culture.</param>
        /// <param name="version">The ersion.</param>
        /// <returns>VersionItem list.</returns>
        public IList GetItems(Guid id, CultureInfo culture, int version)
        {
            return this.Provider.GetItems(id, culture, version);
        }

        /// <summary>
        /// Gets all versions of items bound to the delegates.
        /// </summary>
        /// <param name="id">the item id.</param>
        /// <param name="culture">The culture.</param>
        /// <param name="from">From index.</param>
        /// <param name="max">Maximum number of items.</param>
        /// <returns>VersionItem list.</returns>
        public IList GetItems(Guid id, CultureInfo culture, int from, int max)
        {
            // The provider writes the total row count into this.count, which ObjectDataSource then
            // reads back through SelectCount for the pager.
            return this.Provider.GetItems(id, culture, from, max, ref this.count);
        }

        /// <summary>
        /// Gets the cultures.
        /// </summary>
        /// <param name="id">The item ID.</param>
        /// <returns></returns>
        public IList<CultureInfo> GetCultures(Guid id)
        {
            return this.Provider.GetCultures(id);
        }

        /// <summary>
        /// Gets the version.
        /// </summary>
        /// <param name="id">The item ID.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>Version number of the item.</returns>
        public int GetVersion(Guid id, CultureInfo culture)
        {
            return this.Provider.GetVersion(id, culture);
        }
        #endregion

        /// <summary>
        /// Selects the count.
        /// </summary>
        /// <returns></returns>
        public int SelectCount()
        {
            return this.count;
        }

        /// <summary>
        /// Selects the count.
        /// </summary>
        /// <param name="id">The item ID.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>Cursor for a selection.</returns>
        public int SelectCount(Guid id, CultureInfo culture)
        {
            // The arguments are ignored; ObjectDataSource passes the select parameters to the
            // count method, so this overload must exist, and it reports the count left by the last
            // paged GetItems.
            return this.count;
        }

        /// <summary>
        /// Gets the name of the default provider.
        /// </summary>
        /// <value>The name of the default provider.</value>
        [SuppressMessage("Microsoft.Usage", "CA1811:AvoidUncalledPrivateCode", Justification = "This method is called dynamically from WSDL.EXE")]
        public override string DefaultProvider
        {
            // Null when the configuration section lacks the defaultProvider attribute.
            get { return Configuration.ConfigHelper.Handler.DefaultProvider; }
        }

        /// <summary>
        /// When overridden in a derived class, gets the <see cref="T:System.Configuration.Provider.ProviderSettingsCollection"/> class that contains the <see cref="T:System.Configuration.Provider.ProviderSettings"/> instances for the providers.
        /// </summary>
        /// <value></value>
        /// <returns>A <see cref="T:System.Configuration.Provider.ProviderSettingsCollection"/> collection of the default <see cref="T:System.Configuration.Provider.ProviderSettings"/> instances.</returns>
        [SuppressMessage("Microsoft.Usage", "CA1811:AvoidUncalledPrivateCode", Justification = "This method is called dynamically from WSDL.EXE")]
        protected override System.Configuration.ProviderSettingsCollection ProvidersSettings
        {
            get { return Configuration.ConfigHelper.Handler.Providers; }
        }

        /// <summary>
        /// Gets the name of the module.
        /// </summary>
        /// <value>The name of the module.</value>
        [SuppressMessage("Microsoft.Usage", "CA1811:AvoidUncalledPrivateCode", Justification = "This method is called dynamically from WSDL.EXE")]
        public override string ModuleName
        {
            // Returned as the module name for ManagerBase.
            get { return "Versioning"; }
        }
    }
}
