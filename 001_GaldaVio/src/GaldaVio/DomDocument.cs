using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Web;
using GaldaVio.Dom.Dynamic;
using GaldaVio.Model;
using log4net;
using NGettext;

internal sealed class DomDocument : LifecycleNode, IEventSource, ISubscriptionRegistry, IServiceLocator
{
    private static readonly ILog log = LogManager.GetLogger(typeof(DomDocument));

    #region Privates
    private DataField pageKeyField;
    private TextStyle textStyle;
    private ThemeOptions themeOptions;
    private ItemCollection children;
    private DomChangeRecorder recorder = new DomChangeRecorder();
    private Dictionary<string, ElementNode> elements = new Dictionary<string, ElementNode>();
    private NodeTracker tracker = new NodeTracker();
    private EventBroadcaster broadcaster = new EventBroadcaster();

    private event EventHandler childAdded = delegate { };
    private event EventHandler childRemoved = delegate { };
    private event EventHandler changed = delegate { };
    private event EventHandler stateChanged = delegate { };
    private event EventHandler layoutChanged = delegate { };
    private event EventHandler navigateRequested = delegate { };
    private event EventHandler backRequested = delegate { };
    private event EventHandler timeoutElapsed = delegate { };
    private event EventHandler scriptRequested = delegate { };
    #endregion

    internal int mode;
    internal int width;
    internal int height;
    internal int scaledWidth;
    internal int scaledHeight;
    internal double scaleX;
    internal double scaleY;
    internal string pageName;

    #region Constructor
    internal DomDocument()
    {
        SetTextStyle(new TextStyle(ResourceStringTable.GetString(-386579954)));
        AddItem(GetTextStyle());
        SetThemeOptions(new ThemeOptions(ResourceStringTable.GetString(-386579739)));
        AddItem(GetThemeOptions());
        SetChildren(new ItemCollection(false));
        GetChildren().SetName(ResourceStringTable.GetString(-386566281));
        AddItem(GetChildren());
        SetPageKeyField(new DataField(ResourceStringTable.GetString(-386567886), new StringValue()));
        AddItem(GetPageKeyField());
        nameItem.SetStringValue(ResourceStringTable.GetString(-386575993));
        idItem.SetStringValue(ResourceStringTable.GetString(-386575993));
        scaleX = 1d;
        scaleY = 1d;
    }
    #endregion

    #region Properties
    internal DataField GetPageKeyField()
    {
        return pageKeyField;
    }

    internal void SetPageKeyField(DataField node)
    {
        pageKeyField = node;
    }

    public TextStyle GetTextStyle()
    {
        return textStyle;
    }

    private void SetTextStyle(TextStyle style)
    {
        textStyle = style;
    }

    public ThemeOptions GetThemeOptions()
    {
        return themeOptions;
    }

    private void SetThemeOptions(ThemeOptions options)
    {
        themeOptions = options;
    }

    public ReportSettings GetReportSettings()
    {
        return null;
    }

    internal string GetPageKey()
    {
        return GetPageKeyField().GetStringValue();
    }

    internal void SetPageKey(string value)
    {
        GetPageKeyField().SetStringValue(value);
    }

    private ItemCollection GetChildren()
    {
        return children;
    }

    private void SetChildren(ItemCollection collection)
    {
        children = collection;
    }

    internal ProxyContext GetProxyContext()
    {
        return owner as ProxyContext;
    }
    #endregion

    #region Events
    public void AddChildAdded(EventHandler handler)
    {
        childAdded += handler;
    }

    public void RemoveChildAdded(EventHandler handler)
    {
        childAdded -= handler;
    }

    public void AddChildRemoved(EventHandler handler)
    {
        childRemoved += handler;
    }

    public void RemoveChildRemoved(EventHandler handler)
    {
        childRemoved -= handler;
    }

    public void AddChangeListener(EventHandler handler)
    {
        changed += handler;
    }

    public void RemoveChangeListener(EventHandler handler)
    {
        changed -= handler;
    }

    public void AddStateChanged(EventHandler handler)
    {
        stateChanged += handler;
    }

    public void RemoveStateChanged(EventHandler handler)
    {
        stateChanged -= handler;
    }

    public void AddLayoutChanged(EventHandler handler)
    {
        layoutChanged += handler;
    }

    public void RemoveLayoutChanged(EventHandler handler)
    {
        layoutChanged -= handler;
    }

    internal void AddNavigateRequested(EventHandler handler)
    {
        navigateRequested += handler;
    }

    internal void RemoveNavigateRequested(EventHandler handler)
    {
        navigateRequested -= handler;
    }

    internal void AddBackRequested(EventHandler handler)
    {
        backRequested += handler;
    }

    internal void RemoveBackRequested(EventHandler handler)
    {
        backRequested -= handler;
    }

    internal void AddTimeoutElapsed(EventHandler handler)
    {
        timeoutElapsed += handler;
    }

    internal void RemoveTimeoutElapsed(EventHandler handler)
    {
        timeoutElapsed -= handler;
    }

    internal void AddScriptRequested(EventHandler handler)
    {
        scriptRequested += handler;
    }

    internal void RemoveScriptRequested(EventHandler handler)
    {
        scriptRequested -= handler;
    }
    #endregion

    #region Overrides
    internal override void Initialize()
    {
        base.Initialize();
        GetThemeOptions().SetSettings(owner);
        GetTextStyle().SetSettings(owner);
        GetThemeOptions().Initialize();
        GetTextStyle().Initialize();
    }

    internal override void LoadAttributes()
    {
        base.LoadAttributes();
        GetThemeOptions().LoadAttributes();
        GetTextStyle().LoadAttributes();
    }

    internal override void Add()
    {
        base.Add();
        GetThemeOptions().Add();
        GetTextStyle().Add();
    }

    internal override void Remove()
    {
        base.Remove();
        GetThemeOptions().Remove();
        GetTextStyle().Remove();
    }

    internal override void GoLive()
    {
        base.GoLive();
        for (int i = 0; i < GetChildCount(); i++)
        {
            GetChildAt(i).GoLive();
        }
        GetThemeOptions().GoLive();
        GetTextStyle().GoLive();
        GetProxyContext().SetLastActivityTicks(DateTime.Now.Ticks);
        GetProxyContext().SetIsLocked(false);
    }

    internal override void Dispose()
    {
        base.Dispose();
        for (int i = 0; i < GetChildCount(); i++)
        {
            GetChildAt(i).Dispose();
        }
        GetThemeOptions().Dispose();
        GetTextStyle().Dispose();
    }
    #endregion

    #region Elements
    public int GetChildCount()
    {
        return GetChildren().GetCount();
    }

    public ElementNode GetChildAt(int index)
    {
        return GetChildren()[index] as ElementNode;
    }

    internal ElementNode FindElement(string id)
    {
        ElementNode element = null;
        elements.TryGetValue(id, out element);
        return element;
    }

    public void AddChild(ElementNode element)
    {
        GetChildren().AddItem(element);
        element.SetParent(this);
        element.SetHorizontalAnchor(4);
        element.SetVerticalAnchor(4);
        RegisterElement(this, new ItemEventArgs(element));
    }

    public bool RemoveChildAt(int index)
    {
        bool result = false;
        ElementNode element = GetChildren()[index] as ElementNode;
        if (element != null)
        {
            GetChildren().RemoveItemAt(index);
            element.SetParent(null);
            UnregisterElement(this, new ItemEventArgs(element));
            result = true;
        }
        return result;
    }

