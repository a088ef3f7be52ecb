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
        SetClassName(ResourceStringTable.GetString(-386589472));
    }

    private static readonly ILog log = LogManager.GetLogger(typeof(BrightnessControl));

    internal override ConfigurationPanel CreateConfigurationPanel()
    {
        return owner.GetPanelFactory().CreatePanel(owner, BindingRegistry.GetActivePanel().GetCodeText(), ResourceStringTable.GetString(-386589673));
    }

    internal override void LoadSettings()
    {
        base.LoadSettings();
        brightness = BindingRegistry.GetMinimum();
    }

    internal override bool ApplyInput(object sender, ValueChangeArgs args)
    {
        return true;
    }

    internal override void SetPowerFromRemote(bool on)
    {
        TogglePower(on);
    }

    internal override bool TogglePower(bool on)
    {
        StepBrightness(on);
        return true;
    }

    internal override bool ApplyActivation(bool active)
    {
        if (base.ApplyActivation(active))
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

    internal override void ApplyPowerChange(bool on)
    {
        StepBrightness(on);
    }

    internal override void SetBrightness(double value)
    {
        brightness = NormalizeValue(value);
        PublishBrightness(brightness);
    }

    private void StepBrightness(bool up)
    {
        double delta = up ? 1d : -1d;
        if (TryAdjust(delta))
        {
            PublishBrightness(brightness);
        }
        lastStepTicks = DateTime.Now.Ticks;
        stepPending = true;
    }

    internal override void PublishBrightness(double value)
    {
        SendValue(ResourceStringTable.GetString(-386589648), value);
    }

    public override void RegisterBindings(IDictionary<Guid, HashSet<GuidPairKey>> updates)
    {
        BindingRegistry.RegisterAll(updates);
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

    public override void HandleCommand(object sender, EntryEventArgs args)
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
                remoteLevel = (item.GetValue() as DoubleValue).GetNumber();
                if (IsStale() || remoteLevel != GetValueField().GetDoubleValue())
                {
                    SetStale(false);
                    GetValueField().SetDoubleValue(remoteLevel);
                    UpdateDisplayValue(remoteLevel);
                    RefreshView();
                }
            }
            if (name == ResourceStringTable.GetString(-386589648))
            {
                brightness = (item.GetValue() as DoubleValue).GetNumber();
                ClampBrightness();
                if (brightness != displayValue)
                {
                    UpdateDisplayValue(brightness);
                    RefreshView();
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
        RefreshView();
        if (GetDataStore().GetMode() == 1 && GetLockedField().GetBoolValue())
        {
            RaiseChanged(this, EventArgs.Empty);
        }
    }

    public override void PollPending()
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
            HandleCommand(null, entry.Value);
        }
        pendingEntries.Clear();
    }

    internal override void RefreshView()
    {
        base.RefreshView();
        if (IsStale())
        {
            ResolveAll();
            return;
        }
        ApplyPointToAll(GetValueField().GetDoubleValue(), BindingRegistry.GetMinimum(), BindingRegistry.GetMaximum());
    }
}
