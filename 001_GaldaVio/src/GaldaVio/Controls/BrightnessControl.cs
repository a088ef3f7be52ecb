using System;
using System.Collections.Generic;

using log4net;

internal sealed class BrightnessControl : ControlBase
{
    private double brightness;
    private double remoteLevel;
    private long lastStepTicks;
    private bool stepPending;

    public BrightnessControl()
    {
        BindingRegistry.SetMinimum(7d);
        BindingRegistry.SetMaximum(40d);
        brightness = BindingRegistry.GetMinimum();
        remoteLevel = 0d;
        isInteractive = true;
        lastStepTicks = 0L;
        stepPending = false;
        SetKind(ResourceStringTable.GetString(-386589472));
    }

    private static readonly ILog log = LogManager.GetLogger(typeof(BrightnessControl));

    internal override ConfigurationPanel CreateConfigurationPanel()
    {
        return owner.GetPolicy().CreatePanel(owner, BindingRegistry.GetRootModel().GetCodeText(), ResourceStringTable.GetString(-386589673));
    }

    internal override void LoadAttributes()
    {
        base.LoadAttributes();
        brightness = BindingRegistry.GetMinimum();
    }

    internal override bool Accepts(object sender, ValueChangeArgs args)
    {
        return true;
    }

    internal override void ApplyIncrease(bool on)
    {
        HandleIncrease(on);
    }

    internal override bool HandleIncrease(bool on)
    {
        StepBrightness(on);
        return true;
    }

    internal override bool HandleActivate(bool active)
    {
        if (base.HandleActivate(active))
        {
            return true;
        }
        if (GetLockedField().GetBoolValue())
        {
            return true;
        }
        StepBrightness(active);
        return true;
    }

    internal override void ApplyActivate(bool on)
    {
        StepBrightness(on);
    }

    internal override void SetPairedValue(double value)
    {
        brightness = NormalizeValue(value);
        NotifyLevelChanged(brightness);
    }

    private void StepBrightness(bool up)
    {
        double delta = up ? 1d : -1d;
        if (TryAdjust(delta))
        {
            NotifyLevelChanged(brightness);
        }
        lastStepTicks = DateTime.Now.Ticks;
        stepPending = true;
    }

    internal override void NotifyLevelChanged(double value)
    {
        SendValue(ResourceStringTable.GetString(-386589648), value);
    }

    public override void CollectSubscriptions(IDictionary<Guid, HashSet<GuidPairKey>> updates)
    {
        BindingRegistry.GroupAllByGuid(updates);
    }

    private bool TryAdjust(double delta)
    {
        bool changed = false;
        double target = brightness + delta;
        if (target < BindingRegistry.GetMinimum())
        {
            target = BindingRegistry.GetMinimum();
        }
        if (target > BindingRegistry.GetMaximum())
        {
            target = BindingRegistry.GetMaximum();
        }
        if (target != brightness)
        {
            brightness = target;
            changed = true;
        }
        return changed;
    }

    private void ClampBrightness()
    {
        if (brightness < BindingRegistry.GetMinimum())
        {
            brightness = BindingRegistry.GetMinimum();
        }
        if (brightness > BindingRegistry.GetMaximum())
        {
            brightness = BindingRegistry.GetMaximum();
        }
    }

    public override void NotifyItemChanged(object sender, EntryEventArgs args)
    {
        if (stepPending)
        {
            pendingEntries[args.GetItemEntry().GetKey()] = args;
            ApplyPending();
            return;
        }
        TimedValueItem item = args.GetItemEntry();
        if (item.GetValue() is DoubleValue)
        {
            string name = BindingRegistry.GetDataPointName(item.GetKey());
            if (name == ResourceStringTable.GetString(-386589478))
            {
                remoteLevel = (item.GetValue() as DoubleValue).GetValue();
                if (IsUnknown() || remoteLevel != GetValueField().GetDoubleValue())
                {
                    SetUnknown(false);
                    GetValueField().SetDoubleValue(remoteLevel);
                    UpdateDisplayValue(remoteLevel);
                    Reset();
                }
            }
            if (name == ResourceStringTable.GetString(-386589648))
            {
                brightness = (item.GetValue() as DoubleValue).GetValue();
                ClampBrightness();
                if (brightness != displayValue)
                {
                    UpdateDisplayValue(brightness);
                    Reset();
                }
            }
        }
        if (GetDataStore().GetMode() == 1 && GetLockedField().GetBoolValue())
        {
            RaiseChanged(this, EventArgs.Empty);
        }
    }

    private void ApplyPending()
    {
        GetValueField().SetDoubleValue(brightness);
        UpdateDisplayValue(brightness);
        Reset();
        if (GetDataStore().GetMode() == 1 && GetLockedField().GetBoolValue())
        {
            RaiseChanged(this, EventArgs.Empty);
        }
    }

    public override void SaveAll()
    {
        if (stepPending)
        {
            if (DateTime.Now.Ticks - lastStepTicks > 50000000L)
            {
                stepPending = false;
                FlushPending();
            }
        }
    }

    private void FlushPending()
    {
        foreach (KeyValuePair<GuidPairKey, EntryEventArgs> entry in pendingEntries)
        {
            NotifyItemChanged(null, entry.Value);
        }
        pendingEntries.Clear();
    }

    internal override void Reset()
    {
        base.Reset();
        if (IsUnknown())
        {
            ApplyDefaultsToAll();
            return;
        }
        ApplyPointToAll(GetValueField().GetDoubleValue(), BindingRegistry.GetMinimum(), BindingRegistry.GetMaximum());
    }
}
