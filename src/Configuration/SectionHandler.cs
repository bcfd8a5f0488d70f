namespace Telerik.Versioning.Configuration
{
    using System.Configuration;

    /// <summary>
    /// Defines access to the configuration that controls the controlls settings.
    /// </summary>
    public class SectionHandler : ConfigurationSection
    {
        /// <summary>
        /// Gets or sets the default provider.
        /// </summary>
        /// <value>The default provider.</value>
        [StringValidator(InvalidCharacters = " ~!@#$%^&*()[]{}/;'\"|\\")]
        [ConfigurationProperty("defaultProvider")]
        public string DefaultProvider
        {
            get
            {
                // Null when the attribute is absent from the section; the validator rejects spaces
                // and punctuation in the name.
                return (string)this["defaultProvider"];
            }
            set
            {
                this["defaultProvider"] = value;
            }
        }

        /// <summary>
        /// Gets the providers.
        /// </summary>
        /// <value>The providers.</value>
        [ConfigurationProperty("providers")]
        public ProviderSettingsCollection Providers
        {
            get
            {
                // The provider entries declared under the section; the manager reads them through
                // ProvidersSettings.
                return (ProviderSettingsCollection)this["providers"];
            }
        }
    }
}
