/*
 * Wraps alignment and polyline-segment operations as calls to a separate service, marshalling each
 * call through a ProDataIPC.IPCCommand. Every method follows the same path: it builds a command
 * from a fixed opcode, adds every argument in signature order (including ref values and output
 * buffers), and sends it with the shared static serviceModel.ExchangeCommand. It then reads the
 * results back by zero-based slot position. A slot's index is the position at which that value was
 * added, so the order of Add calls and the Get indexes must change together. The int each method
 * returns is GetReturnIntData from the reply, not one of the output values.
 */
namespace Brimeto.SCS900.Data.ProData
{
    using System;

    public static partial class P3EngVcAPI
    {
        /// <summary>
        /// polysegIn goes in slot 0 and polysegOut in slot 1, so the copy's handle is read back
        /// from slot 1. The incoming value of polysegOut is still sent, because it fills that slot.
        /// </summary>
        public static int TM_CopyPolyseg(int polysegIn, ref int polysegOut)
        {
            // The constructor argument is the opcode that selects the operation on the service
            // side. Each method in this class uses a different number, so copying a method without
            // changing it would call the wrong operation.
            ProDataIPC.IPCCommand command = new ProDataIPC.IPCCommand(59);
            command.AddInt(polysegIn);
            command.AddInt(polysegOut);
            serviceModel.ExchangeCommand(ref command);
            polysegOut = command.GetInt(1);
            return command.GetReturnIntData();
        }

        /// <summary>
        /// The slots are staBeg 0, iHal 1, halRec 2, name 3 and no_memory 4. The reply's byte array
        /// in slot 3 is copied over the caller's name buffer for name.Length bytes. That buffer
        /// keeps its size, and Array.Copy throws if the returned array is shorter than that length.
        /// </summary>
        public static int TM_EditHal(double staBeg, int iHal, int halRec, byte[] name, ref int no_memory)
        {
            ProDataIPC.IPCCommand command = new ProDataIPC.IPCCommand(66);
            command.AddDouble(staBeg);
            command.AddInt(iHal);
            command.AddInt(halRec);
            command.AddByteArray(name);
            command.AddInt(no_memory);
            serviceModel.ExchangeCommand(ref command);
            Array.Copy(command.GetByteArray(3), name, name.Length);
            no_memory = command.GetInt(4);
            return command.GetReturnIntData();
        }

        /// <summary>
        /// Only iHal is an input here. The ref values and strName are still added so that they take
        /// slots 1 to 5, and the outputs are read back from those same slots. The caller's strName
        /// length sets how many bytes are copied from the reply.
        /// </summary>
        public static int TM_GetHal(int iHal, ref double staBeg, ref int noffsets, ref int nequations, ref int halRec, byte[] strName)
        {
            ProDataIPC.IPCCommand command = new ProDataIPC.IPCCommand(64);
            command.AddInt(iHal);
            command.AddDouble(staBeg);
            command.AddInt(noffsets);
            command.AddInt(nequations);
            command.AddInt(halRec);
            command.AddByteArray(strName);
            serviceModel.ExchangeCommand(ref command);
            staBeg = command.GetDouble(1);
            noffsets = command.GetInt(2);
            nequations = command.GetInt(3);
            halRec = command.GetInt(4);
            Array.Copy(command.GetByteArray(5), strName, strName.Length);
            return command.GetReturnIntData();
        }

        /// <summary>
        /// name occupies slot 0 and iHal slot 1. The name buffer is overwritten with the reply's
        /// slot 0 bytes even though it serves as the lookup key.
        /// </summary>
        public static int TM_GetHalIndex(byte[] name, ref int iHal)
        {
            ProDataIPC.IPCCommand command = new ProDataIPC.IPCCommand(63);
            command.AddByteArray(name);
            command.AddInt(iHal);
            serviceModel.ExchangeCommand(ref command);
            Array.Copy(command.GetByteArray(0), name, name.Length);
            iHal = command.GetInt(1);
            return command.GetReturnIntData();
        }

