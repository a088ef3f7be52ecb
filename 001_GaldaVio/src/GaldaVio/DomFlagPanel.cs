using GaldaVio.Dom.Dynamic;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using log4net;

internal sealed class DomFlagPanel : ContainerNode, IStateNotifier
{
    private DataField primaryFlag;
    private DataField secondaryFlag;
    private DataField thirdFlag;
    private DataField fourthFlag;
    private DataField fifthFlag;
    private DataField sixthFlag;
    private EventHandler changedHandler = (sender, args) => { };
    private EventHandler notifiedHandler = (sender, args) => { };

    public DomFlagPanel()
    {
        SetPrimaryFlag(new DataField(ResourceStringTable.GetString(-386566234), new BooleanValue()));
        AddItem(GetPrimaryFlag());
        SetSecondaryFlag(new DataField(ResourceStringTable.GetString(-386566181), new BooleanValue()));
        AddItem(GetSecondaryFlag());
        SetThirdFlag(new DataField(ResourceStringTable.GetString(-386566198), new BooleanValue()));
        AddItem(GetThirdFlag());
        SetFourthFlag(new DataField(ResourceStringTable.GetString(-386566150), new BooleanValue()));
        AddItem(GetFourthFlag());
        SetFifthFlag(new DataField(ResourceStringTable.GetString(-386566165), new BooleanValue()));
        AddItem(GetFifthFlag());
        SetSixthFlag(new DataField(ResourceStringTable.GetString(-386566375), new BooleanValue()));
        AddItem(GetSixthFlag());
    }

    private static readonly ILog Log = LogManager.GetLogger(typeof(DomFlagPanel));

    internal DataField GetPrimaryFlag()
    {
        return primaryFlag;
    }

    private void SetPrimaryFlag(DataField value)
    {
        primaryFlag = value;
    }

    internal DataField GetSecondaryFlag()
    {
        return secondaryFlag;
    }

    private void SetSecondaryFlag(DataField value)
    {
        secondaryFlag = value;
    }

    internal DataField GetThirdFlag()
    {
        return thirdFlag;
    }

    private void SetThirdFlag(DataField value)
    {
        thirdFlag = value;
    }

    internal DataField GetFourthFlag()
    {
        return fourthFlag;
    }

    private void SetFourthFlag(DataField value)
    {
        fourthFlag = value;
    }

    internal DataField GetFifthFlag()
    {
        return fifthFlag;
    }

    private void SetFifthFlag(DataField value)
    {
        fifthFlag = value;
    }

    internal DataField GetSixthFlag()
    {
        return sixthFlag;
    }

    private void SetSixthFlag(DataField value)
    {
        sixthFlag = value;
    }

    internal bool IsPrimaryFlagSet()
    {
        return GetPrimaryFlag().GetBoolValue();
    }

    internal void SetPrimaryFlagValue(bool value)
    {
        GetPrimaryFlag().SetBoolValue(value);
    }

    internal bool IsSecondaryFlagSet()
    {
        return GetSecondaryFlag().GetBoolValue();
    }

    internal void SetSecondaryFlagValue(bool value)
    {
        GetSecondaryFlag().SetBoolValue(value);
    }

    internal bool IsThirdFlagSet()
    {
        return GetThirdFlag().GetBoolValue();
    }

    internal void SetThirdFlagValue(bool value)
    {
        GetThirdFlag().SetBoolValue(value);
    }

    internal bool IsFourthFlagSet()
    {
        return GetFourthFlag().GetBoolValue();
    }

    internal void SetFourthFlagValue(bool value)
    {
        GetFourthFlag().SetBoolValue(value);
    }

    internal bool IsFifthFlagSet()
    {
        return GetFifthFlag().GetBoolValue();
    }

    internal void SetFifthFlagValue(bool value)
    {
        GetFifthFlag().SetBoolValue(value);
    }

    internal bool IsSixthFlagSet()
    {
        return GetSixthFlag().GetBoolValue();
    }

    internal void SetSixthFlagValue(bool value)
    {
        GetSixthFlag().SetBoolValue(value);
    }

    [SpecialName]
    public void AddStarted(EventHandler handler)
    {
        EventHandler current = changedHandler;
        EventHandler previous;
        do
        {
            previous = current;
            EventHandler combined = (EventHandler)Delegate.Combine(previous, handler);
            current = Interlocked.CompareExchange(ref changedHandler, combined, previous);
        }
        while (current != previous);
    }

    [SpecialName]
    public void RemoveStarted(EventHandler handler)
    {
        EventHandler current = changedHandler;
        EventHandler previous;
        do
        {
            previous = current;
            EventHandler combined = (EventHandler)Delegate.Remove(previous, handler);
            current = Interlocked.CompareExchange(ref changedHandler, combined, previous);
        }
        while (current != previous);
    }

