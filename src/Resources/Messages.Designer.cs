namespace Telerik.Versioning.Resources
{
    using System.CodeDom.Compiler;
    using System.Globalization;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Resources;
    using System.Runtime.CompilerServices;
    using System.Text;
    using System.Reflection;

    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [DebuggerNonUserCode]
    [CompilerGenerated]
    internal class Messages
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal Messages()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    ResourceManager temp = new ResourceManager("Telerik.Versioning.Resources.Messages", typeof(Messages).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static string CannotCreateItemLocked
        {
            get
            {
                return ResourceManager.GetString("CannotCreateItemLocked", resourceCulture);
            }
        }

        internal static string ItemBelongsToOtherProvider
        {
            get
            {
                return ResourceManager.GetString("ItemBelongsToOtherProvider", resourceCulture);
            }
        }

        internal static string ItemHasNotBeenCreated
        {
            get
            {
                return ResourceManager.GetString("ItemHasNotBeenCreated", resourceCulture);
            }
        }

        internal static string UnsupportedType
        {
            get
            {
                return ResourceManager.GetString("UnsupportedType", resourceCulture);
            }
        }

        internal static string UnsupportedTypeCode
        {
            get
            {
                return ResourceManager.GetString("UnsupportedTypeCode", resourceCulture);
            }
        }
    }
}
