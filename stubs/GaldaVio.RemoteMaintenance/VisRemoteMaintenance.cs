// Stand-in for the vendor's remote maintenance relay client (GaldaVio.RemoteMaintenance.VisRemoteMaintenance),
// which no package registry serves. The real client opens a tunnel from the relay to the server; this one
// keeps the registration and the activation, and opens no connection.
namespace GaldaVio.RemoteMaintenance
{
    public sealed class VisRemoteMaintenance
    {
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
        }

        /// <summary>
        /// Activates the remote access of the device (its key and id).
        /// </summary>
        public void Activate(string deviceKey, string uuid)
        {
            this.deviceKey = deviceKey;
            this.uuid = uuid;
        }
    }
}
