using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using log4net;

/// <summary>
/// The users of the administration pages in the server's database.
/// </summary>
internal sealed class UserStore
{
    private static readonly ILog log = LogManager.GetLogger(typeof(UserStore));

    private ConnectionFactory connectionFactory;

    internal UserStore(ConnectionFactory connectionFactory)
    {
        this.connectionFactory = connectionFactory;
    }

    /// <summary>
    /// The user with the name, or null.
    /// </summary>
    internal ConnectionSettings2 GetUser(string name)
    {
        List<ConnectionSettings2> users = Read("SELECT ID, NAME, PASSWORD, TIMEOUT, DISPLAYNAME FROM USERS WHERE NAME = @name", name);
        return users.Count > 0 ? users[0] : null;
    }

    /// <summary>
    /// All users.
    /// </summary>
    internal List<ConnectionSettings2> GetAllUsers()
    {
        return Read("SELECT ID, NAME, PASSWORD, TIMEOUT, DISPLAYNAME FROM USERS", null);
    }

    /// <summary>
    /// Adds a user.
    /// </summary>
    internal void AddUser(ConnectionSettings2 user)
    {
        Write("INSERT INTO USERS (NAME, PASSWORD, TIMEOUT, DISPLAYNAME) VALUES (@name, @password, @timeout, @displayName)", user);
    }

    /// <summary>
    /// Saves a changed user.
    /// </summary>
    internal void UpdateUser(ConnectionSettings2 user)
    {
        Write("UPDATE USERS SET NAME = @name, PASSWORD = @password, TIMEOUT = @timeout, DISPLAYNAME = @displayName WHERE ID = @id", user);
    }

    private List<ConnectionSettings2> Read(string sql, string name)
    {
        List<ConnectionSettings2> users = new List<ConnectionSettings2>();
        DataTable table = new DataTable();
        try
        {
            using (SQLiteConnection connection = connectionFactory.CreateConnection())
            {
                connection.Open();
                using (SQLiteCommand command = connection.CreateCommand())
                {
                    command.CommandText = sql;
                    command.Parameters.AddWithValue("@name", name);
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        table.Load(reader);
                    }
                }
            }
        }
        catch (Exception e)
        {
            log.Error(e);
        }
        foreach (DataRow row in table.Rows)
        {
            ConnectionSettings2 user = new ConnectionSettings2();
            user.SetId(Convert.ToInt32(row[0]));
            user.SetName(row[1].ToString());
            user.SetPassword(row[2].ToString());
            user.SetTimeoutSeconds(Convert.ToInt32(row[3]));
            user.SetDisplayName(row[4] as string);
            users.Add(user);
        }
        return users;
    }

    private void Write(string sql, ConnectionSettings2 user)
    {
        try
        {
            using (SQLiteConnection connection = connectionFactory.CreateConnection())
            {
                connection.Open();
                using (SQLiteCommand command = connection.CreateCommand())
                {
                    command.CommandText = sql;
                    command.Parameters.AddWithValue("@id", user.GetId());
                    command.Parameters.AddWithValue("@name", user.GetName());
                    command.Parameters.AddWithValue("@password", user.GetPassword());
                    command.Parameters.AddWithValue("@timeout", user.GetTimeoutSeconds());
                    command.Parameters.AddWithValue("@displayName", user.GetDisplayName());
                    command.ExecuteNonQuery();
                }
            }
        }
        catch (Exception e)
        {
            log.Error(e);
        }
    }
}
