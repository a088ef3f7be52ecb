/// <summary>
/// Mirrors one other view, the current source, into a configuration panel, a detail channel group
/// and a set of text and theme fields, and builds a client payload from them. HandleDataChanged
/// attaches a source whose panel is found under the model's name. ApplySource then merges that
/// panel into the model, refills the fields by the source's kind through Reset and
/// ApplySourceState, and copies altitude, limits, index and similar values into the mirrored
/// DataFields. CopyFieldsToModel writes the fields back into the model only when the profile format
/// version reaches a minimum, and Refresh detaches the source.
/// </summary>
internal sealed class RecordEditor : ViewBase, IHandlerRegistry
{
    private ConfigurationPanel model;
    private DataField autoRefresh;
    private DataField showDetails;
    private TextStyle nameField;
    private TextStyle labelField;
    private TextStyle hostField;
    private TextStyle portField;
    private TextStyle userField;
    private ViewSettings2 timeoutField;
    private ThemeOptions modeField;
    private TextStyle pathField;
    private TextStyle tagField;
    private TextStyle versionField;
    /// <summary>
    /// The view being mirrored, or null when none is attached. While it is set, OnSourceChanged is
    /// subscribed to its source-changed event, and the Handle overrides forward their flags to it.
    /// </summary>
    internal ViewBase CurrentSource;
    /// <summary>
    /// Tells CopyFieldsToModel where to route the name and label fields. ApplySourceState reads it
    /// from the source for one switch kind only and sets -1 for every other kind, which falls to
    /// the default mapping.
    /// </summary>
    private int switchMode = -1;
    /// <summary>
    /// The version compared against a fixed minimum in ApplySource and BuildClientDictionary; it
    /// starts from a resource string and SetSettings replaces it with the document loader's format
    /// version.
    /// </summary>
    private string profileVersion = ResourceStringTable.GetString(-386579360);
    /// <summary>
    /// Filled by merging a policy group in OnSelectionChanged; its items enter the client payload
    /// only while a source is attached.
    /// </summary>
    internal ChannelGroup Details = new ChannelGroup(ResourceStringTable.GetString(-386593604));
    /// <summary>
    /// This field and the ones below hold single values copied from the current source; they start
    /// at NaN, empty text, -1 or false until ApplySource overwrites them.
    /// </summary>
    internal DataField Altitude = new DataField(ResourceStringTable.GetString(-386591536), new DoubleValue(double.NaN));
    internal DataField Minimum = new DataField(ResourceStringTable.GetString(-386593574), new DoubleValue(double.NaN));
    internal DataField Maximum = new DataField(ResourceStringTable.GetString(-386593552), new DoubleValue(double.NaN));
    internal DataField Label = new DataField(ResourceStringTable.GetString(-386593562), new StringValue(string.Empty));
    internal DataField Description = new DataField(ResourceStringTable.GetString(-386593764), new StringValue(string.Empty));
    internal DataField Priority = new DataField(ResourceStringTable.GetString(-386593744), new IntValue(-1));
    internal DataField Enabled = new DataField(ResourceStringTable.GetString(-386593751), new BooleanValue(false));
    internal DataField Level = new DataField(ResourceStringTable.GetString(-386593720), new IntValue(-1));
    internal DataField Visible = new DataField(ResourceStringTable.GetString(-386593685), new BooleanValue(false));
    internal DataField Index = new DataField(ResourceStringTable.GetString(-386593356), new IntValue(-1));
    internal DataField Step = new DataField(ResourceStringTable.GetString(-386593343), new IntValue(-1));
    /// <summary>
    /// Key sets passed to CollectUnlistedItems with the model and with Details in
    /// BuildClientDictionary; the two keys of detailsKeys are also the first two of modelKeys.
    /// </summary>
    private readonly System.Collections.Generic.HashSet<string> modelKeys = new System.Collections.Generic.HashSet<string>() { ResourceStringTable.GetString(-386572628), ResourceStringTable.GetString(-386578089), ResourceStringTable.GetString(-386574068), ResourceStringTable.GetString(-386574045), ResourceStringTable.GetString(-386593311) };
    private readonly System.Collections.Generic.HashSet<string> detailsKeys = new System.Collections.Generic.HashSet<string>() { ResourceStringTable.GetString(-386572628), ResourceStringTable.GetString(-386578089) };