    [SpecialName]
    public void AddStopped(EventHandler handler)
    {
        EventHandler current = notifiedHandler;
        EventHandler previous;
        do
        {
            previous = current;
            EventHandler combined = (EventHandler)Delegate.Combine(previous, handler);
            current = Interlocked.CompareExchange(ref notifiedHandler, combined, previous);
        }
        while (current != previous);
    }

    [SpecialName]
    public void RemoveStopped(EventHandler handler)
    {
        EventHandler current = notifiedHandler;
        EventHandler previous;
        do
        {
            previous = current;
            EventHandler combined = (EventHandler)Delegate.Remove(previous, handler);
            current = Interlocked.CompareExchange(ref notifiedHandler, combined, previous);
        }
        while (current != previous);
    }

    internal void RaiseChanged(MessageEventArgs2 args)
    {
        changedHandler(this, args);
    }

    internal void RaiseNotified(MessageEventArgs2 args)
    {
        notifiedHandler(this, args);
    }

    internal override IDictionary<string, object> BuildClientDictionary(ClientDomOperation operation)
    {
        SyncPrimaryFlagFromChildren();
        RemoveDisabledChildren();
        IDictionary<string, object> result = base.BuildClientDictionary(operation);
        result.Add(ResourceStringTable.GetString(-386565165), ResourceStringTable.GetString(-386566390));
        result.Add(GetPrimaryFlag().GetName(), GetPrimaryFlag().GetDisplayLabel());
        result.Add(GetSecondaryFlag().GetName(), GetSecondaryFlag().GetDisplayLabel());
        result.Add(GetThirdFlag().GetName(), GetThirdFlag().GetDisplayLabel());
        result.Add(GetFourthFlag().GetName(), GetFourthFlag().GetDisplayLabel());
        result.Add(GetFifthFlag().GetName(), GetFifthFlag().GetDisplayLabel());
        result.Add(ResourceStringTable.GetString(-386566340), GetSixthFlag().GetDisplayLabel());
        return result;
    }

    private void RemoveDisabledChildren()
    {
        if (!IsSecondaryFlagSet())
        {
            GetChildren().Remove(ResourceStringTable.GetString(-386576582));
        }

        if (!IsThirdFlagSet())
        {
            GetChildren().Remove(ResourceStringTable.GetString(-386576603));
        }

        if (!IsFourthFlagSet())
        {
            GetChildren().Remove(ResourceStringTable.GetString(-386577765));
        }

        if (!IsFifthFlagSet())
        {
            GetChildren().Remove(ResourceStringTable.GetString(-386577775));
        }
    }

    private void SyncPrimaryFlagFromChildren()
    {
        foreach (DictionaryEntry entry in GetChildren())
        {
            string key = entry.Key as string;
            if (key == ResourceStringTable.GetString(-386576582) || key == ResourceStringTable.GetString(-386576603))
            {
                GetPrimaryFlag().SetBoolValue(false);
                return;
            }

            if (key == ResourceStringTable.GetString(-386577775) || key == ResourceStringTable.GetString(-386577765))
            {
                GetPrimaryFlag().SetBoolValue(true);
                return;
            }
        }
    }
}

internal abstract class FormSectionBase : ViewBase
{
    private DataField titleItem;
    private ViewSettings2 detailsGroup;
    private ViewSettings2 optionsGroup;
    private TextStyle notesItem;
    private ThemeOptions footerItem;
    internal string itemType;
    internal bool isCompact;

    internal FormSectionBase() : this(false)
    {
        SetTemplateName(ResourceStringTable.GetString(-386594066));
    }

    internal FormSectionBase(bool compact)
    {
        itemType = ResourceStringTable.GetString(-386594635);
        isCompact = compact;
        SetTitleItem(new DataField(ResourceStringTable.GetString(-386578814), new StringValue(ResourceStringTable.GetString(-386594653))));
        AddItem(GetTitleItem());
        SetDetailsGroup(new ViewSettings2(ResourceStringTable.GetString(-386594604)));
        AddItem(GetDetailsGroup());
        if (!isCompact)
        {
            SetOptionsGroup(new NumericTextField(ResourceStringTable.GetString(-386576855)));
            AddItem(GetOptionsGroup());
            SetNotesItem(new TextStyle(ResourceStringTable.GetString(-386591581)));
            AddItem(GetNotesItem());
        }

        SetFooterItem(new ThemeOptions(ResourceStringTable.GetString(-386594624)));
        AddItem(GetFooterItem());
        SetTemplateName(ResourceStringTable.GetString(-386594066));
    }
    private static readonly ILog Log = LogManager.GetLogger(typeof(FormSectionBase));
    internal DataField GetTitleItem()
    {
        return titleItem;
    }

    private void SetTitleItem(DataField value)
    {
        titleItem = value;
    }
    internal ViewSettings2 GetDetailsGroup()
    {
        return detailsGroup;
    }

