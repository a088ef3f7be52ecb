using GaldaVio;
using GaldaVio.Dom.Dynamic;
using GaldaVio.DataTypes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

internal sealed class ControlPanel : SeriesExporter
{
    private DataField[] primaryChannels ;
    private DataField[] secondaryChannels ;
    private DataField[] currentValues ;
    private NumericTextField[] sensors ;
    private ViewSettings2[] outputs ;
    private ViewSettings2 enabled ;
    private ViewSettings2 interval ;
    private ViewSettings2 label ;
    private ViewSettings2 identifier ;
    public ControlPanel ( )
    {
        SetIdentifier ( new ViewSettings2 ( ResourceStringTable.GetString ( -386578932 ) ) ) ;
        AddItem ( GetIdentifier ( ) ) ;
        SetEnabled ( new ViewSettings2 ( ResourceStringTable.GetString ( -386578898 ) ) ) ;
        AddItem ( GetEnabled ( ) ) ;
        SetInterval ( new ViewSettings2 ( ResourceStringTable.GetString ( -386570418 ) ) ) ;
        AddItem ( GetInterval ( ) ) ;
        SetLabel ( new ViewSettings2 ( ResourceStringTable.GetString ( -386578877 ) ) ) ;
        AddItem ( GetLabel ( ) ) ;
        SetPrimaryChannels ( CreateChannels ( 2,
 ResourceStringTable.GetString ( -386594604 ),
new StringValue ( ResourceStringTable.GetString ( -386594604 ) ) ) ) ;
        SetSecondaryChannels ( CreateChannels ( 2,
 ResourceStringTable.GetString ( -386576855 ),
new StringValue ( ResourceStringTable.GetString ( -386576855 ) ) ) ) ;
        SetCurrentValues ( CreateChannels ( 2,
 ResourceStringTable.GetString ( -386590072 ),
new DoubleValue ( 0.000000d ) ) ) ;
        SetSensors ( CreateSensors ( 2, ResourceStringTable.GetString ( -386576855 ) ) ) ;
        GetSensors ( ).ToList ( ).ForEach ( AddSensor ) ;
        SetOutputs ( CreateOutputs ( 2, ResourceStringTable.GetString ( -386594604 ) ) ) ;
        GetOutputs ( ).ToList ( ).ForEach ( ( ViewSettings2 output ) => { AddItem ( output ) ; } ) ;
        SetKind ( ResourceStringTable.GetString ( -386593911 ) ) ;
    }
    #region Constructor accessors 

    private ProxyContext GetProxyContext ( )
    {
        return owner as ProxyContext ;
    }

    internal DataField[] GetPrimaryChannels ( )
    {
        return primaryChannels ;
    }

    private void SetPrimaryChannels ( DataField[] channels )
    {
        primaryChannels = channels ;
    }

    internal DataField[] GetSecondaryChannels ( )
    {
        return secondaryChannels ;
    }

    private void SetSecondaryChannels ( DataField[] channels )
    {
        secondaryChannels = channels ;
    }

    internal DataField[] GetCurrentValues ( )
    {
        return currentValues ;
    }

    private void SetCurrentValues ( DataField[] channels )
    {
        currentValues = channels ;
    }

    internal NumericTextField[] GetSensors ( )
    {
        return sensors ;
    }

    private void SetSensors ( NumericTextField[] fields )
    {
        sensors = fields ;
    }

    internal ViewSettings2[] GetOutputs ( )
    {
        return outputs ;
    }

    private void SetOutputs ( ViewSettings2[] settings )
    {
        outputs = settings ;
    }

    internal ViewSettings2 GetEnabled ( )
    {
        return enabled ;
    }

    private void SetEnabled ( ViewSettings2 settings )
    {
        enabled = settings ;
    }

    internal ViewSettings2 GetInterval ( )
    {
        return interval ;
    }

    private void SetInterval ( ViewSettings2 settings )
    {
        interval = settings ;
    }

    internal ViewSettings2 GetLabel ( )
    {
        return label ;
    }

    private void SetLabel ( ViewSettings2 settings )
    {
        label = settings ;
    }

    internal ViewSettings2 GetIdentifier ( )
    {
        return identifier ;
    }

    private void SetIdentifier ( ViewSettings2 settings )
    {
        identifier = settings ;
    }
    #endregion

    #region State members 

    internal bool [] awaitingFirstValue = new bool [ ] { true , true , } ;
    #endregion

