using System.Collections.Generic;
using GaldaVio.Model;
using Newtonsoft.Json;

/// <summary>
///    Represents a viewer layout read from file.
/// </summary>
internal sealed class AlarmSheetConfig : IDisplayOptions
{
    private int id;

    private int timeoutSeconds;

    private string displayName;

    private IDictionary<GuidPairKey, bool> alarmStates;

    #region public	methods	(7)

    /// <summary>
    ///    Gets the id.
    /// </summary>
    /// <returns>
    ///    The id.
    /// </returns>
    public int GetId()
    {
        return this.id;
    }

    /// <summary>
    ///    Sets the id.
    /// </summary>
    /// <param name='value'>
    ///    The id to set.
    /// </param>
    public void SetId(int value)
    {
        this.id = value;
    }

    /// <summary>
    ///    Gets the timeout in seconds.
    /// </summary>
    /// <returns>
    ///    The timeout in seconds.
    /// </returns>
    public int GetTimeoutSeconds()
    {
        return this.timeoutSeconds;
    }

    /// <summary>
    ///    Sets the timeout in seconds.
    /// </summary>
    /// <param name='value'>
    ///    The timeout in seconds to set.
    /// </param>
    public void SetTimeoutSeconds(int value)
    {
        this.timeoutSeconds = value;
    }

    /// <summary>
    ///    Gets or sets the name.
    /// </summary>
    /// <value>
    ///    The name.
    /// </value>
    [JsonProperty("name")]
    public string SheetName { get; set; }

    /// <summary>
    ///    Gets the display name.
    /// </summary>
    /// <returns>
    ///    The display name.
    /// </returns>
    public string GetDisplayName()
    {
        return this.displayName;
    }

    /// <summary>
    ///    Sets the display name.
    /// </summary>
    /// <param name='value'>
    ///    The display name to set.
    /// </param>
    public void SetDisplayName(string value)
    {
        this.displayName = value;
    }

    /// <summary>
    ///    Gets or sets the start sheet.
    /// </summary>
    /// <value>
    ///    The start sheet.
    /// </value>
    [JsonProperty("startSheet")]
    internal string StartSheet { get; set; }

    /// <summary>
    ///    Gets or sets the width.
    /// </summary>
    /// <value>
    ///    The width.
    /// </value>
    [JsonProperty("width")]
    internal int Width { get; set; }

    /// <summary>
    ///    Gets or sets the height.
    /// </summary>
    /// <value>
    ///    The height.
    /// </value>
    [JsonProperty("height")]
    internal int Height { get; set; }

    /// <summary>
    ///    Gets or sets a value indicating whether this instance is permanent.
    /// </summary>
    /// <value>
    ///    <c>true</c> if this instance is permanent; otherwise, <c>false</c>.
    /// </value>
    [JsonProperty("isPermanent")]
    internal bool IsPermanent { get; set; }

    /// <summary>
    ///    Gets or sets the type of the scale.
    /// </summary>
    /// <value>
    ///    The type of the scale.
    /// </value>
    [JsonProperty("scaleType")]
    internal int ScaleType { get; set; }

    /// <summary>
    ///    Gets or sets a value indicating whether [display alarm sheets].
    /// </summary>
    /// <value>
    ///    <c>true</c> if [display alarm sheets]; otherwise, <c>false</c>.
    /// </value>
    [JsonProperty("displayAlarmSheets")]
    internal bool DisplayAlarmSheets { get; set; }

    /// <summary>
    ///    Gets or sets the inactivitiy timeout in seconds.
    /// </summary>
    /// <value>
    ///    The inactivity timout.
    /// </value>
    [JsonProperty("inactivityTimeoutInSeconds")]
    internal int InactivityTimeoutInSeconds { get; set; }

    /// <summary>
    ///    Gets or sets a value indicating whether [switch to suitable sheet which is 
    ///    defined in URL].
    /// </summary>
    /// <value>
    ///    <c>true</c> if [switch to suitable sheet]; otherwise, <c>false</c>.
    /// </value>
    [JsonProperty("switchToSuitableSheet")]
    internal bool SwitchToSuitableSheet { get; set; }

    /// <summary>
    ///    Gets the exportable alarms.
    /// </summary>
    /// <returns>
    ///    The exportable alarms or null if there are no exportable alarms.
    /// </returns>
    internal IDictionary<GuidPairKey, bool> GetAlarmStates()
    {
        return this.alarmStates;
    }

    /// <summary>
    ///    Sets the exportable alarms.
    /// </summary>
    /// <param name='value'>
    ///    The exportable alarms to set.
    /// </param>
    internal void SetAlarmStates(IDictionary<GuidPairKey, bool> value)
    {
        this.alarmStates = value;
    }

    /// <summary>
    ///    Gets or sets the exportable alarms.
    /// </summary>
    /// <value>
    ///    The exportable alarms.
    /// </value>
    [JsonProperty("exportableAlarms")]
    internal List<ExportableAlarm> ExportableAlarms { get; set; }

    /// <summary>
    ///    Prepares the exporting by filling the ExportableAlarms collection
    ///    from the exportableAlarms dictionary.
    /// </summary>
    internal void ExportAlarms()
    {
        if (this.GetAlarmStates() == null)
        {
            return;
        }

        this.ExportableAlarms = new List<ExportableAlarm>();
        foreach (KeyValuePair<GuidPairKey, bool> idToState in this.GetAlarmStates())
        {
            this.ExportableAlarms.Add(new ExportableAlarm
            {
                Active = idToState.Value,
                DomId = idToState.Key.GetFirstId(),
                ItemId = idToState.Key.GetSecondId()
            });
        }
    }

    /// <summary>
    ///    Prepares the importing by filling the exportableAlarms dictionary
    ///    from the exportableAlarm list.
    /// </summary>
    internal void ImportAlarms()
    {
        if (this.ExportableAlarms != null)
        {
            this.SetAlarmStates(new Dictionary<GuidPairKey, bool>());
            foreach (ExportableAlarm alarm in this.ExportableAlarms)
            {
                this.GetAlarmStates().Add(new GuidPairKey(alarm.DomId, alarm.ItemId), alarm.Active);
            }
        }
    }

    #endregion public	methods	(7)
}
