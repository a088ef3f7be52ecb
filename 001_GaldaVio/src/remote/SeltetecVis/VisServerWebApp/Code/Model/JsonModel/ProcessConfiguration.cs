/*
 * Builds a configuration object that Newtonsoft.Json turns into JSON with a type, a version, and
 * optional geolocation and voice-service sections. Each ProcessConfiguration constructor first
 * runs Init, which sets Type to "browser" and Version to ConfigVersion. It then fills whichever
 * sections its arguments supply. Geolocation and Voiceservices are plain holders filled from those
 * arguments, and any section left null is left out of the output.
 */
using Newtonsoft.Json;

namespace GaldaVio.Model.JsonModel
{
    public class Geolocation
    {
        private string latitude;
        private string longitude;

        public Geolocation() { }
        public Geolocation(string latitude, string longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public string Latitude { get => latitude; set => latitude = value; }
        public string Longitude { get => longitude; set => longitude = value; }
    }
    public class ProcessConfiguration
    {
        private Geolocation geolocation;
        private string type;
        private int version;
        private Voiceservices voiceservices;


        public ProcessConfiguration() 
        {
            Init();
        }
        public ProcessConfiguration(string latitude, string longitude)
        {
            Init();
            GeoLocation = new Geolocation(latitude, longitude); 
        }
        public ProcessConfiguration(bool activate, string deviceKey, string uuid)
        {
            Init();
            VoiceServices = new Voiceservices(activate, deviceKey, uuid);
        }
        public ProcessConfiguration(string latitude, string longitude, bool activate, string deviceKey, string uuid)
        {
            Init();
            GeoLocation = new Geolocation(latitude, longitude);
            VoiceServices = new Voiceservices(activate, deviceKey, uuid);
        }

        /// <summary>
        /// Shared by every instance; Init copies it into Version, so changing it changes the
        /// version of every configuration built afterwards.
        /// </summary>
        private static int ConfigVersion = 1;

        /// <summary>
        /// Skipped when null, so an object from the parameterless constructor serializes to only
        /// Type and Version.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public Geolocation GeoLocation { get => geolocation; set => geolocation = value; }
        public string Type { get => type; set => type = value; }
        public int Version { get => version; set => version = value; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public Voiceservices VoiceServices { get => voiceservices; set => voiceservices = value; }

        /// <summary>
        /// Runs first in every constructor, so each instance starts with the same Type and Version
        /// whichever sections follow.
        /// </summary>
        private void Init()
        {
            Type = "browser";
            Version = ConfigVersion;
        }
    }

    public class Voiceservices
    {
        private bool activate;
        private string deviceKey;
        private string token;

        public Voiceservices() { }
        public Voiceservices(bool activate, string deviceKey, string uuid)
        {
            Activate = activate;
            DeviceKey = deviceKey;
            // The uuid argument ends up in Token; no property carries the uuid name.
            Token = uuid;
        }

        public bool Activate { get => activate; set => activate = value; }
        public string DeviceKey { get => deviceKey; set => deviceKey = value; }
        public string Token { get => token; set => token = value; }
    }
}
