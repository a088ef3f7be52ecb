using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Web;
using log4net;

/// <summary>
/// Opens connections to the server's SQLite database (in the database folder of the application root),
/// and names the administrator that a new database gets. The start copies the installed database folder,
/// the database's script, there; the first connection of the process runs the script (it creates the
/// tables that are missing).
/// </summary>
internal sealed class ConnectionFactory
{
    private static readonly ILog log = LogManager.GetLogger(typeof(ConnectionFactory));

    internal static readonly string DefaultAdminName = ResourceStringTable.GetString(-386500818);

    internal static readonly string DefaultAdminPassword = ResourceStringTable.GetString(-386500819);

    private static readonly HashSet<string> prepared = new HashSet<string>();

    private string folder;

    private string connectionString;

    private ConnectionFactory(string folder)
    {
        this.folder = folder;
        connectionString = ResourceStringTable.GetString(-386500820) + Path.Combine(folder, ResourceStringTable.GetString(-386500821));
    }

    /// <summary>
    /// The factory for the server's database.
    /// </summary>
    internal static ConnectionFactory GetConnection()
    {
        string root = HttpRuntime.AppDomainAppPath ?? AppDomain.CurrentDomain.BaseDirectory;
        return new ConnectionFactory(Path.Combine(root, ResourceStringTable.GetString(-386575634)));
    }

    internal SQLiteConnection CreateConnection()
    {
        lock (prepared)
        {
            string script = Path.Combine(folder, ResourceStringTable.GetString(-386504000));
            if (!prepared.Contains(folder) && File.Exists(script))
            {
                using (SQLiteConnection connection = new SQLiteConnection(connectionString))
                {
                    connection.Open();
                    using (SQLiteCommand command = connection.CreateCommand())
                    {
                        command.CommandText = File.ReadAllText(script);
                        command.ExecuteNonQuery();
                    }
                }
                prepared.Add(folder);
                log.Info(ResourceStringTable.GetString(-386504001) + script);
            }
        }
        return new SQLiteConnection(connectionString);
    }
}
