using System.Collections.Generic;
using System.Linq;
using GaldaVio.Dom.Dynamic;

/// <summary>
///    Control with two slots whose values are sent to the client.
/// </summary>
internal sealed class AlarmSheetControl : DeviceSettings, IProjectController
{
    /// <summary>
    ///    The number of slots of each set.
    /// </summary>
    private const int SlotCount = 2;

    private DataField[] unitFields;
    private DataField[] invertedFields;
    private DataField[] labelWidthFields;
    private DataField[] labelHeightFields;
    private DataField[] showValueFields;
    private DataField[] valueWidthFields;
    private DataField[] valueFormatFields;
    private DataField[] prefixFields;
    private DataField[] widthFields;
    private DataField[] heightFields;
    private DataField[] minimumFields;
    private DataField[] maximumFields;
    private DataField[] chartWidthFields;
    private DataField[] chartHeightFields;
    private DataField[] showGridFields;
    private DataField[] showLegendFields;
    private DataField[] showAxisFields;
    private DataField[] refreshDelayFields;
    private DataField[] refreshPeriodFields;
    private TextStyle[] upperTexts;
    private TextStyle[] lowerTexts;
    private TextStyle[] centerTexts;
    private ViewSettings2[] minimumLabels;
    private ViewSettings2[] maximumLabels;
    private NumericTextField[] valueTexts;
    private TextStyle[] noteTexts;
    private DataField[] altitudeFields;

