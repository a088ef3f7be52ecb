using System.Globalization;
using System.Reflection;
using System.Resources;

[System.Diagnostics.DebuggerNonUserCode]
[System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Web.Application.StronglyTypedResourceProxyBuilder", "16.0.0.0")]
internal sealed class ErrorMessages
{
    private static ResourceManager resourceManager;
    private static CultureInfo resourceCulture;

    internal ErrorMessages()
    {
    }

    internal static ResourceManager GetResourceManager()
    {
        if (resourceManager == null)
        {
            resourceManager = new ResourceManager(ResourceStringTable.GetString(-386531842), Assembly.Load(ResourceStringTable.GetString(-386532074)));
        }
        return resourceManager;
    }

    internal static CultureInfo GetResourceCulture()
    {
        return resourceCulture;
    }

    internal static void SetResourceCulture(CultureInfo value)
    {
        resourceCulture = value;
    }

    internal static string GetSheetTitle()
    {
        return GetResourceManager().GetString(ResourceStringTable.GetString(-386532048), resourceCulture);
    }

    internal static string GetMaxSessions()
    {
        return GetResourceManager().GetString(ResourceStringTable.GetString(-386572723), resourceCulture);
    }

    internal static string GetServerError()
    {
        return GetResourceManager().GetString(ResourceStringTable.GetString(-386532055), resourceCulture);
    }

    internal static string GetConnectionTitle()
    {
        return GetResourceManager().GetString(ResourceStringTable.GetString(-386532030), resourceCulture);
    }

    internal static string GetSessionExpired()
    {
        return GetResourceManager().GetString(ResourceStringTable.GetString(-386574583), resourceCulture);
    }

    internal static string GetLoggedOut()
    {
        return GetResourceManager().GetString(ResourceStringTable.GetString(-386531980), resourceCulture);
    }

    internal static string GetConnectionClosed()
    {
        return GetResourceManager().GetString(ResourceStringTable.GetString(-386531990), resourceCulture);
    }

    internal static string GetWaitSeconds()
    {
        return GetResourceManager().GetString(ResourceStringTable.GetString(-386531688), resourceCulture);
    }

    internal static string GetLoginFailed()
    {
        return GetResourceManager().GetString(ResourceStringTable.GetString(-386531698), resourceCulture);
    }
}
