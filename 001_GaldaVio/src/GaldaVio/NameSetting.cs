/*
 * Lifecycle node that has a name and one string-valued child field, whose current string GetText
 * returns.
 */
using System;

internal sealed class NameSetting : LifecycleNode
{
    #region children pimitives
    private DataField _textField;
    #endregion children pimitives

    #region Constructors
    /// <summary>
    /// Chains to the other constructor with an empty name.
    /// </summary>
    public NameSetting(): this(String.Empty)
    { }
    public NameSetting(string name)
    {
        SetName(name);
        // Each instance gets a new StringValue, so its text storage is not shared with other
        // instances.
        SetTextField(new DataField(ResourceStringTable.GetString(-386566581), new StringValue()));
        AddItem(GetTextField());
    }
    #endregion

    #region Child nodes Accessors / Fluent
    internal DataField GetTextField()
    {
        return _textField;
    }

    internal void SetTextField(DataField value)
    {
        _textField = value;
    }

    internal string GetText()
    {
        return GetTextField().GetStringValue();
    }
    #endregion Child nodes Accessors / Fluent
}