    #region Methods 

    internal override IDictionary < string , object > BuildClientDictionary ( ClientDomOperation operation )
        {
            IDictionary < string , object > result ; result = base.BuildClientDictionary ( operation ) ;

            if ( !result.ContainsKey ( ResourceStringTable.GetString ( -386565165 ) ) )
            {
                result . Add ( ResourceStringTable.GetString ( -386565165 ) , ResourceStringTable.GetString ( -386593911 ) ) ;
            }
            else
            {
                result [ ResourceStringTable.GetString ( -386565165 ) ] = ResourceStringTable.GetString ( -386593911 ) ;
            }

            for ( int index = 0 ; index < 2 ; index ++ )
            {
                result [ ResourceStringTable.GetString ( -386593887 ) + index ] = GetSecondaryChannels ( ) [ index ].GetDisplayText ( ) ;

                result [ ResourceStringTable.GetString ( -386593874 ) + index ] = GetPrimaryChannels ( ) [ index ].GetDisplayText ( ) ;
            }

            IList < IDictionary < string , object > > items ;

            items = result [ ResourceStringTable.GetString ( -386566281 ) ] as IList < IDictionary < string , object > > ;

            for ( int itemIndex = 0 ; itemIndex < 2 ; itemIndex ++ )
            {
                items . Add ( ElementNode.CreateNodeDictionary ( GetOutputs ( ) [ itemIndex ] ) ) ;

                items . Add ( ElementNode.CreateNodeDictionary ( GetSensors ( ) [ itemIndex ] ) ) ;
            }

            items . Add ( ElementNode.CreateNodeDictionary ( GetSecondElement ( ) ) ) ;

            items . Add ( ElementNode.CreateNodeDictionary ( GetFirstElement ( ) ) ) ;

            return result ;
        }

    internal override void Initialize ( )
        {
            base.Initialize ( ) ;

            GetOutputs ( ).ToList ( ).ForEach ( ( output ) => { SubscribeSlotChanges ( output ) ; } ) ;

            GetSensors ( ).ToList ( ).ForEach ( ( sensor ) => { SubscribeSlotChanges ( sensor ) ; } ) ;

            SubscribeSlotChanges ( GetFirstElement ( ) ) ;
        }

    internal override void LoadAttributes ( )
        {
            base.LoadAttributes ( ) ;

            ChoiceSetting setting ;

            setting = new ChoiceSetting ( ) ;

            setting.SetSettings(owner);

            setting.SetSelectedIndex(24 ) ;

            GetChoices ( ).AddItem ( setting ) ;
        }

    internal override void Reset ( )
        {
            base.Reset ( ) ;

            if ( awaitingFirstValue . All ( ( bool flag ) => { return flag ; } ) )
            {
                ApplyDefaultsToAll ( ) ;
            }

            for ( int index = 0 ; index < 2 ; index ++ )
            {
                if ( !awaitingFirstValue [ index ] )
                {
                    ApplyChannelLevel ( index , GetCurrentValues ( ) [ index ].GetDoubleValue ( ) , BindingRegistry.GetMinimum ( ) , BindingRegistry.GetMaximum ( ) ) ;
                }
            }
        }

    internal override void ApplyDefaultsToAll ( )
        {
            base.ApplyDefaultsToAll ( ) ;

            GetOutputs ( ).ToList ( ).ForEach ( ( ViewSettings2 output ) => { ApplyDefaults ( output ) ; } ) ;

            GetSensors ( ).ToList ( ).ForEach ( ResolveSensor ) ;

            ApplyDefaults ( GetFirstElement ( ) ) ;

            ApplyDefaults ( GetSecondElement ( ) ) ;

            ApplyDefaults ( GetThirdElement ( ) ) ;
        }

    internal void ApplyChannelLevel ( int index , double level , double minimum , double maximum )
        {
            base.ApplyDoubleToAll ( ResourceStringTable.GetString ( -386590647 ) , level ) ;
            ApplyPointValue ( GetOutputs ( ) [ index ] , level , minimum , maximum ) ;
            ApplyPointValue ( GetSensors ( ) [ index ] , level , minimum , maximum ) ;
            ApplyPointValue ( GetSecondElement ( ) , level , minimum , maximum ) ;
        }

