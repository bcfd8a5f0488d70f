namespace Telerik.Versioning
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Configuration.Provider;
    using System.Globalization;
    using System;

    /// <summary>
    /// Abstract class defining common members for versioning providers.
    /// </summary>
    public abstract class VersioningProvider : ProviderBase
    {
        /// <summary>
        /// Gets the name of the application.
        /// </summary>
        /// <value>The name of the application.</value>
        public abstract string Application { get; }

        #region Variables methods

        /// <summary>
        /// The overload without the global flag leaves its scope to the provider.
        /// </summary>
        public abstract string GetVariable(string name);
        public abstract string GetVariable(string name, bool global);
        public abstract void SetVariable(string name, string value);
        public abstract void SetVariable(string name, string value, bool global);
        #endregion

        #region Versioned item methods

        /// <summary>
        /// Creates new versioning item.
        /// </summary>
        /// <param name="id">The item ID.</param>
        /// <returns>New VersionItem instance.</returns>
        public abstract IVersionItem CreateItem(Guid id);

        /// <summary>
        /// Creates new versioning item.
        /// </summary>
        /// <param name="id">The item ID.</param>
        /// <param name="culture">The culture of the item.</param>
        /// <param name="data">The version data items.</param>
        /// <returns>New VersionItem instance.</returns>
        public abstract IVersionItem CreateItem(Guid id, CultureInfo culture, IVersionData[] data);

        /// <summary>
        /// Creates new versioning item.
        /// </summary>
        /// <param name="id">The item ID.</param>
        /// <param name="culture">The culture of the item.</param>
        /// <param name="data">The version data items.</param>
        /// <param name="save">if set to <c>true</c> [save].</param>
        /// <returns>New VersionItem instance.</returns>
        public abstract IVersionItem CreateItem(Guid id, CultureInfo culture, IVersionData[] data, bool save);

        /// <summary>
        /// Saves the item version.
        /// </summary>
        /// <param name="item">The item.</param>
        public abstract void SaveItem(IVersionItem item);

        /// <summary>
        /// Rollbacks the item to specified version.
        /// </summary>
        /// <param name="id">The item ID.</param>
        /// <param name="culture">The culture.</param>
        /// <param name="version">The version.</param>
        public abstract void RollbackItem(Guid id, CultureInfo culture, int version);

        /// <summary>
        /// Deletes the specified item.
        /// </summary>
        /// <param name="id">The item ID.</param>
        public abstract void DeleteItem(Guid id);

        /// <summary>
        /// Deletes the specified item.
        /// </summary>
        /// <param name="id">The item ID.</param>
        /// <param name="culture">The culture.</param>
        /// <param name="version">The version.</param>
        public abstract void DeleteItem(Guid id, CultureInfo culture, int version);


        /// <summary>
        /// Deletes the item.
        /// </summary>
        /// <param name="item">The item.</param>
        public abstract void DeleteItem(IVersionItem item);

        /// <summary>
        /// Deletes the last version.
        /// </summary>
        /// <param name="id">The item ID.</param>
        /// <param name="culture">The culture.</param>
        public abstract void DeleteLastVersion(Guid id, CultureInfo culture);

        /// <summary>
        /// Gets the item.
        /// </summary>
        /// <param name="id">The item ID.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>VersionItem instance.</returns>
        public abstract IVersionItem GetItem(Guid id, CultureInfo culture);

        /// <summary>
        /// Gets the specific version of item.
        /// </summary>
        /// <param name="id">The item ID.</param>
        /// <param name="culture">The culture.</param>
        /// <param name="version">The version.</param>
        /// <returns>VersionItem instance.</returns>
        public abstract IVersionItem GetItem(Guid id, CultureInfo culture, int version);

        /// <summary>
        /// Gets the new version.
        /// </summary>
        /// <param name="id">The item ID.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>VersionItem instance.</returns>
        public abstract IVersionItem GetNewVersion(Guid id, CultureInfo culture);

        /// <summary>
        /// Gets all versions of specified item.
        /// </summary>
        /// <param name="id">The item ID.</param>
        /// <returns>VersionItem list.</returns>
        public abstract IList GetItems(Guid id);

        /// <summary>
        /// Gets all versions of specified item, related to given culture.
        /// </summary>
        /// <param name="id">The item ID.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>VersionItem list.</returns>
        public abstract IList GetItems(Guid id, CultureInfo culture);

        /// <summary>
        /// Gets all versions of specified item, related to given culture.
        /// </summary>
        /// <param name="id">The item ID.</param>
        /// <param name="culture">The culture.</param>
        /// <param name="version">The ersion.</param>
        /// <returns>VersionItem list.</returns>
        public abstract IList GetItems(Guid id, CultureInfo culture, int version);

        /// <summary>
        /// Gets all versions of items bound to the delegates.
        /// </summary>
        /// <param name="id">the item ID.</param>
        /// <param name="culture">The culture.</param>
        /// <param name="from">From index.</param>
        /// <param name="max">Maximum number of items.</param>
        /// <param name="count">Total count of items.</param>
        /// <returns>VersionItem list.</returns>
        public abstract IList GetItems(Guid id, CultureInfo culture, int from, int max, ref int count);

        /// <summary>
        /// Gets the cultures.
        /// </summary>
        /// <param name="id">The item ID.</param>
        /// <returns></returns>
        public abstract IList<CultureInfo> GetCultures(Guid id);

        /// <summary>
        /// Gets the version.
        /// </summary>
        /// <param name="id">The item ID.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>Version number of the item.</returns>
        public abstract int GetVersion(Guid id, CultureInfo culture);

        /// <summary>
        /// Called by VersionManager.CommitChanges with the item ID and culture; what it stores is
        /// left to the provider.
        /// </summary>
        public abstract void CommitChanges(Guid id, CultureInfo culture);
        #endregion
    }
}