    private void SetDetailsGroup(ViewSettings2 value)
    {
        detailsGroup = value;
    }
    internal ViewSettings2 GetOptionsGroup()
    {
        return optionsGroup;
    }

    private void SetOptionsGroup(ViewSettings2 value)
    {
        optionsGroup = value;
    }
    internal TextStyle GetNotesItem()
    {
        return notesItem;
    }

    private void SetNotesItem(TextStyle value)
    {
        notesItem = value;
    }
    internal ThemeOptions GetFooterItem()
    {
        return footerItem;
    }

    private void SetFooterItem(ThemeOptions value)
    {
        footerItem = value;
    }
    internal string GetTitleText()
    {
        return GetTitleItem().GetStringValue();
    }

    internal void SetTitleText(string value)
    {
        GetTitleItem().SetStringValue(value);
    }

    internal override void Initialize()
    {
        base.Initialize();
        GetDetailsGroup().FindItem(ResourceStringTable.GetString(-386578909)).SetStringValue(ResourceStringTable.GetString(-386594790));
        SubscribeSlotChanges(GetDetailsGroup());
        if (!isCompact)
        {
            GetOptionsGroup().FindItem(ResourceStringTable.GetString(-386578909)).SetStringValue(ResourceStringTable.GetString(-386594808));
            GetFooterItem().FindItem(ResourceStringTable.GetString(-386578596)).SetStringValue(ResourceStringTable.GetString(-386594767));
            GetFooterItem().FindItem(ResourceStringTable.GetString(-386567100)).SetIntValue(0);
            SubscribeSlotChanges(GetOptionsGroup());
            SubscribeSlotChanges(GetNotesItem());
        }

        SubscribeSlotChanges(GetFooterItem());
    }

    internal override void LoadAttributes()
    {
        base.LoadAttributes();
        GetTitleItem().SetStringValue(GetDataStore().GetTitle());
    }

    internal override IDictionary<string, object> BuildClientDictionary(ClientDomOperation operation)
    {
        IDictionary<string, object> result = base.BuildClientDictionary(operation);
        result.Add(ResourceStringTable.GetString(-386565165), itemType);
        string subtitle = GetDataStore().GetLanguage();
        if (!string.IsNullOrEmpty(subtitle))
        {
            result.Add(ResourceStringTable.GetString(-386566569), subtitle);
        }
        else
        {
            result.Add(ResourceStringTable.GetString(-386566569), ResourceStringTable.GetString(-386579360));
        }

        result.Add(ResourceStringTable.GetString(-386578814), GetTitleItem().GetStringValue());
        IList<IDictionary<string, object>> children = result[ResourceStringTable.GetString(-386566281)] as IList<IDictionary<string, object>>;
        children.Add(ElementNode.CreateNodeDictionary(GetDetailsGroup()));
        if (!isCompact)
        {
            children.Add(ElementNode.CreateNodeDictionary(GetOptionsGroup()));
            children.Add(ElementNode.CreateNodeDictionary(GetNotesItem()));
        }

        children.Add(ElementNode.CreateNodeDictionary(GetFooterItem()));
        return result;
    }

    internal override void OnChangedAfterBase(object sender, EventArgs args)
    {
        base.OnChangedAfterBase(sender, args);
        Reset();
    }

    internal override void Reset()
    {
        GetTitleItem().SetStringValue(GetDataStore().GetTitle());
    }

    internal override void ResolveAll()
    {
        base.ResolveAll();
        ResolveNodeReference(GetDetailsGroup());
        if (!isCompact)
        {
            ResolveNodeReference(GetOptionsGroup());
            ResolveNodeReference(GetNotesItem());
        }

        ResolveNodeReference(GetFooterItem());
    }

    internal override void ApplyDoubleToAll(string name, double value)
    {
        base.ApplyDoubleToAll(name, value);
        ApplyDoubleValue(GetDetailsGroup(), name, value);
        if (!isCompact)
        {
            ApplyDoubleValue(GetOptionsGroup(), name, value);
            ApplyDoubleValue(GetNotesItem(), name, value);
        }

        ApplyDoubleValue(GetFooterItem(), name, value);
    }

    internal override void ApplyPointToAll(double x, double y, double z)
    {
        base.ApplyPointToAll(x, y, z);
        ApplyPointValue(GetDetailsGroup(), x, y, z);
        if (!isCompact)
        {
            ApplyPointValue(GetOptionsGroup(), x, y, z);
            ApplyPointValue(GetNotesItem(), x, y, z);
        }

        ApplyPointValue(GetFooterItem(), x, y, z);
    }
}

internal sealed class TimedIdentifier : TimedKey
{
    internal TimedIdentifier(DateTime time, Guid first, Guid second) : base(time, first, second)
    {
    }

    internal TimedIdentifier(DateTime time) : base(time)
    {
    }
}
