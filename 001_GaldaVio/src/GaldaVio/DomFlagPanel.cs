using GaldaVio.Dom.Dynamic;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using log4net;

internal sealed class DomFlagPanel : ContainerNode, IStateNotifier
{
    private DataField verticalFlag;
    private DataField showLeftFlag;
    private DataField showRightFlag;
    private DataField showTopFlag;
    private DataField showBottomFlag;
    private DataField collapsedFlag;
    private EventHandler startedHandler = (sender, args) => { };
    private EventHandler stoppedHandler = (sender, args) => { };

    public DomFlagPanel()
    {
        SetVerticalFlag(new DataField(ResourceStringTable.GetString(-386566234), new BooleanValue()));
        AddItem(GetPrimaryFlag());
        SetShowLeftFlag(new DataField(ResourceStringTable.GetString(-386566181), new BooleanValue()));
        AddItem(GetSecondaryFlag());
        SetShowRightFlag(new DataField(ResourceStringTable.GetString(-386566198), new BooleanValue()));
        AddItem(GetThirdFlag());
        SetShowTopFlag(new DataField(ResourceStringTable.GetString(-386566150), new BooleanValue()));
        AddItem(GetFourthFlag());
        SetShowBottomFlag(new DataField(ResourceStringTable.GetString(-386566165), new BooleanValue()));
        AddItem(GetFifthFlag());
        SetCollapsedFlag(new DataField(ResourceStringTable.GetString(-386566375), new BooleanValue()));
        AddItem(GetSixthFlag());
    }

    private static readonly ILog Log = LogManager.GetLogger(typeof(DomFlagPanel));

    internal DataField GetPrimaryFlag()
    {
        return verticalFlag;
    }

    private void SetVerticalFlag(DataField value)
    {
        verticalFlag = value;
    }

    internal DataField GetSecondaryFlag()
    {
        return showLeftFlag;
    }

    private void SetShowLeftFlag(DataField value)
    {
        showLeftFlag = value;
    }

    internal DataField GetThirdFlag()
    {
        return showRightFlag;
    }

    private void SetShowRightFlag(DataField value)
    {
        showRightFlag = value;
    }

    internal DataField GetFourthFlag()
    {
        return showTopFlag;
    }

    private void SetShowTopFlag(DataField value)
    {
        showTopFlag = value;
    }

    internal DataField GetFifthFlag()
    {
        return showBottomFlag;
    }

    private void SetShowBottomFlag(DataField value)
    {
        showBottomFlag = value;
    }

    internal DataField GetSixthFlag()
    {
        return collapsedFlag;
    }

    private void SetCollapsedFlag(DataField value)
    {
        collapsedFlag = value;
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

    public void AddStarted(EventHandler handler)
    {
        EventHandler current = startedHandler;
        EventHandler previous;
        do
        {
            previous = current;
            EventHandler combined = (EventHandler)Delegate.Combine(previous, handler);
            current = Interlocked.CompareExchange(ref startedHandler, combined, previous);
        }
        while (current != previous);
    }

    public void RemoveStarted(EventHandler handler)
    {
        EventHandler current = startedHandler;
        EventHandler previous;
        do
        {
            previous = current;
            EventHandler combined = (EventHandler)Delegate.Remove(previous, handler);
            current = Interlocked.CompareExchange(ref startedHandler, combined, previous);
        }
        while (current != previous);
    }

    public void AddStopped(EventHandler handler)
    {
        EventHandler current = stoppedHandler;
        EventHandler previous;
        do
        {
            previous = current;
            EventHandler combined = (EventHandler)Delegate.Combine(previous, handler);
            current = Interlocked.CompareExchange(ref stoppedHandler, combined, previous);
        }
        while (current != previous);
    }

    public void RemoveStopped(EventHandler handler)
    {
        EventHandler current = stoppedHandler;
        EventHandler previous;
        do
        {
            previous = current;
            EventHandler combined = (EventHandler)Delegate.Remove(previous, handler);
            current = Interlocked.CompareExchange(ref stoppedHandler, combined, previous);
        }
        while (current != previous);
    }

    internal void RaiseChanged(MessageEventArgs2 args)
    {
        startedHandler(this, args);
    }

    internal void RaiseNotified(MessageEventArgs2 args)
    {
        stoppedHandler(this, args);
    }

    internal override IDictionary<string, object> BuildClientDictionary(ClientDomOperation operation)
    {
        SyncVerticalFlagFromChildren();
        RemoveDisabledChildren();
        IDictionary<string, object> result = base.BuildClientDictionary(operation);
        result.Add(ResourceStringTable.GetString(-386565165), ResourceStringTable.GetString(-386566390));
        result.Add(GetPrimaryFlag().GetName(), GetPrimaryFlag().GetDisplayText());
        result.Add(GetSecondaryFlag().GetName(), GetSecondaryFlag().GetDisplayText());
        result.Add(GetThirdFlag().GetName(), GetThirdFlag().GetDisplayText());
        result.Add(GetFourthFlag().GetName(), GetFourthFlag().GetDisplayText());
        result.Add(GetFifthFlag().GetName(), GetFifthFlag().GetDisplayText());
        result.Add(ResourceStringTable.GetString(-386566340), GetSixthFlag().GetDisplayText());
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

    private void SyncVerticalFlagFromChildren()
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
