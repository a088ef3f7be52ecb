using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using log4net;

internal sealed class SqliteDataAccess
{
    private static readonly ILog L = LogManager.GetLogger(typeof(SqliteDataAccess));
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
            L.Info(ResourceStringTable.GetString(-386584223) + id);
            L.Info(e);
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
            L.Info(ResourceStringTable.GetString(-386583831) + name);
            L.Info(e);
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
            L.Info(ResourceStringTable.GetString(-386583658) + id);
            L.Info(e);
        }

        if (rv)
        {
            AuditLog.Info(ResourceStringTable.GetString(-386583642) + id);
        }

        return rv;
    }

    internal bool RemoveVersion(int id)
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
            L.Info(ResourceStringTable.GetString(-386583784) + id);
            L.Info(e);
        }

        if (rv)
        {
            L.Info(ResourceStringTable.GetString(-386583722) + id);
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
            L.Info(e);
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
            L.Info(e);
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
                L.Info(e);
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
                L.Info(e);
            }
        }

        return rv;
    }

    internal int FindLatestVersion()
    {
        DataTable table = LoadTable(ResourceStringTable.GetString(-386585362));
        return FindLatestIndex(table);
    }

    private int FindLatestIndex(DataTable table)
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
                    if (L.IsDebugEnabled)
                    {
                        L.Debug(ResourceStringTable.GetString(-386585188) + table.Rows[i][1].ToString());
                    }

                    rv.Add(new IndexedItem(new BlobValue(table.Rows[i][1].ToString()), Convert.ToInt32(table.Rows[i][0])));
                }
            }
            catch (Exception e)
            {
                L.Info(e);
            }
        }

        return rv;
    }

    public bool RemoveLatest()
    {
        return RemoveVersion(FindLatestVersion());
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
            L.Info(ResourceStringTable.GetString(-386585146));
            L.Info(e);
        }

        if (rv)
        {
            AuditLog.Info(ResourceStringTable.GetString(-386585111));
        }

        return rv;
    }
}
