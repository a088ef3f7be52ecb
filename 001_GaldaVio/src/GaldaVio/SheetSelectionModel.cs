using System;
using System.Collections;
using System.Collections.Generic;
using log4net;
using GaldaVio.Model;
using GaldaVio.Dom.Dynamic;

internal sealed class SheetSelectionModel : ControlBase
{
    private static readonly ILog L = LogManager.GetLogger(typeof(SheetSelectionModel));

    private DataField modeSetting;
    private ThemeOptions headerLabel;
    private ThemeOptions statusLabel;
    private ThemeOptions footerLabel;
    private ThemeOptions helpLabel;

    public SheetSelectionModel()
    {
        SetKind(ResourceStringTable.GetString(-386589361));

        SetHeaderLabel(new ThemeOptions(ResourceStringTable.GetString(-386578625)));
        AddItem(GetHeaderLabel());

        SetStatusLabel(new ThemeOptions(ResourceStringTable.GetString(-386568934)));
        AddItem(GetStatusLabel());

        SetFooterLabel(new ThemeOptions(ResourceStringTable.GetString(-386568713)));
        AddItem(GetFooterLabel());

        SetHelpLabel(new ThemeOptions(ResourceStringTable.GetString(-386568947)));
        AddItem(GetHelpLabel());

        SetModeSetting(new DataField(ResourceStringTable.GetString(-386578453), new StringValue(string.Empty)));
        AddItem(GetModeSetting());
    }

    internal DataField GetModeSetting()
    {
        return modeSetting;
    }

    internal void SetModeSetting(DataField value)
    {
        modeSetting = value;
    }

    internal string GetModeText()
    {
        return GetModeSetting().GetStringValue();
    }

    internal void SetModeText(string value)
    {
        GetModeSetting().SetStringValue(value);
    }

    internal ThemeOptions GetHeaderLabel()
    {
        return headerLabel;
    }

    private void SetHeaderLabel(ThemeOptions value)
    {
        headerLabel = value;
    }

    internal ThemeOptions GetStatusLabel()
    {
        return statusLabel;
    }

    private void SetStatusLabel(ThemeOptions value)
    {
        statusLabel = value;
    }

    internal ThemeOptions GetFooterLabel()
    {
        return footerLabel;
    }

    private void SetFooterLabel(ThemeOptions value)
    {
        footerLabel = value;
    }

    internal ThemeOptions GetHelpLabel()
    {
        return helpLabel;
    }

    private void SetHelpLabel(ThemeOptions value)
    {
        helpLabel = value;
    }

    internal override void LoadAttributes()
    {
        base.LoadAttributes();
    }

    internal override bool Accepts(object sender, ValueChangeArgs args)
    {
        ListElement element = args as ListElement;
        if (element != null)
        {
            DataField field = element.GetField();
            if (GetChoices().GetCount() > 0)
            {
                ChoiceSetting choice = GetChoices()[0] as ChoiceSetting;
                if (choice != null)
                {
                    string expected = choice.FindItem(ResourceStringTable.GetString(-386566058)).GetStringValue();
                    if (field.GetStringValue().Equals(expected))
                    {
                        SendChoice(1, choice.FindItem(ResourceStringTable.GetString(-386567886)));
                    }
                    else
                    {
                        L.Info(ResourceStringTable.GetString(-386589313));
                        SendChoice(14, field);
                    }
                }
            }
        }
        else if (args is DictionaryModel)
        {
            HandleSheetItems(args);
        }

        return true;
    }

    private void HandleSheetItems(ValueChangeArgs args)
    {
        IDictionary<string, object> arguments = (args as DictionaryModel).GetScriptArguments();
        if (arguments != null)
        {
            IList<AlexaSheetItemInformationModel> items = new List<AlexaSheetItemInformationModel>();
            bool allValid = true;

            foreach (string key in arguments.Keys)
            {
                AlexaSheetItemInformationModel item = arguments[key] as AlexaSheetItemInformationModel;
                if (item != null)
                {
                    if (IsValidItem(item))
                    {
                        items.Add(item);
                    }
                    else
                    {
                        allValid = false;
                        break;
                    }
                }
            }

            if (allValid)
            {
                RequestContext context = new RequestContext(new ItemCollection(false));
                context.SetValues(SheetConverter.ToDictionary(items));
                context.SetPayload(this);
                RaiseDataRequest(this, context);
                return;
            }

            L.Info(ResourceStringTable.GetString(-386589047));
            SendChoice(20, null);
        }
    }

    private bool IsValidItem(AlexaSheetItemInformationModel item)
    {
        bool rv = false;
        if (item != null && item.Name != null)
        {
            item.Name = item.Name.Trim();
            if (item.Name != string.Empty)
            {
                rv = true;
            }
        }

        return rv;
    }

    internal void SendClear()
    {
        SendChoice(22, null);
    }

