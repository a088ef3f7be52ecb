using System;
using GaldaVio.Dom.Dynamic;

internal sealed class FieldChangedEventArgs : EventArgs
{
    private DataField changedField;
    private String oldLabel;
    internal FieldChangedEventArgs ( DataField field , String oldLabel )
    {
        this.changedField = field ;
        this.oldLabel = oldLabel ;
    }

    internal DataField GetChangedField ( )
    {
        return this.changedField ;
    }

    internal String GetOldLabel ( )
    {
        return this.oldLabel ;
    }
}
