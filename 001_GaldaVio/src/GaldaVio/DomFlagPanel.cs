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
