using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Linq;

using log4net;

/// <summary>
/// Settings file of alternating key and value lines; '#' starts a comment line
/// </summary>
internal sealed class SettingsFile
{
    private string _path;
    private Dictionary<string, string> _values = new Dictionary<string, string>();

    internal SettingsFile(string path)
    {
        _path = path;
    }

    private static readonly ILog log = LogManager.GetLogger(typeof(SettingsFile));

    internal bool Load()
    {
        bool loaded = false;
        try
        {
            using (StreamReader reader = new StreamReader(_path))
            {
                string key;
                while (ReadEntry(reader, out key))
                {
                    string value;
                    if (ReadEntry(reader, out value))
                    {
                        _values.Add(key.ToLowerInvariant(), value.ToLowerInvariant());
                    }
                }
                if (_values.Count > 0)
                {
                    loaded = true;
                }
            }
        }
        catch (Exception ex)
        {
            log.Error(ResourceStringTable.GetString(-386577082) + _path, ex);
        }
        return loaded;
    }

    private bool ReadEntry(StreamReader reader, out string line)
    {
        bool found = false;
        while ((line = reader.ReadLine()) != null)
        {
            if (line != string.Empty && line[0] != '#')
            {
                found = true;
                if (line[0] != '=')
                {
                    break;
                }
                line = line.Substring(1);
                break;
            }
        }
        return found;
    }

    internal string GetString(string key, string defaultValue)
    {
        string value = defaultValue;
        if (!_values.TryGetValue(key.ToLowerInvariant(), out value))
        {
            value = defaultValue;
        }
        return value;
    }

    internal int GetInt(string key, int defaultValue)
    {
        int value = defaultValue;
        string text = string.Empty;
        if (!_values.TryGetValue(key.ToLowerInvariant(), out text))
        {
            value = defaultValue;
        }
        else
        {
            try
            {
                value = Convert.ToInt32(text);
            }
            catch (Exception ex)
            {
                log.Warn(string.Concat(new object[] { ResourceStringTable.GetString(-386577048), text, ResourceStringTable.GetString(-386576768), defaultValue, ResourceStringTable.GetString(-386576706) }), ex);
                value = defaultValue;
            }
        }
        return value;
    }

    internal int GetHex(string key, int defaultValue)
    {
        int value = defaultValue;
        string text = string.Empty;
        if (!_values.TryGetValue(key.ToLowerInvariant(), out text))
        {
            value = defaultValue;
        }
        else
        {
            try
            {
                if (text.Length > 1 && text[0] == '0' && text[1] == 'x')
                {
                    text = text.Substring(2);
                }
                value = int.Parse(text, NumberStyles.HexNumber);
            }
            catch (Exception ex)
            {
                log.Warn(string.Concat(new object[] { ResourceStringTable.GetString(-386577048), text, ResourceStringTable.GetString(-386576724), defaultValue, ResourceStringTable.GetString(-386576706) }), ex);
                value = defaultValue;
            }
        }
        return value;
    }

    internal bool GetBool(string key, bool defaultValue)
    {
        bool value = defaultValue;
        string text;
        if (_values.TryGetValue(key.ToLowerInvariant(), out text))
        {
            if (text == ResourceStringTable.GetString(-386576651))
            {
                value = true;
            }
            else if (text == ResourceStringTable.GetString(-386576672))
            {
                value = false;
            }
        }
        return value;
    }
}

/// <summary>
/// Loads session lists and ID sets from XML
/// </summary>
internal sealed class ConfigLoader : ICatalogLoader
{
    private IProjectSettings _settings;

    internal ConfigLoader(IProjectSettings settings)
    {
        _settings = settings;
    }

    private static readonly ILog log = LogManager.GetLogger(typeof(SchemaConfigLoader));

    public IList<SessionDescriptor> LoadItemsFromDocument(XDocument document)
    {
        IList<SessionDescriptor> items = null;
        if (document != null)
        {
            items = ParseItems(document);
        }
        return items;
    }

    public IList<SessionDescriptor> ReadDescriptors(string path)
    {
        try
        {
            using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (XmlReader reader = XmlReader.Create(stream))
            {
                XDocument document = XDocument.Load(reader);
                return LoadItemsFromDocument(document);
            }
        }
        catch (FileNotFoundException)
        {
            return null;
        }
        catch (Exception ex)
        {
            throw new ConfigException(31, false, ex, new string[] { Path.GetFileName(Path.GetDirectoryName(path)) });
        }
    }

