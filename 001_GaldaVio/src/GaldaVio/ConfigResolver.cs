using System;
using System.Collections;

/// <summary>
/// The display states of an element's parts, as the page file sets them: one NameSetting per display part
/// (named like the part), holding in its DualTextField one NamedOperation per state, which holds the part's
/// settings for that state, either one component or a LayoutSettings that picks a component by the value.
/// Also the element's view of its session: language, title and run mode.
/// </summary>
internal sealed class ConfigResolver : LifecycleNode
{
    public ConfigResolver()
    {
    }

    private ProxyContext GetProxyContext()
    {
        return owner as ProxyContext;
    }

    internal string GetLanguage()
    {
        return GetProxyContext().GetCatalog().CultureInfo.Name;
    }

    /// <summary>
    /// The name shown as the title of the session's panels: the logged-in user.
    /// </summary>
    internal string GetTitle()
    {
        return GetProxyContext().GetUserName();
    }

    /// <summary>
    /// 1 while the session is logged in (the inspector follows the controls the user has locked), else 0.
    /// </summary>
    internal int GetMode()
    {
        return GetProxyContext().GetEnabled() ? 1 : 0;
    }

    /// <summary>
    /// The settings of a display part in a state; a layout picks them by the value within the range.
    /// </summary>
    internal DomOperationDefaults FindSettings(string node, string state, double value, double minimum, double maximum)
    {
        NamedOperation operation = FindOperation(node, state);
        if (operation == null)
        {
            return null;
        }
        return SelectComponent(operation, value, minimum, maximum);
    }

    /// <summary>
    /// A new copy of the settings of a display part for a value within a range (the value state).
    /// </summary>
    internal DomOperationDefaults CreateSettings(string node, double value, double minimum, double maximum)
    {
        DomOperationDefaults settings = FindSettings(node, ResourceStringTable.GetString(-386590647), value, minimum, maximum);
        if (settings == null)
        {
            return null;
        }
        DomOperationDefaults copy = Activator.CreateInstance(settings.GetType()) as DomOperationDefaults;
        copy.SetName(node);
        copy.SetSettings(owner);
        copy.MergeFrom(settings);
        return copy;
    }

    /// <summary>
    /// The settings of a display part while no value is known: those of its default state (the NameSetting's
    /// text), or of its first state.
    /// </summary>
    internal DomOperationDefaults FindDefaults(string node)
    {
        NameSetting setting = FindItem(node) as NameSetting;
        if (setting == null)
        {
            return null;
        }
        NamedOperation operation = FindOperation(node, setting.GetText());
        if (operation == null)
        {
            DualTextField texts = setting.FindItem(ResourceStringTable.GetString(-386580252)) as DualTextField;
            if (texts != null)
            {
                foreach (DictionaryEntry entry in texts)
                {
                    operation = entry.Value as NamedOperation;
                    if (operation != null)
                    {
                        break;
                    }
                }
            }
        }
        if (operation == null)
        {
            return null;
        }
        return SelectComponent(operation, double.NaN, double.NaN, double.NaN);
    }

    private NamedOperation FindOperation(string node, string state)
    {
        NameSetting setting = FindItem(node) as NameSetting;
        if (setting == null || state == null)
        {
            return null;
        }
        DualTextField texts = setting.FindItem(ResourceStringTable.GetString(-386580252)) as DualTextField;
        if (texts == null)
        {
            return null;
        }
        return texts.FindItem(state) as NamedOperation;
    }

    private DomOperationDefaults SelectComponent(NamedOperation operation, double value, double minimum, double maximum)
    {
        DomOperationDefaults component = operation.FindItem(ResourceStringTable.GetString(-386580024)) as DomOperationDefaults;
        LayoutSettings layout = operation.FindItem(ResourceStringTable.GetString(-386580392)) as LayoutSettings;
        if (component == null && layout != null)
        {
            component = SelectRecord(layout, value, minimum, maximum).FindItem(ResourceStringTable.GetString(-386580024)) as DomOperationDefaults;
        }
        return component;
    }

    /// <summary>
    /// Mode 0: the records share the range in equal steps; mode 1: the record named like the value.
    /// Without a value, or without a matching record: the blank record.
    /// </summary>
    private BlankRecord SelectRecord(LayoutSettings layout, double value, double minimum, double maximum)
    {
        BlankRecord record = layout.GetBlankField();
        ItemCollection records = layout.GetRecordsField();
        if (!double.IsNaN(layout.GetMinimum()))
        {
            minimum = layout.GetMinimum();
        }
        if (!double.IsNaN(layout.GetMaximum()))
        {
            maximum = layout.GetMaximum();
        }
        if (double.IsNaN(value) || records.GetCount() == 0)
        {
            return record;
        }
        if (layout.GetMode() == 0)
        {
            if (maximum > minimum)
            {
                int index = (int)Math.Floor((value - minimum) / (maximum - minimum) * records.GetCount());
                index = Math.Max(0, Math.Min(records.GetCount() - 1, index));
                record = records[index] as BlankRecord;
            }
        }
        else
        {
            BlankRecord named = records.FindItem(Convert.ToString((int)Math.Round(value))) as BlankRecord;
            if (named != null)
            {
                record = named;
            }
        }
        return record;
    }
}
