/*
 * Keeps two slots of settings and child elements for a control, and turns them into a parameter
 * dictionary for the client. The constructor builds each per-slot array through the Create*Slots
 * helpers and registers most of them as items. Initialize then subscribes the child elements and
 * attaches a change handler to the altitude fields. Values arrive through Accepts, which forwards
 * a series value or switch state with SendValue, and through NotifyItemChanged, which stores a
 * changed number and calls RefreshSlotAt. RefreshSlotAt either restores defaults while the state
 * is unknown or pushes the stored altitude into the slot's elements via UpdateSlotAt, and
 * BuildClientDictionary later reads each setting's display text per slot.
 */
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

    /// <summary>
    /// Each array below holds SlotCount entries, and index i of every array belongs to slot i. The
    /// private setters are called only from the constructor, so BuildClientDictionary and the slot
    /// methods can index these arrays with 0 up to SlotCount - 1.
    /// </summary>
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
    /// <summary>
    /// Text, label and numeric elements per slot: the constructor adds them as items, Initialize
    /// subscribes them to slot changes and BuildClientDictionary sends them as child nodes.
    /// </summary>
    private TextStyle[] upperTexts;
    private TextStyle[] lowerTexts;
    private TextStyle[] centerTexts;
    private ViewSettings2[] minimumLabels;
    private ViewSettings2[] maximumLabels;
    private NumericTextField[] valueTexts;
    private TextStyle[] noteTexts;
    /// <summary>
    /// Per-slot numeric value last taken over by NotifyItemChanged; the constructor starts it at
    /// NaN.
    /// </summary>
    private DataField[] altitudeFields;

    /// <summary>
    ///    Initializes a new instance of the <see cref="AlarmSheetControl"/> class.
    /// </summary>
    public AlarmSheetControl()
    {
        // Each setting follows the same steps: build SlotCount named fields that each start from
        // their own copy of the default, store the array, then register every field with AddItem.
        // Minimum starts at 0 and maximum at 100 for both slots.
        this.SetMinimumFields(CreateValueSlots(SlotCount, ResourceStringTable.GetString(-386566264), new IntValue(0)));
        this.GetMinimumFields().ToList().ForEach(field => this.AddItem(field));
        this.SetMaximumFields(CreateValueSlots(SlotCount, ResourceStringTable.GetString(-386566217), new IntValue(100)));
        this.GetMaximumFields().ToList().ForEach(field => this.AddItem(field));
        this.SetUnitFields(CreateValueSlots(SlotCount, ResourceStringTable.GetString(-386590167), new StringValue(ResourceStringTable.GetString(-386590117))));
        this.GetUnitFields().ToList().ForEach(field => this.AddItem(field));
        this.SetInvertedFields(CreateValueSlots(SlotCount, ResourceStringTable.GetString(-386573798), new BooleanValue(false)));
        this.GetInvertedFields().ToList().ForEach(field => this.AddItem(field));
        this.SetLabelWidthFields(CreateValueSlots(SlotCount, ResourceStringTable.GetString(-386590135), new IntValue(79)));
        this.GetLabelWidthFields().ToList().ForEach(field => this.AddItem(field));
        this.SetLabelHeightFields(CreateValueSlots(SlotCount, ResourceStringTable.GetString(-386590085), new IntValue(53)));
        this.GetLabelHeightFields().ToList().ForEach(field => this.AddItem(field));
        this.SetShowValueFields(CreateValueSlots(SlotCount, ResourceStringTable.GetString(-386589805), new BooleanValue(true)));
        this.GetShowValueFields().ToList().ForEach(field => this.AddItem(field));
        this.SetValueWidthFields(CreateValueSlots(SlotCount, ResourceStringTable.GetString(-386589820), new IntValue(132)));
        this.GetValueWidthFields().ToList().ForEach(field => this.AddItem(field));
        this.SetValueFormatFields(CreateValueSlots(SlotCount, ResourceStringTable.GetString(-386589766), new StringValue(ResourceStringTable.GetString(-386567080))));
        this.GetValueFormatFields().ToList().ForEach(field => this.AddItem(field));
        this.SetPrefixFields(CreateValueSlots(SlotCount, ResourceStringTable.GetString(-386589742), new StringValue(ResourceStringTable.GetString(-386574088))));
        this.GetPrefixFields().ToList().ForEach(field => this.AddItem(field));
        this.SetWidthFields(CreateValueSlots(SlotCount, ResourceStringTable.GetString(-386589750), new IntValue(1693)));
        this.GetWidthFields().ToList().ForEach(field => this.AddItem(field));
        this.SetHeightFields(CreateValueSlots(SlotCount, ResourceStringTable.GetString(-386589702), new IntValue(794)));
        this.GetHeightFields().ToList().ForEach(field => this.AddItem(field));
        this.SetChartWidthFields(CreateValueSlots(SlotCount, ResourceStringTable.GetString(-386589717), new IntValue(1191)));
        this.GetChartWidthFields().ToList().ForEach(field => this.AddItem(field));
        this.SetChartHeightFields(CreateValueSlots(SlotCount, ResourceStringTable.GetString(-386589948), new IntValue(794)));
        this.GetChartHeightFields().ToList().ForEach(field => this.AddItem(field));
        this.SetShowGridFields(CreateValueSlots(SlotCount, ResourceStringTable.GetString(-386589916), new BooleanValue(true)));
        this.GetShowGridFields().ToList().ForEach(field => this.AddItem(field));
        this.SetShowLegendFields(CreateValueSlots(SlotCount, ResourceStringTable.GetString(-386589867), new BooleanValue(true)));
        this.GetShowLegendFields().ToList().ForEach(field => this.AddItem(field));
        this.SetShowAxisFields(CreateValueSlots(SlotCount, ResourceStringTable.GetString(-386589882), new BooleanValue(true)));
        this.GetShowAxisFields().ToList().ForEach(field => this.AddItem(field));
        this.SetRefreshDelayFields(CreateValueSlots(SlotCount, ResourceStringTable.GetString(-386589833), new IntValue(500)));
        this.GetRefreshDelayFields().ToList().ForEach(field => this.AddItem(field));
        this.SetRefreshPeriodFields(CreateValueSlots(SlotCount, ResourceStringTable.GetString(-386591600), new IntValue(5000)));
        this.GetRefreshPeriodFields().ToList().ForEach(field => this.AddItem(field));

        // Element slots carry no default value; they are only named, stored and registered.
        this.SetUpperTexts(CreateTextSlots(SlotCount, ResourceStringTable.GetString(-386574003)));
        this.GetUpperTexts().ToList().ForEach(text => this.AddItem(text));
        this.SetLowerTexts(CreateTextSlots(SlotCount, ResourceStringTable.GetString(-386573641)));
        this.GetLowerTexts().ToList().ForEach(text => this.AddItem(text));
        this.SetCenterTexts(CreateTextSlots(SlotCount, ResourceStringTable.GetString(-386574079)));
        this.GetCenterTexts().ToList().ForEach(text => this.AddItem(text));
        this.SetMinimumLabels(CreateLabelSlots(SlotCount, ResourceStringTable.GetString(-386591611)));
        this.GetMinimumLabels().ToList().ForEach(label => this.AddItem(label));
        this.SetMaximumLabels(CreateLabelSlots(SlotCount, ResourceStringTable.GetString(-386591564)));
        this.GetMaximumLabels().ToList().ForEach(label => this.AddItem(label));
        // The value texts come from CreateEnumSlots, which yields NumericTextField elements rather
        // than TextStyle ones.
        this.SetValueTexts(CreateEnumSlots(SlotCount, ResourceStringTable.GetString(-386576855)));
        this.GetValueTexts().ToList().ForEach(field => this.AddItem(field));
        this.SetNoteTexts(CreateTextSlots(SlotCount, ResourceStringTable.GetString(-386591581)));
        this.GetNoteTexts().ToList().ForEach(text => this.AddItem(text));

        // Altitude fields start at NaN and, unlike the sets above, are not passed to AddItem;
        // Initialize attaches a value-changed handler to them instead. Because NaN compares
        // unequal to every number, the first numeric value NotifyItemChanged sees for a slot
        // always counts as a change.
        this.SetAltitudeFields(CreateValueSlots(SlotCount, ResourceStringTable.GetString(-386591536), new DoubleValue(double.NaN)));
        this.SetKind(ResourceStringTable.GetString(-386591547));
    }

    /// <summary>
    /// The getters return the stored array itself, so a caller that changes an element changes the
    /// control's own state.
    /// </summary>
    internal DataField[] GetUnitFields()
    {
        return this.unitFields;
    }

    private void SetUnitFields(DataField[] value)
    {
        this.unitFields = value;
    }

    internal DataField[] GetInvertedFields()
    {
        return this.invertedFields;
    }

    private void SetInvertedFields(DataField[] value)
    {
        this.invertedFields = value;
    }

    internal DataField[] GetLabelWidthFields()
    {
        return this.labelWidthFields;
    }

    private void SetLabelWidthFields(DataField[] value)
    {
        this.labelWidthFields = value;
    }

    internal DataField[] GetLabelHeightFields()
    {
        return this.labelHeightFields;
    }

    private void SetLabelHeightFields(DataField[] value)
    {
        this.labelHeightFields = value;
    }

    internal DataField[] GetShowValueFields()
    {
        return this.showValueFields;
    }

    private void SetShowValueFields(DataField[] value)
    {
        this.showValueFields = value;
    }

    internal DataField[] GetValueWidthFields()
    {
        return this.valueWidthFields;
    }

    private void SetValueWidthFields(DataField[] value)
    {
        this.valueWidthFields = value;
    }

    internal DataField[] GetValueFormatFields()
    {
        return this.valueFormatFields;
    }

    private void SetValueFormatFields(DataField[] value)
    {
        this.valueFormatFields = value;
    }

    internal DataField[] GetPrefixFields()
    {
        return this.prefixFields;
    }

    private void SetPrefixFields(DataField[] value)
    {
        this.prefixFields = value;
    }

    internal DataField[] GetWidthFields()
    {
        return this.widthFields;
    }

    private void SetWidthFields(DataField[] value)
    {
        this.widthFields = value;
    }

    internal DataField[] GetHeightFields()
    {
        return this.heightFields;
    }

    private void SetHeightFields(DataField[] value)
    {
        this.heightFields = value;
    }

    internal DataField[] GetMinimumFields()
    {
        return this.minimumFields;
    }

    private void SetMinimumFields(DataField[] value)
    {
        this.minimumFields = value;
    }

    internal DataField[] GetMaximumFields()
    {
        return this.maximumFields;
    }

    private void SetMaximumFields(DataField[] value)
    {
        this.maximumFields = value;
    }

    internal DataField[] GetChartWidthFields()
    {
        return this.chartWidthFields;
    }

    private void SetChartWidthFields(DataField[] value)
    {
        this.chartWidthFields = value;
    }

    internal DataField[] GetChartHeightFields()
    {
        return this.chartHeightFields;
    }

    private void SetChartHeightFields(DataField[] value)
    {
        this.chartHeightFields = value;
    }

    internal DataField[] GetShowGridFields()
    {
        return this.showGridFields;
    }

    private void SetShowGridFields(DataField[] value)
    {
        this.showGridFields = value;
    }

    internal DataField[] GetShowLegendFields()
    {
        return this.showLegendFields;
    }

    private void SetShowLegendFields(DataField[] value)
    {
        this.showLegendFields = value;
    }

    internal DataField[] GetShowAxisFields()
    {
        return this.showAxisFields;
    }

    private void SetShowAxisFields(DataField[] value)
    {
        this.showAxisFields = value;
    }

    internal DataField[] GetRefreshDelayFields()
    {
        return this.refreshDelayFields;
    }

    private void SetRefreshDelayFields(DataField[] value)
    {
        this.refreshDelayFields = value;
    }

    internal DataField[] GetRefreshPeriodFields()
    {
        return this.refreshPeriodFields;
    }

    private void SetRefreshPeriodFields(DataField[] value)
    {
        this.refreshPeriodFields = value;
    }

    internal TextStyle[] GetUpperTexts()
    {
        return this.upperTexts;
    }

    private void SetUpperTexts(TextStyle[] value)
    {
        this.upperTexts = value;
    }

    internal TextStyle[] GetLowerTexts()
    {
        return this.lowerTexts;
    }

    private void SetLowerTexts(TextStyle[] value)
    {
        this.lowerTexts = value;
    }

    internal TextStyle[] GetCenterTexts()
    {
        return this.centerTexts;
    }

    private void SetCenterTexts(TextStyle[] value)
    {
        this.centerTexts = value;
    }

    internal ViewSettings2[] GetMinimumLabels()
    {
        return this.minimumLabels;
    }

    private void SetMinimumLabels(ViewSettings2[] value)
    {
        this.minimumLabels = value;
    }

    internal ViewSettings2[] GetMaximumLabels()
    {
        return this.maximumLabels;
    }

    private void SetMaximumLabels(ViewSettings2[] value)
    {
        this.maximumLabels = value;
    }

    internal NumericTextField[] GetValueTexts()
    {
        return this.valueTexts;
    }

    private void SetValueTexts(NumericTextField[] value)
    {
        this.valueTexts = value;
    }

    internal TextStyle[] GetNoteTexts()
    {
        return this.noteTexts;
    }

    private void SetNoteTexts(TextStyle[] value)
    {
        this.noteTexts = value;
    }

    /// <summary>
    /// Read by UpdateSlotAt, NotifyItemChanged and BuildClientDictionary to get a slot's current
    /// numeric value.
    /// </summary>
    internal DataField[] GetAltitudeFields()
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
        // The loop runs over fields, not values: values needs at least as many entries as fields
        // or the indexer throws IndexOutOfRangeException, and extra values are ignored. The fields
        // are changed in place and the same array is returned.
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
        // Same contract as ApplyTexts: values needs at least fields.Length entries, extras are
        // ignored, and the array is changed in place and returned.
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
        // Same contract as ApplyTexts, here with integer values.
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
        // Builds a fresh value object of the same kind and content so that each slot owns its own
        // instance. A ValueBase of a type other than the four checked falls through every branch
        // and yields null.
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
        // A negative count makes the array allocation throw OverflowException, and a count of zero
        // gives an empty array.
        var slots = new DataField[count];
        for (int index = 0; index < slots.Count(); index++)
        {
            // The name is prefix, a fixed separator string and the index, so prefix P with count 2
            // yields P+separator+0 and P+separator+1. defaultValue itself is never stored, only
            // its clones, so changing one slot's value leaves the other slot untouched.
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
            // Named the same way as CreateValueSlots, so the element for slot i ends in the index
            // i.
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
            // Used by the constructor for the value-text set only.
            slots[index] = new NumericTextField(string.Concat(prefix, ResourceStringTable.GetString(-386573846), index));
        }

        return slots;
    }

    /// <summary>
    ///    Builds the parameters sent to the client for a DOM operation.
    /// </summary>
    internal override IDictionary<string, object> BuildClientDictionary(ClientDomOperation operation)
    {
        // Starts from the base dictionary and writes the type entry whether or not the base
        // already set one, so this control always reports the same fixed type.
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

        // Twenty settings per slot are copied as display text under a key made from a fixed name
        // plus the slot index. With SlotCount 2 that gives forty entries, each key ending in 0 or
        // 1, and the indexer overwrites any entry the base already had under such a key.
        for (int slot = 0; slot < SlotCount; slot++)
        {
            parameters[string.Concat(ResourceStringTable.GetString(-386591740), slot)] = this.GetChartWidthFields()[slot].GetDisplayText();
            parameters[string.Concat(ResourceStringTable.GetString(-386591682), slot)] = this.GetChartHeightFields()[slot].GetDisplayText();
            parameters[string.Concat(ResourceStringTable.GetString(-386591649), slot)] = this.GetShowGridFields()[slot].GetDisplayText();
            parameters[string.Concat(ResourceStringTable.GetString(-386591631), slot)] = this.GetMinimumFields()[slot].GetDisplayText();
            parameters[string.Concat(ResourceStringTable.GetString(-386591647), slot)] = this.GetMaximumFields()[slot].GetDisplayText();
            parameters[string.Concat(ResourceStringTable.GetString(-386591343), slot)] = this.GetUnitFields()[slot].GetDisplayText();
            parameters[string.Concat(ResourceStringTable.GetString(-386591356), slot)] = this.GetInvertedFields()[slot].GetDisplayText();
            parameters[string.Concat(ResourceStringTable.GetString(-386591306), slot)] = this.GetLabelWidthFields()[slot].GetDisplayText();
            parameters[string.Concat(ResourceStringTable.GetString(-386591319), slot)] = this.GetLabelHeightFields()[slot].GetDisplayText();
            parameters[string.Concat(ResourceStringTable.GetString(-386591294), slot)] = this.GetShowValueFields()[slot].GetDisplayText();
            parameters[string.Concat(ResourceStringTable.GetString(-386591244), slot)] = this.GetValueWidthFields()[slot].GetDisplayText();
            parameters[string.Concat(ResourceStringTable.GetString(-386591253), slot)] = this.GetValueFormatFields()[slot].GetDisplayText();
            parameters[string.Concat(ResourceStringTable.GetString(-386591484), slot)] = this.GetPrefixFields()[slot].GetDisplayText();
            parameters[string.Concat(ResourceStringTable.GetString(-386591427), slot)] = this.GetWidthFields()[slot].GetDisplayText();
            parameters[string.Concat(ResourceStringTable.GetString(-386591442), slot)] = this.GetHeightFields()[slot].GetDisplayText();
            parameters[string.Concat(ResourceStringTable.GetString(-386591424), slot)] = this.GetAltitudeFields()[slot].GetDisplayText();
            parameters[string.Concat(ResourceStringTable.GetString(-386591370), slot)] = this.GetShowLegendFields()[slot].GetDisplayText();
            parameters[string.Concat(ResourceStringTable.GetString(-386591384), slot)] = this.GetShowAxisFields()[slot].GetDisplayText();
            parameters[string.Concat(ResourceStringTable.GetString(-386591078), slot)] = this.GetRefreshDelayFields()[slot].GetDisplayText();
            parameters[string.Concat(ResourceStringTable.GetString(-386591052), slot)] = this.GetRefreshPeriodFields()[slot].GetDisplayText();
        }

        // The base dictionary must already hold a list under this key: a missing key makes the
        // lookup throw KeyNotFoundException, and a value of another type leaves children null so
        // the first Add throws.
        var children = parameters[ResourceStringTable.GetString(-386566281)] as IList<IDictionary<string, object>>;
        // Children are added slot by slot, so slot 0's nodes come before slot 1's. Each slot adds
        // five nodes, plus the value and note nodes when isCompact is false: 7 per slot and 16 in
        // total with the two trailing nodes, or 12 in compact mode.
        for (int slot = 0; slot < SlotCount; slot++)
        {
            children.Add(ElementNode.CreateNodeDictionary(this.GetMinimumLabels()[slot]));
            children.Add(ElementNode.CreateNodeDictionary(this.GetMaximumLabels()[slot]));
            children.Add(ElementNode.CreateNodeDictionary(this.GetUpperTexts()[slot]));
            children.Add(ElementNode.CreateNodeDictionary(this.GetLowerTexts()[slot]));
            children.Add(ElementNode.CreateNodeDictionary(this.GetCenterTexts()[slot]));
            if (!this.isCompact)
            {
                children.Add(ElementNode.CreateNodeDictionary(this.GetValueTexts()[slot]));
                children.Add(ElementNode.CreateNodeDictionary(this.GetNoteTexts()[slot]));
            }
        }

        // The details group and footer are added once, after all slot nodes.
        children.Add(ElementNode.CreateNodeDictionary(this.GetDetailsGroup()));
        children.Add(ElementNode.CreateNodeDictionary(this.GetFooterItem()));
        return parameters;
    }

    /// <summary>
    ///    Subscribes the child elements to slot changes.
    /// </summary>
    internal override void Initialize()
    {
        // Base initialization runs first; then every child element of both slots is subscribed to
        // slot changes. The minimum and maximum labels are subscribed here even though
        // ApplyDefaultsToAll leaves them out.
        base.Initialize();
        this.GetUpperTexts().ToList().ForEach(text => this.SubscribeSlotChanges(text));
        this.GetLowerTexts().ToList().ForEach(text => this.SubscribeSlotChanges(text));
        this.GetCenterTexts().ToList().ForEach(text => this.SubscribeSlotChanges(text));
        this.GetMinimumLabels().ToList().ForEach(label => this.SubscribeSlotChanges(label));
        this.GetMaximumLabels().ToList().ForEach(label => this.SubscribeSlotChanges(label));
        this.GetValueTexts().ToList().ForEach(field => this.SubscribeSlotChanges(field));
        this.GetNoteTexts().ToList().ForEach(text => this.SubscribeSlotChanges(text));
        // Altitude fields are data fields rather than elements, so they get a plain value-changed
        // handler.
        this.GetAltitudeFields().ToList().ForEach(field => field.AddValueChangedHandler(this.HandleItemChanged));
    }

    /// <summary>
    ///    Resets the label elements.
    /// </summary>
    internal override void LoadAttributes()
    {
        // After the base attributes are loaded, each minimum and maximum label of both slots is
        // given an empty string and 0.
        base.LoadAttributes();
        this.GetMinimumLabels().ToList().ForEach(label => this.ApplyDoubleValue(label, string.Empty, 0d));
        this.GetMaximumLabels().ToList().ForEach(label => this.ApplyDoubleValue(label, string.Empty, 0d));
    }

    /// <summary>
    ///    Resolves the references of the child elements.
    /// </summary>
    internal override void ApplyDefaultsToAll()
    {
        // Restores defaults for the upper, lower, center, value and note elements of both slots
        // and for the footer. The minimum and maximum labels are not touched here; LoadAttributes
        // sets them instead. RefreshSlotAt calls this while the state is unknown.
        base.ApplyDefaultsToAll();
        this.GetUpperTexts().ToList().ForEach(text => this.ApplyDefaults(text));
        this.GetLowerTexts().ToList().ForEach(text => this.ApplyDefaults(text));
        this.GetCenterTexts().ToList().ForEach(text => this.ApplyDefaults(text));
        this.GetValueTexts().ToList().ForEach(field => this.ApplyDefaults(field));
        this.GetNoteTexts().ToList().ForEach(text => this.ApplyDefaults(text));
        this.ApplyDefaults(this.GetFooterItem());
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
        // value goes to every item under a fixed key through the base class, while the five slot
        // elements get the altitude stored for the slot, not value, together with minimum and
        // maximum. NotifyItemChanged stores the same number in both before this runs, so the two
        // agree on that path. slot must be 0 or 1, or the array lookups throw
        // IndexOutOfRangeException.
        base.ApplyDoubleToAll(ResourceStringTable.GetString(-386590647), value);
        this.ApplyPointValue(this.GetUpperTexts()[slot], this.GetAltitudeFields()[slot].GetDoubleValue(), minimum, maximum);
        this.ApplyPointValue(this.GetCenterTexts()[slot], this.GetAltitudeFields()[slot].GetDoubleValue(), minimum, maximum);
        this.ApplyPointValue(this.GetLowerTexts()[slot], this.GetAltitudeFields()[slot].GetDoubleValue(), minimum, maximum);
        this.ApplyPointValue(this.GetValueTexts()[slot], this.GetAltitudeFields()[slot].GetDoubleValue(), minimum, maximum);
        this.ApplyPointValue(this.GetNoteTexts()[slot], this.GetAltitudeFields()[slot].GetDoubleValue(), minimum, maximum);
    }

    /// <summary>
    ///    Handles an incoming value event.
    /// </summary>
    internal override bool Accepts(object sender, ValueChangeArgs args)
    {
        // Only SeriesSet arguments are acted on; any other argument, including null, goes straight
        // to the return. The method returns true on every path.
        double value = double.NaN;
        var series = args as SeriesSet;
        if (series != null)
        {
            // A non-empty total label marks a switch message. The secondary series value then
            // picks the key, and a NaN secondary value sends nothing.
            if (!string.IsNullOrEmpty(series.GetTotalLabel()))
            {
                if (!double.IsNaN(series.GetSecondarySeries().GetDoubleValue()))
                {
                    string key = ResourceStringTable.GetString(-386591062);
                    // The cast truncates toward zero, so 1.0 or 1.9 select the alternate key,
                    // while 0.5 or 2.0 keep the first one.
                    if ((int)series.GetSecondarySeries().GetDoubleValue() == 1)
                    {
                        key = ResourceStringTable.GetString(-386591017);
                    }

                    // The state is sent twice, once under the chosen key and once under a fixed
                    // third key, and each call resets afterwards.
                    this.SetSwitchValue(series.GetTotalLabel(), key);
                    this.SetSwitchValue(series.GetTotalLabel(), ResourceStringTable.GetString(-386591038));
                }
            }
            else
            {
                // Without a total label, the primary value is sent under the same prefix plus slot
                // number that NotifyItemChanged looks for. The slot is a double, so string.Concat
                // formats it: 1.0 becomes 1 and matches the integer suffix, while a fractional or
                // NaN slot gives a suffix other than 0 or 1.
                value = series.GetPrimaryValue();
                double slot = series.GetSecondarySeries().GetDoubleValue();
                // A NaN primary value is dropped, with no send and no reset.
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
        // state is compared with two fixed strings: the first sends 1, the second sends 0, and any
        // other state, including null, sends nothing and returns false. Reset runs in all three
        // cases.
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
        // The base reset runs before the state check. While the control is unknown, defaults are
        // restored and the slot is left as it is; otherwise the slot is updated from the current
        // value field and the registry's bounds.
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
        // Each slot is tested on its own with ids built from two fixed prefixes plus the slot
        // index, so one event can update both slots if it matches both.
        for (int slot = 0; slot < SlotCount; slot++)
        {
            if (this.IsTargetedBy(args,
                string.Concat(ResourceStringTable.GetString(-386590988), slot),
                string.Concat(ResourceStringTable.GetString(-386591008), slot)))
            {
                // IsTargetedBy only returns true for a DoubleValue entry, so this cast does not
                // yield null here.
                double value = (args.GetItemEntry().GetValue() as DoubleValue).GetValue();
                // NaN values are ignored, and while the state is known an unchanged altitude skips
                // the refresh. With a stored altitude of 12.0, an incoming 12.0 does nothing,
                // while 15.5 is stored in the value field and the slot's altitude and then
                // refreshed.
                if (!double.IsNaN(value))
                {
                    if (this.IsUnknown() || value != this.GetAltitudeFields()[slot].GetDoubleValue())
                    {
                        // The unknown flag is cleared before RefreshSlotAt because that method
                        // restores defaults instead of updating the slot while the state is
                        // unknown.
                        this.SetUnknown(false);
                        this.GetValueField().SetDoubleValue(value);
                        this.GetAltitudeFields()[slot].SetDoubleValue(value);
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
        // Non-numeric entries are never targeted. The secondary id is checked first, and the
        // primary id counts only when BindingRegistry has no registrations for the secondary id,
        // so a registered secondary binding that does not match makes the result false.
        bool targeted = false;
        if (args.GetItemEntry().GetValue() is DoubleValue)
        {
            if (this.HasProjectItem(args.GetItemEntry().GetKey().GetSecondId(), secondaryId))
            {
                targeted = true;
            }
            else if (!BindingRegistry.HasRegistrations(secondaryId) && this.HasProjectItem(args.GetItemEntry().GetKey().GetSecondId(), primaryId))
            {
                targeted = true;
            }
        }

        return targeted;
    }
}
