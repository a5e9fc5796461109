using System;
using System.Collections.Generic;
using System.IO;

namespace ProDataIPC
{
    /// <summary>   One call to ProService: its command id, its return value and its parameters in the order in which
    ///             they were added. It goes to ProService and comes back in the same layout: int32 command id, int32
    ///             return value, int32 parameter count, then each parameter as a one-byte type tag and its value.
    /// </summary>
    public class IPCCommand
    {
        /// <summary>   The commands that open and close the connection with ProService. </summary>
        public enum Command
        {
            /// <summary>
            /// These go out as the plain int command id, so a call id of 1000 or 1001 would look
            /// the same on the wire.
            /// </summary>
            Initialize = 1000,
            Exit = 1001
        }

        /// <summary>   The type tags of the parameters. </summary>
        private enum ParameterType : byte
        {
            /// <summary>
            /// The byte value of each member is its wire tag, counting from 0 for Int. Inserting or
            /// reordering members changes every later tag on both ends.
            /// </summary>
            Int,
            Double,
            Bool,
            String,
            ByteArray,
            IntArray,
            DoubleArray,
            LocationArray,
            ProSegmentArray,
            ProXSectionPolylineArray,
            ProXSectionSegmentArray,
            PolysegNode,
            PolysegHeader,
            PolysegSegment
        }

        /// <summary>
        /// The id opens both directions of the layout. InputFromServer refuses an answer whose
        /// first int differs from it.
        /// </summary>
        private readonly int m_command;
        /// <summary>
        /// This stays 0 until an answer is taken in.
        /// </summary>
        private int m_returnValue;
        /// <summary>
        /// The answer's parameters replace this list as a whole, so Get indexes refer to the
        /// answer, which may hold a different count than was sent.
        /// </summary>
        private List<object> m_parameters = new List<object>();

        /// <summary>   Creates a command for the call with the given id. </summary>
        public IPCCommand(int command)
        {
            m_command = command;
        }

        /// <summary>   Creates a command that opens or closes the connection. </summary>
        public IPCCommand(Command command)
            : this((int)command)
        {
        }

        public void AddInt(int value)
        {
            m_parameters.Add(value);
        }

        public void AddDouble(double value)
        {
            m_parameters.Add(value);
        }

        public void AddBool(bool value)
        {
            m_parameters.Add(value);
        }

        public void AddString(string value)
        {
            // Null is stored as an empty string, because BinaryWriter throws on a null string.
            m_parameters.Add(value ?? string.Empty);
        }

        public void AddByteArray(byte[] value)
        {
            // A null array is stored as an empty one and goes out as a count of 0, so writing
            // never meets null.
            m_parameters.Add(value ?? new byte[0]);
        }

        public void AddIntArray(int[] value)
        {
            m_parameters.Add(value ?? new int[0]);
        }

        public void AddDoubleArray(double[] value)
        {
            m_parameters.Add(value ?? new double[0]);
        }

        public void AddLocationArray(PRO_LOCATION[] value)
        {
            m_parameters.Add(value ?? new PRO_LOCATION[0]);
        }

        public void AddProSegmentArray(PRO_SEGMENT[] value)
        {
            m_parameters.Add(value ?? new PRO_SEGMENT[0]);
        }

        public void AddProXSectionPolylineArray(PRO_XSECTION_POLYLINE[] value)
        {
            m_parameters.Add(value ?? new PRO_XSECTION_POLYLINE[0]);
        }

        public void AddProXSectionSegmentArray(PRO_XSECTION_SEGMENT[] value)
        {
            m_parameters.Add(value ?? new PRO_XSECTION_SEGMENT[0]);
        }

        public void AddPolysegNode(PolysegAPIConstants.POLYSEG_NODE value)
        {
            m_parameters.Add(value);
        }

        public void AddPolysegHeader(PolysegAPIConstants.POLYSEG_HEADER value)
        {
            m_parameters.Add(value);
        }

        public void AddPolysegSegment(PolysegAPIConstants.POLYSEG_SEGMENT value)
        {
            m_parameters.Add(value);
        }

        /// <summary>
        /// The getters unbox without conversion. GetDouble on a slot holding the int 5 throws
        /// InvalidCastException rather than returning 5.0, and an index past the end throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public int GetInt(int index)
        {
            return (int)m_parameters[index];
        }

