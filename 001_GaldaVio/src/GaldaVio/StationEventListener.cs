using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ESFCPROJECTOBJECTSLib;
using ESFCSTATIONLib;
using ESFCSTATIONOBJECTSLib;
using ESFCVISOBJECTSLib;
using IEsfAPacket = ESFCSTATIONOBJECTSLib.IEsfAPacket;
using IEsfAPacketListener = ESFCSTATIONOBJECTSLib.IEsfAPacketListener;
using log4net;
using Newtonsoft.Json;

/// <summary>
///     工作台事件監聽類。
/// </summary>
internal sealed class StationEventListener : IEsfAPacketListener
{
    /// <summary>
    ///     默認的日誌工具。
    /// </summary>
    private static readonly ILog Log = LogManager.GetLogger(typeof(StationEventListener));

    /// <summary>
    ///     授權用戶。
    /// </summary>
    private IEsfAUser user;

    /// <summary>
    ///     組態檔案處理者。
    /// </summary>
    private EsfCStdConfigHandler configHandler;

    /// <summary>
    ///     工作台數據處理者。
    /// </summary>
    private IEsfAStationsMgr stationsMgr;

    /// <summary>
    ///     本工作台物件。
    /// </summary>
    private IEsfAStation station;

    /// <summary>
    ///     工作區數據處理者。
    /// </summary>
    private IEsfAStationDomsMgr domsMgr;

    /// <summary>
    ///     工作台日誌物件。
    /// </summary>
    private IEsfAStationLog stationLog;

    /// <summary>
    ///     用戶數據處理者。
    /// </summary>
    private IEsfAAuthUsersDataMgr authUsersDataMgr;

    /// <summary>
    ///     工作台報警數據處理者。
    /// </summary>
    private IEsfAStationAlarmMgr alarmMgr;

    /// <summary>
    ///     是否已經创建服务。
    /// </summary>
    private bool started;

    /// <summary>
    ///     事件監聽的綁定唯一Id。
    /// </summary>
    private uint listenerCookie;

    /// <summary>
    ///     報文事件。
    /// </summary>
    private PacketHandler packetHandlers = delegate
    {
        return;
    };

    /// <summary>
    ///     初始化類的新實例。
    /// </summary>
    public StationEventListener()
    {
    }

    /// <summary>
    ///     報文到達時通用的處理方法。
    /// </summary>
    /// <param name="sender">發送者。</param>
    /// <param name="e">報文事件數據。</param>
    internal delegate void PacketHandler(StationEventListener sender, ValueEventArgs<IEsfAPacket> e);

    /// <summary>
    ///     添加報文事件處理者。
    /// </summary>
    /// <param name="handler">事件。 </param>
    internal void AddPacketHandler(PacketHandler handler)
    {
        PacketHandler current = packetHandlers;
        PacketHandler expected;
        do
        {
            expected = current;
            PacketHandler combined = (PacketHandler)Delegate.Combine(expected, handler);
            current = System.Threading.Interlocked.CompareExchange(ref packetHandlers, combined, expected);
        }
        while (current != expected);
    }

    /// <summary>
    ///     移除報文事件處理者。
    /// </summary>
    /// <param name="handler">事件。 </param>
    internal void RemovePacketHandler(PacketHandler handler)
    {
        PacketHandler current = packetHandlers;
        PacketHandler expected;
        do
        {
            expected = current;
            PacketHandler removed = (PacketHandler)Delegate.Remove(expected, handler);
            current = System.Threading.Interlocked.CompareExchange(ref packetHandlers, removed, expected);
        }
        while (current != expected);
    }

    /// <summary>
    ///     確定是否已經创建服务。
    /// </summary>
    /// <returns>是否已經创建服务。</returns>
    internal bool IsStarted()
    {
        return started;
    }

    /// <summary>
    ///     返回授權用戶的ID號。
    /// </summary>
    /// <returns>授權id。</returns>
    internal Guid GetUserGuid()
    {
        if (this.user == null)
        {
            return Guid.Empty;
        }

        return this.user.EsfGetID();
    }

