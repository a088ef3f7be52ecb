using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GaldaVio.Dom.Dynamic;

/// <summary>
/// A page as the program builds one: the server's GettextTranslator, a session's ProxyContext from
/// ContextFactory, controls from its ControlFactory registered in a DomDocument that is then shown.
/// Collects the data-point writes that leave the document (AddChangeListener).
/// </summary>
internal sealed class DomPage
{
    internal static readonly string WebRoot = FindWebRoot();
    internal readonly ProxyContext Proxy;
    internal readonly DomDocument Document = new DomDocument();
    internal readonly List<TimedValueItem> Writes = new List<TimedValueItem>();

    internal DomPage(params string[] languages)
    {
        string locale = Path.Combine(WebRoot, "locale");
        GettextTranslator context = new GettextTranslator();
        AppConfiguration configuration = new AppConfiguration();
        configuration.SetRetryAttempts(3);
        configuration.SetExpiryMinutes(60);
        context.SetAppConfiguration(configuration);
        context.SetRootPath(WebRoot + Path.DirectorySeparatorChar);
        context.SetCatalogDirectory(locale);
        context.SetSupportedLanguages(new HashSet<string>(Directory.GetDirectories(locale).Select(Path.GetFileName)));
        IStringResolver resolver = new ServiceStringResolver("http://localhost/strings/main", "strings");
        context.SetRecordSets(new Dictionary<string, IRecordProperties> { { "main", new ItemLoader("main", "http://localhost/strings/main", WebRoot, resolver) } });
        Proxy = new ContextFactory().CreateView(context);
        Proxy.SetUserLanguages(languages);
        Document.SetSettings(Proxy);
        Document.Initialize();
        Document.LoadAttributes();
        Document.AddChangeListener((sender, e) => Writes.Add(((EntryEventArgs)e).GetItemEntry()));
    }

    private static string FindWebRoot()
    {
        DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
        while (!File.Exists(Path.Combine(dir.FullName, "GaldaVio.csproj")))
        {
            dir = dir.Parent;
        }
        return Path.Combine(dir.FullName, "001_GaldaVio", "src", "remote", "SeltetecVis", "VisServerWebApp");
    }

    /// <summary>
    /// A control made by the session's ControlFactory, set up as the page loader does, with attributes by name.
    /// </summary>
    internal ElementNode Create(string key, string id, params string[] attributes)
    {
        ElementNode element = Proxy.GetControlFactory().CreateControl(key);
        element.SetSettings(Proxy);
        element.Initialize();
        element.FindItem("id").SetDisplayText(id);
        for (int i = 0; i < attributes.Length; i += 2)
        {
            DataField field = element.FindItem(attributes[i]);
            if (field.GetDefinition() != null)
            {
                field.SetLabel(attributes[i + 1]);
            }
            else
            {
                field.SetDisplayText(attributes[i + 1]);
            }
        }
        return element;
    }

    internal static void Bind(ElementNode element, string role, Guid domain, Guid item)
    {
        ((IProjectController)element).AddRegistration(role, new TimedValueItem(default(DateTime), domain, item, null));
    }

    /// <summary>
    /// The page file's environment: in a state, a display part of the element takes a component's settings.
    /// </summary>
    internal NamedOperation State(ElementNode element, string part, string state, string component, string attribute, string value)
    {
        ConfigResolver environment = element.GetDataStore();
        NameSetting setting = environment.FindItem(part) as NameSetting;
        if (setting == null)
        {
            setting = new NameSetting(part);
            setting.SetSettings(Proxy);
            setting.AddItem(new DualTextField("texts"));
            environment.AddItem(setting);
        }
        NamedOperation operation = new NamedOperation(state);
        DomOperationDefaults settings = ComponentFactory.Instance.CreateComponent(component);
        settings.SetSettings(Proxy);
        settings.SetName("component");
        settings.FindItem(attribute).SetDisplayText(value);
        operation.AddItem(settings);
        ((ItemCollection)setting.FindItem("texts")).AddItem(operation);
        return operation;
    }