    private void SendChoice(int index, DataField item)
    {
        ItemCollection items = new ItemCollection();
        ChoiceSetting choice = new ChoiceSetting();
        choice.SetSettings(owner);
        choice.SetSelectedIndex(index);
        if (item != null)
        {
            choice.AddItem(item);
        }

        items.AddItem(choice);
        RaiseRequest(this, new ContextEventArgs(items));
    }

    internal RequestContext BuildSheetResult(ChoiceSetting choice)
    {
        RequestContext rv = null;
        ItemCollection items = new ItemCollection(false);
        items.AddItem(choice);
        rv = new RequestContext(items);
        RaiseDataRequest(this, rv);

        if (rv.GetValues() == null)
        {
            rv = null;
        }
        else if (L.IsWarnEnabled)
        {
            L.Warn(ResourceStringTable.GetString(-386588974));
        }

        return rv;
    }

    internal override bool HandleActivate(bool active)
    {
        base.HandleActivate(active);
        if (GetChoices().GetCount() > 0)
        {
            RaiseRequest(this, new ContextEventArgs(GetChoices()));
        }

        return true;
    }

    internal override void Reset()
    {
        base.Reset();
        ApplyDoubleToAll(string.Empty, 0d);
    }

    internal override IDictionary<string, object> BuildClientDictionary(ClientDomOperation operation)
    {
        IDictionary<string, object> rv = base.BuildClientDictionary(operation);
        AddMessageState(rv);
        AddSheetState(rv);
        AddFlagState(rv);

        if (!rv.ContainsKey(ResourceStringTable.GetString(-386578453)))
        {
            rv.Add(ResourceStringTable.GetString(-386578453), GetModeText());
        }

        if (rv[ResourceStringTable.GetString(-386578453)].ToString() == ResourceStringTable.GetString(-386578658))
        {
            GetHeaderLabel().SetCaptionValue(ResourceStringTable.GetString(-386574088));
            GetStatusLabel().SetCaptionValue(ResourceStringTable.GetString(-386566802));
            GetFooterLabel().SetCaptionValue(GetHeaderLabel().GetCaptionValue());
            GetHelpLabel().SetCaptionValue(GetStatusLabel().GetCaptionValue());
        }
        else if (rv[ResourceStringTable.GetString(-386578453)].ToString() == ResourceStringTable.GetString(-386569113))
        {
            GetHeaderLabel().SetCaptionValue(ResourceStringTable.GetString(-386594309));
            GetStatusLabel().SetCaptionValue(ResourceStringTable.GetString(-386589164));
            GetFooterLabel().SetCaptionValue(ResourceStringTable.GetString(-386588954));
            GetHelpLabel().SetCaptionValue(ResourceStringTable.GetString(-386566802));
        }

        return rv;
    }

    private void AddMessageState(IDictionary<string, object> state)
    {
        if (GetChoices().GetCount() > 0)
        {
            foreach (DictionaryEntry entry in GetChoices())
            {
                ChoiceSetting choice = entry.Value as ChoiceSetting;
                if (choice != null && choice.GetSelectedIndex() == 2)
                {
                    DataField field = choice.FindItem(ResourceStringTable.GetString(-386565754));
                    if (field != null)
                    {
                        state.Add(ResourceStringTable.GetString(-386571962), ResourceStringTable.GetString(-386576651));
                        state.Add(ResourceStringTable.GetString(-386565754), field.GetStringValue());
                    }
                }
            }
        }
    }

    private void AddSheetState(IDictionary<string, object> state)
    {
        if (GetChoices().GetCount() > 0)
        {
            ChoiceSetting choice = (ChoiceSetting)GetChoices()[0];
            if (choice.GetSelectedIndex() == 9 || choice.GetSelectedIndex() == 10 || choice.GetSelectedIndex() == 11)
            {
                bool hasTarget = choice.GetSelectedIndex() == 10;
                string target = null;
                string content = choice.FindItem(ResourceStringTable.GetString(-386567320)).GetStringValue();

                if (hasTarget)
                {
                    target = choice.FindItem(ResourceStringTable.GetString(-386565735)).GetStringValue();
                    if (string.IsNullOrEmpty(target))
                    {
                        target = ResourceStringTable.GetString(-386589182);
                    }
                }

                if (content != null)
                {
                    state.Add(ResourceStringTable.GetString(-386567320), content);
                    if (hasTarget)
                    {
                        state.Add(ResourceStringTable.GetString(-386565735), target);
                    }
                }

                state.Add(ResourceStringTable.GetString(-386589169), choice.GetSelectedIndex() == 11);
            }
        }
    }

    private void AddFlagState(IDictionary<string, object> state)
    {
        if (GetChoices().GetCount() > 0 && ((ChoiceSetting)GetChoices()[0]).GetSelectedIndex() == 15)
        {
            state.Add(ResourceStringTable.GetString(-386574790), true);
        }
    }

    internal override ConfigurationPanel CreateConfigurationPanel()
    {
        return null;
    }

    public override void NotifyItemChanged(object sender, EntryEventArgs args)
    {
    }
}
