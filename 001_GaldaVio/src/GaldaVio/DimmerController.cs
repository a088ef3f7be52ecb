using System;
using System.Collections.Generic;
using log4net;

/// <summary>
/// Dimmer control with step, scale and gain settings
/// Incoming values are held back for 5 seconds after the user changed the level
/// </summary>
internal sealed class DimmerController : ControlBase
{
    private DataField _stepSetting;
    private DataField _scaleSetting;
    private DataField _gainSetting;
    private double _level;
    private long _lastChangeTicks;
    private bool _pending;

    public DimmerController()
    {
        BindingRegistry.SetMinimum(7d);
        BindingRegistry.SetMaximum(40d);
        SetStepSetting(new DataField(ResourceStringTable.GetString(-386589652), new IntValue(5)));
        AddItem(GetStepSetting());
        GetStepSetting().AddValueChangedHandler(new EventHandler((sender, e) =>
        {
            if (GetStepSetting().GetIntValue() < 1)
            {
                GetStepSetting().SetIntValue(1);
            }
            else if (GetStepSetting().GetIntValue() > 5)
            {
                GetStepSetting().SetIntValue(5);
            }
            maxPosition = 2 * GetStep();
            FieldChangedEventArgs2 changed = e as FieldChangedEventArgs2;
            double offset = position - (changed.GetOldValue() as IntValue).GetValue();
            SetPosition(offset + GetStep());
        }));
        SetScaleSetting(new DataField(ResourceStringTable.GetString(-386589626), new DoubleValue(1d)));
        AddItem(GetScaleSetting());
        GetScaleSetting().AddValueChangedHandler(new EventHandler((sender, e) =>
        {
            if (GetScaleSetting().GetDoubleValue() < 0.5)
            {
                GetScaleSetting().SetDoubleValue(0.5);
            }
            else if (GetScaleSetting().GetDoubleValue() > 2d)
            {
                GetScaleSetting().SetDoubleValue(2d);
            }
            if (GetScaleSetting().GetDoubleValue() != 0.5 && GetScaleSetting().GetDoubleValue() != 1d
                && GetScaleSetting().GetDoubleValue() != 1.5 && GetScaleSetting().GetDoubleValue() != 2d)
            {
                SnapScale();
            }
        }));
        SetGainSetting(new DataField(ResourceStringTable.GetString(-386589579), new DoubleValue(0.5)));
        AddItem(GetGainSetting());
        repeatsOnHold = true;
        _lastChangeTicks = 0L;
        _pending = false;
        SetKind(ResourceStringTable.GetString(-386589592));
    }

    private static readonly ILog log = LogManager.GetLogger(typeof(DimmerController));

    internal DataField GetStepSetting()
    {
        return _stepSetting;
    }

    private void SetStepSetting(DataField field)
    {
        _stepSetting = field;
    }

    internal DataField GetScaleSetting()
    {
        return _scaleSetting;
    }

    private void SetScaleSetting(DataField field)
    {
        _scaleSetting = field;
    }

    internal DataField GetGainSetting()
    {
        return _gainSetting;
    }

    private void SetGainSetting(DataField field)
    {
        _gainSetting = field;
    }

    internal int GetStep()
    {
        return GetStepSetting().GetIntValue();
    }

    internal void SetStep(int step)
    {
        GetStepSetting().SetIntValue(step);
    }

    internal double GetScaleValue()
    {
        return GetScaleSetting().GetDoubleValue();
    }

    internal void SetScaleValue(double scale)
    {
        GetScaleSetting().SetDoubleValue(scale);
    }

    internal double GetGainValue()
    {
        return GetGainSetting().GetDoubleValue();
    }

    internal void SetGainValue(double gain)
    {
        GetGainSetting().SetDoubleValue(gain);
    }

