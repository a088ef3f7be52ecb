using System;
using System.Collections.Generic;
using System.Data.SQLite;
using log4net;

/// <summary>
/// Which page links (data points) each alarm sheet may use, in the server's database.
/// </summary>
internal sealed class AlarmSitesDAO
{
    private static readonly ILog log = LogManager.GetLogger(typeof(AlarmSitesDAO));

    private ConnectionFactory connectionFactory;

    internal AlarmSitesDAO(ConnectionFactory connectionFactory)
    {
        this.connectionFactory = connectionFactory;
    }

    /// <summary>
    /// The access of the sheet with the id: data point → allowed.
    /// </summary>
    internal IDictionary<GuidPairKey, bool> GetSites(int sheetId)
    {
        IDictionary<GuidPairKey, bool> access = new Dictionary<GuidPairKey, bool>();
        try
        {
            using (SQLiteConnection connection = connectionFactory.CreateConnection())
            {
                connection.Open();
                using (SQLiteCommand command = connection.CreateCommand())
                {
                    command.CommandText = "SELECT DOMID, ITEMID, ACTIVE FROM SHEETSITES WHERE SHEETID = @id";
                    command.Parameters.Add(new SQLiteParameter("@id", sheetId));
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            access[new GuidPairKey(new Guid(reader.GetString(0)), new Guid(reader.GetString(1)))] = Convert.ToInt32(reader[2]) != 0;
                        }
                    }
                }
            }
        }
        catch (Exception e)
        {
            log.Error(e);
        }
        return access;
    }

    /// <summary>
    /// Deletes the access of the sheet with the id.
    /// </summary>
    internal void DeleteSite(int sheetId)
    {
        Store(sheetId, new Dictionary<GuidPairKey, bool>(), "DELETE FROM SHEETSITES WHERE SHEETID = @id");
    }

    /// <summary>
    /// Stores the access of the sheet with the id.
    /// </summary>
    internal void InsertSites(int sheetId, IDictionary<GuidPairKey, bool> access)
    {
        Store(sheetId, access, null);
    }

    private void Store(int sheetId, IDictionary<GuidPairKey, bool> access, string delete)
    {
        try
        {
            using (SQLiteConnection connection = connectionFactory.CreateConnection())
            {
                connection.Open();
                using (SQLiteTransaction transaction = connection.BeginTransaction())
                using (SQLiteCommand command = connection.CreateCommand())
                {
                    command.Transaction = transaction;
                    command.Parameters.Add(new SQLiteParameter("@id", sheetId));
                    if (delete != null)
                    {
                        command.CommandText = delete;
                        command.ExecuteNonQuery();
                    }
                    command.CommandText = "INSERT INTO SHEETSITES (SHEETID, DOMID, ITEMID, ACTIVE) VALUES (@id, @domId, @itemId, @active)";
                    SQLiteParameter domId = command.Parameters.Add("@domId", System.Data.DbType.String);
                    SQLiteParameter itemId = command.Parameters.Add("@itemId", System.Data.DbType.String);
                    SQLiteParameter active = command.Parameters.Add("@active", System.Data.DbType.Boolean);
                    foreach (KeyValuePair<GuidPairKey, bool> entry in access)
                    {
                        domId.Value = entry.Key.GetFirstId().ToString();
                        itemId.Value = entry.Key.GetSecondId().ToString();
                        active.Value = entry.Value;
                        command.ExecuteNonQuery();
                    }
                    transaction.Commit();
                }
            }
        }
        catch (Exception e)
        {
            log.Error(e);
        }
    }
}
