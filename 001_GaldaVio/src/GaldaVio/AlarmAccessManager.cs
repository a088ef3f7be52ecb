using System;
using System.Collections.Generic;
using GaldaVio.SimpleUserManagement;

/// <summary>
/// access to the users, the alarms and the site access of the alarms
/// </summary>
internal sealed class AlarmAccessManager
{

    private ConnectionSettings2 currentUser;
	private AlarmStore alarmStore;
	private UserStore userStore;
    private SqliteDataAccess dataAccess;
    private AlarmSitesDAO alarmSitesDao;

    private AlarmAccessManager()
	{
		alarmStore = new AlarmStore(ConnectionFactory.GetConnection());
		userStore = new UserStore(ConnectionFactory.GetConnection());
        dataAccess = new SqliteDataAccess(ConnectionFactory.GetConnection());
        alarmSitesDao = new AlarmSitesDAO(ConnectionFactory.GetConnection());
	}


    static Object lockObject = new Object();
	private static AlarmAccessManager instanceField = null;
    private static String currentSelectedDomId = String.Empty;
	/// <summary>
	/// singleton access to an AlarmAccessManager
	/// </summary>
	/// <returns>the only instance of an AlarmAccessManager</returns>
	internal static AlarmAccessManager GetInstance()
	{
		lock (lockObject)
		{
			if (instanceField == null)
			{
				instanceField = new AlarmAccessManager();
			}
            if (!instanceField.HasDefaultUser())
            {
                instanceField.InsertDefaultAdmin();
            }
		}
        return instanceField;
	}

    private void InsertDefaultAdmin()
    {
        ConnectionSettings2 user = new ConnectionSettings2();
        user.SetName(ConnectionFactory.DefaultAdminName);
        user.SetPassword(ConnectionFactory.DefaultAdminPassword);
        userStore.AddUser(user);
    }

    internal ConnectionSettings2 FindDefaultUser()
    {
        return userStore.GetUser(ConnectionFactory.DefaultAdminName);
    }

    private String HashPassword(String _password)
    {
        return HashHelper.ComputeMd5Hash(_password);
    }

    private Boolean HasDefaultUser()
    {
       return (FindDefaultUser() != null);
    }


    public Boolean TryLogin(String _userName, String _password, String _selectedDomId)
    {
        var _returnValue = false;
       
        var _user = userStore.GetUser(_userName);
        if (_user != null)
        {
            var _pw = HashPassword(_user.GetPassword());
            if (String.Compare(_password, _pw, true) == 0)
            {
                currentUser = _user;
                currentUser.SetDisplayName(_selectedDomId);
                _returnValue = true;
            }
        }

        return _returnValue;
    }

    internal Boolean IsCurrentUser(String _userName)
    {
        Boolean _returnValue = false;
        if (currentUser != null)
        {
            _returnValue = _userName.Equals(currentUser.GetDisplayName());
        }
        return _returnValue;
    }



    internal List<ConnectionSettings2> GetUsers()
    {
       return userStore.GetAllUsers();
    }

    internal IDictionary<String, Int32> GetSessions()
    {
        return dataAccess.GetNameIndexMap();
    }

    internal List<AlarmSheetConfig> GetAlarms()
    {
        return alarmStore.GetAllSheets();
    }

    internal List<AlarmSheetConfig> GetAlarmsWithSites()
    {
        List<AlarmSheetConfig> items = alarmStore.GetAllSheets();
        if (items!=null)
        {
            foreach (AlarmSheetConfig asi in items)
            {
                asi.SetAlarmStates(alarmSitesDao.GetSites(asi.GetId()));
            }
        }
        return items;
    }

    internal AlarmSheetConfig GetAlarmById(Int32 _sheetId)
    {
        AlarmSheetConfig _returnValue = alarmStore.GetSheetById(_sheetId);
        if (_returnValue != null)
        {
            _returnValue.SetAlarmStates(alarmSitesDao.GetSites(_returnValue.GetId()));
        }
        return _returnValue;

    }

    internal AlarmSheetConfig GetAlarmByName(String _name)
    {
        AlarmSheetConfig _returnValue = alarmStore.GetSheet(_name);
        if (_returnValue != null)
        {
            _returnValue.SetAlarmStates(alarmSitesDao.GetSites(_returnValue.GetId()));
        }
        return _returnValue;
    }

    internal IDictionary<GuidPairKey, bool> GetSiteAccess(Int32 sheetId)
    {
        return alarmSitesDao.GetSites(sheetId);
    }

    internal void SetSiteAccess(Int32 sheetId, IDictionary<GuidPairKey, bool> access)
    {
        alarmSitesDao.DeleteSite(sheetId);
        alarmSitesDao.InsertSites(sheetId, access);
    }


    /// <summary>
    /// deletes the site access and the alarm
    /// </summary>
    /// <param name="_alarmSite"></param>
    /// <returns></returns>
    internal bool DeleteAlarm(AlarmSheetConfig _alarmSite)
    {
        alarmSitesDao.DeleteSite(_alarmSite.GetId());
        return alarmStore.DeleteSheet(_alarmSite.SheetName);
    }

    /// <summary>
    /// saves the changed alarm and, if it has them, its site access
    /// </summary>
    internal void UpdateAlarm(AlarmSheetConfig _alarmSite)
    {
        alarmStore.UpdateSheet(_alarmSite);
        if (_alarmSite.GetAlarmStates() != null)
        {
            SetSiteAccess(_alarmSite.GetId(), _alarmSite.GetAlarmStates());
        }
    }

    internal void ClearCurrentUser()
    {
        currentUser = null;
    }

    internal Boolean ClearSessions()
    {
        return dataAccess.ClearAll();
    }

    internal void ResetAlarms()
    {
        alarmStore.DeleteAllSheets();
    }
    internal Boolean IsDefaultUser(String _password)
    {
        var _returnValue = false;
        var _user = userStore.GetUser(ConnectionFactory.DefaultAdminName);
        if (_user != null)
        {
            var _passwordBack = HashPassword(_user.GetPassword());
            if (String.Compare(HashPassword(_password), _passwordBack, true) == 0)
            {
                _returnValue = true;
            }
        }
        return _returnValue;
    }



    internal void SetPendingDomId(String _selectedDomId)
    {
        currentSelectedDomId = _selectedDomId;
    }

    internal void SavePendingDomId()
    {
        var _user = userStore.GetUser(ConnectionFactory.DefaultAdminName);
        _user.SetDisplayName(currentSelectedDomId);
        userStore.UpdateUser(_user);
    }

    internal void ClearPendingDomId()
    {
        currentSelectedDomId = String.Empty;
    }

}
