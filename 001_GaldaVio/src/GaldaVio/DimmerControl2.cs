using GaldaVio;
using GaldaVio.DataTypes;
using GaldaVio.Dom.Dynamic;
using log4net;
using System;
using System.Collections.Generic;
using System.Text;

internal sealed class DimmerControl2 : ModeControl
{
    internal DataField levelField = new DataField ( ResourceStringTable.GetString ( -386564152 ) , new DoubleValue ( 0.000000d ) ) ;

    internal DataField ratioField = new DataField ( ResourceStringTable.GetString ( -386576855 ) , new DoubleValue ( 1.000000d ) ) ;

    private static readonly ILog log = LogManager. GetLogger ( typeof ( DimmerControl2 ) ) ;

    private DataField offset ;
    private DataField maxLevel ;
    private DataField mode ;
    private bool useAlternateLevelKey ;
    private bool useAlternateRatioKey ;
    private bool hasReceivedValues ;
    private bool useAlternateModeKey ;
    public DimmerControl2 ( )
    {
        itemType = ResourceStringTable.GetString ( -386592444 ) ;

        levelField . AddValueChangedHandler ( HandleItemChanged ) ;

        ratioField . AddValueChangedHandler ( HandleItemChanged ) ;

        SetOffset ( new DataField ( ResourceStringTable.GetString ( -386588699 ) , new DoubleValue ( 0.000000d ) ) ) ;
        AddItem ( GetOffset ( ) ) ;
        SetMaxLevel ( new DataField ( ResourceStringTable.GetString ( -386588901 ) , new DoubleValue ( 255.000000d ) ) ) ;
        AddItem ( GetMaxLevel ( ) ) ;
        SetMode ( new DataField ( ResourceStringTable.GetString ( -386588879 ) , new IntValue ( 0 ) ) ) ;
        AddItem ( GetMode ( ) ) ;

        SetKind ( ResourceStringTable.GetString ( -386592395 ) ) ;
    }
    #region Constructor accessors 

    internal DataField GetOffset ( )
    {
        return offset ;
    }

    private void SetOffset ( DataField field )
    {
        offset = field ;
    }

    internal DataField GetMaxLevel ( )
    {
        return maxLevel ;
    }

    private void SetMaxLevel ( DataField field )
    {
        maxLevel = field ;
    }

    internal DataField GetMode ( )
    {
        return mode ;
    }

    private void SetMode ( DataField field )
    {
        mode = field ;
    }

    internal double GetOffsetValue ( )
    {
        return GetOffset ( ) . GetDoubleValue ( ) ;
    }

    internal void SetOffsetValue ( double value )
    {
        GetOffset ( ) . SetDoubleValue ( value ) ;
    }

    internal double GetMaxValue ( )
    {
        return GetMaxLevel ( ) . GetDoubleValue ( ) ;
    }

    internal void SetMaxValue ( double value )
    {
        GetMaxLevel ( ) . SetDoubleValue ( value ) ;
    }

    internal int GetModeValue ( )
    {
        return GetMode ( ) . GetIntValue ( ) ;
    }

    internal void SetModeValue ( int value )
    {
        GetMode ( ) . SetIntValue ( value ) ;
    }
    #endregion

    #region Methods 

    internal override void LoadAttributes ( )
        {
            base.LoadAttributes ( ) ;

            levelField . SetDoubleValue ( BindingRegistry.GetMinimum ( ) ) ;
        }

    internal override ConfigurationPanel CreateConfigurationPanel ( )
        {
            return owner
                . GetPolicy ( )
                . CreatePanel ( owner , BindingRegistry.GetRootModel ( ) . GetCodeText ( ) , ResourceStringTable.GetString ( -386592411 ) ) ;
        }

    public override void CollectSubscriptions ( IDictionary < Guid , HashSet < GuidPairKey > > bindings )
        {
            useAlternateLevelKey = BindingRegistry . HasRegistrations ( ResourceStringTable.GetString ( -386590508 ) ) ;

            useAlternateRatioKey = BindingRegistry . HasRegistrations ( ResourceStringTable.GetString ( -386590515 ) ) ;

            useAlternateModeKey = BindingRegistry . HasRegistrations ( ResourceStringTable.GetString ( -386589478 ) ) ;

            AddLinks ( bindings , useAlternateLevelKey , ResourceStringTable.GetString ( -386590508 ) , ResourceStringTable.GetString ( -386592430 ) ) ;

            AddLinks ( bindings , useAlternateRatioKey , ResourceStringTable.GetString ( -386590515 ) , ResourceStringTable.GetString ( -386592106 ) ) ;

            AddLinks ( bindings , useAlternateModeKey , ResourceStringTable.GetString ( -386589478 ) , ResourceStringTable.GetString ( -386592632 ) ) ;
        }

    internal override IDictionary < string , object > BuildClientDictionary ( ClientDomOperation operation )
        {
            IDictionary < string , object > result ; result = base.BuildClientDictionary ( operation ) ;

            result . Add ( ResourceStringTable.GetString ( -386566264 ) , BindingRegistry.GetMinimum ( ) ) ;

            result . Add ( ResourceStringTable.GetString ( -386566217 ) , BindingRegistry.GetMaximum ( ) ) ;

            result [ ResourceStringTable.GetString ( -386564152 ) ] = levelField . GetDisplayText ( ) ;

            result [ ResourceStringTable.GetString ( -386576855 ) ] = ratioField . GetDisplayText ( ) ;

            return result ;
        }

