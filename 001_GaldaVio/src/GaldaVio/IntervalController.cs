/*
 * Lets a button step through up to four modes and sends the chosen mode only after the presses
 * stop. Each press advances a pending mode to the next enabled one and shows it at once. Each
 * SaveAll call sends the pending mode once the configured number of seconds has passed since the
 * last press. While a cycle is open, incoming item changes are queued and replayed afterwards.
 * Outside a cycle they are decoded into the current mode that Reset displays. Presses do nothing
 * until LoadAttributes has cached which modes are enabled.
 */
using System;
using System.Collections.Generic;

internal sealed class IntervalController : ControlBase
{
    private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(IntervalController));

    private DataField _bitmaskOption;
    private DataField _mode1Option;
    private DataField _mode2Option;
    private DataField _mode3Option;
    private DataField _mode4Option;
    private DataField _intervalSetting;
    /// <summary>
    /// _currentMode is the last mode decoded from incoming data. _pendingMode is the mode being
    /// stepped to during a cycle, and _isCycling marks an open cycle.
    /// </summary>
    private int _currentMode;
    private bool _hasEnabledModes;
    private bool _isCycling;
    private int _pendingMode;
    private long _lastPressTicks;
    /// <summary>
    /// Snapshot of the four mode flags taken in LoadAttributes. Later changes to the option fields
    /// are not seen until the next load.
    /// </summary>
    private bool[] _enabledModes = new bool[4];

    public IntervalController()
    {
        _isCycling = false;
        _pendingMode = 0;
        _lastPressTicks = 0L;
        BindingRegistry.SetMinimum(1d);
        BindingRegistry.SetMaximum(4d);
        // The interval is in seconds: SaveAll multiplies it by 1000 and then by 10000 ticks per
        // millisecond, so the default 5 waits 50,000,000 ticks.
        SetIntervalSetting(new DataField(ResourceStringTable.GetString(-386590269), new IntValue(5)));
        AddItem(GetIntervalSetting());
        SetBitmaskOption(new DataField(ResourceStringTable.GetString(-386590611), new BooleanValue(false)));
        AddItem(GetBitmaskOption());
        SetMode1Option(new DataField(ResourceStringTable.GetString(-386590221), new BooleanValue(true)));
        AddItem(GetMode1Option());
        SetMode2Option(new DataField(ResourceStringTable.GetString(-386590231), new BooleanValue(true)));
        AddItem(GetMode2Option());
        SetMode3Option(new DataField(ResourceStringTable.GetString(-386590433), new BooleanValue(true)));
        AddItem(GetMode3Option());
        SetMode4Option(new DataField(ResourceStringTable.GetString(-386590413), new BooleanValue(true)));
        AddItem(GetMode4Option());
        SetKind(ResourceStringTable.GetString(-386590420));
    }

    internal DataField GetBitmaskOption()
    {
        return _bitmaskOption;
    }

    private void SetBitmaskOption(DataField value)
    {
        _bitmaskOption = value;
    }

    internal DataField GetMode1Option()
    {
        return _mode1Option;
    }

    private void SetMode1Option(DataField value)
    {
        _mode1Option = value;
    }

    internal DataField GetMode2Option()
    {
        return _mode2Option;
    }

    private void SetMode2Option(DataField value)
    {
        _mode2Option = value;
    }

    internal DataField GetMode3Option()
    {
        return _mode3Option;
    }

    private void SetMode3Option(DataField value)
    {
        _mode3Option = value;
    }

    internal DataField GetMode4Option()
    {
        return _mode4Option;
    }

    private void SetMode4Option(DataField value)
    {
        _mode4Option = value;
    }

    internal DataField GetIntervalSetting()
    {
        return _intervalSetting;
    }

    private void SetIntervalSetting(DataField value)
    {
        _intervalSetting = value;
    }

    internal bool IsBitmaskOn()
    {
        return GetBitmaskOption().GetBoolValue();
    }

    internal void SetBitmaskOn(bool value)
    {
        GetBitmaskOption().SetBoolValue(value);
    }

    internal bool IsMode1On()
    {
        return GetMode1Option().GetBoolValue();
    }

    internal void SetMode1On(bool value)
    {
        GetMode1Option().SetBoolValue(value);
    }

    internal bool IsMode2On()
    {
        return GetMode2Option().GetBoolValue();
    }

    internal void SetMode2On(bool value)
    {
        GetMode2Option().SetBoolValue(value);
    }

    internal bool IsMode3On()
    {
        return GetMode3Option().GetBoolValue();
    }

    internal void SetMode3On(bool value)
    {
        GetMode3Option().SetBoolValue(value);
    }

    internal bool IsMode4On()
    {
        return GetMode4Option().GetBoolValue();
    }

    internal void SetMode4On(bool value)
    {
        GetMode4Option().SetBoolValue(value);
    }

    internal int GetInterval()
    {
        return GetIntervalSetting().GetIntValue();
    }

    internal void SetInterval(int value)
    {
        GetIntervalSetting().SetIntValue(value);
    }

    internal override void LoadAttributes()
    {
        base.LoadAttributes();
        // Both caches are set together here. AdvanceMode checks _hasEnabledModes first because
        // NextEnabledMode would loop forever when no entry of _enabledModes is true.
        _hasEnabledModes = AnyModeEnabled();
        _enabledModes[0] = IsMode1On();
        _enabledModes[1] = IsMode2On();
        _enabledModes[2] = IsMode3On();
        _enabledModes[3] = IsMode4On();
    }

    private bool AnyModeEnabled()
    {
        return IsMode1On() || IsMode2On() || IsMode3On() || IsMode4On();
    }

    internal override ConfigurationPanel CreateConfigurationPanel()
    {
        return owner.GetPolicy().CreatePanel(owner, BindingRegistry.GetRootModel().GetCodeText(), ResourceStringTable.GetString(-386590389));
    }

    internal override bool Accepts(object sender, ValueChangeArgs args)
    {
        return true;
    }

    internal override bool HandleActivate(bool pressed)
    {
        if (base.HandleActivate(pressed))
        {
            return true;
        }
        // A locked control still reports the press as handled but leaves the mode unchanged.
        // ApplyActivate below skips this lock check.
        if (GetLockedField().GetBoolValue())
        {
            return true;
        }
        AdvanceMode(pressed);
        return true;
    }

    internal override void ApplyActivate(bool pressed)
    {
        AdvanceMode(pressed);
    }

    private void AdvanceMode(bool pressed)
    {
        if (_hasEnabledModes)
        {
            // The first press of a cycle starts from the current mode, or from 4 when unknown, so
            // the step wraps to the first enabled mode. For example, unknown with mode 1 enabled
            // gives pending 1.
            if (!_isCycling)
            {
                _pendingMode = _currentMode;
                if (IsUnknown())
                {
                    _pendingMode = 4;
                }
            }
            // Every press restarts the wait, so the send happens a full interval after the last
            // press, not the first.
            _lastPressTicks = DateTime.Now.Ticks;
            _isCycling = true;
            _pendingMode = NextEnabledMode(_pendingMode);
            string name = StatusLabels.GetInstance().GetNameStrict(_pendingMode);
            ApplyDoubleToAll(name, 0d);
        }
    }

    /// <summary>
    /// Walks forward, with wraparound, from the mode after the given one, counting modes from 1.
    /// With only modes 1 and 3 enabled, mode 1 gives 3 and mode 3 gives 1. With mode 0 the index
    /// starts at -1, so the first check is mode 1.
    /// </summary>
    private int NextEnabledMode(int mode)
    {
        int index = mode - 1;
        do
        {
            index = (index + 1) % 4;
        } while (!_enabledModes[index]);
        return index + 1;
    }

    public override void NotifyItemChanged(object sender, EntryEventArgs args)
    {
        if (_isCycling)
        {
            // During a cycle only the latest change per key is kept, because a later entry
            // overwrites an earlier one for the same key.
            pendingEntries[args.GetItemEntry().GetKey()] = args;
            return;
        }
        // Only double values whose key's second id passes HasProject are decoded, and others are
        // dropped. The int cast truncates, so 2.7 reads as 2.
        if (args.GetItemEntry().GetValue() is DoubleValue && HasProject(args.GetItemEntry().GetKey().GetSecondId()))
        {
            int mode = 0;
            int raw = (int)(args.GetItemEntry().GetValue() as DoubleValue).GetValue();
            // With the bitmask option off, the lowest set bit among the four lowest bits names the
            // mode: raw 6 (binary 0110) gives mode 2, and raw 0 or 16 gives mode 0. With it on,
            // raw is the mode itself, so 3 gives 3.
            if (!IsBitmaskOn())
            {
                for (int bit = 0; bit < 4; bit++)
                {
                    int mask = (int)Math.Pow(2d, bit);
                    if ((raw & mask) > 0)
                    {
                        mode = bit + 1;
                        break;
                    }
                }
            }
            else
            {
                mode = raw;
            }
            // Reset runs only when the mode changed or the control is leaving the unknown state.
            if (IsUnknown() || mode != _currentMode)
            {
                SetUnknown(false);
                _currentMode = mode;
                Reset();
            }
        }
    }

    public override void SaveAll()
    {
        if (_isCycling)
        {
            if (DateTime.Now.Ticks - _lastPressTicks >= GetInterval() * 1000L * 10000)
            {
                // Cycling is cleared before the queued entries are replayed, so NotifyItemChanged
                // decodes them instead of queueing them again. This also keeps pendingEntries from
                // being modified during the loop.
                _isCycling = false;
                SendValue(ResourceStringTable.GetString(-386590256), _pendingMode);
                FlushPendingEntries();
            }
        }
    }

    private void FlushPendingEntries()
    {
        foreach (KeyValuePair<GuidPairKey, EntryEventArgs> pair in pendingEntries)
        {
            NotifyItemChanged(null, pair.Value);
        }
        pendingEntries.Clear();
    }

    internal override void Reset()
    {
        base.Reset();
        // Modes outside 1 to 4 show the defaults, such as 0 from an empty bit field or 7 from a
        // raw value with the bitmask option on.
        if (IsUnknown() || _currentMode < 1 || _currentMode > 4)
        {
            ApplyDefaultsToAll();
            return;
        }
        string name = StatusLabels.GetInstance().GetNameStrict(_currentMode);
        ApplyDoubleToAll(name, 0d);
    }
}