        public double GetDouble(int index)
        {
            return (double)m_parameters[index];
        }

        public bool GetBool(int index)
        {
            return (bool)m_parameters[index];
        }

        public string GetString(int index)
        {
            return (string)m_parameters[index];
        }

        public byte[] GetByteArray(int index)
        {
            return (byte[])m_parameters[index];
        }

        public int[] GetIntArray(int index)
        {
            return (int[])m_parameters[index];
        }

        public double[] GetDoubleArray(int index)
        {
            return (double[])m_parameters[index];
        }

        public PRO_LOCATION[] GetLocationArray(int index)
        {
            return (PRO_LOCATION[])m_parameters[index];
        }

        public PRO_SEGMENT[] GetProSegmentArray(int index)
        {
            return (PRO_SEGMENT[])m_parameters[index];
        }

        public PRO_XSECTION_POLYLINE[] GetProXSectionPolylineArray(int index)
        {
            return (PRO_XSECTION_POLYLINE[])m_parameters[index];
        }

        public PRO_XSECTION_SEGMENT[] GetProXSectionSegmentArray(int index)
        {
            return (PRO_XSECTION_SEGMENT[])m_parameters[index];
        }

        public PolysegAPIConstants.POLYSEG_NODE GetPolysegNode(int index)
        {
            return (PolysegAPIConstants.POLYSEG_NODE)m_parameters[index];
        }

        public PolysegAPIConstants.POLYSEG_HEADER GetPolysegHeader(int index)
        {
            return (PolysegAPIConstants.POLYSEG_HEADER)m_parameters[index];
        }

        public PolysegAPIConstants.POLYSEG_SEGMENT GetPolysegSegment(int index)
        {
            return (PolysegAPIConstants.POLYSEG_SEGMENT)m_parameters[index];
        }

        /// <summary>   The value that ProService returned for the call. </summary>
        public int GetReturnIntData()
        {
            return m_returnValue;
        }

        /// <summary>   Writes the command in the layout that ProService reads. </summary>
        ///
        /// <returns>   The bytes to send to ProService. </returns>
        public byte[] OutputToServer()
        {
            // Disposing the writer flushes and closes the stream. MemoryStream.ToArray still works
            // after the close, so it is called after the using block.
            MemoryStream stream = new MemoryStream();
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                writer.Write(m_command);
                // This is 0 on every call made before an answer has been taken in.
                writer.Write(m_returnValue);
                // The count matches the items written, because every Add method stores a type that
                // WriteParameter has a case for.
                writer.Write(m_parameters.Count);
                foreach (object parameter in m_parameters)
                {
                    WriteParameter(writer, parameter);
                }
            }
            return stream.ToArray();
        }

        /// <summary>   Takes the return value and the parameters of ProService's answer. </summary>
        ///
        /// <param name="byteStreamIn"> The answer from ProService. </param>
        ///
        /// <returns>   false, changing nothing, if the answer is cut short, unreadable or of another command. </returns>
        public bool InputFromServer(byte[] byteStreamIn)
        {
            try
            {
                // A null answer throws ArgumentNullException here, which is not among the caught
                // exceptions.
                using (BinaryReader reader = new BinaryReader(new MemoryStream(byteStreamIn)))
                {
                    // An answer for another command is refused before anything in this command
                    // changes.
                    if (reader.ReadInt32() != m_command)
                    {
                        return false;
                    }
                    int returnValue = reader.ReadInt32();
                    // The answer is parsed into locals and stored only once the whole list has
                    // been read, so a failure part way leaves the old return value and parameters
                    // in place. Bytes after the last parameter are ignored.
                    List<object> parameters = ReadList(reader, ReadParameter);
                    m_returnValue = returnValue;
                    m_parameters = parameters;
                    return true;
                }
            }
            catch (Exception e) when (e is IOException || e is FormatException || e is InvalidDataException)
            {
                // A short answer raises EndOfStreamException, which is an IOException, so
                // truncation also ends here.
                return false;
            }
        }

