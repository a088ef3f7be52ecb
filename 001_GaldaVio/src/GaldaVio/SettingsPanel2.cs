/*
 * Extends SeriesExporter with one boolean child field that starts true, and sets the control's
 * kind. When attributes load, it appends a ChoiceSetting tied to the owner, with index 16
 * preselected, after the base attributes.
 */
using log4net;

internal sealed class SettingsPanel2 : SeriesExporter
{
    private static readonly ILog _log = LogManager.GetLogger(typeof(SettingsPanel2));

    #region Children primitives
    private DataField _shownField;
    #endregion Children primitives

    /// <summary>
    /// The shown field is added as an item before the kind is set.
    /// </summary>
    public SettingsPanel2()
    {
        SetShownField(new DataField(ResourceStringTable.GetString(-386590994), new BooleanValue(true)));
        AddItem(GetShownField());

        SetKind(ResourceStringTable.GetString(-386591201));
    }

    #region Child nodes Accessors / Fluent
    internal DataField GetShownField()
    {
        return _shownField;
    }

    private void SetShownField(DataField value)
    {
        _shownField = value;
    }

    internal bool IsShown()
    {
        return GetShownField().GetBoolValue();
    }

    internal void SetShown(bool value)
    {
        GetShownField().SetBoolValue(value);
    }
    #endregion Child nodes Accessors / Fluent

    #region Overrides
    /// <summary>
    /// The base load runs first, so the new choice comes after any choices the base placed in
    /// GetChoices. Each call appends one more choice.
    /// </summary>
    internal override void LoadAttributes()
    {
        base.LoadAttributes();
        ChoiceSetting choice = new ChoiceSetting();
        choice.SetSettings(owner);
        choice.SetSelectedIndex(16);
        GetChoices().AddItem(choice);
    }
    #endregion Overrides
}
