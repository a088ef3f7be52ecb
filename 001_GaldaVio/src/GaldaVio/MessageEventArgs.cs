/*
 * Event arguments that carry one message string, set at construction and read through GetMessage.
 */
using System;

internal sealed class MessageEventArgs : EventArgs
{
    private string _message;

    internal MessageEventArgs(string value)
    {
        SetMessage(value);
    }

    internal string GetMessage()
    {
        return _message;
    }
    private void SetMessage(string value)
    {
        _message = value;
    }
}
