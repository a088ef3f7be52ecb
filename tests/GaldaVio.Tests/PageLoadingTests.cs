using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

// Loading the pages of the sample project shipped in the web root (appSettings in App.config, as in Web.config),
// through the page cache as a logged-in session drives it.
public class PageLoadingTests
{
    private static readonly string WebRoot;

    static PageLoadingTests()
    {
        string dir = AppDomain.CurrentDomain.BaseDirectory;
        while (!Directory.Exists(Path.Combine(dir, "001_GaldaVio")))
        {
            dir = Path.GetDirectoryName(dir);
        }
        WebRoot = Path.Combine(dir, "001_GaldaVio", "src", "remote", "SeltetecVis", "VisServerWebApp") + Path.DirectorySeparatorChar;
        // the server process runs in its web root
        Directory.SetCurrentDirectory(WebRoot);
        // Mono's HttpRuntime swaps in the configuration of a hosted web application when first touched; outside a host
        // that has no appSettings, so give the test assembly's own configuration back.
        string unused = System.Web.HttpRuntime.AppDomainAppVirtualPath;
        Type client = typeof(ConfigurationManager).Assembly.GetType("System.Configuration.ClientConfigurationSystem");
        typeof(ConfigurationManager).GetMethod("ChangeConfigurationSystem", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
            .Invoke(null, new object[] { Activator.CreateInstance(client, true) });
    }

    // a session's page cache: the session's view of the server context, the client's screen, the station project's lock
    private static object OpenCache(string basePath, int width, int height)
    {
        ISessionContext context = SessionManager.CreateContext(WebRoot);
        context.SetCatalogDirectory(Path.Combine(WebRoot, "locale"));
        context.SetSupportedLanguages(new HashSet<string>());
        context.GetConfiguration().Start();
        RenderOptions screen = new RenderOptions();
        screen.ApplyValues(new Dictionary<string, string> { { "width", width.ToString() }, { "height", height.ToString() } });
        TileCache cache = new TileCache(basePath, screen, context.GetConfiguration().GetProjectLock("Demo House"));
        cache.SetSettings(new ContextFactory().CreateView(context));
        cache.ShowPage("start", 0, width, height);
        return cache;
    }

    private static ISet<string> ElementIds(DomDocument document)
    {
        return new HashSet<string>(document.BuildClientOperations()[0].Data.Where(it => it.ContainsKey("id")).Select(it => (string)it["id"]));
    }

    private static ISet<string> ControlIds(string basePath, string key)
    {
        XDocument page = XDocument.Load(Path.Combine(basePath, "pages", key, "page.xml"));
        XNamespace v = "urn:welletra:visu";
        return new HashSet<string>(page.Root.Element(v + "controls").Descendants().Select(it => (string)it.Attribute("id")).Where(it => it != null));
    }

    private static string CopyProject()
    {
        string copy = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        foreach (string file in Directory.GetFiles(Path.Combine(WebRoot, "Project"), "*", SearchOption.AllDirectories))
        {
            string target = copy + file.Substring(Path.Combine(WebRoot, "Project").Length);
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(file, target);
        }
        return copy;
    }

    [Fact]
    public void TheScreenGetsTheBestFittingPageWithAllItsControls()
    {
        TileCache landscape = (TileCache)OpenCache("Project", 1024, 768);
        DomDocument page = landscape.GetCurrentEntry();
        Assert.Equal("800x600_start", page.GetPageKey());
        Assert.Equal(ControlIds("Project", "800x600_start"), ElementIds(page));
        Assert.Equal(1.28, page.scaleX, 3);
        Assert.Equal("1024", page.BuildClientOperations()[1].Data[0]["version"]);

        TileCache portrait = (TileCache)OpenCache("Project", 360, 640);
        Assert.Equal("480x800_start", portrait.GetCurrentEntry().GetPageKey());
        Assert.Equal(ControlIds("Project", "480x800_start"), ElementIds(portrait.GetCurrentEntry()));
    }

    [Fact]
    public void APageLinkLoadsTheLinkedPageAndBackReturns()
    {
        TileCache cache = (TileCache)OpenCache("Project", 800, 600);
        cache.GetCurrentEntry().DispatchClientMessage("activate", new Dictionary<string, object> { { "id", "toLinked" }, { "state", true } });

        DomDocument linked = cache.GetCurrentEntry();
        Assert.Equal("800x600_linked", linked.GetPageKey());
        Assert.Equal(ControlIds("Project", "800x600_linked"), ElementIds(linked));

        linked.DispatchClientMessage("activate", new Dictionary<string, object> { { "id", "back" }, { "state", true } });
        Assert.Equal("800x600_start", cache.GetCurrentEntry().GetPageKey());
    }

    [Fact]
    public void APageFolderWithoutASizeOpensUnscaled()
    {
        string project = CopyProject();
        try
        {
            Directory.Move(Path.Combine(project, "pages", "800x600_linked"), Path.Combine(project, "pages", "box_help"));
            string start = Path.Combine(project, "pages", "800x600_start", "page.xml");
            File.WriteAllText(start, File.ReadAllText(start).Replace("\"800x600_linked\"", "\"box_help\""));
            TileCache cache = (TileCache)OpenCache(project, 1024, 768);

            cache.GetCurrentEntry().DispatchClientMessage("activate", new Dictionary<string, object> { { "id", "toLinked" }, { "state", true } });

            Assert.Equal("box_help", cache.GetCurrentEntry().GetPageKey());
            Assert.Equal(1d, cache.GetCurrentEntry().scaleX);
        }
        finally
        {
            Directory.Delete(project, true);
        }
    }

    [Fact]
    public void APageThatBreaksTheSchemaIsRefused()
    {
        string project = CopyProject();
        try
        {
            string linked = Path.Combine(project, "pages", "800x600_linked", "page.xml");
            File.WriteAllText(linked, File.ReadAllText(linked).Replace("<v:controls>", "<v:controls><v:unknownControl id=\"x\" name=\"x\" />"));
            TileCache cache = (TileCache)OpenCache(project, 800, 600);

            ConfigException error = Assert.Throws<ConfigException>(() => cache.GetCurrentEntry().DispatchClientMessage("activate", new Dictionary<string, object> { { "id", "toLinked" }, { "state", true } }));

            Assert.Equal((int)ExceptionId.FileNotValidSchema, error.GetCode());
            Assert.Equal("800x600_start", cache.GetCurrentEntry().GetPageKey());
        }
        finally
        {
            Directory.Delete(project, true);
        }
    }
}
