using System;
using System.Collections.Generic;
using System.Linq;
using GaldaVio.Dom.Dynamic;
using Xunit;

/// <summary>
/// The page document around its controls: the operations a view asks for, in the session's language, and
/// the elements a container brings along and takes away again.
/// </summary>
public class DomDocumentTests
{
    private static readonly Guid Domain = new Guid(9, 0, 0, new byte[8]);
    private static readonly Guid Point = new Guid(1, 0, 0, new byte[8]);

    [Fact]
    public void AViewsOperationsReachTheClientInTheSessionsLanguage()
    {
        DomPage page = new DomPage("de-DE");
        ElementNode sheet = page.Create("sheetSelection", "q1");
        page.Choice(sheet, "message", "messageText", "Hallo");
        page.Choice(sheet, "setText", "target", "t1", "content", "Hi");
        page.Choice(sheet, "event");
        page.Register(sheet);
        page.Register(page.Create("textBox", "t1"));
        page.Show();

        page.Send("activate", "q1", "state", true);

        IList<ClientDomOperation> operations = page.Document.GetPendingOperations();
        Assert.Equal(new[] { "DomMessage", "DomValue", "DomEvent" }, operations.Select(o => o.Name));
        Assert.Equal("Hallo", operations[0].Data[0]["message"]);
        Assert.Equal("Hi", operations[1].Data[0]["value"]);
        Assert.Equal("Wollen Sie sich wirklich abmelden?", ((IDictionary<string, string>)operations[2].Data[0]["texts"])["question"]);
        Assert.True(page.Proxy.GetIsLocked());
    }

    [Fact]
    public void AContainersChildrenComeAndGoWithIt()
    {
        DomPage page = new DomPage();
        ContainerNode group = (ContainerNode)page.Create("groupBox", "g1");
        ElementNode light = page.Create("switch", "s1", "switchMode", "on");
        DomPage.Bind(light, "setValue", Domain, Point);
        group.AttachChild(light, "left");
        page.Register(group);
        page.Show();

        IDictionary<string, object> child = page.Document.BuildClientOperations()[0].Data.Single(e => "s1".Equals(e.ContainsKey("id") ? e["id"] : null));
        Assert.Equal("g1", child["parent"]);
        Assert.Equal("left", child["slot"]);
        page.Send("activate", "s1", "state", true);
        Assert.Single(page.TakeWrites());

        Assert.True(group.RemoveChildAt(0));
        page.Send("activate", "s1", "state", true);
        Assert.Empty(page.TakeWrites());
        Assert.Null(page.Document.FindElement("s1"));

        // a slot the page file left empty goes with the rest
        group.AttachChild(light, "left");
        group.AddPlaceholder("right");
        Assert.True(System.Threading.Tasks.Task.Run(() => group.Clear()).Wait(5000));
        Assert.Equal(0, group.GetChildCount());
        Assert.True(page.Document.RemoveChildAt(0));
        Assert.Null(page.Document.FindElement("g1"));
    }
    [Fact]
    public void SheetItemsAsTheWebServiceDeliversThemReachTheSheet()
    {
        DomPage page = new DomPage();
        ViewBase sheet = (ViewBase)page.Create("sheetSelection", "q1");
        RequestContext request = null;
        sheet.AddDataRequestHandler((sender, e) => request = e as RequestContext);
        page.Register(sheet);
        page.Show();
        System.Collections.ArrayList list = new System.Collections.ArrayList
        {
            new Dictionary<string, object> { { "Id", "1" }, { "DomId", Domain.ToString() }, { "ItemId", Point.ToString() }, { "Name", " Light " }, { "FriendlyDescription", "hall" } },
        };

        page.Send("sheetItems", "q1", "list", list);

        IDictionary<string, object> entry = ((IList<IDictionary<string, object>>)request.GetValues()["SceneItems"]).Single();
        Assert.Equal("Light", entry["displayName"]);
        Assert.Equal(Point.ToString(), entry["Item"]);
    }
}