    /// <summary>
    ///     创建服务方法。
    /// </summary>
    internal void Start()
    {
        try
        {
            if (!started)
            {
                if (Log.IsInfoEnabled)
                {
                    Log.Info("創建ES" + "FCO" + ".");
                }

                this.CreateUser();
                this.CreateStationsMgr();
                this.CreateStation();
                this.CreateDomsMgr();
                this.CreateStationLog();
                CreateAuthUsersDataMgr();
                CreateAlarmMgr();
                CreateConfigHandler();
                RegisterListener();

                started = true;

                if (Log.IsInfoEnabled)
                {
                    Log.Info("創建ES" + "FCO" + "成功。");
                }
            }
        }
        catch (Exception e)
        {
            this.ReleaseObjects();

            throw new ConfigException(8, false, e);
        }
    }

    /// <summary>
    ///     绑定用戶上的事件处理者。
    /// </summary>
    private void RegisterListener()
    {
        listenerCookie = this.user.EsfAddEventListener(this);
    }

    /// <summary>
    ///     報文產生時通用的處理方法。
    /// </summary>
    /// <param name="packet">報文。 </param>
    public void EsfOnPacket(IEsfAPacket packet)
    {
        packetHandlers(this, new ValueEventArgs<IEsfAPacket>(packet));
    }

    /// <summary>
    ///     更新當前的場景組態資訊。
    /// </summary>
    /// <param name="configuration">當前的場景組態資訊。</param>
    internal void PushConfiguration(GaldaVio.Model.JsonModel.ProcessConfiguration configuration)
    {
        if ((configHandler != null) && (configuration != null))
        {
            try
            {
                string json = JsonConvert.SerializeObject(configuration);
                configHandler.EsfSetConfiguration(0, json);
            }
            catch (Exception ex)
            {
                Log.Warn("更新設備場景商業檔失敗。", ex);
            }
        }
        else
        {
            Log.Warn("ac" + "sf.");
        }
    }

    /// <summary>
    ///     返回該工作台下的所有的工作區。
    /// </summary>
    /// <returns>工作區集合。</returns>
    internal IList<string> GetDomainPaths()
    {
        IList<string> paths;
        string path;
        Guid userId = this.GetUserGuid();

        paths = new List<string>();

        foreach (IEsfADomCtlr controller in GetDomControllers())
        {
            path = this.GetDomainPath(userId, controller);
            if (!string.IsNullOrEmpty(path))
            {
                paths.Add(path);
            }
        }

        return paths;
    }

