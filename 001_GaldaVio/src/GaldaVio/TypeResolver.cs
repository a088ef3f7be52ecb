using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Makes the arguments of a client message that names its type: the message is the name of a
/// ValueChangeArgs class, its parameters fill the fields of the same names (among them the element id).
/// </summary>
internal sealed class TypeResolver
{
    internal static readonly TypeResolver Instance = new TypeResolver();

    private Dictionary<string, Type> types = new Dictionary<string, Type>();

    private TypeResolver()
    {
        Register(typeof(NumericFieldGroup));
        Register(typeof(PairedChannelHost));
        Register(typeof(LabelHost));
        Register(typeof(ListElement));
        Register(typeof(SeriesSet));
        Register(typeof(ActionArgs));
    }

    private void Register(Type type)
    {
        types.Add(type.Name, type);
    }

    /// <summary>
    /// The arguments for the message, or null when no class has its name.
    /// </summary>
    internal ValueChangeArgs CreateFromTypeName(string typeName, IDictionary<string, object> parameters)
    {
        Type type;
        if (typeName == null || !types.TryGetValue(typeName, out type))
        {
            return null;
        }
        ValueChangeArgs args = Activator.CreateInstance(type) as ValueChangeArgs;
        foreach (KeyValuePair<string, object> parameter in parameters)
        {
            DataField field = args.GetGroup().FindItem(parameter.Key);
            if (field != null && parameter.Value != null)
            {
                field.SetDisplayText(Convert.ToString(parameter.Value, CultureInfo.InvariantCulture));
            }
        }
        return args;
    }
}