    /// <summary>
    /// The state a display part shows while no value is known (the environment setting's display text).
    /// </summary>
    internal static void DefaultState(ElementNode element, string part, string state)
    {
        ((NameSetting)element.GetDataStore().FindItem(part)).GetTextField().SetStringValue(state);
    }

    /// <summary>
    /// A state whose settings a stacked layout picks by the value: one record per text, sharing the range.
    /// </summary>
    internal void Layout(ElementNode element, string part, string state, string component, string attribute, params string[] values)
    {
        NamedOperation operation = State(element, part, state, component, attribute, string.Empty);
        operation.Remove("component");
        LayoutSettings layout = new LayoutSettings("layout");
        layout.SetSettings(Proxy);
        foreach (string value in values)
        {
            BlankRecord record = new BlankRecord(layout.GetRecordsField().GetCount().ToString());
            DomOperationDefaults settings = ComponentFactory.Instance.CreateComponent(component);
            settings.SetName("component");
            settings.FindItem(attribute).SetDisplayText(value);
            record.AddItem(settings);
            layout.GetRecordsField().AddItem(record);
        }
        operation.AddItem(layout);
    }

    /// <summary>
    /// A client operation of a view (a choice of the page file): its type and its fields by name and value.
    /// </summary>
    internal void Choice(ElementNode view, string type, params string[] fields)
    {
        ItemCollection choices = (ItemCollection)view.FindItem("choices");
        ChoiceSetting choice = new ChoiceSetting();
        choice.SetSettings(Proxy);
        choice.SetName(choices.GetCount().ToString());
        choice.GetChoiceField().SetLabel(type);
        for (int i = 0; i < fields.Length; i += 2)
        {
            choice.AddItem(new DataField(fields[i], new StringValue(fields[i + 1])));
        }
        choices.AddItem(choice);
    }

    internal void Register(ElementNode element)
    {
        element.LoadAttributes();
        Document.AddChild(element);
    }

    /// <summary>
    /// Shows the page as the page cache does; the operations of building it are dropped.
    /// </summary>
    internal void Show()
    {
        Document.Add();
        Document.GoLive();
        Document.LoadDocument(new SizeScaler(new RenderOptions(), 0, 0, 0));
        Document.GetSubscriptions();
        Document.GetPendingOperations();
    }

    internal void Send(string message, string id, params object[] parameters)
    {
        IDictionary<string, object> p = new Dictionary<string, object> { { "id", id } };
        for (int i = 0; i < parameters.Length; i += 2)
        {
            p[(string)parameters[i]] = parameters[i + 1];
        }
        Document.DispatchClientMessage(message, p);
    }

    internal void Feed(Guid domain, Guid item, ValueBase value)
    {
        Document.OnNotified(this, new EntryEventArgs(new TimedValueItem(DateTime.Now, domain, item, value)));
    }

    internal void Feed(Guid domain, Guid item, double value)
    {
        Feed(domain, item, new DoubleValue(value));
    }

    /// <summary>
    /// The writes so far as "item=value" (value in invariant text); the list starts again.
    /// </summary>
    internal List<string> TakeWrites()
    {
        List<string> writes = Writes.Select(w => w.GetKey().GetSecondId() + "=" + ((ValueBase2)w.GetValue()).GetDisplayText()).ToList();
        Writes.Clear();
        return writes;
    }

    /// <summary>
    /// The display values the document recorded since the last call, as "id/part/field=value".
    /// </summary>
    internal List<string> TakeValues()
    {
        return Document.GetPendingOperations().Where(o => o.Name == "DomValue").SelectMany(o => o.Data)
            .Select(d => d["id"] + "/" + d["node"] + "/" + d["name"] + "=" + d["value"]).ToList();
    }
}
