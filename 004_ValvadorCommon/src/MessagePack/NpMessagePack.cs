// The SDK's MessagePack packer: objects go on the wire as maps of their field names; the reading and writing is handed on to the MessagePack package.
using System;
using System.Buffers;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using MessagePackCode = global::MessagePack.MessagePackCode;
using MessagePackReader = global::MessagePack.MessagePackReader;
using MessagePackType = global::MessagePack.MessagePackType;
using MessagePackWriter = global::MessagePack.MessagePackWriter;

namespace Valvador.MessagePack
{
  /// <summary>
  /// Packs values, lists, dictionaries and objects (by their instance fields) as MessagePack, and
  /// unpacks them into the type asked for. A value with no type to go to (an object field) comes
  /// back as string, long, ulong, double, float, bool, byte[], List&lt;object&gt; or
  /// Dictionary&lt;string, object&gt;.
  /// </summary>
  public class NpMessagePack
  {
    /// <summary>
    /// Field maps are cached per type in this static dictionary, so every NpMessagePack instance
    /// shares them; Fields locks it for each lookup and build.
    /// </summary>
    private static readonly Dictionary<Type, Dictionary<string, FieldInfo>> sFields
    = new Dictionary<Type, Dictionary<string, FieldInfo>>();

    /// <summary>
    /// Packs obj and writes the bytes to stream.
    /// </summary>
    public void Pack(object obj, Stream stream)
    {
      // The bytes collect in memory first, so stream only receives a complete value.
      var buffer = new ArrayBufferWriter<byte>();
      var writer = new MessagePackWriter(buffer);
      Write(ref writer, obj);
      // The writer buffers internally; without Flush, WrittenSpan could miss the last bytes
      // written.
      writer.Flush();
      stream.Write(buffer.WrittenSpan);
    }

    /// <summary>
    /// Unpacks the first MessagePack value of buffer as T; bytes after it are ignored.
    /// </summary>
    public T Unpack<T>(byte[] buffer)
    {
      // A null option unpacks every field as its declared type.
      return Unpack<T>(buffer, null);
    }

    /// <summary>
    /// As Unpack, with option naming, for fields of T, the type their value is unpacked as
    /// (a null type unpacks it as it comes).
    /// </summary>
    public T Unpack<T>(byte[] buffer, Dictionary<string, Type> option)
    {
      var reader = new MessagePackReader(new ReadOnlyMemory<byte>(buffer));
      // If Read falls back to a shape T cannot hold, this cast throws InvalidCastException, as
      // when an array arrives for a T that is an object with fields.
      return (T)Read(ref reader, typeof(T), option);
    }

    private static void Write(ref MessagePackWriter writer, object value)
    {
      // Order matters: string and byte[] come before IEnumerable, so they go as text and binary
      // instead of arrays, and IDictionary comes before IEnumerable, so maps are not written as
      // arrays of entries.
      switch (value)
      {
        case null: writer.WriteNil(); return;
        case string s: writer.Write(s); return;
        case bool b: writer.Write(b); return;
        case byte[] bin: writer.Write(bin); return;
        case float f: writer.Write(f); return;
        case double d: writer.Write(d); return;
        // ulong has its own case because a value above long.MaxValue would overflow in
        // Convert.ToInt64.
        case ulong u: writer.Write(u); return;
        // An enum goes as its integer value, so an enum member numbered 2 is written as 2.
        case Enum e: writer.Write(Convert.ToInt64(e, CultureInfo.InvariantCulture)); return;
        case sbyte: case byte: case short: case ushort: case int: case uint: case long:
          writer.Write(Convert.ToInt64(value, CultureInfo.InvariantCulture));
          return;
        case IDictionary map:
          writer.WriteMapHeader(map.Count);
          foreach (DictionaryEntry entry in map)
          {
            Write(ref writer, entry.Key);
            Write(ref writer, entry.Value);
          }
          return;
        case IEnumerable list:
          // The array header needs the count before any item, and a plain IEnumerable has no
          // Count, so the items are gathered first.
          var items = new List<object>();
          foreach (object item in list)
          {
            items.Add(item);
          }
          writer.WriteArrayHeader(items.Count);
          foreach (object item in items)
          {
            Write(ref writer, item);
          }
          return;
      }

      // Any other object becomes a map from each field name, private ones included, to that
      // field's value.
      var fields = Fields(value.GetType());
      writer.WriteMapHeader(fields.Count);
      foreach (var field in fields)
      {
        writer.Write(field.Key);
        Write(ref writer, field.Value.GetValue(value));
      }
    }

