namespace Telerik.Versioning
{
    using System;
    using System.Globalization;

    /// <summary>
    /// One version of a versioned item.
    /// </summary>
    public class VersionItem : IVersionItem
    {
        private Guid id;
        private int version;
        private CultureInfo culture;
        private string label;
        private string modifier;
        private DateTime timeStamp;
        private string description;
        private IVersionData[] data;
        private IVersionData[] nonBinaryData;
        private bool locked;
        private string providerName;

        /// <summary>
        /// Gets or sets the item ID.
        /// </summary>
        /// <value>The item ID.</value>
        public Guid ID
        {
            get { return this.id; }
            set { this.id = value; }
        }

        /// <summary>
        /// Gets or sets the version number.
        /// </summary>
        /// <value>The version number.</value>
        public int Version
        {
            get { return this.version; }
            set { this.version = value; }
        }

        /// <summary>
        /// Gets or sets the culture.
        /// </summary>
        /// <value>The culture.</value>
        public CultureInfo Culture
        {
            get { return this.culture; }
            set { this.culture = value; }
        }

        /// <summary>
        /// Gets or sets the label.
        /// </summary>
        /// <value>The label.</value>
        public string Label
        {
            get { return this.label; }
            set { this.label = value; }
        }

        /// <summary>
        /// Gets or sets the name of the user who made the version.
        /// </summary>
        /// <value>The modifier.</value>
        public string Modifier
        {
            get { return this.modifier; }
            set { this.modifier = value; }
        }

        /// <summary>
        /// Gets or sets the time the version was made.
        /// </summary>
        /// <value>The time stamp.</value>
        public DateTime TimeStamp
        {
            get { return this.timeStamp; }
            set { this.timeStamp = value; }
        }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description
        {
            get { return this.description; }
            set { this.description = value; }
        }

        /// <summary>
        /// Gets or sets the version data items.
        /// </summary>
        /// <value>The data.</value>
        public IVersionData[] Data
        {
            get { return this.data; }
            set { this.data = value; }
        }

        /// <summary>
        /// Gets or sets the version data items whose values are not binary.
        /// </summary>
        /// <value>The non-binary data.</value>
        public IVersionData[] NonBinaryData
        {
            get { return this.nonBinaryData; }
            set { this.nonBinaryData = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the item is locked; a locked item takes no new versions.
        /// </summary>
        /// <value><c>true</c> if locked; otherwise, <c>false</c>.</value>
        public bool Locked
        {
            get { return this.locked; }
            set { this.locked = value; }
        }

        /// <summary>
        /// Gets or sets the name of the provider that made the item.
        /// </summary>
        /// <value>The name of the provider.</value>
        internal string ProviderName
        {
            get { return this.providerName; }
            set { this.providerName = value; }
        }
    }
}
