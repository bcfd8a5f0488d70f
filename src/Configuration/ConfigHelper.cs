namespace Telerik.Versioning.Configuration
{
    using System.Configuration;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Helper class used for working with configuration.
    /// </summary>
    public class ConfigHelper
    {
        /// <summary>
        /// Static field holding configuration section handler.
        /// </summary>
        private static SectionHandler handler = (SectionHandler)ConfigurationManager.GetSection("telerik/versioning");

        /// <summary>
        /// Kind of static constructor that returns configuration handler.
        /// </summary>
        /// <value>The handler.</value>
        [SuppressMessage("Microsoft.Usage", "CA1811:AvoidUncalledPrivateCode", Justification = "This method is called dynamically from WSDL.EXE")]
        static public SectionHandler Handler
        {
            get
            {
                // The section is read once, when the class is first touched, so configuration
                // edits need an application restart; a missing "telerik/versioning" section leaves
                // this null.
                return handler;
            }
        }
    }
}
