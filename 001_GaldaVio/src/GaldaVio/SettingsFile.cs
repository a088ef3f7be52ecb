using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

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