    public RecordEditor()
    {
        // The model's name is the same key HandleDataChanged passes to FindItem on another view to
        // find that view's panel.
        SetModel(new ConfigurationPanel(ResourceStringTable.GetString(-386579755)));
        AddItem(GetModel());
        SetShowDetails(new DataField(ResourceStringTable.GetString(-386593518), new BooleanValue(false)));
        SetAutoRefresh(new DataField(ResourceStringTable.GetString(-386593522), new BooleanValue(false)));
        AddItem(GetShowDetails());
        AddItem(GetAutoRefresh());
        SetNameField(new TextStyle(ResourceStringTable.GetString(-386593503)));
        AddItem(GetNameField());
        SetLabelField(new TextStyle(ResourceStringTable.GetString(-386593451)));
        AddItem(GetLabelField());
        SetHostField(new TextStyle(ResourceStringTable.GetString(-386593460)));
        AddItem(GetHostField());
        SetPortField(new TextStyle(ResourceStringTable.GetString(-386593434)));
        AddItem(GetPortField());
        SetUserField(new TextStyle(ResourceStringTable.GetString(-386593149)));
        AddItem(GetUserField());
        SetTimeoutField(new ViewSettings2(ResourceStringTable.GetString(-386593094)));
        AddItem(GetTimeoutField());
        SetPathField(new TextStyle(ResourceStringTable.GetString(-386593071)));
        AddItem(GetPathField());
        SetModeField(new ThemeOptions(ResourceStringTable.GetString(-386593086)));
        AddItem(GetModeField());
        SetTagField(new TextStyle(ResourceStringTable.GetString(-386593030)));
        AddItem(GetTagField());
        SetVersionField(new TextStyle(ResourceStringTable.GetString(-386593261)));
        AddItem(GetVersionField());
        // Every text, theme and timeout field added here is also reset in ApplyDefaultsToAll and
        // sent as a node in BuildClientDictionary.
        SetStyleGroup(new TextStyle(ResourceStringTable.GetString(-386593269)));
        AddItem(GetStyleGroup());
        SetThemeGroup(new ThemeOptions(ResourceStringTable.GetString(-386593246)));
        AddItem(GetThemeGroup());
        SetKind(ResourceStringTable.GetString(-386593186));
    }

    private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(typeof(RecordEditor));

    internal ConfigurationPanel GetModel()
    {
        return model;
    }

    private void SetModel(ConfigurationPanel value)
    {
        model = value;
    }

    internal DataField GetAutoRefresh()
    {
        return autoRefresh;
    }

    private void SetAutoRefresh(DataField value)
    {
        autoRefresh = value;
    }

    internal DataField GetShowDetails()
    {
        return showDetails;
    }

    private void SetShowDetails(DataField value)
    {
        showDetails = value;
    }

    internal bool IsAutoRefreshOn()
    {
        return GetAutoRefresh().GetBoolValue();
    }

    private void SetAutoRefreshOn(bool value)
    {
        GetAutoRefresh().SetBoolValue(value);
    }

    internal bool IsShowDetailsOn()
    {
        return GetShowDetails().GetBoolValue();
    }

    private void SetShowDetailsOn(bool value)
    {
        GetShowDetails().SetBoolValue(value);
    }

    internal TextStyle GetNameField()
    {
        return nameField;
    }

    private void SetNameField(TextStyle value)
    {
        nameField = value;
    }

    internal TextStyle GetLabelField()
    {
        return labelField;
    }

    private void SetLabelField(TextStyle value)
    {
        labelField = value;
    }

    internal TextStyle GetHostField()
    {
        return hostField;
    }

    private void SetHostField(TextStyle value)
    {
        hostField = value;
    }

    internal TextStyle GetPortField()
    {
        return portField;
    }

    private void SetPortField(TextStyle value)
    {
        portField = value;
    }

    internal TextStyle GetUserField()
    {
        return userField;
    }

    private void SetUserField(TextStyle value)
    {
        userField = value;
    }

    internal ViewSettings2 GetTimeoutField()
    {
        return timeoutField;
    }

    private void SetTimeoutField(ViewSettings2 value)
    {
        timeoutField = value;
    }

    internal ThemeOptions GetModeField()
    {
        return modeField;
    }

    private void SetModeField(ThemeOptions value)
    {
        modeField = value;
    }