    internal void RegisterElement(object sender, ItemEventArgs args)
    {
        ElementNode element = args.GetItem();
        elements.Add(element.GetId(), element);
        element.AddRefreshedHandler(new EventHandler(recorder.OnDataChanged));
        element.AddDispatchHandler(new ElementNode.ItemChangedHandler(recorder.RecordValue));
        if (element is ViewBase)
        {
            ViewBase view = element as ViewBase;
            view.AddRequestHandler(new EventHandler(OnClientEvent));
            tracker.Track(view);
            view.AddDataChangedHandler(new EventHandler(broadcaster.NotifyDataChanged));
            view.AddRefreshHandler(new EventHandler(broadcaster.NotifyRefresh));
        }
        if (element is IHandlerRegistry)
        {
            broadcaster.AddListener(element as IHandlerRegistry);
        }
        if (element is IProjectController)
        {
            (element as IProjectController).AddValueWritten(new EventHandler(RelayValueChanged));
            (element as IProjectController).AddStateChanged(new EventHandler(RelayStateChanged));
            (element as IProjectController).AddLayoutChanged(new EventHandler(RelayLayoutChanged));
        }
        if (element is IEventSource)
        {
            IEventSource source = element as IEventSource;
            source.AddChildAdded(new EventHandler(OnChildAdded));
            source.AddChildRemoved(new EventHandler(OnChildRemoved));
            for (int i = 0; i < source.GetChildCount(); i++)
            {
                ElementNode child = source.GetChildAt(i);
                if (child != null)
                {
                    RegisterElement(source, new ItemEventArgs(child));
                }
            }
        }
        if (element is IStateNotifier)
        {
            (element as IStateNotifier).AddStarted(new EventHandler(OnElementAttached));
            (element as IStateNotifier).AddStopped(new EventHandler(OnElementDetached));
        }
        if (sender == this)
        {
            element.Add();
            childAdded(this, args);
        }
        recorder.RecordElementAdd(args);
    }

    internal void OnChildAdded(object sender, EventArgs args)
    {
        RegisterElement(sender, args as ItemEventArgs);
    }

    internal void OnChildRemoved(object sender, EventArgs args)
    {
        UnregisterElement(sender, args as ItemEventArgs);
    }

    internal void UnregisterElement(object sender, ItemEventArgs args)
    {
        ElementNode element = args.GetItem();
        elements.Remove(element.GetId());
        element.RemoveRefreshedHandler(new EventHandler(recorder.OnDataChanged));
        element.RemoveDispatchHandler(new ElementNode.ItemChangedHandler(recorder.RecordValue));
        if (element is ViewBase)
        {
            (element as ViewBase).RemoveRequestHandler(new EventHandler(OnClientEvent));
            (element as ViewBase).RemoveDataChangedHandler(new EventHandler(broadcaster.NotifyDataChanged));
            (element as ViewBase).RemoveRefreshHandler(new EventHandler(broadcaster.NotifyRefresh));
            tracker.Untrack(element as ViewBase);
        }
        if (element is IHandlerRegistry)
        {
            broadcaster.RemoveListener(element as IHandlerRegistry);
        }
        if (element is IProjectController)
        {
            (element as IProjectController).RemoveValueWritten(new EventHandler(RelayValueChanged));
            (element as IProjectController).RemoveStateChanged(new EventHandler(RelayStateChanged));
            (element as IProjectController).RemoveLayoutChanged(new EventHandler(RelayLayoutChanged));
        }
        if (element is IEventSource)
        {
            IEventSource source = element as IEventSource;
            source.RemoveChildAdded(new EventHandler(OnChildAdded));
            source.RemoveChildRemoved(new EventHandler(OnChildRemoved));
            for (int i = 0; i < source.GetChildCount(); i++)
            {
                ElementNode child = source.GetChildAt(i);
                if (child != null)
                {
                    UnregisterElement(source, new ItemEventArgs(child));
                }
            }
        }
        if (element is IStateNotifier)
        {
            (element as IStateNotifier).RemoveStopped(new EventHandler(OnElementDetached));
            (element as IStateNotifier).RemoveStarted(new EventHandler(OnElementAttached));
        }
        if (sender == this)
        {
            childRemoved(this, args);
            element.Remove();
        }
    }

    internal void OnElementDetached(object sender, EventArgs args)
    {
        MessageEventArgs2 message = args as MessageEventArgs2;
        ElementNode element;
        if (message != null && elements.TryGetValue(message.GetMessage(), out element))
        {
            DetachRecursive(element);
            recorder.RecordElementHide(element);
        }
    }

    internal void DetachRecursive(ElementNode element)
    {
        element.RemoveRefreshedHandler(new EventHandler(recorder.OnDataChanged));
        element.RemoveDispatchHandler(new ElementNode.ItemChangedHandler(recorder.RecordValue));
        if (element is IEventSource)
        {
            IEventSource source = element as IEventSource;
            for (int i = 0; i < source.GetChildCount(); i++)
            {
                ElementNode child = source.GetChildAt(i);
                if (child != null)
                {
                    DetachRecursive(child);
                }
            }
        }
    }

    internal void OnElementAttached(object sender, EventArgs args)
    {
        MessageEventArgs2 message = args as MessageEventArgs2;
        ElementNode element;
        if (message != null && elements.TryGetValue(message.GetMessage(), out element))
        {
            AttachRecursive(element);
            recorder.RecordElementShow(element);
        }
    }

    internal void AttachRecursive(ElementNode element)
    {
        element.AddRefreshedHandler(new EventHandler(recorder.OnDataChanged));
        element.AddDispatchHandler(new ElementNode.ItemChangedHandler(recorder.RecordValue));
        if (element is IEventSource)
        {
            IEventSource source = element as IEventSource;
            for (int i = 0; i < source.GetChildCount(); i++)
            {
                ElementNode child = source.GetChildAt(i);
                if (child != null)
                {
                    AttachRecursive(child);
                }
            }
        }
    }
    #endregion

    #region Client operations
    internal IList<ClientDomOperation> BuildClientOperations()
    {
        IList<ClientDomOperation> operations = ClientDomOperation.CreateWithEmptyData(ResourceStringTable.GetString(-386567522));
        for (int i = 0; i < GetChildCount(); i++)
        {
            ElementNode element = GetChildAt(i);
            if (element != null)
            {
                element.BuildClientDictionary(operations[0]);
            }
        }
        ClientDomOperation documentOperation = new ClientDomOperation(ResourceStringTable.GetString(-386567501));
        IDictionary<string, object> data = new Dictionary<string, object>();
        data.Add(ResourceStringTable.GetString(-386575970), ResourceStringTable.GetString(-386575993));
        data.Add(ResourceStringTable.GetString(-386576231), scaledWidth.ToString());
        data.Add(ResourceStringTable.GetString(-386576246), scaledHeight.ToString());
        IList<IDictionary<string, object>> nodes = new List<IDictionary<string, object>>();
        data.Add(ResourceStringTable.GetString(-386566281), nodes);
        documentOperation.Data.Add(data);
        nodes.Add(ElementNode.CreateNodeDictionary(GetThemeOptions()));
        nodes.Add(ElementNode.CreateNodeDictionary(GetTextStyle()));
        operations.Add(documentOperation);
        return operations;
    }

    internal void RelayValueChanged(object sender, EventArgs args)
    {
        changed(sender, args);
    }

    internal void RelayStateChanged(object sender, EventArgs args)
    {
        stateChanged(sender, args);
    }

    internal void RelayLayoutChanged(object sender, EventArgs args)
    {
        layoutChanged(sender, args);
    }

    internal void DispatchClientMessage(string message, IDictionary<string, object> parameters)
    {
        GetProxyContext().SetLastActivityTicks(DateTime.Now.Ticks);
        if (message == ResourceStringTable.GetString(-386567512) || message == ResourceStringTable.GetString(-386567486))
        {
            GetProxyContext().SetIsLocked(false);
        }
        if (!TryHandleStateChange(message, parameters) && !TryHandleActionCall(message, parameters) && !TryHandleLabeledData(message, parameters) && !TryHandleSheetItems(message, parameters) && !TryHandleCommandCall(message, parameters))
        {
            DispatchGenericMessage(message, parameters);
        }
    }