        /// <summary>
        /// polyseg takes slot 0, which shifts every output by one. The four extent doubles come
        /// from slots 1 to 4, chord_def from 5, and the six ints from 6 to 11, in the same order
        /// they were added.
        /// </summary>
        public static int TM_GetHeaderPolyseg(int polyseg, ref double min_x, ref double min_y, ref double max_x, ref double max_y, ref double chord_def, ref int modified, ref int npoints, ref int color, ref int ltype, ref int index, ref int color_shade)
        {
            ProDataIPC.IPCCommand command = new ProDataIPC.IPCCommand(60);
            command.AddInt(polyseg);
            command.AddDouble(min_x);
            command.AddDouble(min_y);
            command.AddDouble(max_x);
            command.AddDouble(max_y);
            command.AddDouble(chord_def);
            command.AddInt(modified);
            command.AddInt(npoints);
            command.AddInt(color);
            command.AddInt(ltype);
            command.AddInt(index);
            command.AddInt(color_shade);
            serviceModel.ExchangeCommand(ref command);
            min_x = command.GetDouble(1);
            min_y = command.GetDouble(2);
            max_x = command.GetDouble(3);
            max_y = command.GetDouble(4);
            chord_def = command.GetDouble(5);
            modified = command.GetInt(6);
            npoints = command.GetInt(7);
            color = command.GetInt(8);
            ltype = command.GetInt(9);
            index = command.GetInt(10);
            color_shade = command.GetInt(11);
            return command.GetReturnIntData();
        }

        /// <summary>
        /// polyseg, node and bufLen fill slots 0 to 2, so outputs start at slot 3 (x) and run
        /// through slot 12 (description). bufLen is sent exactly as passed and is not derived from
        /// description.Length. The copy back into description uses the caller's array length.
        /// </summary>
        public static int TM_GetPointPolyseg(int polyseg, int node, int bufLen, ref double x, ref double y, ref double z, ref int visible, ref int hatype, ref int dtype, ref int vatype, ref int index, ref int ptnum, byte[] description)
        {
            ProDataIPC.IPCCommand command = new ProDataIPC.IPCCommand(61);
            command.AddInt(polyseg);
            command.AddInt(node);
            command.AddInt(bufLen);
            command.AddDouble(x);
            command.AddDouble(y);
            command.AddDouble(z);
            command.AddInt(visible);
            command.AddInt(hatype);
            command.AddInt(dtype);
            command.AddInt(vatype);
            command.AddInt(index);
            command.AddInt(ptnum);
            command.AddByteArray(description);
            serviceModel.ExchangeCommand(ref command);
            x = command.GetDouble(3);
            y = command.GetDouble(4);
            z = command.GetDouble(5);
            visible = command.GetInt(6);
            hatype = command.GetInt(7);
            dtype = command.GetInt(8);
            vatype = command.GetInt(9);
            index = command.GetInt(10);
            ptnum = command.GetInt(11);
            Array.Copy(command.GetByteArray(12), description, description.Length);
            return command.GetReturnIntData();
        }

        /// <summary>
        /// description is sent with AddString and is never read back, unlike the byte-array buffers
        /// in the other methods. Eleven values precede it, so node lands in slot 12 and no_memory
        /// in slot 13.
        /// </summary>
        public static int TM_InsertPointPolyseg(double x, double y, double z, int polyseg, int node_prev, int visible, int hatype, int dtype, int vatype, int index, int count, string description, ref int node, ref int no_memory)
        {
            ProDataIPC.IPCCommand command = new ProDataIPC.IPCCommand(62);
            command.AddDouble(x);
            command.AddDouble(y);
            command.AddDouble(z);
            command.AddInt(polyseg);
            command.AddInt(node_prev);
            command.AddInt(visible);
            command.AddInt(hatype);
            command.AddInt(dtype);
            command.AddInt(vatype);
            command.AddInt(index);
            command.AddInt(count);
            command.AddString(description);
            command.AddInt(node);
            command.AddInt(no_memory);
            serviceModel.ExchangeCommand(ref command);
            node = command.GetInt(12);
            no_memory = command.GetInt(13);
            return command.GetReturnIntData();
        }

        /// <summary>
        /// length and ihal take slots 0 and 1, so station and segment are read from slots 2 and 3.
        /// </summary>
        public static int TM_LengthToStationHal(double length, int ihal, ref double station, ref int segment)
        {
            ProDataIPC.IPCCommand command = new ProDataIPC.IPCCommand(67);
            command.AddDouble(length);
            command.AddInt(ihal);
            command.AddDouble(station);
            command.AddInt(segment);
            serviceModel.ExchangeCommand(ref command);
            station = command.GetDouble(2);
            segment = command.GetInt(3);
            return command.GetReturnIntData();
        }

