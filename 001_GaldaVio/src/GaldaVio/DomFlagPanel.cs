using GaldaVio.Dom.Dynamic;
using System;
using System.Collections;
using System.Collections.Generic;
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
        AddItem(GetVerticalFlag());
        SetShowLeftFlag(new DataField(ResourceStringTable.GetString(-386566181), new BooleanValue()));
        AddItem(GetShowLeftFlag());
        SetShowRightFlag(new DataField(ResourceStringTable.GetString(-386566198), new BooleanValue()));
        AddItem(GetShowRightFlag());
        SetShowTopFlag(new DataField(ResourceStringTable.GetString(-386566150), new BooleanValue()));
        AddItem(GetShowTopFlag());
        SetShowBottomFlag(new DataField(ResourceStringTable.GetString(-386566165), new BooleanValue()));
        AddItem(GetShowBottomFlag());
        SetCollapsedFlag(new DataField(ResourceStringTable.GetString(-386566375), new BooleanValue()));
        AddItem(GetCollapsedFlag());
    }

    private static readonly ILog Log = LogManager.GetLogger(typeof(DomFlagPanel));

    internal DataField GetVerticalFlag()
    {
        return verticalFlag;
    }

    private void SetVerticalFlag(DataField value)
    {
        verticalFlag = value;
    }

    internal DataField GetShowLeftFlag()
    {
        return showLeftFlag;
    }

    private void SetShowLeftFlag(DataField value)
    {
        showLeftFlag = value;
    }

    internal DataField GetShowRightFlag()
    {
        return showRightFlag;
    }

    private void SetShowRightFlag(DataField value)
    {
        showRightFlag = value;
    }

    internal DataField GetShowTopFlag()
    {
        return showTopFlag;
    }

    private void SetShowTopFlag(DataField value)
    {
        showTopFlag = value;
    }

    internal DataField GetShowBottomFlag()
    {
        return showBottomFlag;
    }

    private void SetShowBottomFlag(DataField value)
    {
        showBottomFlag = value;
    }

    internal DataField GetCollapsedFlag()
    {
        return collapsedFlag;
    }

    private void SetCollapsedFlag(DataField value)
    {
        collapsedFlag = value;
    }

    internal bool IsVerticalFlagSet()
    {
        return GetVerticalFlag().GetBoolValue();
    }

    internal void SetVerticalFlagValue(bool value)
    {
        GetVerticalFlag().SetBoolValue(value);
    }

    internal bool IsShowLeftFlagSet()
    {
        return GetShowLeftFlag().GetBoolValue();
    }

    internal void SetShowLeftFlagValue(bool value)
    {
        GetShowLeftFlag().SetBoolValue(value);
    }

    internal bool IsShowRightFlagSet()
    {
        return GetShowRightFlag().GetBoolValue();
    }

    internal void SetShowRightFlagValue(bool value)
    {
        GetShowRightFlag().SetBoolValue(value);
    }

    internal bool IsShowTopFlagSet()
    {
        return GetShowTopFlag().GetBoolValue();
    }

    internal void SetShowTopFlagValue(bool value)
    {
        GetShowTopFlag().SetBoolValue(value);
    }

    internal bool IsShowBottomFlagSet()
    {
        return GetShowBottomFlag().GetBoolValue();
    }

    internal void SetShowBottomFlagValue(bool value)
    {
        GetShowBottomFlag().SetBoolValue(value);
    }

    internal bool IsCollapsedFlagSet()
    {
        return GetCollapsedFlag().GetBoolValue();
    }

    internal void SetCollapsedFlagValue(bool value)
    {
        GetCollapsedFlag().SetBoolValue(value);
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

    internal void RaiseStarted(MessageEventArgs2 args)
    {
        startedHandler(this, args);
    }

    internal void RaiseStopped(MessageEventArgs2 args)
    {
        stoppedHandler(this, args);
    }

    internal override IDictionary<string, object> BuildClientDictionary(ClientDomOperation operation)
    {
        SyncVerticalFlagFromChildren();
        RemoveDisabledChildren();
        IDictionary<string, object> result = base.BuildClientDictionary(operation);
        result.Add(ResourceStringTable.GetString(-386565165), ResourceStringTable.GetString(-386566390));
        result.Add(GetVerticalFlag().GetName(), GetVerticalFlag().GetDisplayText());
        result.Add(GetShowLeftFlag().GetName(), GetShowLeftFlag().GetDisplayText());
        result.Add(GetShowRightFlag().GetName(), GetShowRightFlag().GetDisplayText());
        result.Add(GetShowTopFlag().GetName(), GetShowTopFlag().GetDisplayText());
        result.Add(GetShowBottomFlag().GetName(), GetShowBottomFlag().GetDisplayText());
        result.Add(ResourceStringTable.GetString(-386566340), GetCollapsedFlag().GetDisplayText());
        return result;
    }

    private void RemoveDisabledChildren()
    {
        if (!IsShowLeftFlagSet())
        {
            GetChildren().Remove(ResourceStringTable.GetString(-386576582));
        }

        if (!IsShowRightFlagSet())
        {
            GetChildren().Remove(ResourceStringTable.GetString(-386576603));
        }

        if (!IsShowTopFlagSet())
        {
            GetChildren().Remove(ResourceStringTable.GetString(-386577765));
        }

        if (!IsShowBottomFlagSet())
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
                GetVerticalFlag().SetBoolValue(false);
                return;
            }

            if (key == ResourceStringTable.GetString(-386577775) || key == ResourceStringTable.GetString(-386577765))
            {
                GetVerticalFlag().SetBoolValue(true);
                return;
            }
        }
    }
}