    public override void NotifyItemChanged ( object sender , EntryEventArgs args )
        {
            base.NotifyItemChanged ( sender , args ) ;

            int index ;
            index = 0 ;

            double value ;
            value = ReadChannelValue ( args . GetItemEntry ( ) , out index ) ;
            if ( !( double.IsNaN ( value ) || index == - 1 ) )
            {
                if ( awaitingFirstValue [ index ] || value != GetCurrentValues ( ) [ index ].GetDoubleValue ( ) )
                {
                    awaitingFirstValue [ index ] = false ;

                    GetCurrentValues ( ) [ index ].SetDoubleValue ( value ) ;
                }

                Reset ( ) ;
            }
        }

    private double ReadChannelValue ( TimedValueItem item , out int index )
        {
            index = - 1 ;
            double value ;value = double.NaN ;

            if ( item != null && item . GetValue ( ) is DoubleValue )
            {
                value = ( item . GetValue ( ) as DoubleValue ) . GetValue ( ) ;

                string bindingName ;bindingName = BindingRegistry.GetDataPointName ( item.GetKey ( ) ) ;

                for ( int channel = 0 ; channel < 2 ; channel ++ )
                {
                    if ( bindingName == ResourceStringTable.GetString ( -386591008 ) + channel )
                    {
                        index = channel ;

                        break ;
                    }
                }
            }

            return value ;
        }

    internal override bool Accepts ( object sender , ValueChangeArgs args )
        {
            if ( args is ActionArgs && ( args as ActionArgs ) . GetActionName ( ) == ResourceStringTable.GetString ( -386589112 ) )
            {
                pendingCount = 0 ;
                isPublished = false ;
                GetProxyContext().SetIsLocked(false ) ;
            }

            return true ;
        }

    internal void RoundValues ( IList < IDictionary < string , object > > items )
    {
            foreach ( IDictionary < string , object > entry in items )
            {
                if ( entry.ContainsKey ( ResourceStringTable.GetString ( -386568205 ) ) && entry[ ResourceStringTable.GetString ( -386568205 ) ] is double total )
                {
                    entry [ ResourceStringTable.GetString ( -386568205 ) ] = System.Math.Round ( total , 2 ) ;
                }
            }
    }

    internal static ViewSettings2[] CreateOutputs ( int count , string prefix )
        {
            ViewSettings2[] created ; created = new ViewSettings2 [ count ] ;

            for ( int index = 0 ; index < created.Count ( ) ; index ++ )
            {
                created [ index ] = new ViewSettings2 ( prefix + ResourceStringTable.GetString ( -386573846 ) + index ) ;
            }

            return created ;
        }

    internal static NumericTextField[] CreateSensors ( int count , string prefix )
        {
            NumericTextField[] created ; created = new NumericTextField [ count ] ;

            for ( int index = 0 ; index < created.Count ( ) ; index ++ )
            {
                created [ index ] = new NumericTextField ( prefix + ResourceStringTable.GetString ( -386573846 ) + index ) ;

                created [ index ]. GetStyleField ( ) . SetDirty ( true ) ;
            }

            return created ;
        }

    internal static DataField[] CreateChannels ( int count , string prefix , ValueBase initialValue )
        {
            DataField[] created ;created = new DataField [ count ] ;

            for ( int index = 0 ; index < created.Count ( ) ; index ++ )
            {
                created [ index ] = new DataField ( prefix + ResourceStringTable.GetString ( -386573846 ) + index , CloneValue ( initialValue ) ) ;
            }

            return created ;
        }

    private static ValueBase CloneValue ( ValueBase value )
    {
        if ( value is DoubleValue )
        {
            return new DoubleValue ( ( value as DoubleValue ).GetValue ( ) ) ;
        }

        if ( value is StringValue )
        {
            return new StringValue ( ( value as StringValue ).GetValue ( ) ) ;
        }

        if ( value is IntValue )
        {
            return new IntValue ( ( value as IntValue ).GetValue ( ) ) ;
        }

        if ( value is BooleanValue )
        {
            return new BooleanValue ( ( value as BooleanValue ).GetValue ( ) ) ;
        }

            return null;
        }

    internal override ConfigurationPanel CreateConfigurationPanel ( )
        {
            return new ConfigurationPanel (  );
        }

    internal override bool HandleActivate ( bool publish )
        {
            PublishSeries ( publish ) ;

            return true ;
        }

    private void AddSensor ( NumericTextField sensor )
    {
        AddItem ( sensor ) ;
    }

    private void ResolveSensor ( NumericTextField sensor )
    {
        ApplyDefaults ( sensor ) ;
    }
    #endregion
}