    internal TextStyle GetPathField()
    {
        return pathField;
    }

    private void SetPathField(TextStyle value)
    {
        pathField = value;
    }

    internal TextStyle GetTagField()
    {
        return tagField;
    }

    private void SetTagField(TextStyle value)
    {
        tagField = value;
    }

    internal TextStyle GetVersionField()
    {
        return versionField;
    }

    private void SetVersionField(TextStyle value)
    {
        versionField = value;
    }

    public override void SetSettings(IProjectSettings settings)
    {
        base.SetSettings(settings);
        GetModel().SetSettings(settings);
        // Any source applied after this call is checked against the loaded document's format
        // version instead of the starting value.
        profileVersion = settings.GetDocumentLoader().GetFormatVersion();
    }

    internal override void Initialize()
    {
        // Routes changes of the model, Details, each mirrored DataField and each editor field
        // through SubscribeSlotChanges or HandleItemChanged. The constructor must already have
        // created these objects.
        base.Initialize();
        GetModel().Initialize();
        SubscribeSlotChanges(GetModel());
        SubscribeSlotChanges(Details);
        Altitude.AddValueChangedHandler(new System.EventHandler(HandleItemChanged));
        Minimum.AddValueChangedHandler(new System.EventHandler(HandleItemChanged));
        Maximum.AddValueChangedHandler(new System.EventHandler(HandleItemChanged));
        Label.AddValueChangedHandler(new System.EventHandler(HandleItemChanged));
        Description.AddValueChangedHandler(new System.EventHandler(HandleItemChanged));
        Priority.AddValueChangedHandler(new System.EventHandler(HandleItemChanged));
        Enabled.AddValueChangedHandler(new System.EventHandler(HandleItemChanged));
        Level.AddValueChangedHandler(new System.EventHandler(HandleItemChanged));
        Visible.AddValueChangedHandler(new System.EventHandler(HandleItemChanged));
        Index.AddValueChangedHandler(new System.EventHandler(HandleItemChanged));
        Step.AddValueChangedHandler(new System.EventHandler(HandleItemChanged));
        // The model must hold items under both keys, because the FindItem result is used without a
        // null check; a change to either reruns OnSelectionChanged.
        GetModel().FindItem(ResourceStringTable.GetString(-386573988)).AddValueChangedHandler(new System.EventHandler(OnSelectionChanged));
        GetModel().FindItem(ResourceStringTable.GetString(-386573619)).AddValueChangedHandler(new System.EventHandler(OnSelectionChanged));
        SubscribeSlotChanges(GetNameField());
        SubscribeSlotChanges(GetLabelField());
        SubscribeSlotChanges(GetHostField());
        SubscribeSlotChanges(GetPortField());
        SubscribeSlotChanges(GetUserField());
        SubscribeSlotChanges(GetTimeoutField());
        SubscribeSlotChanges(GetPathField());
        SubscribeSlotChanges(GetModeField());
        SubscribeSlotChanges(GetTagField());
        SubscribeSlotChanges(GetVersionField());
        SubscribeSlotChanges(GetThemeGroup());
    }

    internal override void LoadAttributes()
    {
        base.LoadAttributes();
        GetModel().LoadAttributes();
    }

    /// <summary>
    /// Accepts every change. With a source attached, a paired-channel argument also pushes its
    /// primary value into that source.
    /// </summary>
    internal override bool Accepts(object sender, ValueChangeArgs args)
    {
        if (CurrentSource == null)
        {
            return true;
        }
        if (args is PairedChannelHost)
        {
            PairedChannelHost pairedHost = args as PairedChannelHost;
            CurrentSource.SetPairedValue(pairedHost.PrimaryValue());
        }
        return true;
    }

    /// <summary>
    /// Ignores the current source and this editor itself. A view with no panel under the model's
    /// key is logged as an error and leaves the current source attached.
    /// </summary>
    public void HandleDataChanged(ViewBase view)
    {
        if (CurrentSource == view || view == this)
        {
            return;
        }
        ConfigurationPanel panel = view.FindItem(ResourceStringTable.GetString(-386579755)) as ConfigurationPanel;
        if (panel != null)
        {
            if (CurrentSource != null)
            {
                // A new delegate for the same method and target compares equal to the one added
                // earlier, so this drops the old subscription.
                CurrentSource.RemoveSourceChangedHandler(new ViewBase.SourceEventHandler(OnSourceChanged));
            }
            // CurrentSource must be set before ApplySource, because Reset takes the source-driven
            // branch only while CurrentSource is non-null.
            CurrentSource = view;
            CurrentSource.AddSourceChangedHandler(new ViewBase.SourceEventHandler(OnSourceChanged));
            ApplySource(panel, view);
            return;
        }
        Log.Error(ResourceStringTable.GetString(-386593202) + view.GetId() + ResourceStringTable.GetString(-386592868));
    }

