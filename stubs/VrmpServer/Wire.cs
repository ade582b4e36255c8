// Stand-in for the game's VRMP server: its frames (10-byte header, MessagePack body) and plain MessagePack values.
using System;
using System.Buffers;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using MessagePack;

namespace VrmpStandIn
{
    /// <summary>
    /// A frame is a 10-byte header (length of the whole frame as big-endian int, type byte,
    /// index byte, four zero bytes) and a body. Bodies are read into string, long, ulong, double,
    /// bool, byte[], List&lt;object&gt; and Dictionary&lt;string, object&gt;, and written from those
    /// and the other integer types.
    /// </summary>
    internal static class Wire
    {
        internal const int HEADER_SIZE = 10;
        internal const byte TYPE_MSG_PACK = 1;
        internal const byte TYPE_PING = 0xFF;
        internal const byte TYPE_PONG = 0xFE;

        internal static byte[] Frame(byte type, byte index, object body)
        {
            var buffer = new ArrayBufferWriter<byte>();
            if (body != null)
            {
                var writer = new MessagePackWriter(buffer);
                Write(ref writer, body);
                writer.Flush();
            }
            byte[] frame = new byte[HEADER_SIZE + buffer.WrittenCount];
            BitConverter.GetBytes(IPAddress.HostToNetworkOrder(frame.Length)).CopyTo(frame, 0);
            frame[4] = type;
            frame[5] = index;
            buffer.WrittenSpan.CopyTo(frame.AsSpan(HEADER_SIZE));
            return frame;
        }

        /// <summary>
        /// Reads one frame; false when the link closed.
        /// </summary>
        internal static bool ReadFrame(Stream stream, out byte type, out byte index, out byte[] body)
        {
            type = 0;
            index = 0;
            body = null;
            byte[] header = new byte[HEADER_SIZE];
            if (!ReadAll(stream, header))
            {
                return false;
            }
            int length = IPAddress.NetworkToHostOrder(BitConverter.ToInt32(header, 0));
            if (length < HEADER_SIZE)
            {
                throw new InvalidDataException("frame length " + length);
            }
            type = header[4];
            index = header[5];
            body = new byte[length - HEADER_SIZE];
            return ReadAll(stream, body);
        }

        private static bool ReadAll(Stream stream, byte[] buffer)
        {
            int read = 0;
            while (read < buffer.Length)
            {
                int n = stream.Read(buffer, read, buffer.Length - read);
                if (n <= 0)
                {
                    return false;
                }
                read += n;
            }
            return true;
        }

        /// <summary>
        /// The first MessagePack value of body; the bytes after it are not read.
        /// </summary>
        internal static object Read(byte[] body)
        {
            var reader = new MessagePackReader(new ReadOnlyMemory<byte>(body));
            return Read(ref reader);
        }

        private static object Read(ref MessagePackReader reader)
        {
            switch (reader.NextMessagePackType)
            {
                case MessagePackType.Nil:
                    reader.ReadNil();
                    return null;
                case MessagePackType.Boolean:
                    return reader.ReadBoolean();
                case MessagePackType.Integer:
                    return reader.NextCode == MessagePackCode.UInt64 ? (object)reader.ReadUInt64() : reader.ReadInt64();
                case MessagePackType.Float:
                    return reader.ReadDouble();
                case MessagePackType.String:
                    return reader.ReadString();
                case MessagePackType.Binary:
                    return reader.ReadBytes().Value.ToArray();
                case MessagePackType.Array:
                    int length = reader.ReadArrayHeader();
                    var list = new List<object>();
                    for (int i = 0; i < length; i++)
                    {
                        list.Add(Read(ref reader));
                    }
                    return list;
                case MessagePackType.Map:
                    int count = reader.ReadMapHeader();
                    var map = new Dictionary<string, object>();
                    for (int i = 0; i < count; i++)
                    {
                        string key = Convert.ToString(Read(ref reader));
                        map[key] = Read(ref reader);
                    }
                    return map;
                default:
                    reader.Skip();
                    return null;
            }
        }

        private static void Write(ref MessagePackWriter writer, object value)
        {
            switch (value)
            {
                case null: writer.WriteNil(); break;
                case string s: writer.Write(s); break;
                case bool b: writer.Write(b); break;
                case double d: writer.Write(d); break;
                case float f: writer.Write(f); break;
                case ulong u: writer.Write(u); break;
                case byte[] bin: writer.Write(bin); break;
                case IDictionary map:
                    writer.WriteMapHeader(map.Count);
                    foreach (DictionaryEntry entry in map)
                    {
                        Write(ref writer, entry.Key);
                        Write(ref writer, entry.Value);
                    }
                    break;
                case IList list:
                    writer.WriteArrayHeader(list.Count);
                    foreach (object item in list)
                    {
                        Write(ref writer, item);
                    }
                    break;
                default: writer.Write(Convert.ToInt64(value)); break;
            }
        }
    }
}
