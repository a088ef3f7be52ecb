using GaldaVio.SimpleUserManagement;
using System;
using System.Collections.Generic;

internal sealed class AlarmSiteSynchronizer
{
    private AlarmStore alarmStore ;
    private AlarmSitesDAO alarmSitesDao ;
    internal AlarmSiteSynchronizer ( )
    {
        this.alarmStore = new AlarmStore ( ConnectionFactory.GetConnection( ) ) ;
        this.alarmSitesDao = new AlarmSitesDAO ( ConnectionFactory.GetConnection( ) ) ;
    }

    private static Object syncRoot = new Object ( ) ;
    private static AlarmSiteSynchronizer instance = null ;

    internal static AlarmSiteSynchronizer GetInstance ( )
    {
        lock ( AlarmSiteSynchronizer.syncRoot )
        {
            if ( AlarmSiteSynchronizer.instance == null )
            {
                AlarmSiteSynchronizer.instance = new AlarmSiteSynchronizer ( ) ;
            }
        }

        return AlarmSiteSynchronizer.instance ;
    }

    internal bool SynchronizeSites ( ISessionContext session )
    {
        bool synchronized = false ;

        List < AlarmSheetConfig > sheets = this.alarmStore . GetAllSheets ( ) ;

        IList < String > sheetNames = CollectSheetNames ( sheets ) ;

        IList < String > siteNames = session . GetConfiguration ( ) . GetUserNames ( ) ;

        if ( siteNames != null && siteNames . Count > 0 )
        {
            AddMissingSheets ( sheetNames , siteNames ) ;

            RemoveObsoleteSheets ( sheetNames , siteNames ) ;

            synchronized = true ;
        }

        return synchronized ;
    }

    private IList < String > CollectSheetNames ( List < AlarmSheetConfig > sheets )
    {
        List < String > names = new List < String > ( ) ;

        foreach ( AlarmSheetConfig sheet in sheets )
        {
            if ( sheet != null )
            {
                names . Add ( sheet . SheetName ) ;
            }
        }

        return names ;
    }

    private void AddMissingSheets ( IList < String > sheetNames , IList < String > siteNames )
    {
        foreach ( String siteName in siteNames )
        {
            if ( !sheetNames . Contains ( siteName ) )
            {
                AlarmSheetConfig config = new AlarmSheetConfig ( ) ;

                config . SheetName = siteName ;

                config . StartSheet = String . Empty ;

                config . Width = 0 ;

                config . Height = 0 ;

                config . IsPermanent = false ;

                config . DisplayAlarmSheets = false ;

                config . ScaleType = 1 ;

                config . SwitchToSuitableSheet = false ;

                this . alarmStore . AddSheet ( config ) ;
            }
        }
    }

    private void RemoveObsoleteSheets ( IList < String > sheetNames , IList < String > siteNames )
    {
        foreach ( String sheetName in sheetNames )
        {
            if ( !siteNames.Contains ( sheetName ) )
            {
                int sheetId = this.alarmStore.GetSheet ( sheetName ).GetId ( ) ;

                this . alarmSitesDao . DeleteSite ( sheetId ) ;

                this . alarmStore . DeleteSheet ( sheetName ) ;
            }
        }
    }
}