    /// <summary>
    ///    Initializes a new instance of the <see cref="AlarmSheetControl"/> class.
    /// </summary>
    public AlarmSheetControl()
    {
        this.SetMinimumFields(CreateValueSlots(SlotCount, ResourceStringTable.GetString(-386566264), new IntValue(0)));
        this.GetFdSet11().ToList().ForEach(field => this.AddItem(field));
        this.SetMaximumFields(CreateValueSlots(SlotCount, ResourceStringTable.GetString(-386566217), new IntValue(100)));
        this.GetFdSet12().ToList().ForEach(field => this.AddItem(field));
        this.SetUnitFields(CreateValueSlots(SlotCount, ResourceStringTable.GetString(-386590167), new StringValue(ResourceStringTable.GetString(-386590117))));
        this.GetFdSet01().ToList().ForEach(field => this.AddItem(field));
        this.SetInvertedFields(CreateValueSlots(SlotCount, ResourceStringTable.GetString(-386573798), new BooleanValue(false)));
        this.GetFdSet02().ToList().ForEach(field => this.AddItem(field));
        this.SetLabelWidthFields(CreateValueSlots(SlotCount, ResourceStringTable.GetString(-386590135), new IntValue(79)));
        this.GetFdSet03().ToList().ForEach(field => this.AddItem(field));
        this.SetLabelHeightFields(CreateValueSlots(SlotCount, ResourceStringTable.GetString(-386590085), new IntValue(53)));
        this.GetFdSet04().ToList().ForEach(field => this.AddItem(field));
        this.SetShowValueFields(CreateValueSlots(SlotCount, ResourceStringTable.GetString(-386589805), new BooleanValue(true)));
        this.GetFdSet05().ToList().ForEach(field => this.AddItem(field));
        this.SetValueWidthFields(CreateValueSlots(SlotCount, ResourceStringTable.GetString(-386589820), new IntValue(132)));
        this.GetFdSet06().ToList().ForEach(field => this.AddItem(field));
        this.SetValueFormatFields(CreateValueSlots(SlotCount, ResourceStringTable.GetString(-386589766), new StringValue(ResourceStringTable.GetString(-386567080))));
        this.GetFdSet07().ToList().ForEach(field => this.AddItem(field));
        this.SetPrefixFields(CreateValueSlots(SlotCount, ResourceStringTable.GetString(-386589742), new StringValue(ResourceStringTable.GetString(-386574088))));
        this.GetFdSet08().ToList().ForEach(field => this.AddItem(field));
        this.SetWidthFields(CreateValueSlots(SlotCount, ResourceStringTable.GetString(-386589750), new IntValue(1693)));
        this.GetFdSet09().ToList().ForEach(field => this.AddItem(field));
        this.SetHeightFields(CreateValueSlots(SlotCount, ResourceStringTable.GetString(-386589702), new IntValue(794)));
        this.GetFdSet10().ToList().ForEach(field => this.AddItem(field));
        this.SetChartWidthFields(CreateValueSlots(SlotCount, ResourceStringTable.GetString(-386589717), new IntValue(1191)));
        this.GetFdSet13().ToList().ForEach(field => this.AddItem(field));
        this.SetChartHeightFields(CreateValueSlots(SlotCount, ResourceStringTable.GetString(-386589948), new IntValue(794)));
        this.GetFdSet14().ToList().ForEach(field => this.AddItem(field));
        this.SetShowGridFields(CreateValueSlots(SlotCount, ResourceStringTable.GetString(-386589916), new BooleanValue(true)));
        this.GetFdSet15().ToList().ForEach(field => this.AddItem(field));
        this.SetShowLegendFields(CreateValueSlots(SlotCount, ResourceStringTable.GetString(-386589867), new BooleanValue(true)));
        this.GetFdSet16().ToList().ForEach(field => this.AddItem(field));
        this.SetShowAxisFields(CreateValueSlots(SlotCount, ResourceStringTable.GetString(-386589882), new BooleanValue(true)));
        this.GetFdSet17().ToList().ForEach(field => this.AddItem(field));
        this.SetRefreshDelayFields(CreateValueSlots(SlotCount, ResourceStringTable.GetString(-386589833), new IntValue(500)));
        this.GetFdSet18().ToList().ForEach(field => this.AddItem(field));
        this.SetRefreshPeriodFields(CreateValueSlots(SlotCount, ResourceStringTable.GetString(-386591600), new IntValue(5000)));
        this.GetFdSet19().ToList().ForEach(field => this.AddItem(field));

        this.SetUpperTexts(CreateTextSlots(SlotCount, ResourceStringTable.GetString(-386574003)));
        this.GetTextSet01().ToList().ForEach(text => this.AddItem(text));
        this.SetLowerTexts(CreateTextSlots(SlotCount, ResourceStringTable.GetString(-386573641)));
        this.GetTextSet02().ToList().ForEach(text => this.AddItem(text));
        this.SetCenterTexts(CreateTextSlots(SlotCount, ResourceStringTable.GetString(-386574079)));
        this.GetTextSet03().ToList().ForEach(text => this.AddItem(text));
        this.SetMinimumLabels(CreateLabelSlots(SlotCount, ResourceStringTable.GetString(-386591611)));
        this.GetLabelSet01().ToList().ForEach(label => this.AddItem(label));
        this.SetMaximumLabels(CreateLabelSlots(SlotCount, ResourceStringTable.GetString(-386591564)));
        this.GetLabelSet02().ToList().ForEach(label => this.AddItem(label));
        this.SetValueTexts(CreateEnumSlots(SlotCount, ResourceStringTable.GetString(-386576855)));
        this.GetEnumSet01().ToList().ForEach(field => this.AddItem(field));
        this.SetNoteTexts(CreateTextSlots(SlotCount, ResourceStringTable.GetString(-386591581)));
        this.GetTextSet04().ToList().ForEach(text => this.AddItem(text));

        this.SetAltitudeFields(CreateValueSlots(SlotCount, ResourceStringTable.GetString(-386591536), new DoubleValue(double.NaN)));
        this.SetKind(ResourceStringTable.GetString(-386591547));
    }

    internal DataField[] GetFdSet01()
    {
        return this.unitFields;
    }

    private void SetUnitFields(DataField[] value)
    {
        this.unitFields = value;
    }

    internal DataField[] GetFdSet02()
    {
        return this.invertedFields;
    }

    private void SetInvertedFields(DataField[] value)
    {
        this.invertedFields = value;
    }

