using System.Collections.Generic;
using System.Text;

internal class CodeNameMap
{
    private int ? selectedCode;
    internal Dictionary<int, string> namesByCode = new Dictionary<int, string>();
    internal Dictionary<string, int> codesByName = new Dictionary<string, int>();
    public CodeNameMap()
    {
    }
    internal int ? GetSelectedCode()
    {
        return new int?(selectedCode.Value);
    }

    internal void SetSelectedCode(int ?  code)
    {
        string name;
        if (namesByCode.TryGetValue(code.Value, out name))
        {
            selectedCode = code;
        }
        else
        {
            throw new KeyNotFoundException(ResourceStringTable.GetString(-386576421) + code + ResourceStringTable.GetString(-386576442));
        }
    }

    internal void AddEntry(int code, string name)
    {
        namesByCode.Add(code, name);
        codesByName.Add(name, code);
    }

    internal int GetCode(string name)
    {
        int code;
        int result;
        if (!codesByName.TryGetValue(name, out code))
        {
            int ? fallback = selectedCode;
            result = fallback.GetValueOrDefault ();
            if (fallback.HasValue)
            {
                return result;
            }
            throw new KeyNotFoundException(ResourceStringTable.GetString(-386576421) + name + ResourceStringTable.GetString(-386576401));
        }
        return code;
    }

    internal int GetCodeStrict(string name)
    {
        return codesByName[name];
    }

    internal string GetName(int code)
    {
        string name;
        if (!namesByCode.TryGetValue(code, out name))
        {
            int ? fallback = selectedCode;
            if (fallback.HasValue)
            {
                return GetName(fallback.Value);
            }
            throw new KeyNotFoundException(ResourceStringTable.GetString(-386576421) + code + ResourceStringTable.GetString(-386576401));
        }
        return name;
    }

    internal string GetNameStrict(int code)
    {
        return namesByCode[code];
    }

    internal bool HasName(int code)
    {
        return namesByCode.ContainsKey(code);
    }

    internal bool HasCode(string name)
    {
        return codesByName.ContainsKey(name);
    }
}