    /// <summary>
    /// Detaches the source and returns the model to its defaults; the mirrored DataFields are not
    /// reset here.
    /// </summary>
    public void Refresh()
    {
        if (CurrentSource != null)
        {
            CurrentSource.RemoveSourceChangedHandler(new ViewBase.SourceEventHandler(OnSourceChanged));
            CurrentSource = null;
        }
        GetModel().ApplyDefaults();
    }

    /// <summary>
    /// CurrentSource is non-null here because this handler is removed before the source is replaced
    /// or cleared.
    /// </summary>
    internal void OnSourceChanged(ViewBase source, System.EventArgs e)
    {
        Altitude.SetDoubleValue(CurrentSource.GetAltitude());
    }

    private void ApplySource(ConfigurationPanel panel, ViewBase source)
    {
        // The merge comes first so the model holds the source panel's values before the fields are
        // reset and the change is raised.
        GetModel().MergeFrom(panel);
        // Reset refills the editor fields by the source's kind, which also sets the timeout field
        // title that is copied into the model's signature two lines below.
        Reset();
        RaiseChanged(this, System.EventArgs.Empty);
        GetModel().SetSignatureText(GetTimeoutField().TitleText());
        // The editor fields are written into the model only when the panel's active flag and the
        // version check both hold. Otherwise the identifier falls back to the location text and
        // the maximum length to 255.
        bool versionSupported = IsVersionAtLeast(profileVersion, ResourceStringTable.GetString(-386564391));
        if (panel.GetActiveFlag() & versionSupported)
        {
            CopyFieldsToModel();
        }
        else
        {
            GetModel().SetIdentifierText(GetModel().GetLocationText());
            GetModel().SetMaxLengthNumber(255);
        }
        Altitude.SetDoubleValue(CurrentSource.GetAltitude());
        // The limits are copied only when the source has those items. A missing one keeps its
        // previous value, and a warning naming the source is logged only if warn logging is
        // enabled.
        DataField minimumField = CurrentSource.FindItem(ResourceStringTable.GetString(-386566264));
        if (minimumField != null)
        {
            Minimum.SetDoubleValue(minimumField.GetDoubleValue());
        }
        else if (Log.IsWarnEnabled)
        {
            Log.Warn(ResourceStringTable.GetString(-386592856) + CurrentSource.GetId());
        }
        DataField maximumField = CurrentSource.FindItem(ResourceStringTable.GetString(-386566217));
        if (maximumField != null)
        {
            Maximum.SetDoubleValue(maximumField.GetDoubleValue());
        }
        else if (Log.IsWarnEnabled)
        {
            Log.Warn(ResourceStringTable.GetString(-386592831) + CurrentSource.GetId());
        }
        // Id, description, priority, the enabled and visible flags, layer and index are copied
        // unconditionally; step is copied only when the source has it, with no warning when it is
        // absent.
        Label.SetStringValue(CurrentSource.GetId());
        Description.SetStringValue(CurrentSource.GetDescriptionText());
        Priority.SetIntValue(CurrentSource.GetPriority());
        Enabled.SetBoolValue(CurrentSource.IsEnabled());
        Level.SetIntValue(CurrentSource.GetLayer());
        Visible.SetBoolValue(CurrentSource.IsVisible());
        Index.SetIntValue(CurrentSource.GetIndex());
        DataField stepField = CurrentSource.FindItem(ResourceStringTable.GetString(-386589652));
        if (stepField != null)
        {
            Step.SetIntValue(stepField.GetIntValue());
        }
    }