    internal DataField[] GetFdSet03()
    {
        return this.labelWidthFields;
    }

    private void SetLabelWidthFields(DataField[] value)
    {
        this.labelWidthFields = value;
    }

    internal DataField[] GetFdSet04()
    {
        return this.labelHeightFields;
    }

    private void SetLabelHeightFields(DataField[] value)
    {
        this.labelHeightFields = value;
    }

    internal DataField[] GetFdSet05()
    {
        return this.showValueFields;
    }

    private void SetShowValueFields(DataField[] value)
    {
        this.showValueFields = value;
    }

    internal DataField[] GetFdSet06()
    {
        return this.valueWidthFields;
    }

    private void SetValueWidthFields(DataField[] value)
    {
        this.valueWidthFields = value;
    }

    internal DataField[] GetFdSet07()
    {
        return this.valueFormatFields;
    }

    private void SetValueFormatFields(DataField[] value)
    {
        this.valueFormatFields = value;
    }

    internal DataField[] GetFdSet08()
    {
        return this.prefixFields;
    }

    private void SetPrefixFields(DataField[] value)
    {
        this.prefixFields = value;
    }

    internal DataField[] GetFdSet09()
    {
        return this.widthFields;
    }

    private void SetWidthFields(DataField[] value)
    {
        this.widthFields = value;
    }

    internal DataField[] GetFdSet10()
    {
        return this.heightFields;
    }

    private void SetHeightFields(DataField[] value)
    {
        this.heightFields = value;
    }

    internal DataField[] GetFdSet11()
    {
        return this.minimumFields;
    }

    private void SetMinimumFields(DataField[] value)
    {
        this.minimumFields = value;
    }

    internal DataField[] GetFdSet12()
    {
        return this.maximumFields;
    }

    private void SetMaximumFields(DataField[] value)
    {
        this.maximumFields = value;
    }

    internal DataField[] GetFdSet13()
    {
        return this.chartWidthFields;
    }

    private void SetChartWidthFields(DataField[] value)
    {
        this.chartWidthFields = value;
    }

    internal DataField[] GetFdSet14()
    {
        return this.chartHeightFields;
    }

    private void SetChartHeightFields(DataField[] value)
    {
        this.chartHeightFields = value;
    }

    internal DataField[] GetFdSet15()
    {
        return this.showGridFields;
    }

    private void SetShowGridFields(DataField[] value)
    {
        this.showGridFields = value;
    }

    internal DataField[] GetFdSet16()
    {
        return this.showLegendFields;
    }

    private void SetShowLegendFields(DataField[] value)
    {
        this.showLegendFields = value;
    }

    internal DataField[] GetFdSet17()
    {
        return this.showAxisFields;
    }

    private void SetShowAxisFields(DataField[] value)
    {
        this.showAxisFields = value;
    }

    internal DataField[] GetFdSet18()
    {
        return this.refreshDelayFields;
    }

    private void SetRefreshDelayFields(DataField[] value)
    {
        this.refreshDelayFields = value;
    }

    internal DataField[] GetFdSet19()
    {
        return this.refreshPeriodFields;
    }

    private void SetRefreshPeriodFields(DataField[] value)
    {
        this.refreshPeriodFields = value;
    }

    internal TextStyle[] GetTextSet01()
    {
        return this.upperTexts;
    }

    private void SetUpperTexts(TextStyle[] value)
    {
        this.upperTexts = value;
    }

    internal TextStyle[] GetTextSet02()
    {
        return this.lowerTexts;
    }

    private void SetLowerTexts(TextStyle[] value)
    {
        this.lowerTexts = value;
    }

    internal TextStyle[] GetTextSet03()
    {
        return this.centerTexts;
    }

    private void SetCenterTexts(TextStyle[] value)
    {
        this.centerTexts = value;
    }

    internal ViewSettings2[] GetLabelSet01()
    {
        return this.minimumLabels;
    }

    private void SetMinimumLabels(ViewSettings2[] value)
    {
        this.minimumLabels = value;
    }

