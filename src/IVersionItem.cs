/*
 * Describes one stored version of an item, identified by ID, version number and culture, with a
 * label, modifier, timestamp, description, its keyed data entries and a lock flag.
 */
using System;
using System.Globalization;

namespace Telerik.Versioning
{
    public interface IVersionItem
    {
        // Members
        Guid ID { get; set; }
        int Version { get; set; }
        CultureInfo Culture { get; set; }
        string Label { get; set; }
        string Modifier { get; set; }
        DateTime TimeStamp { get; set; }
        string Description { get; set; }
        IVersionData[] Data { get; set; }
        IVersionData[] NonBinaryData { get; set; }
        bool Locked { get; set; }
    }
}