    /// <summary>
    /// Compares dotted versions part by part as integers and returns true when version is at least
    /// required. For example, "2.10" against "2.9" is true at the second part because 10 exceeds 9,
    /// while "2" against "2.1" is false after the loop because it has one part fewer.
    /// </summary>
    private bool IsVersionAtLeast(string version, string required)
    {
        int index;
        string[] requiredParts;
        string[] versionParts = version.Split(new char[] { '.' });
        requiredParts = required.Split(new char[] { '.' });
        index = 0;
        foreach (string part in versionParts)
        {
            int currentPart;
            if (int.TryParse(part, out currentPart))
            {
                if (System.Linq.Enumerable.Count<string>(requiredParts) > index)
                {
                    int requiredPart;
                    // A required part that is not an integer is skipped, as if the two parts were
                    // equal.
                    if (int.TryParse(requiredParts[index], out requiredPart))
                    {
                        if (requiredPart > currentPart)
                        {
                            return false;
                        }
                        if (requiredPart < currentPart)
                        {
                            return true;
                        }
                    }
                }
                else
                {
                    // Version has more parts than required and all earlier parts matched, so
                    // "2.1.0" against "2.1" returns true here.
                    return true;
                }
            }
            else
            {
                // Any part of version that is not an integer fails the whole check.
                return false;
            }
            index++;
        }
        // All compared parts were equal, so version passes only if it has at least as many parts
        // as required.
        return versionParts.Length >= requiredParts.Length;
    }

    /// <summary>
    /// Does nothing when the identifier's label equals a fixed resource string, when the separator
    /// is absent or is the last character, or when BuildGroupName or the policy lookup gives
    /// nothing; otherwise it merges the found group into Details.
    /// </summary>
    internal void OnSelectionChanged(object sender, System.EventArgs e)
    {
        if (GetModel().GetIdentifier().GetLabel() == ResourceStringTable.GetString(-386592774))
        {
            return;
        }
        string name = GetModel().GetIdentifierText();
        int separator = name.LastIndexOf(ResourceStringTable.GetString(-386575389));
        // For example, with the separator at index 3 in a 6-character identifier, 3 is below 5, so
        // BuildGroupName keeps the last two characters.
        if (separator >= 0 && separator < name.Length - 1)
        {
            name = BuildGroupName(name, separator);
            if (name != null)
            {
                ChannelGroup group = owner.GetPolicy().FindGroup(name);
                if (group != null)
                {
                    Details.MergeFrom(group);
                }
            }
        }
    }

    /// <summary>
    /// Appends the suffix for score 1 or 2 to the text after the separator. Any other score yields
    /// null, so no group is looked up.
    /// </summary>
    private string BuildGroupName(string name, int separator)
    {
        string suffix = null;
        switch (GetModel().GetScoreNumber())
        {
            case 1:
                suffix = ResourceStringTable.GetString(-386592973);
                break;
            case 2:
                suffix = ResourceStringTable.GetString(-386592977);
                break;
            case 0:
                break;
            // Scores other than 0, 1 and 2 log a warning; score 0 yields null without one.
            default:
                Log.Warn(ResourceStringTable.GetString(-386592909));
                break;
        }
        if (suffix == null)
        {
            return null;
        }
        return name.Substring(separator + 1) + suffix;
    }

    /// <summary>
    /// These four handlers forward the flag to the current source when one is attached and return
    /// true whether or not anything was forwarded.
    /// </summary>
    internal override bool HandleActivate(bool value)
    {
        if (CurrentSource != null)
        {
            CurrentSource.ApplyActivate(value);
        }
        return true;
    }

    internal override bool HandleIncrease(bool value)
    {
        if (CurrentSource != null)
        {
            CurrentSource.ApplyIncrease(value);
        }
        return true;
    }

    internal override bool HandleReset(bool value)
    {
        if (CurrentSource != null)
        {
            CurrentSource.ApplyReset(value);
        }
        return true;
    }

    internal override bool HandleConfirm(bool value)
    {
        if (CurrentSource != null)
        {
            CurrentSource.HandleConfirm(value);
        }
        return true;
    }