    internal ViewSettings2[] GetLabelSet02()
    {
        return this.maximumLabels;
    }

    private void SetMaximumLabels(ViewSettings2[] value)
    {
        this.maximumLabels = value;
    }

    internal NumericTextField[] GetEnumSet01()
    {
        return this.valueTexts;
    }

    private void SetValueTexts(NumericTextField[] value)
    {
        this.valueTexts = value;
    }

    internal TextStyle[] GetTextSet04()
    {
        return this.noteTexts;
    }

    private void SetNoteTexts(TextStyle[] value)
    {
        this.noteTexts = value;
    }

    internal DataField[] GetFdSet20()
    {
        return this.altitudeFields;
    }

    private void SetAltitudeFields(DataField[] value)
    {
        this.altitudeFields = value;
    }

    /// <summary>
    ///    Sets the given texts on the fields, one per field.
    /// </summary>
    internal static DataField[] ApplyTexts(DataField[] fields, string[] values)
    {
        for (int index = 0; index < fields.Count(); index++)
        {
            fields[index].SetStringValue(values[index]);
        }

        return fields;
    }

    /// <summary>
    ///    Sets the given flags on the fields, one per field.
    /// </summary>
    internal static DataField[] ApplyFlags(DataField[] fields, bool[] values)
    {
        for (int index = 0; index < fields.Count(); index++)
        {
            fields[index].SetBoolValue(values[index]);
        }

        return fields;
    }

    /// <summary>
    ///    Sets the given numbers on the fields, one per field.
    /// </summary>
    internal static DataField[] ApplyNumbers(DataField[] fields, int[] values)
    {
        for (int index = 0; index < fields.Count(); index++)
        {
            fields[index].SetIntValue(values[index]);
        }

        return fields;
    }

    /// <summary>
    ///    Creates a copy of the given value.
    /// </summary>
    private static ValueBase CloneValue(ValueBase value)
    {
        ValueBase copy = null;
        if (value is DoubleValue)
        {
            copy = new DoubleValue((value as DoubleValue).GetValue());
        }
        else if (value is StringValue)
        {
            copy = new StringValue((value as StringValue).GetValue());
        }
        else if (value is IntValue)
        {
            copy = new IntValue((value as IntValue).GetValue());
        }
        else if (value is BooleanValue)
        {
            copy = new BooleanValue((value as BooleanValue).GetValue());
        }

        return copy;
    }

    /// <summary>
    ///    Creates numbered fields that each start with a copy of the default value.
    /// </summary>
    internal static DataField[] CreateValueSlots(int count, string prefix, ValueBase defaultValue)
    {
        var slots = new DataField[count];
        for (int index = 0; index < slots.Count(); index++)
        {
            slots[index] = new DataField(
                string.Concat(prefix, ResourceStringTable.GetString(-386573846), index),
                CloneValue(defaultValue));
        }

        return slots;
    }

    /// <summary>
    ///    Creates numbered text elements.
    /// </summary>
    internal static TextStyle[] CreateTextSlots(int count, string prefix)
    {
        var slots = new TextStyle[count];
        for (int index = 0; index < slots.Count(); index++)
        {
            slots[index] = new TextStyle(string.Concat(prefix, ResourceStringTable.GetString(-386573846), index));
        }

        return slots;
    }

    /// <summary>
    ///    Creates numbered label elements.
    /// </summary>
    internal static ViewSettings2[] CreateLabelSlots(int count, string prefix)
    {
        var slots = new ViewSettings2[count];
        for (int index = 0; index < slots.Count(); index++)
        {
            slots[index] = new ViewSettings2(string.Concat(prefix, ResourceStringTable.GetString(-386573846), index));
        }

        return slots;
    }

    /// <summary>
    ///    Creates numbered numeric text elements.
    /// </summary>
    internal static NumericTextField[] CreateEnumSlots(int count, string prefix)
    {
        var slots = new NumericTextField[count];
        for (int index = 0; index < slots.Count(); index++)
        {
            slots[index] = new NumericTextField(string.Concat(prefix, ResourceStringTable.GetString(-386573846), index));
        }

        return slots;
    }