    private bool TryHandleCommandCall(string message, IDictionary<string, object> parameters)
    {
        bool handled = false;
        if (message == ResourceStringTable.GetString(-386567426) || message == ResourceStringTable.GetString(-386567655))
        {
            handled = true;
            ClientScriptCall call = null;
            if (message == ResourceStringTable.GetString(-386567426))
            {
                call = new ClientScriptCall(message, parameters[ResourceStringTable.GetString(-386567632)] as IDictionary<string, object>);
            }
            else
            {
                call = new ClientScriptCall(message, null);
            }
            string id = parameters[ResourceStringTable.GetString(-386575970)] as string;
            ElementNode element = null;
            if (elements.TryGetValue(id, out element))
            {
                element.Accepts(null, call);
            }
        }
        return handled;
    }

    private bool TryHandleSheetItems(string message, IDictionary<string, object> parameters)
    {
        bool handled = false;
        if (message == ResourceStringTable.GetString(-386567618))
        {
            handled = true;
            object value = null;
            parameters.TryGetValue(ResourceStringTable.GetString(-386567599), out value);
            if (value is System.Collections.ICollection)
            {
                object[] entries = new System.Collections.ArrayList(value as System.Collections.ICollection).ToArray();
                IDictionary<string, object> items = new Dictionary<string, object>();
                for (int i = 0; i < entries.Length; i++)
                {
                    AlexaSheetItemInformationModel model = new AlexaSheetItemInformationModel();
                    if (model.PopulateFromDictionary(entries[i]))
                    {
                        items.Add(i.ToString(), model);
                    }
                }
                DictionaryModel dictionaryModel = new DictionaryModel(items);
                string id = parameters[ResourceStringTable.GetString(-386575970)] as string;
                ElementNode element = null;
                if (elements.TryGetValue(id, out element))
                {
                    element.Accepts(null, dictionaryModel);
                }
            }
        }
        return handled;
    }

    private bool TryHandleLabeledData(string message, IDictionary<string, object> parameters)
    {
        bool handled = false;
        if (message == ResourceStringTable.GetString(-386567616))
        {
            handled = true;
            object value = null;
            parameters.TryGetValue(ResourceStringTable.GetString(-386567561), out value);
            LabeledModel model = new LabeledModel(value as IDictionary<string, object>, parameters[ResourceStringTable.GetString(-386565165)] as string);
            string id = parameters[ResourceStringTable.GetString(-386575970)] as string;
            ElementNode element = null;
            if (elements.TryGetValue(id, out element))
            {
                element.Accepts(null, model);
            }
        }
        return handled;
    }

    private bool TryHandleActionCall(string message, IDictionary<string, object> parameters)
    {
        bool handled = false;
        if (message == ResourceStringTable.GetString(-386567572) || message == ResourceStringTable.GetString(-386567247))
        {
            handled = true;
            ClientScriptCall call = null;
            if (message == ResourceStringTable.GetString(-386567572))
            {
                call = new ClientScriptCall(message, parameters[ResourceStringTable.GetString(-386567214)] as IDictionary<string, object>);
            }
            else
            {
                call = new ClientScriptCall(message, null);
            }
            string id = parameters[ResourceStringTable.GetString(-386575970)] as string;
            ElementNode element = null;
            if (elements.TryGetValue(id, out element))
            {
                element.Accepts(null, call);
            }
        }
        return handled;
    }

    private bool TryHandleStateChange(string message, IDictionary<string, object> parameters)
    {
        bool handled = false;
        string id = parameters[ResourceStringTable.GetString(-386575970)] as string;
        if (id != null)
        {
            if (message == ResourceStringTable.GetString(-386567225))
            {
                handled = true;
                bool flag = GetStateFlag(parameters);
                if (parameters.Keys.Contains(ResourceStringTable.GetString(-386567181)))
                {
                    SetElementLocked(id, flag, (bool)parameters[ResourceStringTable.GetString(-386567181)]);
                }
                ActivateElement(id, flag);
            }
            else if (message == ResourceStringTable.GetString(-386567197))
            {
                handled = true;
                bool flag = GetStateFlag(parameters);
                IncreaseElement(id, flag);
            }
            else if (message == ResourceStringTable.GetString(-386567403))
            {
                handled = true;
                bool flag = GetStateFlag(parameters);
                ResetElement(id, flag);
            }
            else if (message == ResourceStringTable.GetString(-386567416))
            {
                handled = true;
                bool flag = GetStateFlag(parameters);
                ConfirmElement(id, flag);
            }
        }
        return handled;
    }

    private bool GetStateFlag(IDictionary<string, object> parameters)
    {
        return (bool)parameters[ResourceStringTable.GetString(-386567388)];
    }

    private void DispatchGenericMessage(string message, IDictionary<string, object> parameters)
    {
        ValueChangeArgs args = TypeResolver.Instance.CreateFromTypeName(message, parameters);
        if (args != null)
        {
            RouteToElement(null, args);
        }
    }

    internal void RouteToElement(object sender, ValueChangeArgs args)
    {
        ElementNode element = null;
        if (elements.TryGetValue(args.GetId(), out element))
        {
            element.Accepts(sender, args);
        }
    }

    internal void ActivateElement(string id, bool value)
    {
        ElementNode element = null;
        if (elements.TryGetValue(id, out element))
        {
            element.HandleActivate(value);
        }
    }

    internal void SetElementLocked(string id, bool value, bool secondValue)
    {
        ElementNode element = null;
        if (elements.TryGetValue(id, out element))
        {
            element.SetLocked(value, secondValue);
        }
    }

    internal void IncreaseElement(string id, bool value)
    {
        ElementNode element = null;
        if (elements.TryGetValue(id, out element))
        {
            element.HandleIncrease(value);
        }
    }

    internal void ResetElement(string id, bool value)
    {
        ElementNode element = null;
        if (elements.TryGetValue(id, out element))
        {
            element.HandleReset(value);
        }
    }

    internal void ConfirmElement(string id, bool value)
    {
        ElementNode element = null;
        if (elements.TryGetValue(id, out element))
        {
            element.HandleConfirm(value);
        }
    }

    internal IList<ClientDomOperation> GetPendingOperations()
    {
        return recorder.TakeOperations();
    }
    #endregion

    #region Subscriptions
    public HashSet<Guid> GetActiveIds()
    {
        HashSet<Guid> ids = new HashSet<Guid>();
        foreach (KeyValuePair<string, ElementNode> pair in elements)
        {
            if (pair.Value is IProjectController)
            {
                (pair.Value as IProjectController).CollectActiveIds(ids);
            }
        }
        return ids;
    }

    public IDictionary<Guid, HashSet<GuidPairKey>> GetSubscriptions()
    {
        IDictionary<Guid, HashSet<GuidPairKey>> subscriptions = new Dictionary<Guid, HashSet<GuidPairKey>>();
        foreach (KeyValuePair<string, ElementNode> pair in elements)
        {
            if (pair.Value is IProjectController)
            {
                (pair.Value as IProjectController).CollectSubscriptions(subscriptions);
            }
        }
        return subscriptions;
    }

    public void OnNotified(object sender, EntryEventArgs args)
    {
        foreach (KeyValuePair<string, ElementNode> pair in elements)
        {
            IProjectController controller = pair.Value as IProjectController;
            ViewBase view = pair.Value as ViewBase;
            if (controller != null && controller.IsSubscribedTo(args.GetEntry().GetKey()) && (args.GetItemEntry() != null || view is SeriesExporter))
            {
                if (view == null || view.IsLive())
                {
                    controller.NotifyItemChanged(sender, args);
                }
            }
        }
    }

