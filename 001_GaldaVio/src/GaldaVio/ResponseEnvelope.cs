using Newtonsoft.Json;

/// <summary>
/// A REST request.
/// </summary>
internal sealed class ResponseEnvelope
{
    /// <summary>
    /// Data to be sent in Json format.
    /// </summary>
    private DeviceCredentials data;

    /// <summary>
    ///     请求地址。
    /// </summary>
    private string requestUrl;

    /// <summary>
    ///     返回值描述。
    /// </summary>
    private string message;

    /// <summary>
    /// Initializes a new instance of the <see cref="ResponseEnvelope"/> class.
    /// </summary>
    public ResponseEnvelope()
    {
    }

    /// <summary>
    /// Gets or sets the data.
    /// </summary>
    ///<value>The data.</value>
    [JsonProperty("data")]
    internal DeviceCredentials Data
    {
        // Json.NET serializes these internal properties only because they carry JsonProperty; the
        // attribute names, not the property names, are the JSON keys.
        get
        {
            return data;
        }

        set
        {
            data = value;
        }
    }

    /// <summary>
    /// Gets or sets the req url.
    /// </summary>
    ///<value>The req url.</value>
    [JsonProperty("requrl")]
    internal string RequestUrl
    {
        // Serialized under the key requrl, so renaming the property leaves the JSON unchanged.
        get
        {
            return this.requestUrl;
        }

        set
        {
            this.requestUrl = value;
        }
    }


    /// <summary>
    /// Gets or sets the message.
    /// </summary>
    ///<value>The message.</value>
    [JsonProperty("message")]
    internal string Message
    {
        get
        {
            return this.message;
        }

        set
        {
            this.message = value;
        }
    }
}