    /// <summary>
    ///    Builds the parameters sent to the client for a DOM operation.
    /// </summary>
    internal override IDictionary<string, object> BuildClientDictionary(ClientDomOperation operation)
    {
        IDictionary<string, object> parameters = base.BuildClientDictionary(operation);
        string typeKey = ResourceStringTable.GetString(-386565165);
        if (!parameters.ContainsKey(typeKey))
        {
            parameters.Add(typeKey, ResourceStringTable.GetString(-386591514));
        }
        else
        {
            parameters[typeKey] = ResourceStringTable.GetString(-386591514);
        }

        for (int slot = 0; slot < SlotCount; slot++)
        {
            parameters[string.Concat(ResourceStringTable.GetString(-386591740), slot)] = this.GetFdSet13()[slot].GetDisplayText();
            parameters[string.Concat(ResourceStringTable.GetString(-386591682), slot)] = this.GetFdSet14()[slot].GetDisplayText();
            parameters[string.Concat(ResourceStringTable.GetString(-386591649), slot)] = this.GetFdSet15()[slot].GetDisplayText();
            parameters[string.Concat(ResourceStringTable.GetString(-386591631), slot)] = this.GetFdSet11()[slot].GetDisplayText();
            parameters[string.Concat(ResourceStringTable.GetString(-386591647), slot)] = this.GetFdSet12()[slot].GetDisplayText();
            parameters[string.Concat(ResourceStringTable.GetString(-386591343), slot)] = this.GetFdSet01()[slot].GetDisplayText();
            parameters[string.Concat(ResourceStringTable.GetString(-386591356), slot)] = this.GetFdSet02()[slot].GetDisplayText();
            parameters[string.Concat(ResourceStringTable.GetString(-386591306), slot)] = this.GetFdSet03()[slot].GetDisplayText();
            parameters[string.Concat(ResourceStringTable.GetString(-386591319), slot)] = this.GetFdSet04()[slot].GetDisplayText();
            parameters[string.Concat(ResourceStringTable.GetString(-386591294), slot)] = this.GetFdSet05()[slot].GetDisplayText();
            parameters[string.Concat(ResourceStringTable.GetString(-386591244), slot)] = this.GetFdSet06()[slot].GetDisplayText();
            parameters[string.Concat(ResourceStringTable.GetString(-386591253), slot)] = this.GetFdSet07()[slot].GetDisplayText();
            parameters[string.Concat(ResourceStringTable.GetString(-386591484), slot)] = this.GetFdSet08()[slot].GetDisplayText();
            parameters[string.Concat(ResourceStringTable.GetString(-386591427), slot)] = this.GetFdSet09()[slot].GetDisplayText();
            parameters[string.Concat(ResourceStringTable.GetString(-386591442), slot)] = this.GetFdSet10()[slot].GetDisplayText();
            parameters[string.Concat(ResourceStringTable.GetString(-386591424), slot)] = this.GetFdSet20()[slot].GetDisplayText();
            parameters[string.Concat(ResourceStringTable.GetString(-386591370), slot)] = this.GetFdSet16()[slot].GetDisplayText();
            parameters[string.Concat(ResourceStringTable.GetString(-386591384), slot)] = this.GetFdSet17()[slot].GetDisplayText();
            parameters[string.Concat(ResourceStringTable.GetString(-386591078), slot)] = this.GetFdSet18()[slot].GetDisplayText();
            parameters[string.Concat(ResourceStringTable.GetString(-386591052), slot)] = this.GetFdSet19()[slot].GetDisplayText();
        }

        var children = parameters[ResourceStringTable.GetString(-386566281)] as IList<IDictionary<string, object>>;
        for (int slot = 0; slot < SlotCount; slot++)
        {
            children.Add(ElementNode.CreateNodeDictionary(this.GetLabelSet01()[slot]));
            children.Add(ElementNode.CreateNodeDictionary(this.GetLabelSet02()[slot]));
            children.Add(ElementNode.CreateNodeDictionary(this.GetTextSet01()[slot]));
            children.Add(ElementNode.CreateNodeDictionary(this.GetTextSet02()[slot]));
            children.Add(ElementNode.CreateNodeDictionary(this.GetTextSet03()[slot]));
            if (!this.isCompact)
            {
                children.Add(ElementNode.CreateNodeDictionary(this.GetEnumSet01()[slot]));
                children.Add(ElementNode.CreateNodeDictionary(this.GetTextSet04()[slot]));
            }
        }

        children.Add(ElementNode.CreateNodeDictionary(this.GetFirstItem()));
        children.Add(ElementNode.CreateNodeDictionary(this.GetLastItem()));
        return parameters;
    }

