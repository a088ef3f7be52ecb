using System;

internal sealed class MessageEventArgs2 : EventArgs
{
    internal string message;

    internal MessageEventArgs2(string message)
    {
        this.message = message;
    }

    internal string GetMessage()
    {
        return message;
    }
}
