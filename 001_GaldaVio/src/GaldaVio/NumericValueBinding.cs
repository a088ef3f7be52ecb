/*
 * Drives a numeric control from two kinds of project items: one supplies a double value, the other
 * a slot index. NotifyItemChanged finds the project from the entry key's second id, stores
 * whichever item arrived and calls Reset. Reset applies defaults or the stored value with
 * BindingRegistry's minimum and maximum, then applies slot-suffixed strings once a slot is known.
 */
using System;
using System.Collections.Generic;

using GaldaVio.Dom.Dynamic;

using log4net;

internal sealed class NumericValueBinding : ControlBase
{
    private int slotIndex;
    /// <summary>
    /// Stays true until a slot item arrives; while it is true Reset skips the style and theme
    /// strings.
    /// </summary>
    private bool slotPending = true;

    public NumericValueBinding()
    {
    }

    private static readonly ILog Log = LogManager.GetLogger(typeof(NumericValueBinding));

    public override void NotifyItemChanged(object sender, EntryEventArgs args)
    {
        Guid projectId = Guid.Empty;
        try
        {
            projectId = args.GetItemEntry().GetKey().GetSecondId();
        }
        catch (Exception ex)
        {
            // If reading the key's second id throws, the error is logged and the entry is dropped.
            Log.Error(ResourceStringTable.GetString(-386594303), ex);
            return;
        }
        if (HasProjectItem(projectId, ResourceStringTable.GetString(-386594264)))
        {
            double value = ReadDouble(args.GetItemEntry());
            // Non-double values give NaN and are ignored; a known value is rewritten only when it
            // differs, so a repeated value does not trigger Reset.
            if (!double.IsNaN(value) && (IsUnknown() || value != GetValueField().GetDoubleValue()))
            {
                SetUnknown(false);
                GetValueField().SetDoubleValue(value);
                Reset();
                return;
            }
        }
        else if (HasProjectItem(projectId, ResourceStringTable.GetString(-386594209)))
        {
            int slot = 0;
            if (TryReadSlot(args.GetItemEntry(), out slot))
            {
                slotIndex = slot;
                slotPending = false;
                Reset();
            }
        }
    }

    private bool TryReadSlot(TimedValueItem item, out int slot)
    {
        slot = 0;
        if (item.GetValue() is IntValue)
        {
            slot = (item.GetValue() as IntValue).GetValue();
            return true;
        }
        if (item.GetValue() is DoubleValue)
        {
            // A double slot is truncated toward zero: 2.9 gives 2 and -1.7 gives -1.
            slot = (int)(item.GetValue() as DoubleValue).GetValue();
            return true;
        }
        return false;
    }

    private double ReadDouble(TimedValueItem item)
    {
        double value = double.NaN;
        if (item.GetValue() is DoubleValue)
        {
            value = (item.GetValue() as DoubleValue).GetValue();
        }
        return value;
    }

    internal override bool Accepts(object sender, ValueChangeArgs args)
    {
        // Rejects every value change, whatever its sender or arguments.
        return false;
    }

    internal override void Reset()
    {
        base.Reset();
        if (IsUnknown())
        {
            ApplyDefaultsToAll();
        }
        else
        {
            // The minimum and maximum come from BindingRegistry's static getters, not from this
            // instance.
            base.ApplyPointToAll(GetValueField().GetDoubleValue(), BindingRegistry.GetMinimum(), BindingRegistry.GetMaximum());
        }
        if (!slotPending)
        {
            // With slotIndex 3, the digit 3 is appended to the same prefix for both groups, each
            // given an empty string value.
            ApplyStringValue(GetStyleGroup(), ResourceStringTable.GetString(-386594192) + slotIndex, string.Empty);
            ApplyStringValue(GetThemeGroup(), ResourceStringTable.GetString(-386594192) + slotIndex, string.Empty);
        }
    }

    internal override ConfigurationPanel CreateConfigurationPanel()
    {
        return new ConfigurationPanel();
    }

    internal override IDictionary<string, object> BuildClientDictionary(ClientDomOperation operation)
    {
        IDictionary<string, object> dictionary = base.BuildClientDictionary(operation);
        // Sets the type key whether or not the base already added it, then appends the header's
        // node dictionary to the list the base must have placed under the second key.
        if (!dictionary.ContainsKey(ResourceStringTable.GetString(-386565165)))
        {
            dictionary.Add(ResourceStringTable.GetString(-386565165), ResourceStringTable.GetString(-386594194));
        }
        else
        {
            dictionary[ResourceStringTable.GetString(-386565165)] = ResourceStringTable.GetString(-386594194);
        }
        (dictionary[ResourceStringTable.GetString(-386566281)] as IList<IDictionary<string, object>>).Add(ElementNode.CreateNodeDictionary(GetHeader()));
        return dictionary;
    }
}