    internal void FlushUpdates(bool checkTimeout)
    {
        if (checkTimeout && GetProxyContext().GetInactivityTimeoutTicks() != 0L && !GetProxyContext().GetIsLocked())
        {
            if (DateTime.Now.Ticks - GetProxyContext().GetLastActivityTicks() >= GetProxyContext().GetInactivityTimeoutTicks())
            {
                ChoiceSetting choice = new ChoiceSetting();
                choice.SetSettings(GetProxyContext());
                choice.SetSelectedIndex(18);
                ItemCollection items = new ItemCollection(false);
                items.AddItem(choice);
                timeoutElapsed(this, new ContextEventArgs(items));
                return;
            }
        }
        foreach (KeyValuePair<string, ElementNode> pair in elements)
        {
            if (pair.Value is IProjectController)
            {
                (pair.Value as IProjectController).SaveAll();
            }
        }
    }
    #endregion

    #region Client events
    internal void OnClientEvent(object sender, EventArgs args)
    {
        if (!(sender is ViewBase) || !(args is ContextEventArgs))
        {
            return;
        }
        if (args is ScopedDataRequest && sender is ViewerPanel)
        {
            SendViewerOperation(sender as ViewerPanel, (args as ScopedDataRequest).GetArguments());
            return;
        }
        if (args is ScopedDataRequest && sender is DynamicPanel)
        {
            SendDynamicPanelOperation(sender as DynamicPanel, (args as ScopedDataRequest).GetArguments());
            return;
        }
        if (sender is ClientSubscriptionSession)
        {
            ClientSubscriptionSession session = sender as ClientSubscriptionSession;
            if (args is NodeContext2)
            {
                SendSubscriptionDelete(session, (args as NodeContext2).GetAttributes());
                return;
            }
            if (args is ItemContext)
            {
                SendRawValue(session, (args as ItemContext).GetOwner());
                return;
            }
        }
        else if (sender is InitialViewOperation)
        {
            InitialViewOperation view = sender as InitialViewOperation;
            if (args is NodeContext)
            {
                SendAttach(view, args as NodeContext);
                return;
            }
            if (args is RowSetController)
            {
                SendStyle(view, args as RowSetController);
                return;
            }
        }
        else if (sender is SettingsPanel2)
        {
            SettingsPanel2 panel = sender as SettingsPanel2;
            if (args is NodeContext)
            {
                SendHide(panel, args as NodeContext);
                return;
            }
            if (args is RowSetController)
            {
                SendCss(panel, args as RowSetController);
                return;
            }
        }
        else if (sender is ControlPanel)
        {
            ControlPanel panel = sender as ControlPanel;
            if (args is RowSetController)
            {
                SendClass(panel, args as RowSetController);
                return;
            }
            if (args is NodeContext)
            {
                SendShow(panel, args as NodeContext);
                return;
            }
        }
        else
        {
            foreach (DictionaryEntry entry in (args as ContextEventArgs).GetContext())
            {
                ChoiceSetting choice = entry.Value as ChoiceSetting;
                if (choice != null)
                {
                    HandleChoice(sender, choice);
                }
            }
        }
    }

    private void HandleChoice(object sender, ChoiceSetting choice)
    {
        if (log.IsDebugEnabled)
        {
            log.Debug(ResourceStringTable.GetString(-386567340) + choice.GetSelectedIndex());
        }
        switch (choice.GetSelectedIndex())
        {
            case 1:
                ItemCollection navigateItems = new ItemCollection(false);
                navigateItems.AddItem(choice);
                navigateRequested(this, new ContextEventArgs(navigateItems));
                return;
            case 0:
                ApplyChoiceLabel(choice);
                return;
            case 2:
                recorder.RecordMessage(choice.FindItem(ResourceStringTable.GetString(-386565754)).GetStringValue());
                return;
            case 3:
                tracker.Activate(choice.FindItem(ResourceStringTable.GetString(-386567307)).GetStringValue());
                return;
            case 4:
                ItemCollection backItems = new ItemCollection(false);
                backItems.AddItem(choice);
                backRequested(this, new ContextEventArgs(backItems));
                return;
            case 8:
                string label = choice.FindItem(ResourceStringTable.GetString(-386567320)).GetStringValue();
                string target = choice.FindItem(ResourceStringTable.GetString(-386565735)).GetStringValue();
                if (target != null && target != string.Empty && label != null)
                {
                    SetElementLabel(target, label);
                    return;
                }
                break;
            case 13:
                SendEventOperation(sender);
                return;
            case 14:
                SendReplace(sender, choice.FindItem(ResourceStringTable.GetString(-386566058)));
                return;
            case 19:
                if (log.IsDebugEnabled)
                {
                    log.Debug(ResourceStringTable.GetString(-386569070));
                }
                RequestContext result = (sender as SheetSelectionModel).BuildSheetResult(choice);
                if (result != null && result.GetContext().GetCount() > 0)
                {
                    if (choice.ContainsItem(ResourceStringTable.GetString(-386567886)))
                    {
                        scriptRequested(this, result);
                    }
                }
                else if (log.IsWarnEnabled)
                {
                    log.Warn(ResourceStringTable.GetString(-386569036) + result);
                }
                if (sender is SheetSelectionModel)
                {
                    SendSheetResult(sender as SheetSelectionModel, result);
                    return;
                }
                break;
            case 20:
                recorder.AddResetOperation();
                return;
            case 22:
                recorder.AddClearOperation();
                return;
            default:
                if (log.IsWarnEnabled)
                {
                    log.Warn(ResourceStringTable.GetString(-386569045) + choice.GetChoiceField());
                }
                break;
        }
    }

    private void SendSheetResult(SheetSelectionModel view, RequestContext result)
    {
        if (view != null && result != null)
        {
            IList<AlexaSheetItemInformationModel> items = new List<AlexaSheetItemInformationModel>();
            if (result.GetValues() != null)
            {
                CollectSheetItems(items, result.GetValues(), result.GetItems());
            }
            SendSheetRows(view, items);
        }
    }

    private void CollectSheetItems(IList<AlexaSheetItemInformationModel> items, IDictionary<string, object> values, IList<TimedKey> keys)
    {
        int index = 0;
        if (values.ContainsKey(ResourceStringTable.GetString(-386569022)))
        {
            foreach (IDictionary<string, object> entry in values[ResourceStringTable.GetString(-386569022)] as IList<IDictionary<string, object>>)
            {
                Guid firstId = new Guid(entry[ResourceStringTable.GetString(-386568975)] as string);
                Guid secondId = new Guid(entry[ResourceStringTable.GetString(-386568963)] as string);
                string caption = entry[ResourceStringTable.GetString(-386568982)] as string;
                string description = entry[ResourceStringTable.GetString(-386569190)] as string;
                bool included = true;
                if (keys != null)
                {
                    included = false;
                    foreach (TimedKey timedKey in keys)
                    {
                        if (timedKey.key.GetFirstId() == firstId && timedKey.key.GetSecondId() == secondId)
                        {
                            included = true;
                            break;
                        }
                    }
                }
                if (included)
                {
                    items.Add(new AlexaSheetItemInformationModel(ResourceStringTable.GetString(-386569206) + index, firstId.ToString(), secondId.ToString(), caption, description));
                    index++;
                }
            }
        }
    }

    private void SendSheetRows(object sender, IList<AlexaSheetItemInformationModel> items)
    {
        SheetSelectionModel view = sender as SheetSelectionModel;
        if (view != null)
        {
            IDictionary<string, object> settings = new Dictionary<string, object>();
            string language = view.GetDataStore().GetLanguage();
            AddScale(settings, language);
            IDictionary<string, string> attributes = new Dictionary<string, string>();
            attributes.Add(ResourceStringTable.GetString(-386575970), view.GetId());
            attributes.Add(ResourceStringTable.GetString(-386569152), ErrorMessages.GetSheetTitle());
            AddBasePath(attributes, view.GetModeSetting().GetStringValue());
            AddResourceLocations(attributes, language);
            attributes.Add(ResourceStringTable.GetString(-386568713), view.GetFooterLabel().GetCaptionValue());
            attributes.Add(ResourceStringTable.GetString(-386578625), view.GetHeaderLabel().GetCaptionValue());
            attributes.Add(ResourceStringTable.GetString(-386568934), view.GetStatusLabel().GetCaptionValue());
            attributes.Add(ResourceStringTable.GetString(-386568947), view.GetHelpLabel().GetCaptionValue());
            Catalog catalog = GetProxyContext().GetCatalog();
            IDictionary<string, string> texts = new Dictionary<string, string>();
            texts.Add(ResourceStringTable.GetString(-386568922), Translate(catalog, -386568879));
            texts.Add(ResourceStringTable.GetString(-386568868), Translate(catalog, -386568843));
            texts.Add(ResourceStringTable.GetString(-386568558), Translate(catalog, -386568561));
            texts.Add(ResourceStringTable.GetString(-386568538), Translate(catalog, -386568481));
            texts.Add(ResourceStringTable.GetString(-386568470), Translate(catalog, -386568682));
            recorder.AddRowOperation(settings, attributes, items, texts);
            GetProxyContext().SetIsLocked(true);
        }
    }