    private static object Read(ref MessagePackReader reader, Type type, Dictionary<string, Type> option)
    {
      if (type == null || type == typeof(object))
      {
        return ReadDynamic(ref reader);
      }
      if (reader.TryReadNil())
      {
        // A nil becomes the type's default, so 0 for an int field and null for a string or class.
        return type.IsValueType ? Activator.CreateInstance(type) : null;
      }

      MessagePackType kind = reader.NextMessagePackType;
      if (type == typeof(string) || type.IsPrimitive || type.IsEnum)
      {
        if (kind == MessagePackType.Map || kind == MessagePackType.Array)
        {
          throw new InvalidCastException("A MessagePack " + kind + " can not be read as " + type);
        }
        // The scalar is read in its wire form and then converted. For example, a wire long 5 read
        // as int gives 5, and the text "12" read as int gives 12; 300 read as byte throws
        // OverflowException.
        object value = ReadDynamic(ref reader);
        if (type.IsEnum)
        {
          return Enum.ToObject(type, Convert.ToInt64(value, CultureInfo.InvariantCulture));
        }
        return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
      }

      if (kind == MessagePackType.Map && typeof(IDictionary).IsAssignableFrom(type))
      {
        // A non-generic dictionary gets object keys and values. The option is not passed down, so
        // it only applies to the top object's fields.
        Type[] args = type.IsGenericType ? type.GetGenericArguments() : new Type[] { typeof(object), typeof(object) };
        var map = (IDictionary)Activator.CreateInstance(type);
        int count = reader.ReadMapHeader();
        for (int i = 0; i < count; i++)
        {
          object key = Read(ref reader, args[0], null);
          map[key] = Read(ref reader, args[1], null);
        }
        return map;
      }

      if (kind == MessagePackType.Array && (type.IsArray || typeof(IList).IsAssignableFrom(type)))
      {
        Type itemType = type.IsArray ? type.GetElementType()
          : (type.IsGenericType ? type.GetGenericArguments()[0] : typeof(object));
        // Items are gathered in a List of the element type, because an array's length must be
        // known before it can be created.
        var items = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(itemType));
        int count = reader.ReadArrayHeader();
        for (int i = 0; i < count; i++)
        {
          items.Add(Read(ref reader, itemType, null));
        }
        if (type.IsArray)
        {
          var array = Array.CreateInstance(itemType, items.Count);
          items.CopyTo(array, 0);
          return array;
        }
        // When the asked type accepts a List of the element type, such as List<T> itself or IList,
        // that list is returned without copying.
        if (type.IsAssignableFrom(items.GetType()))
        {
          return items;
        }
        var list = (IList)Activator.CreateInstance(type);
        foreach (object item in items)
        {
          list.Add(item);
        }
        return list;
      }

