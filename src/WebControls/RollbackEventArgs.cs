namespace Telerik.Versioning.WebControls
{
    using System.ComponentModel;
    using System;

    using Telerik.Versioning;

    /// <summary>
    /// Event arguments for the rollback event of the versioning control.
    /// </summary>
    public class RollbackEventArgs : CancelEventArgs
    {
        private Guid itemId;
        private int version;

        /// <summary>
        /// Initializes a new instance of the <see cref="RollbackEventArgs"/> class.
        /// </summary>
        /// <param name="itemId">The item ID.</param>
        /// <param name="version">The item version.</param>
        public RollbackEventArgs(Guid itemId, int version)
        {
            // The culture is not carried here; rollback handlers receive only the item ID and
            // version.
            this.itemId = itemId;
            this.version = version;
        }

        /// <summary>
        /// The versioned item.
        /// </summary>
        public Guid ItemID
        {
            get { return this.itemId; }
        }

        /// <summary>
        /// The version number of the versioned item.
        /// </summary>
        public int Version
        {
            get { return this.version; }
        }


    }
}
