using log4net;
using System;
using System.Collections.Generic;

internal sealed class EventBroadcaster
{
    private static readonly ILog log = LogManager. GetLogger ( typeof ( EventBroadcaster ) ) ;

    private IList < IHandlerRegistry > listeners = new List < IHandlerRegistry > ( ) ;

    internal void AddListener ( IHandlerRegistry listener )
    {
        this.listeners . Add ( listener ) ;
    }

    internal void RemoveListener ( IHandlerRegistry listener )
    {
        this.listeners . Remove ( listener ) ;
    }

    internal void NotifyDataChanged ( object sender , EventArgs args )
    {
        if ( sender is ViewBase view )
        {
            foreach ( IHandlerRegistry listener in this.listeners )
            {
                listener.HandleDataChanged ( view ) ;
            }
        }
        else
        {
            log.Error ( ResourceStringTable.GetString ( -386565154 ) ) ;
        }
    }

    internal void NotifyRefresh ( object sender , EventArgs args )
    {
        if ( sender is ViewBase )
        {
            foreach ( IHandlerRegistry listener in this.listeners )
            {
                listener.Refresh ( ) ;
            }
        }
        else
        {
            log.Error ( ResourceStringTable.GetString ( -386565368 ) ) ;
        }
    }
}