        private static void WriteParameter(BinaryWriter writer, object parameter)
        {
            switch (parameter)
            {
                case int value:
                    writer.Write((byte)ParameterType.Int);
                    writer.Write(value);
                    break;
                case double value:
                    writer.Write((byte)ParameterType.Double);
                    writer.Write(value);
                    break;
                case bool value:
                    writer.Write((byte)ParameterType.Bool);
                    writer.Write(value);
                    break;
                case string value:
                    writer.Write((byte)ParameterType.String);
                    // BinaryWriter writes a string as a 7-bit encoded byte length followed by
                    // UTF-8 bytes, which is the form ReadString reads back.
                    writer.Write(value);
                    break;
                case byte[] value:
                    writer.Write((byte)ParameterType.ByteArray);
                    WriteArray(writer, value, (w, item) => w.Write(item));
                    break;
                case int[] value:
                    writer.Write((byte)ParameterType.IntArray);
                    WriteArray(writer, value, (w, item) => w.Write(item));
                    break;
                case double[] value:
                    writer.Write((byte)ParameterType.DoubleArray);
                    WriteArray(writer, value, (w, item) => w.Write(item));
                    break;
                case PRO_LOCATION[] value:
                    writer.Write((byte)ParameterType.LocationArray);
                    WriteArray(writer, value, WriteLocation);
                    break;
                case PRO_SEGMENT[] value:
                    writer.Write((byte)ParameterType.ProSegmentArray);
                    // PRO_SEGMENT and PRO_XSECTION_SEGMENT share one six-double layout: start X,
                    // Y, Z, then end X, Y, Z. Only the tag tells them apart.
                    WriteArray(writer, value, (w, item) => WriteSegment(w, item.Start, item.End));
                    break;
                case PRO_XSECTION_POLYLINE[] value:
                    writer.Write((byte)ParameterType.ProXSectionPolylineArray);
                    // Only Name crosses the wire, and a null Name is sent and read back as an
                    // empty string.
                    WriteArray(writer, value, (w, item) => w.Write(item.Name ?? string.Empty));
                    break;
                case PRO_XSECTION_SEGMENT[] value:
                    writer.Write((byte)ParameterType.ProXSectionSegmentArray);
                    WriteArray(writer, value, (w, item) => WriteSegment(w, item.Start, item.End));
                    break;
                case PolysegAPIConstants.POLYSEG_NODE value:
                    writer.Write((byte)ParameterType.PolysegNode);
                    // The ints go first, then the doubles, in this field order, and ReadParameter
                    // must read them in the same order.
                    WriteInts(writer, value.segType, value.lr, value.visible, value.breakpoint, value.index, value.ptnum, value.node_prev, value.node_next);
                    WriteDoubles(writer, value.x, value.y, value.z, value.station);
                    break;
                case PolysegAPIConstants.POLYSEG_HEADER value:
                    writer.Write((byte)ParameterType.PolysegHeader);
                    // Here the doubles come before the ints, unlike the node and segment layouts.
                    WriteDoubles(writer, value.min_x, value.min_y, value.max_x, value.max_y, value.chord_def);
                    WriteInts(writer, value.modified, value.npoints, value.color, value.ltype, value.index, value.color_shade);
                    break;
                case PolysegAPIConstants.POLYSEG_SEGMENT value:
                    writer.Write((byte)ParameterType.PolysegSegment);
                    WriteInts(writer, value.segType, value.lr, value.index_cp);
                    WriteDoubles(writer, value.x, value.y, value.z, value.r1, value.r2, value.lc);
                    break;
            }
        }

