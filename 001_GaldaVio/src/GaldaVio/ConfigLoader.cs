using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using log4net;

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
            string page = GetAttribute(element, ResourceStringTable.GetString(-386575993));
            items.Add(new SessionDescriptor(new Guid(firstId), new Guid(secondId), name, page));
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
