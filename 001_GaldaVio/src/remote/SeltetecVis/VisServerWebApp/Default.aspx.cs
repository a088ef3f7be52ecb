namespace GaldaVio
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Globalization;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;

    using GaldaVio.App;

    public class _Default : Page
    {
        protected HtmlHead Head;
        protected HtmlForm FAP;
        public HtmlGenericControl Sheet;

        protected void Page_Load(object sender, EventArgs e)
        {
            this.Head.Title = "SELTETEC Visualisation";

            IDictionary<string, string> dict;
            string script;

            // Get the query string parameters...if they exist
            NameValueCollection queryParams = this.Request.QueryString;
            dict = new Dictionary<string, string>();

            foreach (string key in queryParams.AllKeys)
            {
                dict[key] = queryParams[key];
            }

            ISessionContext global = (ISessionContext)this.Application["VisServerGlobalObject"];

            // Check if we have any users or not
            IList<string> users = global.GetConfiguration().GetUserNames();

            // If no users are logged into Web App
            if (users == null || users.Count == 0)
            {
                ConfigurationMigrator migrator = new ConfigurationMigrator();
                migrator.TryUpdateSetting("SomeError", "0");
                migrator.SaveConfiguration();
                this.Response.Redirect(this.Request.RawUrl);
            }

            global.GetLastError();

            if (dict.ContainsKey("isDevice") && dict.ContainsKey("devId"))
            {
                string isDevice = dict["isDevice"];
                string devId = dict["devId"];

                script = "Seltetec.Protocol.clientData.isDevice = " + ToScriptLiteral(isDevice) + "; Seltetec.Protocol.clientData.devId = '" + HttpUtility.JavaScriptStringEncode(devId) + "';";
                this.ClientScript.RegisterClientScriptBlock(this.GetType(), "isDevice", script, true);
            }
            else
            {
                string resourceReference = string.Empty;

                if (this.Request.Cookies["vis.uuid"] == null)
                {
                    resourceReference += "?vis.uuid=d6761de5-467f-4c64-be59-46acdb8e607f";
                }
                else
                {
                    resourceReference += "?vis.uuid=";
                }

                this.Response.Redirect("VisErrorPage.html" + resourceReference);
            }

            this.SetUrlDefaults(dict);

            script = @"
                // global client parameters to be passed to server
                Seltetec.Protocol.clientData.pbRefById = " + ToScriptLiteral(dict["pbRefById"]) + @";
                Seltetec.Protocol.clientData.lang = '" + HttpUtility.JavaScriptStringEncode(dict["lang"]) + @"';
                Seltetec.Protocol.clientData.location = '" + HttpUtility.JavaScriptStringEncode(dict["location"]) + @"';
                Seltetec.Protocol.clientData.pbName = '" + HttpUtility.JavaScriptStringEncode(dict["pbName"]) + @"';
                Seltetec.Protocol.clientData.mobileOs = '" + HttpUtility.JavaScriptStringEncode(dict["mobileOs"]) + @"';
                Seltetec.Protocol.clientData.pbId = " + ToScriptLiteral(dict["pbId"]) + @";
                Seltetec.Protocol.clientData.enableAxs = " + ToScriptLiteral(dict["enableAxs"]) + @";
                Seltetec.Protocol.clientData.mobileDevice = " + ToScriptLiteral(dict["mobileDevice"]) + @";
                Seltetec.Protocol.clientData.isVoiceServiceEnabled = " + ToScriptLiteral(dict["voiceServiceEnabled"]) + @";
                Seltetec.Protocol.clientData.updates = " + ToScriptLiteral(dict["updates"]) + @";
                Seltetec.Protocol.clientData.cache = " + ToScriptLiteral(dict["cache"]) + @";
                Seltetec.Protocol.clientData.hmiCues = " + ToScriptLiteral(dict["hmiCues"]) + @";
            ";

            this.ClientScript.RegisterClientScriptBlock(this.GetType(), "Seltetec.Protocol.clientData", script, true);
        }

        private static string ToScriptLiteral(string value)
        {
            double number;
            if (value == "true" || value == "false" || value == "null"
                || double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            {
                return value;
            }

            return HttpUtility.JavaScriptStringEncode(value, true);
        }

        private void SetUrlDefaults(IDictionary<string, string> dict)
        {
            if (!dict.ContainsKey("pbRefById"))
            {
                dict["pbRefById"] = "null";
            }

            if (!dict.ContainsKey("lang"))
            {
                dict["lang"] = "null";
            }

            if (!dict.ContainsKey("location"))
            {
                dict["location"] = "null";
            }

            if (!dict.ContainsKey("pbName"))
            {
                dict["pbName"] = "null";
            }

            if (!dict.ContainsKey("mobileOs"))
            {
                dict["mobileOs"] = "0";
            }

            if (!dict.ContainsKey("pbId"))
            {
                dict["pbId"] = "0";
            }

            if (!dict.ContainsKey("enableAxs"))
            {
                dict["enableAxs"] = "0.0";
            }

            if (!dict.ContainsKey("mobileDevice"))
            {
                dict["mobileDevice"] = "false";
            }

            if (!dict.ContainsKey("voiceServiceEnabled"))
            {
                dict["voiceServiceEnabled"] = "false";
            }

            if (!dict.ContainsKey("updates"))
            {
                dict["updates"] = "0";
            }

            if (!dict.ContainsKey("cache"))
            {
                dict["cache"] = "0";
            }

            if (!dict.ContainsKey("hmiCues"))
            {
                dict["hmiCues"] = "0";
            }
        }
    }
}
