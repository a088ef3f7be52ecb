// Stand-in for the vendor's remote maintenance relay client (GaldaVio.RemoteMaintenance.VisRemoteMaintenance),
// which no package registry serves. The real client opens a tunnel from the relay (an outside server) to this
// server; this one keeps the relay's target, the server's url and the device's activation, logs them, and connects
// nowhere.
using log4net;

namespace GaldaVio.RemoteMaintenance
{
    public sealed class VisRemoteMaintenance
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(VisRemoteMaintenance));

        private readonly string targetUrl;
        private readonly string port;
        private readonly string serverUrl;
        private string deviceKey;
        private string uuid;

        /// <summary>
        /// Registers the server (its url) with the relay at the target url and port.
        /// </summary>
        public VisRemoteMaintenance(string targetUrl, string port, string serverUrl)
        {
            this.targetUrl = targetUrl;
            this.port = port;
            this.serverUrl = serverUrl;
            log.Info("Remote maintenance relay " + targetUrl + ":" + port + " (not connected: stand-in) for the server " + serverUrl);
        }

        /// <summary>
        /// Activates the remote access of the device (its key and id).
        /// </summary>
        public void Activate(string deviceKey, string uuid)
        {
            this.deviceKey = deviceKey;
            this.uuid = uuid;
            log.Info("Remote maintenance activated for the device " + deviceKey + " (" + uuid + ") at " + targetUrl + ":" + port);
        }
    }
}
