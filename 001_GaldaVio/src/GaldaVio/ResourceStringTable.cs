using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// The program's texts, read once from the table embedded in the assembly (ResourceStringTable.txt:
/// one line per text, the id, a tab, then the text up to the end of the line).
/// </summary>
internal static class ResourceStringTable
{
    private static readonly Dictionary<int, string> texts = Load();

    internal static string GetString(int id)
    {
        string text;
        if (!texts.TryGetValue(id, out text))
        {
            throw new KeyNotFoundException("No text with the id " + id + " in the string table.");
        }
        return text;
    }

    private static Dictionary<int, string> Load()
    {
        Dictionary<int, string> result = new Dictionary<int, string>();
        using (Stream stream = typeof(ResourceStringTable).Assembly.GetManifestResourceStream("ResourceStringTable.txt"))
        using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
        {
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                int tab = line.IndexOf('\t');
                if (tab > 0)
                {
                    result.Add(int.Parse(line.Substring(0, tab)), line.Substring(tab + 1));
                }
            }
        }
        return result;
    }
}
