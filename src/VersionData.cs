namespace Telerik.Versioning
{
    /// <summary>
    /// Key/value representation of object version.
    /// </summary>
    public class VersionData : IVersionData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VersionData"/> class.
        /// </summary>
        public VersionData()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VersionData"/> class.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="data">The data.</param>
        public VersionData(string key, object data)
            : this(key, data, false)
        {
            
        }

        /// <summary>
        /// The third argument is only stored and exposed through HasDynamicLinks; the two-argument
        /// constructor passes false.
        /// </summary>
        public VersionData(string key, object data, bool hasDynamicLinks)
        {
            this.key = key;
            this.data = data;
            this.hasDynamicLinks = hasDynamicLinks;
        }

        string key;
        object data;
        bool hasDynamicLinks;

        /// <summary>
        /// Gets or sets the key.
        /// </summary>
        /// <value>The key.</value>
        public virtual string Key
        {
            get { return this.key; }
            set { this.key = value; }
        }

        /// <summary>
        /// Gets or sets the data.
        /// </summary>
        /// <value>The data.</value>
        public virtual object Data
        {
            get { return this.data; }
            set { this.data = value; }
        }

        public bool HasDynamicLinks
        {
            get
            {
                return this.hasDynamicLinks;
            }
        }

        /// <summary>
        /// Creates a copy of current instance.
        /// </summary>
        /// <returns></returns>
        public virtual IVersionData Copy()
        {
            // Shallow copy: the copy shares the same Data object reference, so changing that
            // object's contents shows in both.
            VersionData copy = new VersionData();
            copy.key = this.key;
            copy.data = this.data;
            copy.hasDynamicLinks = this.hasDynamicLinks;

            return copy;
        }
    }
}