    private IList<SessionDescriptor> ParseItems(XDocument document)
    {
        IList<SessionDescriptor> items = null;
        XElement root = document.Element(XName.Get(ResourceStringTable.GetString(-386572554)));
        if (root != null)
        {
            XElement list = root.Element(XName.Get(ResourceStringTable.GetString(-386579240)));
            if (list != null)
            {
                IEnumerable<XElement> elements = list.Elements();
                items = ReadItems(elements);
            }
        }
        return items;
    }

    private IList<SessionDescriptor> ReadItems(IEnumerable<XElement> elements)
    {
        IList<SessionDescriptor> items = new List<SessionDescriptor>();
        foreach (XElement element in elements)
        {
            string name = GetAttribute(element, ResourceStringTable.GetString(-386572628));
            string firstId = GetAttribute(element, ResourceStringTable.GetString(-386579205));
            string secondId = GetAttribute(element, ResourceStringTable.GetString(-386579225));
            string extra = GetAttribute(element, ResourceStringTable.GetString(-386575993));
            items.Add(new SessionDescriptor(new Guid(firstId), new Guid(secondId), name, extra));
        }
        return items;
    }

    public HashSet<Guid> LoadGuidSet(string path)
    {
        try
        {
            using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (XmlReader reader = XmlReader.Create(stream))
            {
                XDocument document = XDocument.Load(reader);
                return ParseGuidSet(document);
            }
        }
        catch (FileNotFoundException)
        {
            return null;
        }
    }

    public HashSet<Guid> ParseGuidSet(XDocument document)
    {
        HashSet<Guid> ids = null;
        if (document != null)
        {
            ids = ReadGuidSet(document);
        }
        return ids;
    }

    private HashSet<Guid> ReadGuidSet(XDocument document)
    {
        HashSet<Guid> ids = null;
        XElement root = document.Element(XName.Get(ResourceStringTable.GetString(-386572554)));
        if (root != null)
        {
            XElement list = root.Element(XName.Get(ResourceStringTable.GetString(-386579436)));
            if (list != null)
            {
                IEnumerable<XElement> elements = list.Elements();
                ids = ReadGuids(elements);
            }
        }
        return ids;
    }

    private HashSet<Guid> ReadGuids(IEnumerable<XElement> elements)
    {
        HashSet<Guid> ids = new HashSet<Guid>();
        foreach (XElement element in elements)
        {
            string text = GetAttribute(element, ResourceStringTable.GetString(-386579205));
            try
            {
                Guid id = new Guid(text);
                ids.Add(id);
            }
            catch (Exception)
            {
                if (log.IsErrorEnabled)
                {
                    log.Error(ResourceStringTable.GetString(-386579407) + text + ResourceStringTable.GetString(-386579371));
                }
            }
        }
        return ids;
    }

    private string GetAttribute(XElement element, string name)
    {
        string value = null;
        XAttribute attribute = element.Attribute(name);
        if (attribute != null)
        {
            value = attribute.Value;
        }
        return value;
    }
}

/// <summary>
/// Context of a node with its caption, description, tooltip, items and group
/// </summary>
internal sealed class NodeContext : ContextEventArgs
{
    private GuidPairKey _node;
    private string _caption;
    private string _description;
    private string _tooltip;
    private IList<IDictionary<string, object>> _items;
    private string _group;

    internal NodeContext(GuidPairKey node, ItemCollection items, IProjectSettings settings) : base(items)
    {
        SetNode(node);
        ChoiceSetting choice = new ChoiceSetting();
        choice.SetSettings(settings);
        choice.SetSelectedIndex(7);
        GetContext().AddItem(choice);
    }

    internal GuidPairKey GetNode()
    {
        return _node;
    }

    internal void SetNode(GuidPairKey node)
    {
        _node = node;
    }

    internal void SetCaption(string caption)
    {
        _caption = caption;
    }

    internal string GetCaption()
    {
        return _caption;
    }

    internal void SetDescription(string description)
    {
        _description = description;
    }

    internal string GetDescription()
    {
        return _description;
    }

    internal void SetTooltip(string tooltip)
    {
        _tooltip = tooltip;
    }

    internal string GetTooltip()
    {
        return _tooltip;
    }

    internal IList<IDictionary<string, object>> GetItems()
    {
        return _items;
    }

    internal void SetItems(IList<IDictionary<string, object>> items)
    {
        _items = items;
    }

    internal void SetGroup(string group)
    {
        _group = group;
    }

    internal string GetGroup()
    {
        return _group;
    }
}
