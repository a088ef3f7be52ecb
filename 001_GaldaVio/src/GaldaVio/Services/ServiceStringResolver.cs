using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using log4net;
using Newtonsoft.Json;

/// <summary>
/// Resolves labels into texts through the string service of the account (its address and resource name):
/// the service answers address/resource with a JSON object of label → text, read once.
/// </summary>
internal sealed class ServiceStringResolver : IStringResolver
{
    private static readonly ILog log = LogManager.GetLogger(typeof(ServiceStringResolver));

    private string address;
    private string resource;
    private IDictionary<string, string> texts;

    internal ServiceStringResolver(string address, string resource)
    {
        this.address = address;
        this.resource = resource;
    }

    /// <summary>
    /// The text of the label (with or without the label mark), or null if the service has none.
    /// </summary>
    public string Resolve(string text)
    {
        string mark = ResourceStringTable.GetString(-386564117);
        string label = text.StartsWith(mark) ? text.Substring(mark.Length) : text;
        string value;
        return GetTexts().TryGetValue(label, out value) ? value : null;
    }

    private IDictionary<string, string> GetTexts()
    {
        lock (this)
        {
            if (texts == null)
            {
                texts = new Dictionary<string, string>();
                string url = address + ResourceStringTable.GetString(-386575389) + resource;
                try
                {
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                    request.Timeout = 5000;
                    using (WebResponse response = request.GetResponse())
                    using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                    {
                        texts = JsonConvert.DeserializeObject<Dictionary<string, string>>(reader.ReadToEnd()) ?? texts;
                    }
                }
                catch (Exception e)
                {
                    log.Warn(ResourceStringTable.GetString(-386504002) + url, e);
                }
            }
            return texts;
        }
    }
}