    /// <summary>
    /// With a source attached, the payload also gets the details' items and values read live from
    /// the source, not from the mirrored DataFields.
    /// </summary>
    internal override System.Collections.Generic.IDictionary<string, object> BuildClientDictionary(GaldaVio.Dom.Dynamic.ClientDomOperation operation)
    {
        System.Collections.Generic.IDictionary<string, object> values = base.BuildClientDictionary(operation);
        // Add is used rather than the indexer, so a key already present from the base dictionary
        // throws instead of being replaced.
        values.Add(ResourceStringTable.GetString(-386565165), ResourceStringTable.GetString(-386594668));
        // The model is updated from the fields before its items are collected. Below the minimum
        // version only the maximum length is forced to 255; unlike ApplySource, the identifier is
        // left unchanged.
        if (IsVersionAtLeast(profileVersion, ResourceStringTable.GetString(-386564391)))
        {
            CopyFieldsToModel();
        }
        else
        {
            GetModel().SetMaxLengthNumber(255);
        }
        CollectUnlistedItems(GetModel(), values, modelKeys);
        if (CurrentSource != null)
        {
            CollectUnlistedItems(Details, values, detailsKeys);
            values[ResourceStringTable.GetString(-386591536)] = CurrentSource.GetAltitude().ToString();
            // Minimum and maximum become null when the source lacks those items, while the step
            // key is written only when its item exists.
            values[ResourceStringTable.GetString(-386593574)] = CurrentSource.FindItem(ResourceStringTable.GetString(-386566264))?.GetDisplayText();
            values[ResourceStringTable.GetString(-386593552)] = CurrentSource.FindItem(ResourceStringTable.GetString(-386566217))?.GetDisplayText();
            values[ResourceStringTable.GetString(-386593562)] = CurrentSource.GetId();
            values[ResourceStringTable.GetString(-386593764)] = CurrentSource.GetDescriptionText();
            values[ResourceStringTable.GetString(-386593744)] = CurrentSource.GetPriority();
            values[ResourceStringTable.GetString(-386593751)] = CurrentSource.IsEnabled();
            values[ResourceStringTable.GetString(-386593720)] = CurrentSource.GetLayer();
            values[ResourceStringTable.GetString(-386593685)] = CurrentSource.IsVisible();
            values[ResourceStringTable.GetString(-386593356)] = CurrentSource.GetIndex();
            DataField stepField = CurrentSource.FindItem(ResourceStringTable.GetString(-386589652));
            if (stepField != null)
            {
                values[ResourceStringTable.GetString(-386593343)] = stepField.GetDisplayText();
            }
        }
        values[ResourceStringTable.GetString(-386593518)] = IsShowDetailsOn();
        values[ResourceStringTable.GetString(-386593522)] = IsAutoRefreshOn();
        // The base dictionary must already hold a list under this key, because the cast result is
        // used without a null check. The twelve field nodes are appended in the order below, which
        // differs from the construction order.
        System.Collections.Generic.IList<System.Collections.Generic.IDictionary<string, object>> nodes = values[ResourceStringTable.GetString(-386566281)] as System.Collections.Generic.IList<System.Collections.Generic.IDictionary<string, object>>;
        nodes.Add(ElementNode.CreateNodeDictionary(GetStyleGroup()));
        nodes.Add(ElementNode.CreateNodeDictionary(GetThemeGroup()));
        nodes.Add(ElementNode.CreateNodeDictionary(GetNameField()));
        nodes.Add(ElementNode.CreateNodeDictionary(GetPortField()));
        nodes.Add(ElementNode.CreateNodeDictionary(GetHostField()));
        nodes.Add(ElementNode.CreateNodeDictionary(GetLabelField()));
        nodes.Add(ElementNode.CreateNodeDictionary(GetUserField()));
        nodes.Add(ElementNode.CreateNodeDictionary(GetTimeoutField()));
        nodes.Add(ElementNode.CreateNodeDictionary(GetPathField()));
        nodes.Add(ElementNode.CreateNodeDictionary(GetModeField()));
        nodes.Add(ElementNode.CreateNodeDictionary(GetVersionField()));
        nodes.Add(ElementNode.CreateNodeDictionary(GetTagField()));
        return values;
    }

