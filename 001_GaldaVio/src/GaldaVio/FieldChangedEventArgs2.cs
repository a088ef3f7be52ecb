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
    /// The value that caused the change.
    /// </summary>
    private ValueBase changeSource;

    /// <summary>
    /// Constructor with field and source.
    /// </summary>
    /// <param name="field">The field that changed.</param>
    /// <param name="source">The value that caused the change.</param>
    internal FieldChangedEventArgs2(DataField field, ValueBase source)
    {
        changedField = field;
        changeSource = source;
    }

    internal DataField GetChangedField()
    {
        return changedField;
    }

    internal ValueBase GetChangeSource()
    {
        return changeSource;
    }
}