    /// <summary>
    /// 获取该工作台下的所有的活动状态下的通讯类型工作区。
    /// </summary>
    /// <returns>通讯工作区集合。</returns>
    internal IList<IEsfADomCtlr> GetDomControllers()
    {
        int index;
        IEsfADomInfo domInfo;

        IList<IEsfADomCtlr> controllers = new List<IEsfADomCtlr>();

        // we simply try to mak it anyways
        try
        {
            if ((this.user != null) && (this.domsMgr != null))
            {
                this.user.EsfGetID();

                // Get the dom-infos.
                IEsfAPacket domInfos;
                IEsfADomCtlr controller;
                int count;
                Guid domId;

                Guid domInfoIid = typeof(IEsfADomInfo).GUID;

                domInfos = this.domsMgr.EsfGetDomInfos();
                count = domInfos.EsfGetCount();

                for (index = 0; index < count; index++)
                {
                    domInfo = domInfos.EsfGetAt(index, ref domInfoIid) as IEsfADomInfo;

                    if ((domInfo != null) && (domInfo is EsfCVisProjectInfo))
                    {
                        domId = domInfo.EsfGetID();
                        controller = this.domsMgr.EsfGetDomCtlr(domId);

                        if (controller != null)
                        {
                            controllers.Add(controller);
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Log.Warn("qi", ex);
        }

        return (controllers);
    }

    /// <summary>
    /// 返回指定工作区的Path。
    /// </summary>
    /// <param name="userId">用戶Id。</param>
    /// <param name="controller">工作区。</param>
    /// <returns>该工作区的Path。</returns>
    private string GetDomainPath(Guid userId, IEsfADomCtlr controller)
    {
        string path = string.Empty;
        IEsfADomSvcInfo serviceInfo = this.GetDomainServiceInfo(userId, controller);

        if (serviceInfo != null)
        {
            path = serviceInfo.EsfGetDomPath();
        }

        return path;
    }

    /// <summary>
    ///  返回指定工作區的服務描述。
    /// </summary>
    /// <param name="userId">用戶Id。</param>
    /// <param name="controller">工作區。</param>
    /// <returns>該工作區的服務描述。</returns>
    private IEsfADomSvcInfo GetDomainServiceInfo(Guid userId, IEsfADomCtlr controller)
    {
        IEsfADomSvcInfo serviceInfo = null;

        if (userId != System.Guid.Empty)
        {
            Guid serviceIid = typeof(IEsfADomSvcInfo).GUID;
            serviceInfo = controller.EsfQueryService(userId, ref serviceIid) as IEsfADomSvcInfo;
        }

        return serviceInfo;
    }

    /// <summary>
    ///     創建授權用戶實例。
    /// </summary>
    private void CreateUser()
    {
        EsfCStationUser stationUser = new EsfCStationUser();
        user = (IEsfAUser)stationUser;

        if (user == null)
        {
            throw new Exception("創建授權用戶失敗。");
        }
    }

    /// <summary>
    ///     创建檔案處理者。
    /// </summary>
    private void CreateConfigHandler()
    {
        configHandler = new EsfCStdConfigHandler();

        if (configHandler == null)
        {
            throw new Exception("創建檔案處理者失敗。");
        }
    }

    /// <summary>
    ///     创建工作台數據處理者。
    /// </summary>
    private void CreateStationsMgr()
    {
        Guid stationsMgrIid = typeof(IEsfAStationsMgr).GUID;
        stationsMgr = (IEsfAStationsMgr)user.EsfQueryService(ref stationsMgrIid);

        if (stationsMgr == null)
        {
            throw new Exception("創建台" + "Stat" + "Mgr失敗。");
        }
    }

    /// <summary>
    ///     取得本工作台物件實例。
    /// </summary>
    private void CreateStation()
    {
        station = stationsMgr.EsfGetLocalStation();

        if (station == null)
        {
            throw new Exception("創建" + "Stat" + "失敗。");
        }
    }

    /// <summary>
    ///     创建工作區數據處理者。
    /// </summary>
    private void CreateDomsMgr()
    {
        domsMgr = station.EsfGetDomsMgr();

        if (domsMgr == null)
        {
            throw new Exception("創建工作區數據處理者失敗。");
        }
    }

    /// <summary>
    ///     创建工作台日誌物件实例。
    /// </summary>
    private void CreateStationLog()
    {
        Guid stationLogIid = typeof(IEsfAStationLog).GUID;
        stationLog = (IEsfAStationLog)station.EsfQueryService(ref stationLogIid);

        if (stationLog == null)
        {
            throw new Exception("創建" + "Stat" + "Log失敗。");
        }
    }

    /// <summary>
    ///     创建用戶數據服务处理者。
    /// </summary>
    private void CreateAuthUsersDataMgr()
    {
        Guid serviceId = new Guid("D1B978C8-4B65-481F-93C4-4A93BEB56B35");
        authUsersDataMgr = (IEsfAAuthUsersDataMgr)station.EsfQueryService(ref serviceId);

        if (authUsersDataMgr == null)
        {
            throw new Exception("創建用戶服務服務處理者失敗。");
        }
    }

    /// <summary>
    ///     创建工作台报警数据服务处理者。
    /// </summary>
    private void CreateAlarmMgr()
    {
        Guid serviceId = typeof(IEsfAStationAlarmMgr).GUID;
        alarmMgr = (IEsfAStationAlarmMgr)station.EsfQueryService(ref serviceId);

        if (alarmMgr == null)
        {
            throw new Exception("創建工作台報警服務處理者失敗。");
        }
    }

    /// <summary>
    ///     释放创建服务方法。
    /// </summary>
    internal void Stop()
    {
        try
        {
            if (started)
            {
                this.UnregisterListener();
                this.ReleaseObjects();

                started = false;

                if (Log.IsInfoEnabled)
                {
                    Log.Info("釋放ES" + "FCO.");
                }
            }
        }
        catch (Exception e)
        {
            throw new ConfigException(9, false, e);
        }
    }

    /// <summary>
    ///     解绑用戶上的事件处理者。
    /// </summary>
    private void UnregisterListener()
    {
        this.user.EsfDelEventListener(listenerCookie);
    }

    /// <summary>
    ///     释放工具包對象。
    /// </summary>
    private void ReleaseObjects()
    {
        ReleaseObject(alarmMgr);
        alarmMgr = null;

        ReleaseObject(authUsersDataMgr);
        authUsersDataMgr = null;

        ReleaseObject(stationLog);
        stationLog = null;

        ReleaseObject(domsMgr);
        domsMgr = null;

        ReleaseObject(station);
        station = null;

        ReleaseObject(stationsMgr);
        stationsMgr = null;

        ReleaseObject(user);
        user = null;

        ReleaseObject(configHandler);
        configHandler = null;
    }

    /// <summary>
    ///     释放对象。
    /// </summary>
    /// <param name="comObject">对象。 </param>
    private void ReleaseObject(object comObject)
    {
        if (comObject != null)
        {
            if (Marshal.IsComObject(comObject)) Marshal.ReleaseComObject(comObject);
        }
    }

    /// <summary>
    /// 根據工作區Id得到可訪問的
    /// 工作區對象實例。
    /// </summary>
    /// <param name="id">工作區Id。 </param>
    /// <returns>專案工作區對象。</returns>
    internal PacketListener GetDomain(Guid id)
    {
        PacketListener domain = null;

        try
        {
            if (started)
            {
                //得到工作區服務控制者
                IEsfADomCtlr controller = GetDomController(id);
                domain = CreateDomain(controller, id);
            }

            return domain;
        }
        catch (Exception e)
        {
            throw new ConfigException(10, false, e);
        }
    }

    /// <summary>
    /// 根據工作區控制對象得到工作區的工具包對象。
    /// </summary>
    /// <param name="controller">工作區控制對象。</param>
    /// <param name="domId">工作區Id。</param>
    /// <returns>工作區</returns>
    private PacketListener CreateDomain(IEsfADomCtlr controller, Guid domId)
    {
        PacketListener domain = null;

        if (controller != null)
        {
            //check if a Log manager
            if (controller is IEsfALogProjectCtlr)
            {
                domain = new PacketListener(this, domId, controller as IEsfALogProjectCtlr);

                if (Log.IsInfoEnabled)
                {
                    Log.Info("[and" + domId + ".");
                }
            }
            else
            {
                //release
                if (Marshal.IsComObject(controller)) Marshal.ReleaseComObject(controller);

                throw new ConfigException(13, false);
            }
        }
        else
        {
            if (Log.IsWarnEnabled)
            {
                Log.Warn("[和" + domId + ".");
            }
        }

        return domain;
    }

    /// <summary>
    /// 根据工作区Id得到工作区对象。
    /// </summary>
    /// <param name="id">工作区Id。 </param>
    /// <returns>工作区服务控制者对象。</returns>
    private IEsfADomCtlr GetDomController(Guid id)
    {
        IEsfADomCtlr controller = null;

        if (domsMgr != null)
        {
            controller = domsMgr.EsfGetDomCtlr(id);
        }

        return controller;
    }

    /// <summary>
    ///     開啟工作區業務。
    /// </summary>
    /// <param name="projectdom">工作區。 </param>
    internal void ActivateDomain(PacketListener projectdom)
    {
        try
        {
            if (!projectdom.IsListening() && (domsMgr != null))
            {
                var domId = projectdom.GetGuid();
                domsMgr.EsfActivateDom(domId, 1);
                if (Log.IsInfoEnabled)
                {
                    Log.Info("開啟 o" + "k.");
                }
            }
        }
        catch (Exception e)
        {
            throw new ConfigException(11, false, e);
        }
    }

    /// <summary>
    ///     停止工作區業務。
    /// </summary>
    /// <param name="projectdom">工作區。 </param>
    internal void DeactivateDomain(PacketListener projectdom)
    {
        try
        {
            if (projectdom.IsListening() && (domsMgr != null))
            {
                var domId = projectdom.GetGuid();
                domsMgr.EsfActivateDom(domId, 0);
                if (Log.IsInfoEnabled)
                {
                    Log.Info("停止 o" + "k.");
                }
            }
        }
        catch (Exception e)
        {
            throw new ConfigException(12, false, e);
        }
    }

    /// <summary>
    /// 根据工作区的名称得到工作区的工具包对象。
    /// </summary>
    /// <param name="name">工作区名称。 </param>
    /// <returns>工作区对象。</returns>
    internal ProjectLock FindDomainByName(string name)
    {
        ProjectLock project;
        IEsfADomInfo domInfo;
        IEsfADomSvcInfo serviceInfo;

        Guid userId = this.GetUserGuid();

        project = null;

        foreach (IEsfADomCtlr controller in GetDomControllers())
        {
            serviceInfo = this.GetDomainServiceInfo(userId, controller);

            if (serviceInfo != null)
            {
                domInfo = serviceInfo.EsfGetDomInfo();

                if (domInfo != null && domInfo.EsfGetName() == name)
                {
                    Guid domId = domInfo.EsfGetID();

                    project = new ProjectLock(this, domId, controller);
                    break;
                }
            }
        }

        if ((project == null) && Log.IsDebugEnabled)
        {
            Log.Debug("跄" + name + "工作區物件實例。");
        }

        return project;
    }

    /// <summary>
    /// 返回該工作台下的所有的用戶名稱。
    /// </summary>
    /// <returns>用戶名稱集合。</returns>
    internal IList<string> GetAuthUserNames()
    {
        int index;
        IList<string> names = new List<string>();

        try
        {
            uint count = this.authUsersDataMgr.EsfGetUsersCount();
            EsfAuthUserRecord[] records = new EsfAuthUserRecord[count];
            uint listed = this.authUsersDataMgr.EsfGetUsersList(count, records);

            for (index = 0; index < listed; index++)
            {
                names.Add(records[index].bstrName);
            }
        }
        catch (Exception ex)
        {
            Log.Error("qi", ex);
        }

        return names;
    }

    /// <summary>
    /// 得到指定用户的密码。
    /// </summary>
    /// <param name="name">用户名。</param>
    /// <returns>密码。</returns>
    internal string GetAuthUserPassword(string name)
    {
        int index;

        string password = null;

        try
        {
            uint count = this.authUsersDataMgr.EsfGetUsersCount();
            EsfAuthUserRecord[] records = new EsfAuthUserRecord[count];
            uint listed = this.authUsersDataMgr.EsfGetUsersList(count, records);

            for (index = 0; index < listed; index++)
            {
                if (records[index].bstrName == name)
                {
                    password = records[index].bstrPassword;
                    break;
                }
            }
        }
        catch (Exception ex)
        {
            Log.Error("qi", ex);
        }

        return password;
    }

    /// <summary>
    /// 得到指定报警的状态。
    /// </summary>
    /// <param name="domId">工作区。</param>
    /// <param name="alarmId">报警。</param>
    /// <returns>报警是否开启。</returns>
    internal bool IsAlarmOn(Guid domId, Guid alarmId)
    {
        bool isOn = false;

        EsfStationAlarmState state;
        state = default(EsfStationAlarmState);
        if (alarmMgr.EsfGetAlarmState(domId, alarmId, ref state) != 0)
        {
            isOn = (state.bOn != 0);
        }

        return isOn;
    }
}
