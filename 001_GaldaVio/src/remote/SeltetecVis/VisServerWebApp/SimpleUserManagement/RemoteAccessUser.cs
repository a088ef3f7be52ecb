namespace GaldaVio.SimpleUserManagement
{
    public class RemoteAccessUser
    {
        public RemoteAccessUser()
        {
        } // ctor

        public int Id { get; set; }

        public string Name { get; set; }

        public string Password { get; set; }

        public string UUID { get; set; }

        public string DeviceKey { get; set; }

        public bool IsActive { get; set; }

        public bool IsVoiceServiceEnabled { get; set; }

        public string DeviceName { get; set; }

        public string TargetUrl { get; set; }

        public string Port { get; set; }
    } // class RemoteAccessUser
}
