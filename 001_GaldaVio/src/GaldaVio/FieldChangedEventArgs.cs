using System;
using GaldaVio.Dom.Dynamic;

#region custom class event arguments

internal sealed class FieldChangedEventArgs : EventArgs
{
    private DataField changedField;
    private String newValue;
    internal FieldChangedEventArgs ( DataField field , String value )
    {
        this.changedField = field ;
        this.newValue = value ;
    }

    internal DataField GetChangedField ( )
    {
        return this.changedField ;
    }

    internal String GetNewValue ( )
    {
        return this.newValue ;
    }
}

#endregion