    /// <summary>
    ///    Subscribes the child elements to slot changes.
    /// </summary>
    internal override void Initialize()
    {
        base.Initialize();
        this.GetTextSet01().ToList().ForEach(text => this.SubscribeSlotChanges(text));
        this.GetTextSet02().ToList().ForEach(text => this.SubscribeSlotChanges(text));
        this.GetTextSet03().ToList().ForEach(text => this.SubscribeSlotChanges(text));
        this.GetLabelSet01().ToList().ForEach(label => this.SubscribeSlotChanges(label));
        this.GetLabelSet02().ToList().ForEach(label => this.SubscribeSlotChanges(label));
        this.GetEnumSet01().ToList().ForEach(field => this.SubscribeSlotChanges(field));
        this.GetTextSet04().ToList().ForEach(text => this.SubscribeSlotChanges(text));
        this.GetFdSet20().ToList().ForEach(field => field.AddValueChangedHandler(this.HandleItemChanged));
    }

    /// <summary>
    ///    Resets the label elements.
    /// </summary>
    internal override void LoadAttributes()
    {
        base.LoadAttributes();
        this.GetLabelSet01().ToList().ForEach(label => this.ApplyDoubleValue(label, string.Empty, 0d));
        this.GetLabelSet02().ToList().ForEach(label => this.ApplyDoubleValue(label, string.Empty, 0d));
    }

    /// <summary>
    ///    Resolves the references of the child elements.
    /// </summary>
    internal override void ApplyDefaultsToAll()
    {
        base.ApplyDefaultsToAll();
        this.GetTextSet01().ToList().ForEach(text => this.ApplyDefaults(text));
        this.GetTextSet02().ToList().ForEach(text => this.ApplyDefaults(text));
        this.GetTextSet03().ToList().ForEach(text => this.ApplyDefaults(text));
        this.GetEnumSet01().ToList().ForEach(field => this.ApplyDefaults(field));
        this.GetTextSet04().ToList().ForEach(text => this.ApplyDefaults(text));
        this.ApplyDefaults(this.GetLastItem());
    }

    /// <summary>
    ///    Applies a new value to the elements of a slot.
    /// </summary>
    /// <param name="slot">The slot index.</param>
    /// <param name="value">The value.</param>
    /// <param name="minimum">The lower bound.</param>
    /// <param name="maximum">The upper bound.</param>
    internal void UpdateSlotAt(int slot, double value, double minimum, double maximum)
    {
        base.ApplyDoubleToAll(ResourceStringTable.GetString(-386590647), value);
        this.ApplyPointValue(this.GetTextSet01()[slot], this.GetFdSet20()[slot].GetDoubleValue(), minimum, maximum);
        this.ApplyPointValue(this.GetTextSet03()[slot], this.GetFdSet20()[slot].GetDoubleValue(), minimum, maximum);
        this.ApplyPointValue(this.GetTextSet02()[slot], this.GetFdSet20()[slot].GetDoubleValue(), minimum, maximum);
        this.ApplyPointValue(this.GetEnumSet01()[slot], this.GetFdSet20()[slot].GetDoubleValue(), minimum, maximum);
        this.ApplyPointValue(this.GetTextSet04()[slot], this.GetFdSet20()[slot].GetDoubleValue(), minimum, maximum);
    }