    /// <summary>
    /// Rounds the scale to 0.5, 1, 1.5 or 2
    /// </summary>
    private void SnapScale()
    {
        if (GetScaleSetting().GetDoubleValue() < 0.75)
        {
            GetScaleSetting().SetDoubleValue(0.5);
            return;
        }
        if (GetScaleSetting().GetDoubleValue() < 1.25)
        {
            GetScaleSetting().SetDoubleValue(1d);
            return;
        }
        if (GetScaleSetting().GetDoubleValue() < 1.75)
        {
            GetScaleSetting().SetDoubleValue(1.5);
            return;
        }
        if (GetScaleSetting().GetDoubleValue() < 2d)
        {
            GetScaleSetting().SetDoubleValue(2d);
        }
    }

    internal override void LoadAttributes()
    {
        minPosition = 0d;
        maxPosition = 2 * GetStep();
        _level = GetStep();
        SetPosition(GetStep());
        base.LoadAttributes();
    }

    internal override ConfigurationPanel CreateConfigurationPanel()
    {
        return owner.GetPolicy().CreatePanel(owner, BindingRegistry.GetRootModel().GetCodeText(), ResourceStringTable.GetString(-386589307));
    }

    public override void CollectSubscriptions(IDictionary<Guid, HashSet<GuidPairKey>> links)
    {
        base.CollectSubscriptions(links);
        BindingRegistry.GroupByKey(links, ResourceStringTable.GetString(-386589273));
    }

    internal override bool Accepts(object sender, ValueChangeArgs args)
    {
        return true;
    }

    internal override void ApplyIncrease(bool up)
    {
        HandleIncrease(up);
    }

    internal override bool HandleIncrease(bool up)
    {
        MoveLevel(up);
        return true;
    }

    internal override bool HandleActivate(bool up)
    {
        if (base.HandleActivate(up))
        {
            return true;
        }
        if (GetLockedField().GetBoolValue())
        {
            return true;
        }
        MoveLevel(up);
        return true;
    }

    internal override void ApplyActivate(bool up)
    {
        MoveLevel(up);
    }

    private void MoveLevel(bool up)
    {
        int delta = up ? 1 : -1;
        if (ChangeLevel(delta))
        {
            NotifyLevelChanged(_level);
            PublishLevel();
        }
        _lastChangeTicks = DateTime.Now.Ticks;
        _pending = true;
    }

    private bool ChangeLevel(double delta)
    {
        bool changed = false;
        double level = _level + delta;
        if (level < minPosition)
        {
            level = minPosition;
        }
        if (level > maxPosition)
        {
            level = maxPosition;
        }
        if (level != _level)
        {
            _level = level;
            changed = true;
        }
        return changed;
    }

    internal override void NotifyLevelChanged(double level)
    {
        SendValue(ResourceStringTable.GetString(-386589237), (level - GetStep()) * GetScaleValue() / GetGainValue());
    }

    public override void NotifyItemChanged(object sender, EntryEventArgs args)
    {
        if (args.GetItemEntry().GetValue() is DoubleValue)
        {
            double value = (args.GetItemEntry().GetValue() as DoubleValue).GetValue();
            string name = BindingRegistry.GetDataPointName(args.GetItemEntry().GetKey());
            if (name == ResourceStringTable.GetString(-386589478))
            {
                if (IsUnknown() || value != GetValueField().GetDoubleValue())
                {
                    SetUnknown(false);
                    GetValueField().SetDoubleValue(value);
                    Reset();
                    return;
                }
            }
            else if (name == ResourceStringTable.GetString(-386589273))
            {
                if (_pending)
                {
                    pendingEntries[args.GetItemEntry().GetKey()] = args;
                    return;
                }
                _level = GetStep() + value * GetGainValue() / GetScaleValue();
                SetPosition(_level);
                if (GetDataStore().GetMode() == 1 && GetLockedField().GetBoolValue())
                {
                    RaiseChanged(this, EventArgs.Empty);
                }
            }
        }
    }

    private void PublishLevel()
    {
        SetPosition(_level);
        if (GetDataStore().GetMode() == 1 && GetLockedField().GetBoolValue())
        {
            RaiseChanged(this, EventArgs.Empty);
        }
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

    public override void SaveAll()
    {
        if (_pending)
        {
            if (DateTime.Now.Ticks - _lastChangeTicks > 50000000L)
            {
                _pending = false;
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
}