    private void SortRows(IDictionary<string, object> data)
    {
        ((List<IDictionary<string, object>>)data[ResourceStringTable.GetString(-386568702)]).Sort((first, second) =>
        {
            int firstOrder = Convert.ToInt32(first[ResourceStringTable.GetString(-386567536)]);
            int secondOrder = Convert.ToInt32(second[ResourceStringTable.GetString(-386567536)]);
            return firstOrder - secondOrder;
        });
    }

    private void SortEntries(IDictionary<string, object> data)
    {
        ((List<IDictionary<string, object>>)data[ResourceStringTable.GetString(-386569022)]).Sort((first, second) =>
        {
            int firstOrder = Convert.ToInt32(first[ResourceStringTable.GetString(-386567536)]);
            int secondOrder = Convert.ToInt32(second[ResourceStringTable.GetString(-386567536)]);
            return firstOrder - secondOrder;
        });
    }

    private void SendViewerOperation(ViewerPanel panel, IDictionary<string, object> data)
    {
        SortRows(data);
        IDictionary<string, object> settings = new Dictionary<string, object>();
        string language = panel.GetDataStore().GetLanguage();
        if (panel.GetAutoRefreshSetting().GetBoolValue())
        {
            settings.Add(ResourceStringTable.GetString(-386568655), panel.GetPageIndexSetting().GetIntValue());
            settings.Add(ResourceStringTable.GetString(-386568644), panel.GetPageCountSetting().GetIntValue());
        }
        settings.Add(ResourceStringTable.GetString(-386568666), panel.GetZoomSetting().GetIntValue());
        AddScale(settings, language);
        IDictionary<string, string> attributes = new Dictionary<string, string>();
        attributes.Add(ResourceStringTable.GetString(-386575970), panel.GetId());
        attributes.Add(ResourceStringTable.GetString(-386569152), panel.GetHeader().GetTitleField().GetDisplayText());
        AddBasePath(attributes, panel.GetModeSetting().GetStringValue());
        AddResourceLocations(attributes, language);
        attributes.Add(ResourceStringTable.GetString(-386578625), panel.GetHeaderLabel().GetCaptionValue());
        attributes.Add(ResourceStringTable.GetString(-386568713), panel.GetFooterLabel().GetCaptionValue());
        attributes.Add(ResourceStringTable.GetString(-386568934), panel.GetStatusLabel().GetCaptionValue());
        attributes.Add(ResourceStringTable.GetString(-386568947), panel.GetHelpLabel().GetCaptionValue());
        attributes.Add(ResourceStringTable.GetString(-386578453), panel.GetModeSetting().GetStringValue());
        Catalog catalog = GetProxyContext().GetCatalog();
        IDictionary<string, string> texts = new Dictionary<string, string>();
        texts.Add(ResourceStringTable.GetString(-386568622), Translate(catalog, -386568612));
        texts.Add(ResourceStringTable.GetString(-386568634), Translate(catalog, -386568591));
        texts.Add(ResourceStringTable.GetString(-386568580), Translate(catalog, -386568299));
        texts.Add(ResourceStringTable.GetString(-386568318), Translate(catalog, -386568308));
        texts.Add(ResourceStringTable.GetString(-386568263), Translate(catalog, -386568278));
        texts.Add(ResourceStringTable.GetString(-386568225), Translate(catalog, -386568278));
        texts.Add(ResourceStringTable.GetString(-386568205), Translate(catalog, -386576855));
        texts.Add(ResourceStringTable.GetString(-386568193), Translate(catalog, -386568214));
        texts.Add(ResourceStringTable.GetString(-386568427), Translate(catalog, -386568444));
        texts.Add(ResourceStringTable.GetString(-386568922), Translate(catalog, -386568879));
        texts.Add(ResourceStringTable.GetString(-386568397), Translate(catalog, -386568416));
        texts.Add(ResourceStringTable.GetString(-386568403), Translate(catalog, -386568377));
        texts.Add(ResourceStringTable.GetString(-386570088), Translate(catalog, -386570056));
        texts.Add(ResourceStringTable.GetString(-386570019), Translate(catalog, -386570008));
        texts.Add(ResourceStringTable.GetString(-386570182), Translate(catalog, -386570145));
        texts.Add(ResourceStringTable.GetString(-386569815), Translate(catalog, -386569762));
        texts.Add(ResourceStringTable.GetString(-386569734), Translate(catalog, -386569967));
        texts.Add(ResourceStringTable.GetString(-386569969), Translate(catalog, -386569948));
        texts.Add(ResourceStringTable.GetString(-386569920), Translate(catalog, -386569869));
        texts.Add(ResourceStringTable.GetString(-386569887), Translate(catalog, -386569582));
        texts.Add(ResourceStringTable.GetString(-386569570), Translate(catalog, -386569549));
        texts.Add(ResourceStringTable.GetString(-386569564), Translate(catalog, -386569512));
        texts.Add(ResourceStringTable.GetString(-386569528), Translate(catalog, -386569474));
        texts.Add(ResourceStringTable.GetString(-386569494), Translate(catalog, -386569700));
        texts.Add(ResourceStringTable.GetString(-386569713), Translate(catalog, -386569690));
        texts.Add(ResourceStringTable.GetString(-386569638), EncodeHtml(catalog.GetString(ResourceStringTable.GetString(-386569614), 15)));
        texts.Add(ResourceStringTable.GetString(-386569622), EncodeHtml(catalog.GetString(ResourceStringTable.GetString(-386569614), 30)));
        texts.Add(ResourceStringTable.GetString(-386569342), EncodeHtml(catalog.GetString(ResourceStringTable.GetString(-386569614), 45)));
        texts.Add(ResourceStringTable.GetString(-386569286), EncodeHtml(catalog.GetString(ResourceStringTable.GetString(-386569614), 60)));
        texts.Add(ResourceStringTable.GetString(-386569262), Translate(catalog, -386569262));
        texts.Add(ResourceStringTable.GetString(-386569253), Translate(catalog, -386569253));
        texts.Add(ResourceStringTable.GetString(-386569276), Translate(catalog, -386569276));
        texts.Add(ResourceStringTable.GetString(-386569267), Translate(catalog, -386569267));
        texts.Add(ResourceStringTable.GetString(-386569226), Translate(catalog, -386569226));
        texts.Add(ResourceStringTable.GetString(-386569217), Translate(catalog, -386569217));
        texts.Add(ResourceStringTable.GetString(-386569240), Translate(catalog, -386569240));
        texts.Add(ResourceStringTable.GetString(-386569455), Translate(catalog, -386569455));
        texts.Add(ResourceStringTable.GetString(-386576797), Translate(catalog, -386569445));
        texts.Add(ResourceStringTable.GetString(-386576495), Translate(catalog, -386569463));
        texts.Add(ResourceStringTable.GetString(-386576481), Translate(catalog, -386569417));
        texts.Add(ResourceStringTable.GetString(-386576501), Translate(catalog, -386569437));
        recorder.AddInsertOperation(settings, attributes, data, texts);
    }

