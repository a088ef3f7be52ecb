using System;
using System.Collections.Generic;
using GaldaVio.SimpleUserManagement;

/// <summary>
/// access to the users, the alarms and the site access of the alarms
/// </summary>
internal sealed class AlarmAccessManager
{

    private ConnectionSettings2 currentUser;
	private AlarmStore da;
	private UserStore ba;
    private SqliteDataAccess sia;
    private AlarmSitesDAO asDao;

    private AlarmAccessManager()
	{
		da = new AlarmStore(ConnectionFactory.GetConnection());
		ba = new UserStore(ConnectionFactory.GetConnection());
        sia = new SqliteDataAccess(ConnectionFactory.GetConnection());
        asDao = new AlarmSitesDAO(ConnectionFactory.GetConnection());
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
		}
        if (!instanceField.HasSite())
        {
            instanceField.InsertDefaultAdmin();
        }
        return instanceField;
	}

    private void InsertDefaultAdmin()
    {
        ConnectionSettings2 user = new ConnectionSettings2();
        user.set_Title(ConnectionFactory.dmj);
        user.SetNote(ConnectionFactory.ala);
        ba.ajr(user);
    }

    internal ConnectionSettings2 FindDefaultUser()
    {
        return ba.ajk(ConnectionFactory.dmj);
    }

    private String HashPassword(String _password)
    {
        return HashHelper.ComputeMd5Hash(_password);
    }

    private Boolean HasSite()
    {
       return (FindDefaultUser() != null);
    }


    public Boolean TryLogin(String _userName, String _password, String _selectedDomId)
    {
        var _returnValue = false;
       
        var _user = ba.ajk(_userName);
        if (_user != null)
        {
            var _pw = HashPassword(_user.GetNote());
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
       return ba.ajo();
    }

    internal IDictionary<String, Int32> GetCounters()
    {
        return sia.GetNameIndexMap();
    }

    internal List<AlarmSheetConfig> GetAlarms()
    {
        return da.GetAllSheets();
    }

    internal List<AlarmSheetConfig> GetAlarmsWithSites()
    {
        List<AlarmSheetConfig> items = da.GetAllSheets();
        if (items!=null)
        {
            foreach (AlarmSheetConfig asi in items)
            {
                asi.SetAlarmStates(asDao.fdu(asi.GetRetryCount()));
            }
        }
        return items;
    }

    internal AlarmSheetConfig GetAlarmById(Int32 _siteRefId)
    {
        AlarmSheetConfig _returnValue = da.ase(_siteRefId);
        if (_returnValue != null)
        {
            _returnValue.SetAlarmStates(asDao.fdu(_returnValue.GetRetryCount()));
        }
        return _returnValue;

    }

    internal AlarmSheetConfig GetAlarmByName(String _name)
    {
        AlarmSheetConfig _returnValue = da.GetSheet(_name);
        if (_returnValue != null)
        {
            _returnValue.SetAlarmStates(asDao.fdu(_returnValue.GetRetryCount()));
        }
        return _returnValue;
    }

    internal IDictionary<GuidPairKey, bool> GetSiteAccess(Int32 domId)
    {
        var returnValue = asDao.fdu(domId);
        return returnValue;
    }

    internal void SetSiteAccess(Int32 domId, IDictionary<GuidPairKey, bool> eftMap)
    {
        asDao.DeleteSite(domId);
        asDao.fdx(domId, eftMap);
    }


    /// <summary>
    /// deletes the site access and the alarm
    /// </summary>
    /// <param name="_alarmSite"></param>
    /// <returns></returns>
    internal bool DeleteAlarm(AlarmSheetConfig _alarmSite)
    {
        asDao.DeleteSite(_alarmSite.GetRetryCount());
        return da.DeleteSheet(_alarmSite.SheetName);
    }

    /// <summary>
    /// saves the changed alarm and, if it has them, its site access
    /// </summary>
    internal void UpdateAlarm(AlarmSheetConfig _alarmSite)
    {
        da.UpdateSheet(_alarmSite);
        if (_alarmSite.GetAlarmStates() != null)
        {
            SetSiteAccess(_alarmSite.GetRetryCount(), _alarmSite.GetAlarmStates());
        }
    }

    internal void ClearCurrentUser()
    {
        currentUser = null;
    }

    internal Boolean HasAnyCounter()
    {
        return sia.ClearAll();
    }

    internal void ResetAlarms()
    {
        da.asn();
    }
    internal Boolean IsDefaultUser(String _password)
    {
        var _returnValue = false;
        var _user = ba.ajk(ConnectionFactory.dmj);
        if (_user != null)
        {
            var _passwordBack = HashPassword(_user.GetNote());
            if (String.Compare(HashPassword(_password), _passwordBack, true) == 0)
            {
                _returnValue = true;
            }
        }
        return _returnValue;
    }



    internal void SetPendingName(String _selectedDomId)
    {
        currentSelectedDomId = _selectedDomId;
    }

    internal void SavePendingName()
    {
        var _instanceField = ba.ajk(ConnectionFactory.dmj);
        _instanceField.SetDisplayName(currentSelectedDomId);
        ba.ajs(_instanceField);
    }

    internal void ClearPendingName()
    {
        currentSelectedDomId = String.Empty;
    }

}
