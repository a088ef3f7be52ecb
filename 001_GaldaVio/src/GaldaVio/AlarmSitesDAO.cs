using System;
using System.Collections.Generic;

/// <summary>
/// Which page links (data points) each alarm sheet may use, in the server's database.
/// </summary>
internal sealed class AlarmSitesDAO
{
    private ConnectionFactory connectionFactory;

    internal AlarmSitesDAO(ConnectionFactory connectionFactory)
    {
        this.connectionFactory = connectionFactory;
    }

    /// <summary>
    /// The access of the sheet with the id: data point → allowed.
    /// </summary>
    internal IDictionary<GuidPairKey, bool> fdu(int sheetId)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Deletes the access of the sheet with the id.
    /// </summary>
    internal void DeleteSite(int sheetId)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Stores the access of the sheet with the id.
    /// </summary>
    internal void fdx(int sheetId, IDictionary<GuidPairKey, bool> access)
    {
        throw new NotImplementedException();
    }
}
