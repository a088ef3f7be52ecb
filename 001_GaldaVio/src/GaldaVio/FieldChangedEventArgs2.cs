using System;

/// <summary>
/// Event arguments for a changed data field.
/// </summary>
internal sealed class FieldChangedEventArgs2 : EventArgs
{
    /// <summary>
    /// The field that changed.
    /// </summary>
    private DataField changedField;

    /// <summary>
    /// The value the field held before the change.
    /// </summary>
    private ValueBase oldValue;

    /// <summary>
    /// Constructor with field and old value.
    /// </summary>
    /// <param name="field">The field that changed.</param>
    /// <param name="oldValue">The value the field held before the change.</param>
    internal FieldChangedEventArgs2(DataField field, ValueBase oldValue)
    {
        changedField = field;
        this.oldValue = oldValue;
    }

    internal DataField GetChangedField()
    {
        return changedField;
    }

    internal ValueBase GetOldValue()
    {
        return oldValue;
    }
}
