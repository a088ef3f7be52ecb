using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using log4net;

internal sealed class SqliteDataAccess
{
    private static readonly ILog log = LogManager.GetLogger(typeof(SqliteDataAccess));
    private static readonly ILog AuditLog = LogManager.GetLogger(ResourceStringTable.GetString(-386584066));

    private ConnectionFactory connectionFactory;

    internal SqliteDataAccess(ConnectionFactory connectionFactory)
    {
        this.connectionFactory = connectionFactory;
    }

    internal bool InsertEntry(int id, string name)
    {
        bool rv = false;
        try
        {
            using (SQLiteConnection connection = connectionFactory.CreateConnection())
            {
                connection.Open();
                SQLiteTransaction transaction = connection.BeginTransaction();
                try
                {
                    using (SQLiteCommand command = connection.CreateCommand())
                    {
                        command.Transaction = transaction;
                        command.CommandText = ResourceStringTable.GetString(-386584086);
                        command.CommandType = CommandType.Text;
                        command.Parameters.Add(new SQLiteParameter { ParameterName = ResourceStringTable.GetString(-386584188), Value = id });
                        command.Parameters.Add(new SQLiteParameter { ParameterName = ResourceStringTable.GetString(-386584246), Value = name });
                        BlobValue created = new BlobValue(DateTime.Now);
                        command.Parameters.Add(new SQLiteParameter { ParameterName = ResourceStringTable.GetString(-386584203), Value = created.ToDatabaseValue() });
                        command.ExecuteNonQuery();
                        transaction.Commit();
                        rv = true;
                    }
                }
                catch (Exception)
                {
                    transaction.Rollback();
                    throw;
                }
            }
        }
        catch (Exception e)
        {
            log.Info(ResourceStringTable.GetString(-386584223) + id);
            log.Info(e);
            throw new ConfigException(24, false, e, new string[0]);
        }

        AuditLog.Info(ResourceStringTable.GetString(-386583936) + id + ResourceStringTable.GetString(-386583901) + name);
        return rv;
    }

    internal bool DeleteByName(string name)
    {
        bool rv = false;
        try
        {
            using (SQLiteConnection connection = connectionFactory.CreateConnection())
            {
                connection.Open();
                SQLiteTransaction transaction = connection.BeginTransaction();
                try
                {
                    using (SQLiteCommand command = connection.CreateCommand())
                    {
                        command.Transaction = transaction;
                        command.CommandText = ResourceStringTable.GetString(-386583850);
                        command.CommandType = CommandType.Text;
                        command.Parameters.Add(new SQLiteParameter { ParameterName = ResourceStringTable.GetString(-386582837), Value = name });
                        int affected = command.ExecuteNonQuery();
                        transaction.Commit();
                        if (affected > 0)
                        {
                            rv = true;
                        }
                    }
                }
                catch (Exception)
                {
                    transaction.Rollback();
                    throw;
                }
            }
        }
        catch (Exception e)
        {
            log.Info(ResourceStringTable.GetString(-386583831) + name);
            log.Info(e);
        }

        if (rv)
        {
            AuditLog.Info(ResourceStringTable.GetString(-386584004) + name);
        }

        return rv;
    }

    internal bool RemoveById(int id)
    {
        bool rv = false;
        try
        {
            using (SQLiteConnection connection = connectionFactory.CreateConnection())
            {
                connection.Open();
                SQLiteTransaction transaction = connection.BeginTransaction();
                try
                {
                    using (SQLiteCommand command = connection.CreateCommand())
                    {
                        command.Transaction = transaction;
                        command.CommandText = ResourceStringTable.GetString(-386583994);
                        command.CommandType = CommandType.Text;
                        command.Parameters.Add(new SQLiteParameter { ParameterName = ResourceStringTable.GetString(-386582837), Value = id });
                        int affected = command.ExecuteNonQuery();
                        transaction.Commit();
                        if (affected > 0)
                        {
                            rv = true;
                        }
                    }
                }
                catch (Exception)
                {
                    transaction.Rollback();
                    throw;
                }
            }
        }
        catch (Exception e)
        {
            log.Info(ResourceStringTable.GetString(-386583658) + id);
            log.Info(e);
        }

        if (rv)
        {
            AuditLog.Info(ResourceStringTable.GetString(-386583642) + id);
        }

        return rv;
    }

    internal bool RemoveEntry(int id)
    {
        bool rv = false;
        try
        {
            using (SQLiteConnection connection = connectionFactory.CreateConnection())
            {
                connection.Open();
                SQLiteTransaction transaction = connection.BeginTransaction();
                try
                {
                    using (SQLiteCommand command = connection.CreateCommand())
                    {
                        command.Transaction = transaction;
                        command.CommandText = ResourceStringTable.GetString(-386583603);
                        command.CommandType = CommandType.Text;
                        command.Parameters.Add(new SQLiteParameter { ParameterName = ResourceStringTable.GetString(-386582837), Value = id });
                        int affected = command.ExecuteNonQuery();
                        transaction.Commit();
                        if (affected > 0)
                        {
                            rv = true;
                        }
                    }
                }
                catch (Exception)
                {
                    transaction.Rollback();
                    throw;
                }
            }
        }
        catch (Exception e)
        {
            log.Info(ResourceStringTable.GetString(-386583784) + id);
            log.Info(e);
        }

        if (rv)
        {
            log.Info(ResourceStringTable.GetString(-386583722) + id);
        }

        return rv;
    }

