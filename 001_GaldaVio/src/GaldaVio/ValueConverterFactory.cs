/*
 * A singleton that builds ValueBase2 instances by mapping either a value's runtime type or a type
 * name to a concrete type, then creating it with its parameterless constructor. Null input or an
 * unmapped type returns null instead of throwing, and the miss is logged only when debug logging
 * is on.
 */
using System;

internal sealed class ValueConverterFactory
{
    private static readonly log4net.ILog log;
    internal static readonly ValueConverterFactory Instance;

    static ValueConverterFactory()
    {
        log = log4net.LogManager.GetLogger(typeof(ValueConverterFactory));
        Instance = new ValueConverterFactory();
    }

    private ValueConverterFactory()
    {
    }

    internal ValueBase2 CreateFromValue(object value)
    {
        ValueBase2 result = null;
        if (value != null)
        {
            Type type;
            if (TypeMappings.ClrTypeMap.TryGetClrType(value.GetType(), out type))
            {
                // The mapped type must derive from ValueBase2 and have a public parameterless
                // constructor, or the activation or the cast throws.
                result = (ValueBase2)Activator.CreateInstance(type);
                result.SetRawValue(value);
            }
            else if (log.IsDebugEnabled)
            {
                log.Debug(string.Concat(ResourceStringTable.GetString(-386579279), value.GetType(), ResourceStringTable.GetString(-386579286)));
            }
        }
        return result;
    }

    internal ValueBase2 CreateFromName(string typeName)
    {
        ValueBase2 result = null;
        if (typeName != null)
        {
            Type type;
            if (TypeMappings.NameTypeMap.TryGetNamedType(typeName, out type))
            {
                // Unlike CreateFromValue, the new instance gets no raw value.
                result = (ValueBase2)Activator.CreateInstance(type);
            }
            else if (log.IsDebugEnabled)
            {
                log.Debug(ResourceStringTable.GetString(-386579279) + typeName + ResourceStringTable.GetString(-386579286));
            }
        }
        return result;
    }
}
