using GaldaVio;
using GaldaVio.Dom.Dynamic;
using GaldaVio.DataTypes;
using log4net;
using System.Text;


internal sealed class ChannelGroup : ItemCollection
{
    private DataField firstChannel ;
    private DataField secondChannel ;
    private DataField thirdChannel ;
    private DataField fourthChannel ;
    internal ChannelGroup ( ) : this ( string.Empty )
    {

    }

    internal ChannelGroup ( string name )
    {
        SetName ( name ) ;

        SetFirstChannel ( new DataField ( ResourceStringTable.GetString ( -386573719 ) , new IntValue ( ) ) ) ;
        AddItem ( GetFirstChannel ( ) ) ;
        SetSecondChannel ( new DataField ( ResourceStringTable.GetString ( -386573420 ) , new IntValue ( ) ) ) ;
        AddItem ( GetSecondChannel ( ) ) ;
        SetThirdChannel ( new DataField ( ResourceStringTable.GetString ( -386594094 ) , new IntValue ( ) ) ) ;
        AddItem ( GetThirdChannel ( ) ) ;
        SetFourthChannel ( new DataField ( ResourceStringTable.GetString ( -386594112 ) , new IntValue ( ) ) ) ;
        AddItem ( GetFourthChannel ( ) ) ;
    }
    #region Constructor accessors 

    internal DataField GetFirstChannel ( )
    {
        return firstChannel ;
    }

    private void SetFirstChannel ( DataField field )
    {
        firstChannel = field ;
    }

    internal DataField GetSecondChannel ( )
    {
        return secondChannel ;
    }

    private void SetSecondChannel ( DataField field )
    {
        secondChannel = field ;
    }

    internal DataField GetThirdChannel ( )
    {
        return thirdChannel ;
    }

    private void SetThirdChannel ( DataField field )
    {
        thirdChannel = field ;
    }

    internal DataField GetFourthChannel ( )
    {
        return fourthChannel ;
    }

    private void SetFourthChannel ( DataField field )
    {
        fourthChannel = field ;
    }

    internal int GetFirstValue ( )
    {
        return GetFirstChannel ( ) . GetIntValue ( ) ;
    }

    internal void SetFirstValue ( int value )
    {
        GetFirstChannel ( ) . SetIntValue ( value ) ;
    }

    internal int GetSecondValue ( )
    {
        return GetSecondChannel ( ) . GetIntValue ( ) ;
    }

    internal void SetSecondValue ( int value )
    {
        GetSecondChannel ( ) . SetIntValue ( value ) ;
    }

    internal int GetThirdValue ( )
    {
        return GetThirdChannel ( ) . GetIntValue ( ) ;
    }

    internal void SetThirdValue ( int value )
    {
        GetThirdChannel ( ) . SetIntValue ( value ) ;
    }

    internal int GetFourthValue ( )
    {
        return GetFourthChannel ( ) . GetIntValue ( ) ;
    }

    internal void SetFourthValue ( int value )
    {
        GetFourthChannel ( ) . SetIntValue ( value ) ;
    }
    #endregion
}
