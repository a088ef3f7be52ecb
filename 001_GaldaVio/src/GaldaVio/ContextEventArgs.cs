/*
 * Event arguments carrying one item collection, fixed at construction by a private setter and
 * exposed through GetContext.
 */
using System;

internal class ContextEventArgs : EventArgs
{
    private ItemCollection _context;

    internal ContextEventArgs(ItemCollection context)
    {
        SetContext(context);
    }

    internal ItemCollection GetContext()
    {
        return _context;
    }

    private void SetContext(ItemCollection value)
    {
        _context = value;
    }
}