        private static object ReadParameter(BinaryReader reader)
        {
            // A tag with no case falls to default and throws InvalidDataException, which
            // InputFromServer turns into false.
            switch ((ParameterType)reader.ReadByte())
            {
                case ParameterType.Int:
                    return reader.ReadInt32();
                case ParameterType.Double:
                    return reader.ReadDouble();
                case ParameterType.Bool:
                    return reader.ReadBoolean();
                case ParameterType.String:
                    return reader.ReadString();
                case ParameterType.ByteArray:
                    return ReadList(reader, r => r.ReadByte()).ToArray();
                case ParameterType.IntArray:
                    return ReadList(reader, r => r.ReadInt32()).ToArray();
                case ParameterType.DoubleArray:
                    return ReadList(reader, r => r.ReadDouble()).ToArray();
                case ParameterType.LocationArray:
                    return ReadList(reader, ReadLocation).ToArray();
                case ParameterType.ProSegmentArray:
                    // Object initializers run in written order, so Start takes the first three
                    // doubles and End the next three.
                    return ReadList(reader, r => new PRO_SEGMENT { Start = ReadLocation(r), End = ReadLocation(r) }).ToArray();
                case ParameterType.ProXSectionPolylineArray:
                    return ReadList(reader, r => new PRO_XSECTION_POLYLINE { Name = r.ReadString() }).ToArray();
                case ParameterType.ProXSectionSegmentArray:
                    return ReadList(reader, r => new PRO_XSECTION_SEGMENT { Start = ReadLocation(r), End = ReadLocation(r) }).ToArray();
                case ParameterType.PolysegNode:
                    // Each initializer must follow the write order in WriteParameter field for
                    // field. Swapping two fields of the same type swaps their values with no
                    // error.
                    return new PolysegAPIConstants.POLYSEG_NODE
                    {
                        segType = reader.ReadInt32(), lr = reader.ReadInt32(), visible = reader.ReadInt32(), breakpoint = reader.ReadInt32(),
                        index = reader.ReadInt32(), ptnum = reader.ReadInt32(), node_prev = reader.ReadInt32(), node_next = reader.ReadInt32(),
                        x = reader.ReadDouble(), y = reader.ReadDouble(), z = reader.ReadDouble(), station = reader.ReadDouble()
                    };
                case ParameterType.PolysegHeader:
                    return new PolysegAPIConstants.POLYSEG_HEADER
                    {
                        min_x = reader.ReadDouble(), min_y = reader.ReadDouble(), max_x = reader.ReadDouble(), max_y = reader.ReadDouble(),
                        chord_def = reader.ReadDouble(), modified = reader.ReadInt32(), npoints = reader.ReadInt32(), color = reader.ReadInt32(),
                        ltype = reader.ReadInt32(), index = reader.ReadInt32(), color_shade = reader.ReadInt32()
                    };
                case ParameterType.PolysegSegment:
                    return new PolysegAPIConstants.POLYSEG_SEGMENT
                    {
                        segType = reader.ReadInt32(), lr = reader.ReadInt32(), index_cp = reader.ReadInt32(),
                        x = reader.ReadDouble(), y = reader.ReadDouble(), z = reader.ReadDouble(),
                        r1 = reader.ReadDouble(), r2 = reader.ReadDouble(), lc = reader.ReadDouble()
                    };
                default:
                    throw new InvalidDataException();
            }
        }

        /// <summary>   Writes the length of an array, then each of its items. </summary>
        private static void WriteArray<T>(BinaryWriter writer, T[] items, Action<BinaryWriter, T> writeItem)
        {
            // The length goes first so that ReadList knows how many items follow. An empty array
            // is just a count of 0.
            writer.Write(items.Length);
            foreach (T item in items)
            {
                writeItem(writer, item);
            }
        }

        /// <summary>   Reads a count, then that many items; the stream runs out before a count that is too large. </summary>
        private static List<T> ReadList<T>(BinaryReader reader, Func<BinaryReader, T> readItem)
        {
            int count = reader.ReadInt32();
            // A negative count is refused, and a count of zero gives an empty list.
            if (count < 0)
            {
                throw new InvalidDataException();
            }
            List<T> items = new List<T>();
            for (int i = 0; i < count; i++)
            {
                items.Add(readItem(reader));
            }
            return items;
        }

        private static void WriteInts(BinaryWriter writer, params int[] values)
        {
            foreach (int value in values)
            {
                writer.Write(value);
            }
        }

        private static void WriteDoubles(BinaryWriter writer, params double[] values)
        {
            foreach (double value in values)
            {
                writer.Write(value);
            }
        }

        private static void WriteLocation(BinaryWriter writer, PRO_LOCATION location)
        {
            // Each location takes 24 bytes: X, Y and Z as doubles.
            WriteDoubles(writer, location.X, location.Y, location.Z);
        }

        private static void WriteSegment(BinaryWriter writer, PRO_LOCATION start, PRO_LOCATION end)
        {
            WriteLocation(writer, start);
            WriteLocation(writer, end);
        }

        private static PRO_LOCATION ReadLocation(BinaryReader reader)
        {
            return new PRO_LOCATION { X = reader.ReadDouble(), Y = reader.ReadDouble(), Z = reader.ReadDouble() };
        }
    }
}
