// Stand-in for the host CMS's ManagerBase<T>, which can't be had here: only the members that
// VersionManager uses.
namespace Telerik
{
    using System.Collections.Generic;
    using System.Configuration;
    using System.Configuration.Provider;
    using System.Web.Configuration;

    /// <summary>
    /// Base of the managers of a module: creates the providers configured for the module, once per
    /// module, and hands out the one asked for.
    /// </summary>
    /// <typeparam name="T">The type of the module's providers.</typeparam>
    public abstract class ManagerBase<T> where T : ProviderBase
    {
        private static readonly Dictionary<string, ProviderCollection> modules = new Dictionary<string, ProviderCollection>();
        private readonly string providerName;
        private T provider;

        protected ManagerBase()
        {
        }

        protected ManagerBase(string providerName)
        {
            this.providerName = providerName;
        }

        /// <summary>
        /// Gets the provider named in the constructor, or the default provider when none was named.
        /// </summary>
        public T Provider
        {
            get
            {
                if (this.provider == null)
                {
                    ProviderCollection providers;
                    lock (modules)
                    {
                        if (!modules.TryGetValue(this.ModuleName, out providers))
                        {
                            providers = new ProviderCollection();
                            ProvidersHelper.InstantiateProviders(this.ProvidersSettings, providers, typeof(T));
                            modules.Add(this.ModuleName, providers);
                        }
                    }
                    this.provider = (T)providers[string.IsNullOrEmpty(this.providerName) ? this.DefaultProvider : this.providerName];
                }
                return this.provider;
            }
        }

        public abstract string DefaultProvider { get; }

        protected abstract ProviderSettingsCollection ProvidersSettings { get; }

        public abstract string ModuleName { get; }
    }
}