    /// <summary>
    ///    Handles an incoming value event.
    /// </summary>
    internal override bool Accepts(object sender, ValueChangeArgs args)
    {
        double value = double.NaN;
        var series = args as SeriesSet;
        if (series != null)
        {
            if (!string.IsNullOrEmpty(series.GetTotalLabel()))
            {
                if (!double.IsNaN(series.GetSecondarySeries().GetDoubleValue()))
                {
                    string key = ResourceStringTable.GetString(-386591062);
                    if ((int)series.GetSecondarySeries().GetDoubleValue() == 1)
                    {
                        key = ResourceStringTable.GetString(-386591017);
                    }

                    this.SetSwitchValue(series.GetTotalLabel(), key);
                    this.SetSwitchValue(series.GetTotalLabel(), ResourceStringTable.GetString(-386591038));
                }
            }
            else
            {
                value = series.GetPrimaryValue();
                double slot = series.GetSecondarySeries().GetDoubleValue();
                if (!double.IsNaN(value))
                {
                    this.SendValue(string.Concat(ResourceStringTable.GetString(-386590988), slot), value);
                    this.Reset();
                }
            }
        }

        return true;
    }

    /// <summary>
    ///    Sets the value behind a key to 1 or 0 depending on the switch state.
    /// </summary>
    private bool SetSwitchValue(string state, string key)
    {
        bool applied = false;
        if (state == ResourceStringTable.GetString(-386578106))
        {
            this.SendValue(key, 1d);
            applied = true;
        }
        else if (state == ResourceStringTable.GetString(-386578097))
        {
            this.SendValue(key, 0d);
            applied = true;
        }

        this.Reset();
        return applied;
    }

    /// <summary>
    ///    Refreshes the elements of a slot.
    /// </summary>
    /// <param name="slot">The slot index.</param>
    internal void RefreshSlotAt(int slot)
    {
        base.Reset();
        if (this.IsUnknown())
        {
            this.ApplyDefaultsToAll();
            return;
        }

        this.UpdateSlotAt(slot, this.GetValueField().GetDoubleValue(), BindingRegistry.GetMinimum(), BindingRegistry.GetMaximum());
    }

    /// <summary>
    ///    Takes over a changed item value into the matching slot.
    /// </summary>
    public override void NotifyItemChanged(object sender, EntryEventArgs args)
    {
        for (int slot = 0; slot < SlotCount; slot++)
        {
            if (this.IsTargetedBy(args,
                string.Concat(ResourceStringTable.GetString(-386590988), slot),
                string.Concat(ResourceStringTable.GetString(-386591008), slot)))
            {
                double value = (args.GetItemEntry().GetValue() as DoubleValue).GetValue();
                if (!double.IsNaN(value))
                {
                    if (this.IsUnknown() || value != this.GetFdSet20()[slot].GetDoubleValue())
                    {
                        this.SetUnknown(false);
                        this.GetValueField().SetDoubleValue(value);
                        this.GetFdSet20()[slot].SetDoubleValue(value);
                        this.RefreshSlotAt(slot);
                    }
                }
            }
        }
    }

    /// <summary>
    ///    Checks whether the event carries a numeric value for one of the given ids.
    /// </summary>
    public bool IsTargetedBy(EntryEventArgs args, string primaryId, string secondaryId)
    {
        bool targeted = false;
        if (args.GetItemEntry().GetValue() is DoubleValue)
        {
            if (this.HasProjectItem(args.GetItemEntry().GetKey().GetSecondId(), secondaryId))
            {
                targeted = true;
            }
            else if (!BindingRegistry.IsEnabled(secondaryId) && this.HasProjectItem(args.GetItemEntry().GetKey().GetSecondId(), primaryId))
            {
                targeted = true;
            }
        }

        return targeted;
    }
}
