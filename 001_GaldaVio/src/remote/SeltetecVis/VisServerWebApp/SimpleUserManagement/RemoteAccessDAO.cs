namespace GaldaVio.SimpleUserManagement
{
    using System;
    using System.Data;
    using System.Data.SQLite;

    using GaldaVio.App;

    using log4net;

    public class RemoteAccessDAO
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(RemoteAccessDAO));
        private static readonly ILog logVeryLow = LogManager.GetLogger("SeltetecFileLogAppenderVeryLow");

        private readonly ConnectionFactory _connectionFactory;
        private RemoteAccessUser _userdata;

        internal RemoteAccessDAO(ConnectionFactory connectionFactory)
        {
            this._connectionFactory = connectionFactory;
        } // ctor

        private bool NullOrEmpty(string str)
        {
            return str == null || str.Length == 0;
        } // NullOrEmpty

        public bool HasUserData()
        {
            return this._userdata != null;
        } // HasUserData

        public bool HasUserName()
        {
            return this.HasUserData() && !this.NullOrEmpty(this._userdata.Name);
        } // HasUserName

        public bool HasPassword()
        {
            return this.HasUserData() && !this.NullOrEmpty(this._userdata.Password);
        } // HasPassword

        public bool HasUUID()
        {
            return this.HasUserData() && !this.NullOrEmpty(this._userdata.UUID);
        } // HasUUID

        public bool HasDeviceKey()
        {
            return this.HasUserData() && !this.NullOrEmpty(this._userdata.DeviceKey);
        } // HasDeviceKey

        public bool HasCredentials()
        {
            return this.HasUserData() && this.HasUserName() && this.HasPassword();
        } // HasCredentials

        public bool IsRegistered()
        {
            return this.HasUserData() && this.HasUUID() && this.HasDeviceKey();
        } // IsRegistered

        internal RemoteAccessUser LoadUser()
        {
            SQLiteConnection conn = null;
            DataTable dt = null;

            try
            {
                using (conn = this._connectionFactory.CreateConnection())
                {
                    conn.Open();

                    using (SQLiteCommand command = conn.CreateCommand())
                    {
                        command.CommandText = "SELECT ID, NAME, PASSWORD, UUID, DEVICEKEY, ACTIVE, DEVICENAME, TARGETURL, PORT, VOICEENABLED FROM REMOTEACCESS WHERE ID = 1";
                        command.CommandType = CommandType.Text;
                        SQLiteDataReader dr = command.ExecuteReader();
                        dt = new DataTable();
                        dt.Load(dr);
                        dr.Close();
                    }
                }
            }
            catch (Exception e)
            {
                RemoteAccessDAO.log.Info(e);
                return null;
            }

            if (dt.Rows.Count > 0)
            {
                DataRow row = dt.Rows[0];
                return this.CreateRemoteAccessUserFromRow(row);
            }

            return null;
        } // LoadUser

        internal bool SaveUser(RemoteAccessUser user)
        {
            SQLiteConnection conn = null;
            bool result = false;

            try
            {
                using (conn = this._connectionFactory.CreateConnection())
                {
                    conn.Open();

                    using (SQLiteCommand command = conn.CreateCommand())
                    {
                        command.CommandText = string.Format(
                            @"INSERT OR REPLACE INTO REMOTEACCESS 
                                  (ID, NAME, PASSWORD, UUID, DEVICEKEY, ACTIVE, DEVICENAME, TARGETURL, PORT, VOICEENABLED)
                              VALUES 
                                  (
                                   1,
                                   @name,
                                   '',
                                   @uuid,
                                   @deviceKey,
                                   {0},
                                   '',
                                   @targetUrl,
                                   @port,
                                   {1}
                                  )",
                            user.IsActive ? "1" : "0",
                            user.IsVoiceServiceEnabled ? "1" : "0");
                        command.Parameters.AddWithValue("@name", user.Name ?? string.Empty);
                        command.Parameters.AddWithValue("@uuid", user.UUID ?? string.Empty);
                        command.Parameters.AddWithValue("@deviceKey", user.DeviceKey ?? string.Empty);
                        command.Parameters.AddWithValue("@targetUrl", user.TargetUrl ?? string.Empty);
                        command.Parameters.AddWithValue("@port", (object)user.Port ?? DBNull.Value);
                        command.CommandType = CommandType.Text;
                        int iRowsInserted = command.ExecuteNonQuery();
                        result = iRowsInserted == 1;
                        if (!result)
                        {
                            RemoteAccessDAO.log.Warn("Problem with DB, number of rows inserted: " + iRowsInserted);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                RemoteAccessDAO.log.Warn(e);
                return false;
            }

            return result;
        } // SaveUser

        internal bool UpdateVoiceFlag(bool value)
        {
            SQLiteConnection conn = null;
            bool result = false;

            try
            {
                using (conn = this._connectionFactory.CreateConnection())
                {
                    conn.Open();

                    using (SQLiteCommand command = conn.CreateCommand())
                    {
                        command.CommandText = string.Format(
                            @"UPDATE REMOTEACCESS 
                                    SET VOICEENABLED = {0} 
                                    WHERE ID = 1",
                            value ? "1" : "0");
                        command.CommandType = CommandType.Text;
                        result = command.ExecuteNonQuery() == 1;
                    }
                }
            }
            catch (Exception e)
            {
                RemoteAccessDAO.log.Info(e);
                return false;
            }

            return result;
        } // UpdateVoiceFlag

        internal bool UpdateActiveFlag(bool value)
        {
            SQLiteConnection conn = null;
            bool result = false;

            try
            {
                using (conn = this._connectionFactory.CreateConnection())
                {
                    conn.Open();

                    using (SQLiteCommand command = conn.CreateCommand())
                    {
                        command.CommandText = string.Format(
                            @"UPDATE REMOTEACCESS 
                                    SET ACTIVE = {0} 
                                    WHERE ID = 1",
                            value ? "1" : "0");
                        command.CommandType = CommandType.Text;
                        result = command.ExecuteNonQuery() == 1;
                    }
                }
            }
            catch (Exception e)
            {
                RemoteAccessDAO.log.Info(e);
                return false;
            }

            return result;
        } // UpdateActiveFlag

        internal bool ClearUserData()
        {
            SQLiteConnection conn = null;
            bool result = false;

            try
            {
                using (conn = this._connectionFactory.CreateConnection())
                {
                    conn.Open();

                    using (SQLiteCommand command = conn.CreateCommand())
                    {
                        command.CommandText = @"DELETE FROM REMOTEACCESS WHERE ID = 1";
                        command.CommandType = CommandType.Text;
                        result = command.ExecuteNonQuery() == 1;
                    }
                }
            }
            catch (Exception e)
            {
                RemoteAccessDAO.log.Info(e);
                return false;
            }

            return result;
        } // ClearUserData

        private RemoteAccessUser CreateRemoteAccessUserFromRow(DataRow row)
        {
            RemoteAccessUser user = null;

            if (row != null)
            {
                try
                {
                    user = this.CreateRemoteAccessUser(row);
                }
                catch (Exception e)
                {
                    RemoteAccessDAO.log.Info(e.Message);
                }
            }

            return user;
        } // CreateRemoteAccessUserFromRow

        private RemoteAccessUser CreateRemoteAccessUser(DataRow row)
        {
            return new RemoteAccessUser
            {
                Id = Convert.ToInt32(row[0]),
                Name = row[1].ToString(),
                Password = row[2].ToString(),
                UUID = row[3].ToString(),
                DeviceKey = row[4].ToString(),
                IsActive = Convert.ToInt32(row[5]) == 1,
                DeviceName = row[6].ToString(),
                TargetUrl = row[7].ToString(),
                Port = row[8].ToString(),
                IsVoiceServiceEnabled = Convert.ToInt32(row[9]) == 1
            };
        } // CreateRemoteAccessUser
    } // class RemoteAccessDAO
}