    /// <summary>
    /// Called only after the version check passes in ApplySource or BuildClientDictionary.
    /// </summary>
    private void CopyFieldsToModel()
    {
        GetModel().SetIdentifierText(GetStyleGroup().GetDescription());
        GetModel().SetTitleText(GetThemeGroup().GetCaptionValue());
        GetModel().SetMaxItemsNumber(GetThemeGroup().GetPriorityValue());
        GetModel().SetSummaryText(GetThemeGroup().GetLabelValue());
        GetModel().SetNotesText(GetThemeGroup().GetTooltipValue());
        GetModel().SetMinItemsNumber(GetThemeGroup().GetOpacityValue());
        GetModel().SetAliasText(GetPathField().GetDescription());
        // Mode 0 puts name and label into category and nickname and clears owner and email. Mode 3
        // copies the label into both owner and email, and mode 2 copies the name into both. Any
        // other value, including -1, puts the name in owner and the label in email.
        switch (switchMode)
        {
            case 0:
                GetModel().SetOwnerText(string.Empty);
                GetModel().SetEmailText(string.Empty);
                GetModel().SetCategoryText(GetNameField().GetDescription());
                GetModel().SetNicknameText(GetLabelField().GetDescription());
                break;
            case 3:
                GetModel().SetOwnerText(GetLabelField().GetDescription());
                GetModel().SetEmailText(GetLabelField().GetDescription());
                GetModel().SetCategoryText(string.Empty);
                GetModel().SetNicknameText(string.Empty);
                break;
            case 2:
                GetModel().SetOwnerText(GetNameField().GetDescription());
                GetModel().SetEmailText(GetNameField().GetDescription());
                GetModel().SetCategoryText(string.Empty);
                GetModel().SetNicknameText(string.Empty);
                break;
            default:
                GetModel().SetOwnerText(GetNameField().GetDescription());
                GetModel().SetEmailText(GetLabelField().GetDescription());
                GetModel().SetCategoryText(string.Empty);
                GetModel().SetNicknameText(string.Empty);
                break;
        }
        GetModel().SetDepartmentText(GetUserField().GetDescription());
        GetModel().SetPhoneText(GetVersionField().GetDescription());
        GetModel().SetFaxText(GetTagField().GetDescription());
        GetModel().SetWebsiteText(GetModeField().GetCaptionValue());
        GetModel().SetMaxLengthNumber(GetModeField().GetOpacityValue());
    }

    /// <summary>
    /// With a source attached, the editor fields are refilled by its kind; otherwise every field
    /// returns to its default.
    /// </summary>
    internal override void Reset()
    {
        base.Reset();
        if (CurrentSource != null)
        {
            CurrentSource.GetKind();
            ApplySourceState(CurrentSource);
            return;
        }
        ApplyDefaultsToAll();
    }

    internal override void ApplyDefaultsToAll()
    {
        base.ApplyDefaultsToAll();
        ApplyDefaults(GetStyleGroup());
        ApplyDefaults(GetThemeGroup());
        ApplyDefaults(GetNameField());
        ApplyDefaults(GetLabelField());
        ApplyDefaults(GetHostField());
        ApplyDefaults(GetPortField());
        ApplyDefaults(GetUserField());
        ApplyDefaults(GetTimeoutField());
        ApplyDefaults(GetPathField());
        ApplyDefaults(GetModeField());
        ApplyDefaults(GetVersionField());
        ApplyDefaults(GetTagField());
    }

