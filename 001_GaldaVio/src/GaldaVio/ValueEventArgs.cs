using System;

internal sealed class ValueEventArgs<T> : EventArgs
{
    private readonly T value;

    internal ValueEventArgs(T value)
    {
        this.value = value;
    }

    internal T GetValue()
    {
        return value;
    }
}
