using log4net;
using System.Collections.Generic;
using GaldaVio.Dom.Dynamic;
using GaldaVio.DataTypes;

internal sealed class IndicatorPanel : ElementNode
{
    private static readonly ILog log = LogManager. GetLogger ( typeof ( PanelBase ) ) ;

    private TextStyle indicator ;
    public IndicatorPanel ( )
    {
        SetIndicator ( new TextStyle ( ResourceStringTable.GetString ( -386594078 ) ) ) ;
        AddItem ( GetIndicator ( ) ) ;
    }
    #region Constructor accessors 

    internal TextStyle GetIndicator ( )
    {
        return indicator ;
    }

    private void SetIndicator ( TextStyle style )
    {
        indicator = style ;
    }
    #endregion

    #region Methods 

    internal override bool Accepts ( object sender , ValueChangeArgs args )
        {
            return false ;
        }

    internal override bool HandleActivate ( bool flag )
        {
            return false ;
        }

    internal override bool HandleIncrease ( bool flag )
        {
            return false ;
        }

    internal override bool HandleReset ( bool flag )
        {
            return false ;
        }

    internal override bool HandleConfirm ( bool flag )
        {
            return false ;
        }

    internal override void Initialize ( )
        {
            base.Initialize ( ) ;

            SubscribeSlotChanges ( GetIndicator ( ) ) ;
        }

    internal override void LoadAttributes ( )
        {
            base.LoadAttributes ( ) ;

            Reset ( ) ;
        }

    internal override IDictionary < string , object > BuildClientDictionary ( ClientDomOperation operation )
        {
            IDictionary < string , object > result ; result = base.BuildClientDictionary ( operation ) ;

            result . Add ( ResourceStringTable.GetString ( -386565165 ) , ResourceStringTable.GetString ( -386594078 ) ) ;

            ( result [ ResourceStringTable.GetString ( -386566281 ) ] as IList < IDictionary < string , object > > ) . Add ( ElementNode.CreateNodeDictionary ( GetIndicator ( ) ) ) ;

            return result ;
        }

    internal override void Reset ( )
        {
            ApplyDoubleValue ( GetIndicator ( ) , ResourceStringTable.GetString ( -386594078 ) , 0.000000d ) ;

            ApplyDoubleValue ( GetThemeGroup ( ) , ResourceStringTable.GetString ( -386579761 ) , 0.000000d ) ;

            ApplyDoubleValue ( GetStyleGroup ( ) , ResourceStringTable.GetString ( -386573988 ) , 0.000000d ) ;

            ApplyDoubleValue ( GetReportGroup ( ) , ResourceStringTable.GetString ( -386579932 ) , 0.000000d ) ;
        }
    #endregion
}
