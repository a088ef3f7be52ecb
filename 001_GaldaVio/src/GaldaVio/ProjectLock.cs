using System;
using System.Runtime.InteropServices;
using log4net;

/// <summary>
/// locks the vis api
/// </summary>
internal sealed class ProjectLock : ILifecycleGate {
    /// <summary>
    /// logger
    /// </summary>
    private static readonly ILog VisLogger = LogManager.GetLogger(typeof(ProjectLock));

    /// <summary>
    /// vis dom
    /// </summary>
    private readonly StationEventListener _station;

    /// <summary>
    /// guid of the site
    /// </summary>
    private readonly Guid _siteGuid;

    /// <summary>
    /// object created by a server com call
    /// </summary>
    private readonly ESFCSTATIONOBJECTSLib.ISeltetecADomCtlr _domController;

    ///****************************************
    /// access locking of vis site 
    ///****************************************
    private ESFCVISOBJECTSLib.ISeltetecAVisProjectAccess _visProjectAccess;

    public ProjectLock(StationEventListener station, Guid siteGuid, ESFCSTATIONOBJECTSLib.ISeltetecADomCtlr domController) {
        _station = station;
        _siteGuid = siteGuid;
        _domController = domController;
        _visProjectAccess = null;

        {
            try {
                Guid serviceIid = typeof(ESFCVISOBJECTSLib.ISeltetecAVisProjectAccess).GUID;
                _visProjectAccess = _domController.SeltetecQueryService(_station.GetUserGuid(), ref serviceIid) as ESFCVISOBJECTSLib.ISeltetecAVisProjectAccess;
            } catch (COMException comEx) {
                VisLogger.Debug("unable to query service: ESFCVISOBJECTSLib.ISeltetecAVisProjectAccess", comEx);
            }
        }
    }



    /// <summary>
    ///     locks the site
    /// </summary>
    /// <returns></returns>
    public bool TryLock() {
        return LockVisApi(true);
    }

    public void Unlock() {
        LockVisApi(false);
    }

    internal Guid GetGuid() {
        return _siteGuid;
    }

    private bool LockVisApi(bool doLock) {
        if (VisLogger.IsDebugEnabled) {
            VisLogger.Debug("Vis " + _station.GetUserGuid() + " : lockVisApi gidSite=" + _siteGuid);
        }

        if (_visProjectAccess == null) {
            VisLogger.Debug("VisApiLock is null!");
            return false;
        }

        var ok = false;
        var wWait = (uint)1;
        var pwLocked = default(uint);
        try {
            if (doLock) {
                _visProjectAccess.SeltetecLock(_siteGuid, wWait, out pwLocked);
            } else {
                _visProjectAccess.SeltetecUnlock(_siteGuid, wWait, out pwLocked);

            }
            ok = doLock == (pwLocked != 0);
        } catch (COMException comEx) {
            VisLogger.Debug("unable to lock vis: ", comEx);
        }

        return ok;

    }
}