    private void SendDynamicPanelOperation(DynamicPanel panel, IDictionary<string, object> arguments)
    {
        IDictionary<string, object> settings = new Dictionary<string, object>();
        string language = panel.GetDataStore().GetLanguage();
        if (panel.GetAutoRefreshSetting().GetBoolValue())
        {
            settings.Add(ResourceStringTable.GetString(-386568655), panel.GetPageIndexSetting().GetIntValue());
            settings.Add(ResourceStringTable.GetString(-386568644), panel.GetPageCountSetting().GetIntValue());
        }
        settings.Add(ResourceStringTable.GetString(-386568666), panel.GetZoomSetting().GetIntValue());
        AddScale(settings, language);
        IDictionary<string, string> attributes = new Dictionary<string, string>();
        attributes.Add(ResourceStringTable.GetString(-386575970), panel.GetId());
        attributes.Add(ResourceStringTable.GetString(-386569152), panel.GetHeader().GetTitleField().GetDisplayText());
        AddBasePath(attributes, panel.GetModeSetting().GetStringValue());
        AddResourceLocations(attributes, language);
        attributes.Add(ResourceStringTable.GetString(-386578625), panel.GetHeaderLabel().GetCaptionValue());
        attributes.Add(ResourceStringTable.GetString(-386568713), panel.GetFooterLabel().GetCaptionValue());
        attributes.Add(ResourceStringTable.GetString(-386568934), panel.GetStatusLabel().GetCaptionValue());
        attributes.Add(ResourceStringTable.GetString(-386568947), panel.GetHelpLabel().GetCaptionValue());
        attributes.Add(ResourceStringTable.GetString(-386578453), panel.GetModeSetting().GetStringValue());
        Catalog catalog = GetProxyContext().GetCatalog();
        IDictionary<string, string> texts = new Dictionary<string, string>();
        texts.Add(ResourceStringTable.GetString(-386568922), Translate(catalog, -386568879));
        texts.Add(ResourceStringTable.GetString(-386568397), Translate(catalog, -386568416));
        texts.Add(ResourceStringTable.GetString(-386569388), Translate(catalog, -386569404));
        texts.Add(ResourceStringTable.GetString(-386569356), Translate(catalog, -386569371));
        texts.Add(ResourceStringTable.GetString(-386571114), Translate(catalog, -386571133));
        texts.Add(ResourceStringTable.GetString(-386571088), Translate(catalog, -386571073));
        texts.Add(ResourceStringTable.GetString(-386571090), Translate(catalog, -386571047));
        texts.Add(ResourceStringTable.GetString(-386571068), Translate(catalog, -386571018));
        texts.Add(ResourceStringTable.GetString(-386571028), Translate(catalog, -386571262));
        texts.Add(ResourceStringTable.GetString(-386571208), Translate(catalog, -386571227));
        texts.Add(ResourceStringTable.GetString(-386571174), Translate(catalog, -386571192));
        texts.Add(ResourceStringTable.GetString(-386569734), Translate(catalog, -386569967));
        texts.Add(ResourceStringTable.GetString(-386568580), Translate(catalog, -386568299));
        recorder.AddUpdateOperation(settings, attributes, arguments, texts);
    }

    private string EncodeHtml(string text)
    {
        return HttpUtility.HtmlEncode(text);
    }

    private string Translate(Catalog catalog, int messageId)
    {
        return EncodeHtml(catalog.GetString(ResourceStringTable.GetString(messageId)));
    }

    private void AddScale(IDictionary<string, object> settings, string language)
    {
        settings.Add(ResourceStringTable.GetString(-386569158), scaleX);
        settings.Add(ResourceStringTable.GetString(-386569171), scaleY);
        settings.Add(ResourceStringTable.GetString(-386566569), language);
    }

    private void AddBasePath(IDictionary<string, string> attributes, string mode)
    {
        if (mode == ResourceStringTable.GetString(-386578658))
        {
            attributes.Add(ResourceStringTable.GetString(-386569137), owner.GetResourceProvider().GetBasePath());
        }
        else if (mode == ResourceStringTable.GetString(-386569113))
        {
            attributes.Add(ResourceStringTable.GetString(-386569137), owner.GetResourceProvider().GetBasePath() + ResourceStringTable.GetString(-386568813));
        }
    }

    private void AddResourceLocations(IDictionary<string, string> attributes, string language)
    {
        attributes.Add(ResourceStringTable.GetString(-386568832), owner.GetResourceProvider().GetStyleSheetPath(language));
        attributes.Add(ResourceStringTable.GetString(-386568780), owner.GetResourceProvider().GetScriptPath(language));
        attributes.Add(ResourceStringTable.GetString(-386568790), owner.GetResourceProvider().GetLocalePath(language));
        attributes.Add(ResourceStringTable.GetString(-386568767), Path.GetFileName(owner.GetResourceProvider().GetTemplatePath()));
        attributes.Add(ResourceStringTable.GetString(-386566792), owner.GetResourceProvider().GetResourcePath(language));
    }

    private void SendSubscriptionDelete(ClientSubscriptionSession session, IDictionary<string, object> data)
    {
        SortEntries(data);
        IDictionary<string, object> settings = new Dictionary<string, object>();
        string language = session.GetDataStore().GetLanguage();
        if (session.GetEnabledSetting().GetBoolValue())
        {
            settings.Add(ResourceStringTable.GetString(-386568655), session.GetLimitSetting().GetIntValue());
            settings.Add(ResourceStringTable.GetString(-386568644), session.GetOffsetSetting().GetIntValue());
        }
        settings.Add(ResourceStringTable.GetString(-386568666), session.GetRetrySetting().GetIntValue());
        AddScale(settings, language);
        IDictionary<string, string> attributes = new Dictionary<string, string>();
        attributes.Add(ResourceStringTable.GetString(-386575970), session.GetId());
        attributes.Add(ResourceStringTable.GetString(-386569152), session.GetHeader().GetTitleField().GetDisplayText());
        AddBasePath(attributes, session.GetNameSetting().GetStringValue());
        AddResourceLocations(attributes, language);
        attributes.Add(ResourceStringTable.GetString(-386578625), session.GetLeftColumn().GetCaptionValue());
        attributes.Add(ResourceStringTable.GetString(-386568713), session.GetKeyColumn().GetCaptionValue());
        attributes.Add(ResourceStringTable.GetString(-386568934), session.GetRightColumn().GetCaptionValue());
        attributes.Add(ResourceStringTable.GetString(-386568947), session.GetSortColumn().GetCaptionValue());
        attributes.Add(ResourceStringTable.GetString(-386578453), session.GetNameSetting().GetStringValue());
        Catalog catalog = GetProxyContext().GetCatalog();
        IDictionary<string, string> texts = new Dictionary<string, string>();
        texts.Add(ResourceStringTable.GetString(-386571138), Translate(catalog, -386571160));
        texts.Add(ResourceStringTable.GetString(-386570860), Translate(catalog, -386570880));
        texts.Add(ResourceStringTable.GetString(-386568634), Translate(catalog, -386568591));
        texts.Add(ResourceStringTable.GetString(-386568922), Translate(catalog, -386568879));
        texts.Add(ResourceStringTable.GetString(-386569734), Translate(catalog, -386569967));
        texts.Add(ResourceStringTable.GetString(-386571114), Translate(catalog, -386571133));
        texts.Add(ResourceStringTable.GetString(-386571088), Translate(catalog, -386571073));
        texts.Add(ResourceStringTable.GetString(-386576797), Translate(catalog, -386569445));
        texts.Add(ResourceStringTable.GetString(-386576495), Translate(catalog, -386569463));
        texts.Add(ResourceStringTable.GetString(-386576481), Translate(catalog, -386569417));
        texts.Add(ResourceStringTable.GetString(-386576501), Translate(catalog, -386569437));
        recorder.AddDeleteOperation(settings, attributes, data, texts);
    }

