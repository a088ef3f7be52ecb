/*
 * Holds connection settings: address, port, user name and name as strings, plus a RenderOptions
 * screen object, each read and written through paired getter and setter methods. The constructor
 * gives every string the same resource-table value and creates a fresh RenderOptions.
 * ApplyDictionary then overwrites only the fields whose keys appear in a string dictionary and
 * passes the whole dictionary on to the screen options.
 */
using System.Collections.Generic;

/// <summary>
/// 接続設定
/// </summary>
internal sealed class ConnectionSettings
{
  private string _Address;

  private string _Port;

  private string _UserName;

  private string _Name;

  private RenderOptions _Screen;

  /// <summary>
  /// コンストラクター
  /// </summary>
  internal ConnectionSettings()
  {
    // All four strings start from one shared resource-table entry, so a field whose key is absent
    // in a later ApplyDictionary keeps this value.
    SetAddress(ResourceStringTable.GetString(-386572948));
    SetPort(ResourceStringTable.GetString(-386572948));
    SetUserName(ResourceStringTable.GetString(-386572948));
    SetName(ResourceStringTable.GetString(-386572948));
    SetScreen(new RenderOptions());
  }

  internal string Address()
  {
    return _Address;
  }

  internal void SetAddress(string value)
  {
    _Address = value;
  }

  internal string Port()
  {
    return _Port;
  }

  internal void SetPort(string value)
  {
    _Port = value;
  }

  internal string UserName()
  {
    return _UserName;
  }

  internal void SetUserName(string value)
  {
    _UserName = value;
  }

  internal string Name()
  {
    return _Name;
  }

  internal void SetName(string value)
  {
    _Name = value;
  }

  internal RenderOptions Screen()
  {
    return _Screen;
  }

  internal void SetScreen(RenderOptions value)
  {
    _Screen = value;
  }

  /// <summary>
  /// 辞書の値を設定に反映する
  /// </summary>
  /// <param name="values"></param>
  internal void ApplyDictionary(IDictionary<string, string> values)
  {
    string value;
    // Each key is looked up on its own. A missing key leaves the current value, while a present
    // key overwrites it even with an empty string.
    if (values.TryGetValue(ResourceStringTable.GetString(-386572644), out value))
    {
      SetAddress(value);
    }
    if (values.TryGetValue(ResourceStringTable.GetString(-386572661), out value))
    {
      SetPort(value);
    }
    if (values.TryGetValue(ResourceStringTable.GetString(-386572639), out value))
    {
      SetUserName(value);
    }
    if (values.TryGetValue(ResourceStringTable.GetString(-386572628), out value))
    {
      SetName(value);
    }
    // The full dictionary goes to the screen options, so they also see the four keys handled
    // above.
    Screen().ApplyValues(values);
  }
}
