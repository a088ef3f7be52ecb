using System;
using System.Collections.Generic;
using System.Text;
using GaldaVio.Dom.Dynamic;

internal sealed class ComponentFactory
{
    internal static readonly ComponentFactory Instance = new ComponentFactory ( ) ;

    private Dictionary < String , Type > componentTypes = new Dictionary < String , Type > ( ) ;
    private ComponentFactory ( )
    {
        this . componentTypes . Add ( ResourceStringTable.GetString ( -386566684 ) , typeof ( ViewSettings2 ) ) ;

        this . componentTypes . Add ( ResourceStringTable.GetString ( -386566892 ) , typeof ( NumericTextField ) ) ;

        this . componentTypes . Add ( ResourceStringTable.GetString ( -386566907 ) , typeof ( TextStyle ) ) ;

        this . componentTypes . Add ( ResourceStringTable.GetString ( -386566858 ) , typeof ( ThemeOptions ) ) ;

        this . componentTypes . Add ( ResourceStringTable.GetString ( -386566873 ) , typeof ( DateTimeInput ) ) ;

        this . componentTypes . Add ( ResourceStringTable.GetString ( -386566821 ) , typeof ( ReportSettings ) ) ;
    }

    internal DomOperationDefaults CreateComponent ( String key )
    {
        DomOperationDefaults component;component = null ;

        Type componentType;

        if ( this . componentTypes . TryGetValue ( key , out componentType ) )
        {
            component = Activator . CreateInstance ( componentType ) as DomOperationDefaults ;
        }

        return component ;
    }
}
