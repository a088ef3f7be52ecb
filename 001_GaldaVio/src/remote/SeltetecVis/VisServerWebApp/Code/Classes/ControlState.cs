/// <summary>
/// Holds an enabled flag, a label and a hint behind plain get and set methods, with no checks; both
/// strings stay null until set.
/// </summary>
internal sealed class ControlState
{
    private bool enabled;
    private string label;
    private string hint;

    public ControlState()
    {
    }

    internal bool GetEnabled()
    {
        return enabled;
    }

    internal void SetEnabled(bool value)
    {
        enabled = value;
    }

    internal string GetLabel()
    {
        return label;
    }

    internal void SetLabel(string value)
    {
        label = value;
    }

    internal string GetHint()
    {
        return hint;
    }

    internal void SetHint(string value)
    {
        hint = value;
    }
}