    private void SendRawValue(ClientSubscriptionSession session, TimedValueItem item)
    {
        DoubleValue value = item.GetValue() as DoubleValue;
        if (value != null)
        {
            IDictionary<string, object> data = new Dictionary<string, object>();
            data.Add(ResourceStringTable.GetString(-386570868), value.GetValue());
            data.Add(ResourceStringTable.GetString(-386570821), item.GetKey().GetFirstId().ToString());
            data.Add(ResourceStringTable.GetString(-386570839), item.GetKey().GetSecondId().ToString());
            recorder.AddRawOperation(data);
        }
    }

    private IDictionary<string, object> CreateContextData(NodeContext context)
    {
        IDictionary<string, object> data = new Dictionary<string, object>();
        data.Add(ResourceStringTable.GetString(-386572628), context.GetCaption());
        data.Add(ResourceStringTable.GetString(-386578596), context.GetDescription());
        data.Add(ResourceStringTable.GetString(-386579305), context.GetNode().GetSecondId().ToString());
        data.Add(ResourceStringTable.GetString(-386570792), context.GetGroup());
        data.Add(ResourceStringTable.GetString(-386570809), context.GetTooltip());
        return data;
    }

    private void SendAttach(InitialViewOperation view, NodeContext context)
    {
        IDictionary<string, object> data = CreateContextData(context);
        data.Add(ResourceStringTable.GetString(-386570760), context.GetItems());
        recorder.AddAttachOperation(data);
    }

    private void SendStyle(InitialViewOperation view, RowSetController rows)
    {
        IDictionary<string, string> attributes = new Dictionary<string, string>();
        string language = view.GetDataStore().GetLanguage();
        attributes.Add(ResourceStringTable.GetString(-386575970), view.GetId());
        attributes.Add(ResourceStringTable.GetString(-386569152), view.GetHeader().GetTitleField().GetDisplayText());
        attributes.Add(ResourceStringTable.GetString(-386569137), owner.GetResourceProvider().GetBasePath());
        AddResourceLocations(attributes, language);
        attributes.Add(ResourceStringTable.GetString(-386578625), view.GetLabelItem().GetCaptionValue());
        attributes.Add(ResourceStringTable.GetString(-386570779), view.GetValueItem().GetLabelValue());
        attributes.Add(ResourceStringTable.GetString(-386571007), view.GetValueItem().GetTooltipValue());
        attributes.Add(ResourceStringTable.GetString(-386580351), view.GetColorItem().GetCaptionValue());
        attributes.Add(ResourceStringTable.GetString(-386578679), view.GetSourceItem().TitleText());
        attributes.Add(ResourceStringTable.GetString(-386566569), language);
        IDictionary<string, string> texts = BuildCommonTexts();
        recorder.AddStyleOperation(attributes, rows.GetRows(), texts);
    }

    private IDictionary<string, string> BuildCommonTexts()
    {
        Catalog catalog = GetProxyContext().GetCatalog();
        IDictionary<string, string> texts = new Dictionary<string, string>();
        texts.Add(ResourceStringTable.GetString(-386570947), Translate(catalog, -386570966));
        texts.Add(ResourceStringTable.GetString(-386570921), Translate(catalog, -386570942));
        texts.Add(ResourceStringTable.GetString(-386570931), Translate(catalog, -386570889));
        texts.Add(ResourceStringTable.GetString(-386570911), Translate(catalog, -386570900));
        texts.Add(ResourceStringTable.GetString(-386570601), Translate(catalog, -386570621));
        texts.Add(ResourceStringTable.GetString(-386570609), Translate(catalog, -386570566));
        texts.Add(ResourceStringTable.GetString(-386570587), Translate(catalog, -386570533));
        texts.Add(ResourceStringTable.GetString(-386570553), Translate(catalog, -386570511));
        texts.Add(ResourceStringTable.GetString(-386570501), Translate(catalog, -386570523));
        texts.Add(ResourceStringTable.GetString(-386570513), Translate(catalog, -386570727));
        texts.Add(ResourceStringTable.GetString(-386570749), Translate(catalog, -386570739));
        texts.Add(ResourceStringTable.GetString(-386570697), Translate(catalog, -386570719));
        texts.Add(ResourceStringTable.GetString(-386570709), Translate(catalog, -386570667));
        texts.Add(ResourceStringTable.GetString(-386570657), Translate(catalog, -386570679));
        texts.Add(ResourceStringTable.GetString(-386570637), Translate(catalog, -386570627));
        texts.Add(ResourceStringTable.GetString(-386570649), Translate(catalog, -386570351));
        texts.Add(ResourceStringTable.GetString(-386570341), Translate(catalog, -386570363));
        texts.Add(ResourceStringTable.GetString(-386570353), Translate(catalog, -386570311));
        texts.Add(ResourceStringTable.GetString(-386570333), Translate(catalog, -386570323));
        texts.Add(ResourceStringTable.GetString(-386569262), Translate(catalog, -386569262));
        texts.Add(ResourceStringTable.GetString(-386569253), Translate(catalog, -386569253));
        texts.Add(ResourceStringTable.GetString(-386569276), Translate(catalog, -386569276));
        texts.Add(ResourceStringTable.GetString(-386569267), Translate(catalog, -386569267));
        texts.Add(ResourceStringTable.GetString(-386569226), Translate(catalog, -386569226));
        texts.Add(ResourceStringTable.GetString(-386569217), Translate(catalog, -386569217));
        texts.Add(ResourceStringTable.GetString(-386569240), Translate(catalog, -386569240));
        texts.Add(ResourceStringTable.GetString(-386570281), Translate(catalog, -386570301));
        string label = ResourceStringTable.GetString(-386570289);
        string translated = catalog.GetString(ResourceStringTable.GetString(-386570289));
        if (translated == ResourceStringTable.GetString(-386570242))
        {
            label = translated;
        }
        texts.Add(ResourceStringTable.GetString(-386570259), EncodeHtml(label));
        texts.Add(ResourceStringTable.GetString(-386570466), Translate(catalog, -386570487));
        texts.Add(ResourceStringTable.GetString(-386570444), Translate(catalog, -386570434));
        texts.Add(ResourceStringTable.GetString(-386570456), Translate(catalog, -386570408));
        return texts;
    }

    private void SendHide(SettingsPanel2 panel, NodeContext context)
    {
        IDictionary<string, object> data = CreateContextData(context);
        data.Add(ResourceStringTable.GetString(-386570760), context.GetItems());
        recorder.AddHideOperation(data);
    }

    private void SendShow(ControlPanel panel, NodeContext context)
    {
        IDictionary<string, object> data = CreateContextData(context);
        panel.RoundValues(context.GetItems());
        data.Add(ResourceStringTable.GetString(-386570760), context.GetItems());
        recorder.AddShowOperation(data);
    }

    private void SendCss(SettingsPanel2 panel, RowSetController rows)
    {
        IDictionary<string, string> attributes = new Dictionary<string, string>();
        string language = panel.GetDataStore().GetLanguage();
        attributes.Add(ResourceStringTable.GetString(-386575970), panel.GetId());
        attributes.Add(ResourceStringTable.GetString(-386569152), panel.GetHeader().GetTitleField().GetDisplayText());
        attributes.Add(ResourceStringTable.GetString(-386569137), owner.GetResourceProvider().GetBasePath());
        AddResourceLocations(attributes, language);
        attributes.Add(ResourceStringTable.GetString(-386566569), language);
        attributes.Add(ResourceStringTable.GetString(-386578625), panel.GetLabelItem().GetCaptionValue());
        attributes.Add(ResourceStringTable.GetString(-386570779), panel.GetValueItem().GetLabelValue());
        attributes.Add(ResourceStringTable.GetString(-386571007), panel.GetValueItem().GetTooltipValue());
        attributes.Add(ResourceStringTable.GetString(-386580351), panel.GetColorItem().GetCaptionValue());
        attributes.Add(ResourceStringTable.GetString(-386578679), panel.GetSourceItem().TitleText());
        IDictionary<string, string> texts = BuildCommonTexts();
        recorder.AddCssOperation(attributes, rows.GetRows(), texts);
    }