    internal int CountRecords()
    {
        int rv = -1;
        try
        {
            using (SQLiteConnection connection = connectionFactory.CreateConnection())
            {
                connection.Open();
                using (SQLiteCommand command = connection.CreateCommand())
                {
                    command.CommandText = ResourceStringTable.GetString(-386583701);
                    command.CommandType = CommandType.Text;
                    rv = Convert.ToInt32(command.ExecuteScalar().ToString());
                }
            }
        }
        catch (Exception e)
        {
            log.Info(e);
        }

        return rv;
    }

    internal string[] ListNames()
    {
        DataTable table = LoadTable(ResourceStringTable.GetString(-386585422));
        return ToNameArray(table);
    }

    private DataTable LoadTable(string commandText)
    {
        DataTable table = null;
        try
        {
            using (SQLiteConnection connection = connectionFactory.CreateConnection())
            {
                connection.Open();
                using (SQLiteCommand command = connection.CreateCommand())
                {
                    command.CommandText = commandText;
                    command.CommandType = CommandType.Text;
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        table = new DataTable();
                        table.Load(reader);
                    }
                }
            }
        }
        catch (Exception e)
        {
            log.Info(e);
        }

        return table;
    }

    private string[] ToNameArray(DataTable table)
    {
        string[] rv = null;
        if (table != null)
        {
            try
            {
                rv = new string[table.Rows.Count];
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    rv[i] = table.Rows[i][0].ToString();
                }
            }
            catch (Exception e)
            {
                log.Info(e);
            }
        }

        return rv;
    }

    internal IDictionary<string, int> GetNameIndexMap()
    {
        DataTable table = LoadTable(ResourceStringTable.GetString(-386585379));
        return ToNameIndexMap(table);
    }

    private IDictionary<string, int> ToNameIndexMap(DataTable table)
    {
        IDictionary<string, int> rv = null;
        if (table != null)
        {
            try
            {
                rv = new Dictionary<string, int>();
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    rv[table.Rows[i][1].ToString()] = Convert.ToInt32(table.Rows[i][0]);
                }
            }
            catch (Exception e)
            {
                log.Info(e);
            }
        }

        return rv;
    }

    internal int FindOldestEntry()
    {
        DataTable table = LoadTable(ResourceStringTable.GetString(-386585362));
        return FindOldestIndex(table);
    }

    private int FindOldestIndex(DataTable table)
    {
        List<IndexedItem> items = ToIndexedItems(table);
        int rv = -1;
        if (items != null)
        {
            IndexedItem selected = new IndexedItem(new BlobValue(DateTime.Now), -1);
            foreach (IndexedItem item in items)
            {
                if (selected.GetItem().GetTimestamp().CompareTo(item.GetItem().GetTimestamp()) >= 0)
                {
                    selected = item;
                }
            }

            rv = selected.GetIndex();
        }

        return rv;
    }

    private List<IndexedItem> ToIndexedItems(DataTable table)
    {
        List<IndexedItem> rv = null;
        if (table != null)
        {
            try
            {
                rv = new List<IndexedItem>();
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    if (log.IsDebugEnabled)
                    {
                        log.Debug(ResourceStringTable.GetString(-386585188) + table.Rows[i][1].ToString());
                    }

                    rv.Add(new IndexedItem(new BlobValue(table.Rows[i][1].ToString()), Convert.ToInt32(table.Rows[i][0])));
                }
            }
            catch (Exception e)
            {
                log.Info(e);
            }
        }

        return rv;
    }

    public bool RemoveOldestEntry()
    {
        return RemoveEntry(FindOldestEntry());
    }

    internal bool ClearAll()
    {
        bool rv = false;
        try
        {
            using (SQLiteConnection connection = connectionFactory.CreateConnection())
            {
                connection.Open();
                SQLiteTransaction transaction = connection.BeginTransaction();
                try
                {
                    using (SQLiteCommand command = connection.CreateCommand())
                    {
                        command.Transaction = transaction;
                        command.CommandText = ResourceStringTable.GetString(-386585176);
                        command.CommandType = CommandType.Text;
                        command.ExecuteNonQuery();
                        transaction.Commit();
                        rv = true;
                    }
                }
                catch (Exception)
                {
                    transaction.Rollback();
                    throw;
                }
            }
        }
        catch (Exception e)
        {
            log.Info(ResourceStringTable.GetString(-386585146));
            log.Info(e);
        }

        if (rv)
        {
            AuditLog.Info(ResourceStringTable.GetString(-386585111));
        }

        return rv;
    }
}
