using System.Globalization;
using System.Reflection;
using System.Resources;

namespace GaldaVio.SimpleUserManagement.Pages
{
    /// <summary>
    /// Texts of the user administration pages (App_GlobalResources/ManageUsersStrings.resx).
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Web.Application.StronglyTypedResourceProxyBuilder", "16.0.0.0")]
    internal sealed class ManageUsersStrings
    {
        private static ResourceManager resourceManager;
        private static CultureInfo resourceCulture;

        internal ManageUsersStrings()
        {
        }

        internal static ResourceManager GetResourceManager()
        {
            if (resourceManager == null)
            {
                resourceManager = new ResourceManager(ResourceStringTable.GetString(-386505000), Assembly.Load(ResourceStringTable.GetString(-386532074)));
            }
            return resourceManager;
        }

        internal static string ChangesPageTitle
        {
            get { return GetResourceManager().GetString(ResourceStringTable.GetString(-386505001), resourceCulture); }
        }

        internal static string ErrNoPageModeSpecified
        {
            get { return GetResourceManager().GetString(ResourceStringTable.GetString(-386505002), resourceCulture); }
        }
    }
}
