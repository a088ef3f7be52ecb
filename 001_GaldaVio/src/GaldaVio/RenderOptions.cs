using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// The client's screen as it reports it with its client info: width and height in pixels.
/// </summary>
internal sealed class RenderOptions
{
    private int width;
    private int height;

    internal RenderOptions()
    {
    }

    internal int GetWidth()
    {
        return width;
    }

    internal int GetHeight()
    {
        return height;
    }

    internal void ApplyValues(IDictionary<string, string> values)
    {
        string value;
        if (values.TryGetValue(ResourceStringTable.GetString(-386500702), out value))
        {
            width = (int)double.Parse(value, CultureInfo.InvariantCulture);
        }
        if (values.TryGetValue(ResourceStringTable.GetString(-386500703), out value))
        {
            height = (int)double.Parse(value, CultureInfo.InvariantCulture);
        }
    }
}