      // IEnumerable types are excluded here, so a map asked for as a list type falls through to
      // the dynamic read at the end.
      if (kind == MessagePackType.Map && !typeof(IEnumerable).IsAssignableFrom(type))
      {
        // The true argument lets a type with a private parameterless constructor be created.
        object obj = Activator.CreateInstance(type, true);
        var fields = Fields(type);
        int count = reader.ReadMapHeader();
        for (int i = 0; i < count; i++)
        {
          string name = Convert.ToString(ReadDynamic(ref reader), CultureInfo.InvariantCulture);
          FieldInfo field;
          if (name == null || !fields.TryGetValue(name, out field))
          {
            // An unknown field name has its value skipped, which keeps the reader on the next key.
            reader.Skip();
            continue;
          }
          Type fieldType;
          // The option overrides a field's type by name. For example, {"data": typeof(Foo)}
          // unpacks an object field named data as a Foo.
          if (option == null || !option.TryGetValue(name, out fieldType))
          {
            fieldType = field.FieldType;
          }
          object value = Read(ref reader, fieldType, null);
          // A type from option that the field cannot hold, such as string for an int field, throws
          // here rather than in SetValue.
          if (value != null && !field.FieldType.IsInstanceOfType(value))
          {
            throw new InvalidCastException("The field " + name + " of " + type + " can not hold " + value.GetType());
          }
          // A null is not set on a value-type field, so the field keeps its default.
          if (value != null || !field.FieldType.IsValueType)
          {
            field.SetValue(obj, value);
          }
        }
        return obj;
      }

      // A value whose shape is not the type's (such as a text where a list was asked for) comes
      // back as it is, for an object field to hold.
      return ReadDynamic(ref reader);
    }

    private static object ReadDynamic(ref MessagePackReader reader)
    {
      switch (reader.NextMessagePackType)
      {
        case MessagePackType.Nil:
          reader.ReadNil();
          return null;
        case MessagePackType.Boolean:
          return reader.ReadBoolean();
        case MessagePackType.Integer:
          // Integers come back as long, except the UInt64 form, which may hold values above
          // long.MaxValue.
          if (reader.NextCode == MessagePackCode.UInt64)
          {
            return reader.ReadUInt64();
          }
          return reader.ReadInt64();
        case MessagePackType.Float:
          // Float32 stays a float; Float64 becomes a double.
          if (reader.NextCode == MessagePackCode.Float32)
          {
            return reader.ReadSingle();
          }
          return reader.ReadDouble();
        case MessagePackType.String:
          return reader.ReadString();
        case MessagePackType.Binary:
          ReadOnlySequence<byte>? bytes = reader.ReadBytes();
          return bytes.HasValue ? bytes.Value.ToArray() : null;
        case MessagePackType.Array:
          int length = reader.ReadArrayHeader();
          var list = new List<object>(length);
          for (int i = 0; i < length; i++)
          {
            list.Add(ReadDynamic(ref reader));
          }
          return list;
        case MessagePackType.Map:
          int count = reader.ReadMapHeader();
          var map = new Dictionary<string, object>(count);
          for (int i = 0; i < count; i++)
          {
            // Keys are turned into strings, so an integer key 7 becomes "7". A repeated key keeps
            // its last value.
            string key = Convert.ToString(ReadDynamic(ref reader), CultureInfo.InvariantCulture);
            map[key] = ReadDynamic(ref reader);
          }
          return map;
        default:
          // Any other type, such as an extension, is skipped and read as null.
          reader.Skip();
          return null;
      }
    }

    /// <summary>
    /// The instance fields of type and its bases by name, the most derived first; fields behind
    /// auto-properties are left out.
    /// </summary>
    private static Dictionary<string, FieldInfo> Fields(Type type)
    {
      // The whole lookup and build runs under the lock, so two threads cannot add the same type
      // twice.
      lock (sFields)
      {
        Dictionary<string, FieldInfo> fields;
        if (sFields.TryGetValue(type, out fields))
        {
          return fields;
        }
        fields = new Dictionary<string, FieldInfo>();
        // The walk goes from the most derived type to its bases. ContainsKey keeps the derived
        // field when a base declares a field with the same name, and the base one is neither
        // packed nor set.
        for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
        {
          var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
          foreach (FieldInfo field in t.GetFields(flags))
          {
            if (!field.Name.Contains("<") && !fields.ContainsKey(field.Name))
            {
              fields.Add(field.Name, field);
            }
          }
        }
        // The cached dictionary is returned to every caller for this type, so callers must not
        // change it.
        sFields.Add(type, fields);
        return fields;
      }
    }
  }
}
