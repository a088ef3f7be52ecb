using System;
using System.Collections.Generic;

/// <summary>
/// The alarm sheets (one configuration per user: start page, size, time-out ...) in the server's database.
/// </summary>
internal sealed class AlarmStore
{
    private ConnectionFactory connectionFactory;

    internal AlarmStore(ConnectionFactory connectionFactory)
    {
        this.connectionFactory = connectionFactory;
    }

    internal List<AlarmSheetConfig> GetAllSheets()
    {
        throw new NotImplementedException();
    }

    internal AlarmSheetConfig GetSheet(string name)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// The sheet with the id (AlarmSheetConfig.GetRetryCount()), or null.
    /// </summary>
    internal AlarmSheetConfig ase(int id)
    {
        throw new NotImplementedException();
    }

    internal void AddSheet(AlarmSheetConfig sheet)
    {
        throw new NotImplementedException();
    }

    internal bool DeleteSheet(string name)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Deletes all sheets (a new database file was chosen).
    /// </summary>
    internal void asn()
    {
        throw new NotImplementedException();
    }
}