    /// <summary>
    /// Clears every editor field, then fills each one from the source or returns it to its default,
    /// depending on which kind groups contain the source's kind. For example, a primary kind takes
    /// the address, mode and user fields from the source along with the first title, while path,
    /// version and tag return to defaults.
    /// </summary>
    internal void ApplySourceState(ViewBase source)
    {
        string kind = CurrentSource.GetKind();
        string[] primaryKinds = new string[] { ResourceStringTable.GetString(-386589472), ResourceStringTable.GetString(-386592130), ResourceStringTable.GetString(-386592121), ResourceStringTable.GetString(-386591954) };
        string[] taggedKinds = new string[] { ResourceStringTable.GetString(-386589592) };
        string[] pathKinds = new string[] { ResourceStringTable.GetString(-386589416), ResourceStringTable.GetString(-386590015), ResourceStringTable.GetString(-386591901) };
        string[] userOnlyKinds = new string[] { ResourceStringTable.GetString(-386590334), ResourceStringTable.GetString(-386590420) };
        string[] switchKinds = new string[] { ResourceStringTable.GetString(-386592269), ResourceStringTable.GetString(-386594683), ResourceStringTable.GetString(-386592395), ResourceStringTable.GetString(-386592758), ResourceStringTable.GetString(-386592695) };
        string[] pathFieldKinds = pathKinds;
        // addressKinds covers every listed kind except the user-only ones; modeKinds joins primary
        // and path kinds; userKinds joins user-only, tagged and primary kinds; titledKinds joins
        // tagged and primary kinds.
        string[] addressKinds = System.Linq.Enumerable.ToArray<string>(System.Linq.Enumerable.Concat<string>(System.Linq.Enumerable.Concat<string>(System.Linq.Enumerable.Concat<string>(primaryKinds, taggedKinds), pathKinds), switchKinds));
        string[] modeKinds = System.Linq.Enumerable.ToArray<string>(System.Linq.Enumerable.Concat<string>(primaryKinds, pathKinds));
        string[] userKinds = System.Linq.Enumerable.ToArray<string>(System.Linq.Enumerable.Concat<string>(System.Linq.Enumerable.Concat<string>(userOnlyKinds, taggedKinds), primaryKinds));
        string[] titledKinds = System.Linq.Enumerable.ToArray<string>(System.Linq.Enumerable.Concat<string>(taggedKinds, primaryKinds));
        // Clearing first means no text from a previous source survives into the kind-specific
        // step.
        GetStyleGroup().SetDescription(string.Empty);
        GetThemeGroup().SetCaptionValue(string.Empty);
        GetThemeGroup().SetTooltipValue(string.Empty);
        GetThemeGroup().SetLabelValue(string.Empty);
        GetThemeGroup().SetPriorityValue(0);
        GetNameField().SetDescription(string.Empty);
        GetLabelField().SetDescription(string.Empty);
        GetHostField().SetDescription(string.Empty);
        GetPortField().SetDescription(string.Empty);
        GetPathField().SetDescription(string.Empty);
        GetModeField().SetCaptionValue(string.Empty);
        GetVersionField().SetDescription(string.Empty);
        GetTagField().SetDescription(string.Empty);
        GetUserField().SetDescription(string.Empty);
        GetTimeoutField().SetTitleText(string.Empty);
        ApplyStringValue(GetStyleGroup(), kind, string.Empty);
        ApplyStringValue(GetThemeGroup(), kind, string.Empty);
        // Only this switch kind reads its mode from the source, which must then be a
        // SwitchLevelControl or the cast throws.
        if (kind == ResourceStringTable.GetString(-386594683))
        {
            switchMode = ((SwitchLevelControl)CurrentSource).GetLevelModeSetting().GetIntValue();
        }
        else
        {
            switchMode = -1;
        }
        if (System.Linq.Enumerable.Contains<string>(addressKinds, kind))
        {
            ApplyStringValue(GetHostField(), kind, string.Empty);
            ApplyStringValue(GetPortField(), kind, string.Empty);
            ApplyStringValue(GetNameField(), kind, string.Empty);
            ApplyStringValue(GetLabelField(), kind, string.Empty);
        }
        else
        {
            ApplyDefaults(GetNameField());
            ApplyDefaults(GetLabelField());
            ApplyDefaults(GetHostField());
            ApplyDefaults(GetPortField());
        }
        if (System.Linq.Enumerable.Contains<string>(pathFieldKinds, kind))
        {
            ApplyStringValue(GetPathField(), kind, string.Empty);
        }
        else
        {
            ApplyDefaults(GetPathField());
        }
        if (System.Linq.Enumerable.Contains<string>(modeKinds, kind))
        {
            ApplyStringValue(GetModeField(), kind, string.Empty);
        }
        else
        {
            ApplyDefaults(GetModeField());
        }
        if (System.Linq.Enumerable.Contains<string>(taggedKinds, kind))
        {
            ApplyStringValue(GetVersionField(), kind, string.Empty);
            ApplyStringValue(GetTagField(), kind, string.Empty);
        }
        else
        {
            ApplyDefaults(GetVersionField());
            ApplyDefaults(GetTagField());
        }
        // Tagged and primary user kinds get the first title; user-only kinds keep the empty title
        // set above. Every other kind gets the second title and a default user field.
        if (System.Linq.Enumerable.Contains<string>(userKinds, kind))
        {
            if (System.Linq.Enumerable.Contains<string>(titledKinds, kind))
            {
                GetTimeoutField().SetTitleText(ResourceStringTable.GetString(-386576651));
            }
            ApplyStringValue(GetUserField(), kind, string.Empty);
            return;
        }
        GetTimeoutField().SetTitleText(ResourceStringTable.GetString(-386576672));
        ApplyDefaults(GetUserField());
    }
}