    private void SendClass(ControlPanel panel, RowSetController rows)
    {
        IDictionary<string, string> attributes = new Dictionary<string, string>();
        string language = panel.GetDataStore().GetLanguage();
        attributes.Add(ResourceStringTable.GetString(-386575970), panel.GetId());
        attributes.Add(ResourceStringTable.GetString(-386569152), panel.GetHeader().GetTitleField().GetDisplayText());
        attributes.Add(ResourceStringTable.GetString(-386569137), owner.GetResourceProvider().GetBasePath());
        AddResourceLocations(attributes, language);
        attributes.Add(ResourceStringTable.GetString(-386566569), language);
        attributes.Add(ResourceStringTable.GetString(-386578625), panel.GetLabelItem().GetCaptionValue());
        attributes.Add(ResourceStringTable.GetString(-386570779), panel.GetValueItem().GetLabelValue());
        attributes.Add(ResourceStringTable.GetString(-386571007), panel.GetValueItem().GetTooltipValue());
        attributes.Add(ResourceStringTable.GetString(-386580351), panel.GetColorItem().GetCaptionValue());
        attributes.Add(ResourceStringTable.GetString(-386578679), panel.GetSourceItem().TitleText());
        attributes.Add(ResourceStringTable.GetString(-386578932), panel.GetIdentifier().TitleText());
        attributes.Add(ResourceStringTable.GetString(-386578898), panel.GetEnabled().TitleText());
        attributes.Add(ResourceStringTable.GetString(-386570418), panel.GetInterval().TitleText());
        IDictionary<string, string> texts = BuildCommonTexts();
        Catalog catalog = GetProxyContext().GetCatalog();
        texts.Add(ResourceStringTable.GetString(-386570390), Translate(catalog, -386572134));
        texts.Add(ResourceStringTable.GetString(-386572150), Translate(catalog, -386572106));
        if (panel.GetLabel() != null)
        {
            attributes.Add(ResourceStringTable.GetString(-386572126), panel.GetLabel().TitleText());
        }
        recorder.AddClassOperation(attributes, rows.GetRows(), texts);
    }

    private void SetElementLabel(string elementId, string label)
    {
        ElementNode element = null;
        if (elements.TryGetValue(elementId, out element) && element is TextControl && (element as TextControl).IsLive())
        {
            DataField field = element.FindItem(ResourceStringTable.GetString(-386567320));
            if (field != null)
            {
                try
                {
                    field.SetDisplayText(label);
                }
                catch (Exception ex)
                {
                    log.Warn(ResourceStringTable.GetString(-386572068) + elementId + ResourceStringTable.GetString(-386575289) + label, ex);
                }
            }
            else if (log.IsWarnEnabled)
            {
                log.Warn(ResourceStringTable.GetString(-386572050));
            }
        }
    }

    private void ApplyChoiceLabel(ChoiceSetting choice)
    {
        string fieldName = choice.FindItem(ResourceStringTable.GetString(-386566022)).GetStringValue();
        string value = choice.FindItem(ResourceStringTable.GetString(-386572250)).GetStringValue();
        string target = choice.FindItem(ResourceStringTable.GetString(-386565735)).GetStringValue();
        if (target != null && target != string.Empty && value != null && fieldName != null && fieldName != string.Empty)
        {
            SetItemLabel(target, fieldName, value);
        }
    }

    private void SetItemLabel(string elementId, string fieldName, string value)
    {
        ElementNode element = null;
        if (elements.TryGetValue(elementId, out element))
        {
            DataField field = element.FindItem(fieldName);
            if (field != null)
            {
                try
                {
                    field.SetDisplayText(value);
                }
                catch (Exception ex)
                {
                    log.Warn(ResourceStringTable.GetString(-386572202) + fieldName + ResourceStringTable.GetString(-386575289) + value, ex);
                }
            }
            else if (log.IsWarnEnabled)
            {
                log.Warn(ResourceStringTable.GetString(-386572161) + fieldName);
            }
        }
    }

    private void SendEventOperation(object sender)
    {
        SheetSelectionModel view = sender as SheetSelectionModel;
        if (view != null)
        {
            IDictionary<string, object> settings = new Dictionary<string, object>();
            string language = view.GetDataStore().GetLanguage();
            AddScale(settings, language);
            IDictionary<string, string> attributes = new Dictionary<string, string>();
            attributes.Add(ResourceStringTable.GetString(-386575970), view.GetId());
            attributes.Add(ResourceStringTable.GetString(-386569152), view.GetHeader().GetTitleField().GetDisplayText());
            AddBasePath(attributes, view.GetModeSetting().GetStringValue());
            AddResourceLocations(attributes, language);
            attributes.Add(ResourceStringTable.GetString(-386578625), view.GetHeaderLabel().GetCaptionValue());
            attributes.Add(ResourceStringTable.GetString(-386568713), view.GetFooterLabel().GetCaptionValue());
            attributes.Add(ResourceStringTable.GetString(-386568934), view.GetStatusLabel().GetCaptionValue());
            attributes.Add(ResourceStringTable.GetString(-386568947), view.GetHelpLabel().GetCaptionValue());
            Catalog catalog = GetProxyContext().GetCatalog();
            IDictionary<string, string> texts = new Dictionary<string, string>();
            texts.Add(ResourceStringTable.GetString(-386571892), Translate(catalog, -386571867));
            texts.Add(ResourceStringTable.GetString(-386571818), Translate(catalog, -386571818));
            texts.Add(ResourceStringTable.GetString(-386571809), Translate(catalog, -386571809));
            recorder.AddEventOperation(settings, attributes, texts);
            GetProxyContext().SetIsLocked(true);
        }
    }

    private void SendReplace(object sender, DataField field)
    {
        recorder.AddReplaceOperation(sender, field);
    }
    #endregion

    #region Tree
    internal string DumpTree()
    {
        StringBuilder builder = new StringBuilder();
        string indent = string.Empty;
        foreach (DictionaryEntry entry in this)
        {
            AppendTree(builder, indent, entry.Value as DataField);
        }
        return builder.ToString();
    }

    private void AppendTree(StringBuilder builder, string indent, DataField field)
    {
        if (field.IsContainer())
        {
            builder.Append(indent);
            builder.Append(ResourceStringTable.GetString(-386571829));
            builder.Append(field.GetName());
            builder.Append(ResourceStringTable.GetString(-386571785));
            builder.Append(field.GetType().ToString());
            builder.Append(Environment.NewLine);
            foreach (DictionaryEntry entry in field as ItemCollection)
            {
                AppendTree(builder, indent + ResourceStringTable.GetString(-386572015), entry.Value as DataField);
            }
        }
        else
        {
            builder.Append(indent);
            builder.Append(ResourceStringTable.GetString(-386571829));
            builder.Append(field.GetName());
            builder.Append(ResourceStringTable.GetString(-386572005));
            builder.Append(field.GetValue().ToString());
            builder.Append('\'');
            if (field.GetLabel() != string.Empty)
            {
                builder.Append(ResourceStringTable.GetString(-386572026));
                builder.Append(field.GetLabel());
                builder.Append('\'');
            }
            builder.Append(Environment.NewLine);
        }
    }

    internal void LoadDocument(IDeviceCommandSink sink)
    {
        recorder.SetSuppressed(true);
        sink.Visit(this, true, 0);
        if (sink is SizeScaler)
        {
            scaleX = (sink as SizeScaler).GetXScale();
            scaleY = (sink as SizeScaler).GetYScale();
        }
        recorder.SetSuppressed(false);
    }

    internal void VisitChildren(IDeviceCommandSink sink, int depth)
    {
        for (int i = 0; i < GetChildCount(); i++)
        {
            GetChildAt(i).AcceptVisitor(sink, depth);
        }
    }
    #endregion
}
