using System;
using System.Data.SQLite;
using System.IO;
using System.Web;

/// <summary>
/// Opens connections to the server's SQLite database (in the database folder of the application root),
/// and names the administrator that a new database gets.
/// </summary>
internal sealed class ConnectionFactory
{
    internal static readonly string dmj = ResourceStringTable.GetString(-386500818);

    internal static readonly string ala = ResourceStringTable.GetString(-386500819);

    private string connectionString;

    private ConnectionFactory(string path)
    {
        connectionString = ResourceStringTable.GetString(-386500820) + path;
    }

    /// <summary>
    /// The factory for the server's database.
    /// </summary>
    internal static ConnectionFactory GetConnection()
    {
        string root = HttpRuntime.AppDomainAppPath ?? AppDomain.CurrentDomain.BaseDirectory;
        return new ConnectionFactory(Path.Combine(Path.Combine(root, ResourceStringTable.GetString(-386575634)), ResourceStringTable.GetString(-386500821)));
    }

    internal SQLiteConnection CreateConnection()
    {
        return new SQLiteConnection(connectionString);
    }
}