    internal override bool Accepts ( object sender , ValueChangeArgs args )
        {
            NumericFieldGroup group ; group = args as NumericFieldGroup ;

            if ( group != null )
            {
                if ( !hasReceivedValues )
                {
                    hasReceivedValues = true ;

                    WriteLevel ( group . OffsetValue ( ) ) ;

                    WriteRatio ( group . RadiusValue ( ) ) ;
                }
                else if ( group.QuantityValue ( ) == 0 )
                {
                    WriteLevel ( group.OffsetValue ( ) ) ;
                }
                else if ( group.QuantityValue ( ) == 1 )
                {
                    WriteRatio ( group.RadiusValue ( ) ) ;
                }
            }

            return true ;
        }

    private void WriteLevel ( double level )
    {
        if ( !double.IsNaN ( level ) )
        {
            double clamped ;clamped = level . Clamp ( BindingRegistry.GetMinimum ( ) , BindingRegistry.GetMaximum ( ) ) ;

            if ( GetModeValue ( ) == 0 )
            {
                double range ;range = BindingRegistry.GetMaximum ( ) - BindingRegistry.GetMinimum ( ) ;

                double scaled ;scaled = 0.000000d ;

                if ( GetMaxValue ( ) == 65535.000000d && GetOffsetValue () == 0.000000d )
                {
                    scaled = level . Clamp ( BindingRegistry.GetMinimum ( ) , BindingRegistry.GetMaximum ( ) ) ;
                }
                else
                {
                    scaled = Math.Floor ( ( clamped - BindingRegistry.GetMinimum ( ) ) / range * GetMaxValue() );
                }

                SendValue ( ResourceStringTable.GetString ( -386592430 ) , scaled ) ;

                return ;
            }

            SendValue ( ResourceStringTable.GetString ( -386592430 ) , clamped ) ;
        }
    }

    private void WriteRatio ( double ratio )
    {
        if ( !double.IsNaN ( ratio ) )
        {
            double clamped ;clamped = ratio . Clamp ( 0.000000d , 1.000000d ) ;

            double scaled ;scaled = 0.000000d ;

            if ( GetMaxValue ( ) == 255.000000d || GetMaxValue ( ) == 100.000000d )
            {
                scaled = Math.Floor ( clamped * GetMaxValue() );
            }
            else
            {
                scaled = Math.Floor ( clamped * 100.000000d );
            }

            SendValue ( ResourceStringTable.GetString ( -386592106 ) , scaled ) ;
        }
    }

    public override void NotifyItemChanged ( object sender , EntryEventArgs args )
        {
            if ( ShouldNotify ( args , ResourceStringTable.GetString ( -386589478 ) ) )
            {
                base.NotifyItemChanged ( sender , args ) ;
            }

            string key ;

            if ( args == null || args.GetItemEntry() == null || args.GetItemEntry().GetValue() == null || !( args.GetItemEntry().GetValue() is DoubleValue ) )
            {
                log.Warn ( ResourceStringTable.GetString ( -386590711 ) ) ;

                return ;
            }

            key = BindingRegistry . GetDataPointName ( args . GetItemEntry ( ) . GetKey ( ) ) ;

            double value ;
            value = ( args.GetItemEntry().GetValue() as DoubleValue ).GetValue() ;

            if ( ( useAlternateLevelKey && key == ResourceStringTable.GetString ( -386590508 ) ) || ( !useAlternateLevelKey && key == ResourceStringTable.GetString ( -386592430 ) ) )
            {
                if ( GetModeValue ( ) == 0 )
                {
                    if ( GetMaxValue ( ) == 65535.000000d && GetOffsetValue () == 0.000000d )
                    {
                        levelField.SetDoubleValue(value.Clamp(BindingRegistry.GetMinimum(), BindingRegistry.GetMaximum()));
                    }
                    else
                    {
                        double range ;range = BindingRegistry.GetMaximum ( ) - BindingRegistry.GetMinimum ( ) ;

                        levelField.SetDoubleValue(Math.Floor(BindingRegistry.GetMinimum() + value.Clamp(0.000000d, GetMaxValue()) / GetMaxValue() * range));
                    }
                }
                else
                {
                    levelField.SetDoubleValue(value.Clamp(BindingRegistry.GetMinimum(), BindingRegistry.GetMaximum()));
                }
            }
            else if ( ( useAlternateRatioKey && key == ResourceStringTable.GetString ( -386590515 ) ) || ( !useAlternateRatioKey && key == ResourceStringTable.GetString ( -386592106 ) ) )
            {
                if ( GetMaxValue ( ) == 255.000000d || GetMaxValue ( ) == 100.000000d )
                {
                    ratioField . SetDoubleValue ( value . Clamp ( 0.000000d , GetMaxValue ( ) ) / GetMaxValue ( ) ) ;
                }
                else
                {
                    ratioField . SetDoubleValue ( value . Clamp ( 0.000000d , 100.000000d ) / 100.000000d ) ;
                }
            }
        }
    #endregion
}
