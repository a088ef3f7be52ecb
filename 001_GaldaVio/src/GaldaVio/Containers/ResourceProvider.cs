using System.Web;

/// <summary>
/// Where the client finds the resources of a view, relative to the application's virtual root: style
/// sheets, scripts, locale files and resources per language, and the view template.
/// </summary>
internal sealed class ResourceProvider
{
    private string basePath;

    internal ResourceProvider()
    {
        basePath = VirtualPathUtility.AppendTrailingSlash(HttpRuntime.AppDomainAppVirtualPath ?? string.Empty);
    }

    internal string GetBasePath()
    {
        return basePath;
    }

    internal string GetStyleSheetPath(string language)
    {
        return basePath + ResourceStringTable.GetString(-386500810) + '/' + language + '/';
    }

    internal string GetScriptPath(string language)
    {
        return basePath + ResourceStringTable.GetString(-386500811) + '/' + language + '/';
    }

    internal string GetLocalePath(string language)
    {
        return basePath + ResourceStringTable.GetString(-386500812) + '/' + language + '/';
    }

    internal string GetTemplatePath()
    {
        return basePath + ResourceStringTable.GetString(-386500813);
    }

    internal string GetResourcePath(string language)
    {
        return basePath + ResourceStringTable.GetString(-386500814) + '/' + language + '/';
    }
}