        /// <summary>
        /// The xyzPt struct is flattened into three doubles in slots 3 to 5 and rebuilt field by
        /// field from the reply. Because it is passed by ref, the caller's struct is updated in
        /// place. tParm, fParm and gParm follow in slots 6 to 8.
        /// </summary>
        public static int TM_LocateStationOnPolyseg(int polyseg, double station, ref int node, ref P3EngVcAPIContants.tmPOINT3D xyzPt, ref double tParm, ref double fParm, ref double gParm)
        {
            ProDataIPC.IPCCommand command = new ProDataIPC.IPCCommand(56);
            command.AddInt(polyseg);
            command.AddDouble(station);
            command.AddInt(node);
            command.AddDouble(xyzPt.x);
            command.AddDouble(xyzPt.y);
            command.AddDouble(xyzPt.z);
            command.AddDouble(tParm);
            command.AddDouble(fParm);
            command.AddDouble(gParm);
            serviceModel.ExchangeCommand(ref command);
            node = command.GetInt(2);
            xyzPt.x = command.GetDouble(3);
            xyzPt.y = command.GetDouble(4);
            xyzPt.z = command.GetDouble(5);
            tParm = command.GetDouble(6);
            fParm = command.GetDouble(7);
            gParm = command.GetDouble(8);
            return command.GetReturnIntData();
        }

        /// <summary>
        /// node_beg and node_end are read from slots 1 and 2, after polyseg in slot 0.
        /// </summary>
        public static int TM_PolysegHead(int polyseg, ref int node_beg, ref int node_end)
        {
            ProDataIPC.IPCCommand command = new ProDataIPC.IPCCommand(57);
            command.AddInt(polyseg);
            command.AddInt(node_beg);
            command.AddInt(node_end);
            serviceModel.ExchangeCommand(ref command);
            node_beg = command.GetInt(1);
            node_end = command.GetInt(2);
            return command.GetReturnIntData();
        }

        /// <summary>
        /// node is the only input, in slot 0. The eight ints come back from slots 1 to 8 and x, y,
        /// z and station from slots 9 to 12. Inserting a new field anywhere in the Add sequence
        /// would shift every later Get index.
        /// </summary>
        public static int TM_PolysegNode(int node, ref int segType, ref int lr, ref int visible, ref int breakpoint, ref int index, ref int ptnum, ref int node_prev, ref int node_next, ref double x, ref double y, ref double z, ref double station)
        {
            ProDataIPC.IPCCommand command = new ProDataIPC.IPCCommand(58);
            command.AddInt(node);
            command.AddInt(segType);
            command.AddInt(lr);
            command.AddInt(visible);
            command.AddInt(breakpoint);
            command.AddInt(index);
            command.AddInt(ptnum);
            command.AddInt(node_prev);
            command.AddInt(node_next);
            command.AddDouble(x);
            command.AddDouble(y);
            command.AddDouble(z);
            command.AddDouble(station);
            serviceModel.ExchangeCommand(ref command);
            segType = command.GetInt(1);
            lr = command.GetInt(2);
            visible = command.GetInt(3);
            breakpoint = command.GetInt(4);
            index = command.GetInt(5);
            ptnum = command.GetInt(6);
            node_prev = command.GetInt(7);
            node_next = command.GetInt(8);
            x = command.GetDouble(9);
            y = command.GetDouble(10);
            z = command.GetDouble(11);
            station = command.GetDouble(12);
            return command.GetReturnIntData();
        }

        /// <summary>
        /// The slots are staBeg 0, halRec 1, name 2, iHal 3 and no_memory 4. The returned name
        /// bytes overwrite the caller's buffer up to its own length, and iHal is taken from slot 3
        /// of the reply.
        /// </summary>
        public static int TM_SaveHal(double staBeg, int halRec, byte[] name, ref int iHal, ref int no_memory)
        {
            ProDataIPC.IPCCommand command = new ProDataIPC.IPCCommand(65);
            command.AddDouble(staBeg);
            command.AddInt(halRec);
            command.AddByteArray(name);
            command.AddInt(iHal);
            command.AddInt(no_memory);
            serviceModel.ExchangeCommand(ref command);
            Array.Copy(command.GetByteArray(2), name, name.Length);
            iHal = command.GetInt(3);
            no_memory = command.GetInt(4);
            return command.GetReturnIntData();
        }
    }
}
