/*
 * Turns a CLR type or a type name into the value type that wraps it, using two lookup tables that
 * are each filled once in a static constructor. Both lookups follow the TryGetValue pattern: an
 * unknown key gives false and a null type, so callers must check the result.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Lookups from types and type names to the value types.
/// </summary>
internal sealed class TypeMappings
{
    /// <summary>
    /// Maps CLR types to value types.
    /// </summary>
    internal sealed class ClrTypeMap
    {
        private static Dictionary<Type, Type> map;

        static ClrTypeMap()
        {
            map = new Dictionary<Type, Type>();
            map.Add(typeof(string), typeof(StringValue));
            map.Add(typeof(bool), typeof(BooleanValue));
            map.Add(typeof(int), typeof(IntValue));
            map.Add(typeof(uint), typeof(UnsignedIntValue));
            map.Add(typeof(double), typeof(DoubleValue));
            map.Add(typeof(Guid), typeof(GuidValue));
            map.Add(typeof(DateTime), typeof(BlobValue));
            // Smaller signed integers share IntValue with int, so short and sbyte both give
            // IntValue, while long has no entry and returns false.
            map.Add(typeof(short), typeof(IntValue));
            map.Add(typeof(sbyte), typeof(IntValue));
            map.Add(typeof(ushort), typeof(UnsignedIntValue));
            map.Add(typeof(byte), typeof(UnsignedIntValue));
            // float and decimal both give DoubleValue, the same as double.
            map.Add(typeof(float), typeof(DoubleValue));
            map.Add(typeof(decimal), typeof(DoubleValue));
        }

        internal static bool TryGetClrType(Type type, out Type valueType)
        {
            return map.TryGetValue(type, out valueType);
        }
    }

    /// <summary>
    /// Maps type names to value types.
    /// </summary>
    internal sealed class NameTypeMap
    {
        private static Dictionary<string, Type> map;

        static NameTypeMap()
        {
            // The keys come from the resource string table, and Add throws if two of them are
            // equal, which makes the type initializer fail.
            map = new Dictionary<string, Type>();
            map.Add(ResourceStringTable.GetString(-386577571), typeof(StringValue));
            map.Add(ResourceStringTable.GetString(-386577590), typeof(BooleanValue));
            map.Add(ResourceStringTable.GetString(-386577547), typeof(IntValue));
            map.Add(ResourceStringTable.GetString(-386577537), typeof(UnsignedIntValue));
            map.Add(ResourceStringTable.GetString(-386577558), typeof(DoubleValue));
            map.Add(ResourceStringTable.GetString(-386579305), typeof(GuidValue));
            map.Add(ResourceStringTable.GetString(-386579326), typeof(BlobValue));
        }

        internal static bool TryGetNamedType(string name, out Type valueType)
        {
            // A null name throws ArgumentNullException from the dictionary instead of returning
            // false.
            return map.TryGetValue(name, out valueType);
        }
    }
}
