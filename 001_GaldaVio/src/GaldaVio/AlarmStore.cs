using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using log4net;

/// <summary>
/// The alarm sheets (one configuration per user: start page, size, time-out ...) in the server's database.
/// </summary>
internal sealed class AlarmStore
{
    private static readonly ILog log = LogManager.GetLogger(typeof(AlarmStore));

    private const string Columns = "SELECT ID, NAME, STARTSHEET, WIDTH, HEIGHT, ISPERMANENT, SCALETYPE, DISPLAYALARMSHEETS, INACTIVITYTIMEOUT, SWITCHTOSUITABLESHEET FROM SHEETS";

    private ConnectionFactory connectionFactory;

    internal AlarmStore(ConnectionFactory connectionFactory)
    {
        this.connectionFactory = connectionFactory;
    }

    internal List<AlarmSheetConfig> GetAllSheets()
    {
        return Read(Columns, null);
    }

    internal AlarmSheetConfig GetSheet(string name)
    {
        List<AlarmSheetConfig> sheets = Read(Columns + " WHERE NAME = @name", new SQLiteParameter("@name", name));
        return sheets.Count > 0 ? sheets[0] : null;
    }

    /// <summary>
    /// The sheet with the id (AlarmSheetConfig.GetId()), or null.
    /// </summary>
    internal AlarmSheetConfig GetSheetById(int id)
    {
        List<AlarmSheetConfig> sheets = Read(Columns + " WHERE ID = @id", new SQLiteParameter("@id", id));
        return sheets.Count > 0 ? sheets[0] : null;
    }

    internal void AddSheet(AlarmSheetConfig sheet)
    {
        Execute("INSERT INTO SHEETS (NAME, STARTSHEET, WIDTH, HEIGHT, ISPERMANENT, SCALETYPE, DISPLAYALARMSHEETS, INACTIVITYTIMEOUT, SWITCHTOSUITABLESHEET) "
            + "VALUES (@name, @startSheet, @width, @height, @isPermanent, @scaleType, @displayAlarmSheets, @inactivityTimeout, @switchToSuitableSheet)",
            Parameters(sheet));
    }

    /// <summary>
    /// Saves the changed sheet (the one with its id).
    /// </summary>
    internal void UpdateSheet(AlarmSheetConfig sheet)
    {
        Execute("UPDATE SHEETS SET NAME = @name, STARTSHEET = @startSheet, WIDTH = @width, HEIGHT = @height, ISPERMANENT = @isPermanent, "
            + "SCALETYPE = @scaleType, DISPLAYALARMSHEETS = @displayAlarmSheets, INACTIVITYTIMEOUT = @inactivityTimeout, "
            + "SWITCHTOSUITABLESHEET = @switchToSuitableSheet WHERE ID = @id", Parameters(sheet));
    }

    private static SQLiteParameter[] Parameters(AlarmSheetConfig sheet)
    {
        return new SQLiteParameter[] {
            new SQLiteParameter("@id", sheet.GetId()),
            new SQLiteParameter("@name", sheet.SheetName), new SQLiteParameter("@startSheet", sheet.StartSheet ?? string.Empty),
            new SQLiteParameter("@width", sheet.Width), new SQLiteParameter("@height", sheet.Height),
            new SQLiteParameter("@isPermanent", sheet.IsPermanent), new SQLiteParameter("@scaleType", sheet.ScaleType),
            new SQLiteParameter("@displayAlarmSheets", sheet.DisplayAlarmSheets), new SQLiteParameter("@inactivityTimeout", sheet.InactivityTimeoutInSeconds),
            new SQLiteParameter("@switchToSuitableSheet", sheet.SwitchToSuitableSheet) };
    }

    internal bool DeleteSheet(string name)
    {
        return Execute("DELETE FROM SHEETS WHERE NAME = @name", new SQLiteParameter("@name", name)) > 0;
    }

    /// <summary>
    /// Deletes all sheets (a new database file was chosen).
    /// </summary>
    internal void DeleteAllSheets()
    {
        Execute("DELETE FROM SHEETSITES; DELETE FROM SHEETS");
    }

    private List<AlarmSheetConfig> Read(string sql, SQLiteParameter parameter)
    {
        List<AlarmSheetConfig> sheets = new List<AlarmSheetConfig>();
        DataTable table = new DataTable();
        try
        {
            using (SQLiteConnection connection = connectionFactory.CreateConnection())
            {
                connection.Open();
                using (SQLiteCommand command = connection.CreateCommand())
                {
                    command.CommandText = sql;
                    if (parameter != null)
                    {
                        command.Parameters.Add(parameter);
                    }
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
            AlarmSheetConfig sheet = new AlarmSheetConfig();
            sheet.SetId(Convert.ToInt32(row[0]));
            sheet.SheetName = row[1].ToString();
            sheet.StartSheet = row[2].ToString();
            sheet.Width = Convert.ToInt32(row[3]);
            sheet.Height = Convert.ToInt32(row[4]);
            sheet.IsPermanent = Convert.ToInt32(row[5]) != 0;
            sheet.ScaleType = Convert.ToInt32(row[6]);
            sheet.DisplayAlarmSheets = Convert.ToInt32(row[7]) != 0;
            sheet.InactivityTimeoutInSeconds = Convert.ToInt32(row[8]);
            sheet.SwitchToSuitableSheet = Convert.ToInt32(row[9]) != 0;
            sheets.Add(sheet);
        }
        return sheets;
    }

    private int Execute(string sql, params SQLiteParameter[] parameters)
    {
        int affected = 0;
        try
        {
            using (SQLiteConnection connection = connectionFactory.CreateConnection())
            {
                connection.Open();
                using (SQLiteCommand command = connection.CreateCommand())
                {
                    command.CommandText = sql;
                    command.Parameters.AddRange(parameters);
                    affected = command.ExecuteNonQuery();
                }
            }
        }
        catch (Exception e)
        {
            log.Error(e);
        }
        return affected;
    }
}
