namespace Telerik.Versioning
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Globalization;
    using System.Linq;
    using System;
    using Telerik.Versioning.Resources;

    /// <summary>
    /// Versioning provider keeping the versions in memory for the life of the application.
    /// </summary>
    public class MemoryVersioningProvider : VersioningProvider
    {
        /// <summary>
        /// Variables of every application; the global ones are kept under the application name null.
        /// </summary>
        private static readonly Dictionary<KeyValuePair<string, string>, string> variables = new Dictionary<KeyValuePair<string, string>, string>();
        private readonly List<IVersionItem> items = new List<IVersionItem>();
        private readonly Dictionary<KeyValuePair<Guid, CultureInfo>, IVersionItem> pending = new Dictionary<KeyValuePair<Guid, CultureInfo>, IVersionItem>();
        private string application;

        /// <summary>
        /// Initializes the provider from its configuration; the applicationName attribute names the
        /// application, "/" by default.
        /// </summary>
        /// <param name="name">The name of the provider.</param>
        /// <param name="config">The attributes of the provider.</param>
        public override void Initialize(string name, NameValueCollection config)
        {
            base.Initialize(name, config);
            this.application = config["applicationName"] ?? "/";
        }

        /// <summary>
        /// Gets the name of the application.
        /// </summary>
        /// <value>The name of the application.</value>
        public override string Application
        {
            get { return this.application; }
        }

        #region Variables methods

        /// <summary>
        /// Gets the variable of the application.
        /// </summary>
        /// <param name="name">The name of the variable.</param>
        /// <returns>The value, null when not set.</returns>
        public override string GetVariable(string name)
        {
            return this.GetVariable(name, false);
        }

        /// <summary>
        /// Gets the variable of the application, or the one shared by every application.
        /// </summary>
        /// <param name="name">The name of the variable.</param>
        /// <param name="global">if set to <c>true</c>, the variable shared by every application.</param>
        /// <returns>The value, null when not set.</returns>
        public override string GetVariable(string name, bool global)
        {
            string value;
            lock (variables)
            {
                variables.TryGetValue(this.VariableKey(name, global), out value);
            }
            return value;
        }

        /// <summary>
        /// Sets the variable of the application.
        /// </summary>
        /// <param name="name">The name of the variable.</param>
        /// <param name="value">The value.</param>
        public override void SetVariable(string name, string value)
        {
            this.SetVariable(name, value, false);
        }

        /// <summary>
        /// Sets the variable of the application, or the one shared by every application.
        /// </summary>
        /// <param name="name">The name of the variable.</param>
        /// <param name="value">The value.</param>
        /// <param name="global">if set to <c>true</c>, the variable shared by every application.</param>
        public override void SetVariable(string name, string value, bool global)
        {
            lock (variables)
            {
                variables[this.VariableKey(name, global)] = value;
            }
        }

        private KeyValuePair<string, string> VariableKey(string name, bool global)
        {
            return new KeyValuePair<string, string>(global ? null : this.application, name);
        }
        #endregion

        #region Versioned item methods

        /// <summary>
        /// Creates the next version of the item in the invariant culture, without data and unsaved.
        /// </summary>
        /// <param name="id">The item ID.</param>
        /// <returns>New VersionItem instance.</returns>
        public override IVersionItem CreateItem(Guid id)
        {
            return this.CreateItem(id, CultureInfo.InvariantCulture, new IVersionData[0], false);
        }

        /// <summary>
        /// Creates and saves the next version of the item.
        /// </summary>
        /// <param name="id">The item ID.</param>
        /// <param name="culture">The culture of the item.</param>
        /// <param name="data">The version data items.</param>
        /// <returns>New VersionItem instance.</returns>
        public override IVersionItem CreateItem(Guid id, CultureInfo culture, IVersionData[] data)
        {
            return this.CreateItem(id, culture, data, true);
        }

        /// <summary>
        /// Creates the next version of the item; a locked item takes none.
        /// </summary>
        /// <param name="id">The item ID.</param>
        /// <param name="culture">The culture of the item.</param>
        /// <param name="data">The version data items.</param>
        /// <param name="save">if set to <c>true</c>, the version is saved.</param>
        /// <returns>New VersionItem instance.</returns>
        public override IVersionItem CreateItem(Guid id, CultureInfo culture, IVersionData[] data, bool save)
        {
            lock (this.items)
            {
                IVersionItem newest = this.GetItem(id, culture);
                if (newest != null && newest.Locked)
                {
                    throw new InvalidOperationException(Messages.CannotCreateItemLocked);
                }

                VersionItem item = new VersionItem();
                item.ID = id;
                item.Culture = culture;
                item.Version = newest == null ? 1 : newest.Version + 1;
                item.Modifier = Util.GetCurrentUserName();
                item.TimeStamp = DateTime.Now;
                item.Data = data;
                item.NonBinaryData = data.Where(d => !(d.Data is byte[])).ToArray();
                item.ProviderName = this.Name;
                if (save)
                {
                    this.SaveItem(item);
                }
                return item;
            }
        }

        /// <summary>
        /// Saves the item version, in place of a saved one of the same number.
        /// </summary>
        /// <param name="item">The item.</param>
        public override void SaveItem(IVersionItem item)
        {
            lock (this.items)
            {
                this.DeleteItem(item);
                this.items.Add(item);
            }
        }

        /// <summary>
        /// Saves a new version of the item holding the data of the given version.
        /// </summary>
        /// <param name="id">The item ID.</param>
        /// <param name="culture">The culture.</param>
        /// <param name="version">The version.</param>
        public override void RollbackItem(Guid id, CultureInfo culture, int version)
        {
            lock (this.items)
            {
                this.CreateItem(id, culture, CopyData(this.GetRequiredItem(id, culture, version)), true);
            }
        }

        /// <summary>
        /// Deletes every version of the item, in every culture.
        /// </summary>
        /// <param name="id">The item ID.</param>
        public override void DeleteItem(Guid id)
        {
            lock (this.items)
            {
                this.items.RemoveAll(i => i.ID == id);
            }
        }

        /// <summary>
        /// Deletes the given version of the item.
        /// </summary>
        /// <param name="id">The item ID.</param>
        /// <param name="culture">The culture.</param>
        /// <param name="version">The version.</param>
        public override void DeleteItem(Guid id, CultureInfo culture, int version)
        {
            lock (this.items)
            {
                this.items.RemoveAll(i => i.ID == id && i.Culture.Equals(culture) && i.Version == version);
            }
        }

        /// <summary>
        /// Deletes the item version; an item of another provider is refused.
        /// </summary>
        /// <param name="item">The item.</param>
        public override void DeleteItem(IVersionItem item)
        {
            VersionItem own = item as VersionItem;
            if (own == null || own.ProviderName != this.Name)
            {
                throw new ArgumentException(Messages.ItemBelongsToOtherProvider, "item");
            }
            this.DeleteItem(item.ID, item.Culture, item.Version);
        }

        /// <summary>
        /// Deletes the newest version.
        /// </summary>
        /// <param name="id">The item ID.</param>
        /// <param name="culture">The culture.</param>
        public override void DeleteLastVersion(Guid id, CultureInfo culture)
        {
            lock (this.items)
            {
                this.DeleteItem(id, culture, this.GetVersion(id, culture));
            }
        }

        /// <summary>
        /// Gets the newest version of the item.
        /// </summary>
        /// <param name="id">The item ID.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>VersionItem instance, null when there is none.</returns>
        public override IVersionItem GetItem(Guid id, CultureInfo culture)
        {
            lock (this.items)
            {
                return this.Versions(id, culture).FirstOrDefault();
            }
        }

        /// <summary>
        /// Gets the specific version of item.
        /// </summary>
        /// <param name="id">The item ID.</param>
        /// <param name="culture">The culture.</param>
        /// <param name="version">The version.</param>
        /// <returns>VersionItem instance, null when there is none.</returns>
        public override IVersionItem GetItem(Guid id, CultureInfo culture, int version)
        {
            lock (this.items)
            {
                return this.Versions(id, culture).FirstOrDefault(i => i.Version == version);
            }
        }

        /// <summary>
        /// Gets a new version holding copies of the newest version's data; CommitChanges saves it.
        /// </summary>
        /// <param name="id">The item ID.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>VersionItem instance.</returns>
        public override IVersionItem GetNewVersion(Guid id, CultureInfo culture)
        {
            lock (this.items)
            {
                IVersionItem item = this.CreateItem(id, culture, CopyData(this.GetRequiredItem(id, culture, this.GetVersion(id, culture))), false);
                this.pending[new KeyValuePair<Guid, CultureInfo>(id, culture)] = item;
                return item;
            }
        }

        /// <summary>
        /// Gets all versions of specified item, newest first.
        /// </summary>
        /// <param name="id">The item ID.</param>
        /// <returns>VersionItem list.</returns>
        public override IList GetItems(Guid id)
        {
            lock (this.items)
            {
                return this.items.Where(i => i.ID == id).OrderByDescending(i => i.Version).ToList();
            }
        }

        /// <summary>
        /// Gets all versions of specified item, related to given culture, newest first.
        /// </summary>
        /// <param name="id">The item ID.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>VersionItem list.</returns>
        public override IList GetItems(Guid id, CultureInfo culture)
        {
            lock (this.items)
            {
                return this.Versions(id, culture).ToList();
            }
        }

        /// <summary>
        /// Gets the versions of specified item up to the given one, newest first.
        /// </summary>
        /// <param name="id">The item ID.</param>
        /// <param name="culture">The culture.</param>
        /// <param name="version">The version.</param>
        /// <returns>VersionItem list.</returns>
        public override IList GetItems(Guid id, CultureInfo culture, int version)
        {
            lock (this.items)
            {
                return this.Versions(id, culture).Where(i => i.Version <= version).ToList();
            }
        }

        /// <summary>
        /// Gets a page of the versions of specified item, newest first.
        /// </summary>
        /// <param name="id">the item ID.</param>
        /// <param name="culture">The culture.</param>
        /// <param name="from">From index.</param>
        /// <param name="max">Maximum number of items, 0 for all the rest.</param>
        /// <param name="count">Total count of items.</param>
        /// <returns>VersionItem list.</returns>
        public override IList GetItems(Guid id, CultureInfo culture, int from, int max, ref int count)
        {
            lock (this.items)
            {
                List<IVersionItem> versions = this.Versions(id, culture).ToList();
                count = versions.Count;
                return versions.Skip(from).Take(max == 0 ? count : max).ToList();
            }
        }

        /// <summary>
        /// Gets the cultures that have versions of the item.
        /// </summary>
        /// <param name="id">The item ID.</param>
        /// <returns></returns>
        public override IList<CultureInfo> GetCultures(Guid id)
        {
            lock (this.items)
            {
                return this.items.Where(i => i.ID == id).Select(i => i.Culture).Distinct().ToList();
            }
        }

        /// <summary>
        /// Gets the newest version number.
        /// </summary>
        /// <param name="id">The item ID.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>Version number of the item, 0 when there is none.</returns>
        public override int GetVersion(Guid id, CultureInfo culture)
        {
            IVersionItem newest = this.GetItem(id, culture);
            return newest == null ? 0 : newest.Version;
        }

        /// <summary>
        /// Saves the version that GetNewVersion started.
        /// </summary>
        /// <param name="id">The item ID.</param>
        /// <param name="culture">The culture.</param>
        public override void CommitChanges(Guid id, CultureInfo culture)
        {
            lock (this.items)
            {
                KeyValuePair<Guid, CultureInfo> key = new KeyValuePair<Guid, CultureInfo>(id, culture);
                IVersionItem item;
                if (this.pending.TryGetValue(key, out item))
                {
                    this.pending.Remove(key);
                    this.SaveItem(item);
                }
            }
        }
        #endregion

        private IEnumerable<IVersionItem> Versions(Guid id, CultureInfo culture)
        {
            return this.items.Where(i => i.ID == id && i.Culture.Equals(culture)).OrderByDescending(i => i.Version);
        }

        private IVersionItem GetRequiredItem(Guid id, CultureInfo culture, int version)
        {
            IVersionItem item = this.GetItem(id, culture, version);
            if (item == null)
            {
                throw new InvalidOperationException(Messages.ItemHasNotBeenCreated);
            }
            return item;
        }

        private static IVersionData[] CopyData(IVersionItem item)
        {
            return item.Data.Select(d => d.Copy()).ToArray();
        }
    }
}
