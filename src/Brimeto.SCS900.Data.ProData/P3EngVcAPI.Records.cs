/*
 * Each method packs its arguments, in a fixed order, into a ProDataIPC.IPCCommand with its own
 * command code, and passes it by ref to the shared static serviceModel.ExchangeCommand. It then
 * reads any outgoing values back from that same command. The index given to GetInt, GetDouble,
 * GetByteArray or GetDoubleArray is the argument's position in the order it was added, counting
 * across all types. Ref parameters are sent with their current values and then overwritten from
 * the reply. The int result is always the command's return data, which is separate from the
 * argument positions.
 */
using System;
using System.Runtime.InteropServices;

namespace Brimeto.SCS900.Data.ProData
{
    public static partial class P3EngVcAPI
    {
        /// <summary>
        /// The reply overwrites x, y and z from positions 1 to 3, because position 0 is the index.
        /// </summary>
        public static int TM_TmlGetXYZ(int index, ref double x, ref double y, ref double z)
        {
            ProDataIPC.IPCCommand cmd = new ProDataIPC.IPCCommand((int)ProDataIPC.IPC_COMMANDS.IPC_TMLGETXYZ);

            // Positions read back below depend on this add order, so reordering these calls shifts
            // every GetDouble index.
            cmd.AddInt(index);
            cmd.AddDouble(x);
            cmd.AddDouble(y);
            cmd.AddDouble(z);

            serviceModel.ExchangeCommand(ref cmd);

            x = cmd.GetDouble(1);
            y = cmd.GetDouble(2);
            z = cmd.GetDouble(3);

            return cmd.GetReturnIntData();
        }

        /// <summary>
        /// Sends an index and one int; nothing is read back except the return code.
        /// </summary>
        public static int TM_TmlPutInt(int index, int int_val)
        {
            ProDataIPC.IPCCommand cmd = new ProDataIPC.IPCCommand((int)ProDataIPC.IPC_COMMANDS.IPC_TMLPUTINT);

            cmd.AddInt(index);
            cmd.AddInt(int_val);

            serviceModel.ExchangeCommand(ref cmd);

            return cmd.GetReturnIntData();
        }

        /// <summary>
        /// Same shape as TM_TmlPutInt, but the value travels as a double under its own command
        /// code.
        /// </summary>
        public static int TM_TmlPutDbl(int index, double dbl_val)
        {
            ProDataIPC.IPCCommand cmd = new ProDataIPC.IPCCommand((int)ProDataIPC.IPC_COMMANDS.IPC_TMLPUTDBL);

            cmd.AddInt(index);
            cmd.AddDouble(dbl_val);

            serviceModel.ExchangeCommand(ref cmd);

            return cmd.GetReturnIntData();
        }

        /// <summary>
        /// The four doubles take positions 1 to 4 after the index; only the return code comes back.
        /// </summary>
        public static int TM_TmlPut4Dbl(int index, double val1, double val2, double val3, double val4)
        {
            ProDataIPC.IPCCommand cmd = new ProDataIPC.IPCCommand((int)ProDataIPC.IPC_COMMANDS.IPC_TMLPUT4DBL);

            cmd.AddInt(index);
            cmd.AddDouble(val1);
            cmd.AddDouble(val2);
            cmd.AddDouble(val3);
            cmd.AddDouble(val4);

            serviceModel.ExchangeCommand(ref cmd);

            return cmd.GetReturnIntData();
        }

        /// <summary>
        /// The buffer goes out at position 2, and the reply's position 2 is copied back over it in
        /// place. The buffer must be non-null, and the returned array must hold at least
        /// buffer.Length bytes, or the Array.Copy below throws.
        /// </summary>
        public static int TM_TmlPutString(int index, int count, byte[] buffer)
        {
            ProDataIPC.IPCCommand cmd = new ProDataIPC.IPCCommand((int)ProDataIPC.IPC_COMMANDS.IPC_TMLPUTSTRING);

            cmd.AddInt(index);
            cmd.AddInt(count);
            cmd.AddByteArray(buffer);

            serviceModel.ExchangeCommand(ref cmd);

            Array.Copy(cmd.GetByteArray(2), buffer, buffer.Length);

            return cmd.GetReturnIntData();
        }

        /// <summary>
        /// Write counterpart of TM_TmlGetXYZ; the same index and x, y, z layout, but nothing is
        /// read back.
        /// </summary>
        public static int TM_TmlPutXYZ( int index, double x, double y, double z )
        {
            ProDataIPC.IPCCommand cmd = new ProDataIPC.IPCCommand((int)ProDataIPC.IPC_COMMANDS.IPC_TMLPUTXYZ);

            cmd.AddInt(index);
            cmd.AddDouble(x);
            cmd.AddDouble(y);
            cmd.AddDouble(z);

            serviceModel.ExchangeCommand(ref cmd);

            return cmd.GetReturnIntData();
        }

        /// <summary>
        /// With no leading key argument, the three limits sit at positions 0 to 2 and are replaced
        /// from those slots.
        /// </summary>
        public static int TM_GetMaxObjects( ref int maxRec, ref int maxPt, ref int maxAlphaPt )
        {
            ProDataIPC.IPCCommand cmd = new ProDataIPC.IPCCommand((int)ProDataIPC.IPC_COMMANDS.IPC_GETMAXOBJECTS);

            cmd.AddInt(maxRec);
            cmd.AddInt(maxPt);
            cmd.AddInt(maxAlphaPt);

            serviceModel.ExchangeCommand(ref cmd);

            maxRec = cmd.GetInt(0);
            maxPt = cmd.GetInt(1);
            maxAlphaPt = cmd.GetInt(2);

            return cmd.GetReturnIntData();
        }

        /// <summary>
        /// updateIni is sent first, so it takes position 0 ahead of the three limits.
        /// </summary>
        public static int TM_SetMaxObjects( int updateIni, int maxRec, int maxPt, int maxAlphaPt )
        {
            ProDataIPC.IPCCommand cmd = new ProDataIPC.IPCCommand((int)ProDataIPC.IPC_COMMANDS.IPC_SETMAXOBJECTS);

            cmd.AddInt(updateIni);
            cmd.AddInt(maxRec);
            cmd.AddInt(maxPt);
            cmd.AddInt(maxAlphaPt);

            serviceModel.ExchangeCommand(ref cmd);

            return cmd.GetReturnIntData();
        }

        /// <summary>
        /// units fills position 0, and the three factors are sent and then replaced from positions
        /// 1 to 3.
        /// </summary>
        public static int TM_GetConversionFactors(int units, ref double distance, ref double area, ref double volume)
        {
            ProDataIPC.IPCCommand cmd = new ProDataIPC.IPCCommand((int)ProDataIPC.IPC_COMMANDS.IPC_GETCONVERSIONFACTORS);

            cmd.AddInt(units);
            cmd.AddDouble(distance);
            cmd.AddDouble(area);
            cmd.AddDouble(volume);

            serviceModel.ExchangeCommand(ref cmd);

            distance = cmd.GetDouble(1);
            area = cmd.GetDouble(2);
            volume = cmd.GetDouble(3);

            return cmd.GetReturnIntData();
        }

        /// <summary>
        /// Same layout as TM_GetConversionFactors under a different command code, with no values
        /// read back.
        /// </summary>
        public static int TM_SetConversionFactors(int units, double distance, double area, double volume)
        {
            ProDataIPC.IPCCommand cmd = new ProDataIPC.IPCCommand((int)ProDataIPC.IPC_COMMANDS.IPC_SETCONVERSIONFACTORS);

            cmd.AddInt(units);
            cmd.AddDouble(distance);
            cmd.AddDouble(area);
            cmd.AddDouble(volume);

            serviceModel.ExchangeCommand(ref cmd);

            return cmd.GetReturnIntData();
        }

        /// <summary>
        /// rec takes position 0, and the nine ref values go out and are replaced from positions 1
        /// to 9 in the order they are declared.
        /// </summary>
        public static int TM_GetRecInfo(int rec, ref int type, ref int layer, ref int color, ref int ltype, ref int refRec, ref int group, ref int view, ref int flags, ref int count)
        {
            ProDataIPC.IPCCommand cmd = new ProDataIPC.IPCCommand((int)ProDataIPC.IPC_COMMANDS.IPC_GETRECINFO);

            cmd.AddInt(rec);
            cmd.AddInt(type);
            cmd.AddInt(layer);
            cmd.AddInt(color);
            cmd.AddInt(ltype);
            cmd.AddInt(refRec);
            cmd.AddInt(group);
            cmd.AddInt(view);
            cmd.AddInt(flags);
            cmd.AddInt(count);

            serviceModel.ExchangeCommand(ref cmd);

            type = cmd.GetInt(1);
            layer = cmd.GetInt(2);
            color = cmd.GetInt(3);
            ltype = cmd.GetInt(4);
            refRec = cmd.GetInt(5);
            group = cmd.GetInt(6);
            view = cmd.GetInt(7);
            flags = cmd.GetInt(8);
            count = cmd.GetInt(9);

            return cmd.GetReturnIntData();
        }

        /// <summary>
        /// Only the return data comes back, so whatever result the service gives for this rec and
        /// elem is what the caller sees.
        /// </summary>
        public static int TM_ValidRec(int rec, int elem)
        {
            ProDataIPC.IPCCommand cmd = new ProDataIPC.IPCCommand((int)ProDataIPC.IPC_COMMANDS.IPC_VALIDREC);

            cmd.AddInt(rec);
            cmd.AddInt(elem);

            serviceModel.ExchangeCommand(ref cmd);

            return cmd.GetReturnIntData();
        }

        /// <summary>
        /// Works like TM_TmlPutString: name goes out at position 2 and is overwritten from the
        /// reply. It needs a non-null array, and the reply must hold at least name.Length bytes.
        /// </summary>
        public static int TM_PutRecName(int rec, int count, byte[] name)
        {
            ProDataIPC.IPCCommand cmd = new ProDataIPC.IPCCommand((int)ProDataIPC.IPC_COMMANDS.IPC_PUTRECNAME);

            cmd.AddInt(rec);
            cmd.AddInt(count);
            cmd.AddByteArray(name);

            serviceModel.ExchangeCommand(ref cmd);

            Array.Copy(cmd.GetByteArray(2), name, name.Length);

            return cmd.GetReturnIntData();
        }

        /// <summary>
        /// Sends only rec; the return data is the sole result.
        /// </summary>
        public static int TM_DeleteRecs(int rec)
        {
            ProDataIPC.IPCCommand cmd = new ProDataIPC.IPCCommand((int)ProDataIPC.IPC_COMMANDS.IPC_DELETERECS);

            cmd.AddInt(rec);

            serviceModel.ExchangeCommand(ref cmd);

            return cmd.GetReturnIntData();
        }

        /// <summary>
        /// This overload sends the pointer itself, cast to int, as a plain int argument. Nothing is
        /// written back through it.
        /// </summary>
        public static int TM_PlineAddCurveCp(int rec, int cp, int curve_type, IntPtr attr)
        {
            ProDataIPC.IPCCommand cmd = new ProDataIPC.IPCCommand((int)ProDataIPC.IPC_COMMANDS.IPC_PLINEADDCURVECP);

            cmd.AddInt(rec);
            cmd.AddInt(cp);
            cmd.AddInt(curve_type);
            cmd.AddInt((int)attr);

            serviceModel.ExchangeCommand(ref cmd);

            return cmd.GetReturnIntData();
        }

        /// <summary>
        /// This overload sends attr as a double array at position 3 and copies the reply's position
        /// 3 back into it. The reply must hold at least attr.Length values.
        /// </summary>
        public static int TM_PlineAddCurveCp(int rec, int cp, int curve_type, double[] attr)
        {
            ProDataIPC.IPCCommand cmd = new ProDataIPC.IPCCommand((int)ProDataIPC.IPC_COMMANDS.IPC_PLINEADDCURVECP);

            cmd.AddInt(rec);
            cmd.AddInt(cp);
            cmd.AddInt(curve_type);
            cmd.AddDoubleArray(attr);

            serviceModel.ExchangeCommand(ref cmd);

            Array.Copy(cmd.GetDoubleArray(3), attr, attr.Length);

            return cmd.GetReturnIntData();
        }

        /// <summary>
        /// The reply's doubles are written to unmanaged memory at attr. Marshal.Copy writes as many
        /// values as the reply holds, so the caller must reserve room for that count.
        /// </summary>
        public static int TM_PlineGetCurveCp(int rec, int cp, ref int curve_type, IntPtr attr)
        {
            ProDataIPC.IPCCommand cmd = new ProDataIPC.IPCCommand((int)ProDataIPC.IPC_COMMANDS.IPC_PLINEGETCURVECP);

            cmd.AddInt(rec);
            cmd.AddInt(cp);
            cmd.AddInt(curve_type);
            // An empty array holds position 3, so the reply's double array can be read at index 3.
            cmd.AddDoubleArray(new double[0]);

            serviceModel.ExchangeCommand(ref cmd);

            // curve_type comes back from position 2, after rec and cp.
            curve_type = cmd.GetInt(2);
            double[] values = cmd.GetDoubleArray(3);
            Marshal.Copy(values, 0, attr, values.Length);

            return cmd.GetReturnIntData();
        }

        /// <summary>
        /// Managed counterpart of the IntPtr overload: attr is sent as-is and refilled with
        /// attr.Length values from position 3.
        /// </summary>
        public static int TM_PlineGetCurveCp(int rec, int cp, ref int curve_type, double[] attr)
        {
            ProDataIPC.IPCCommand cmd = new ProDataIPC.IPCCommand((int)ProDataIPC.IPC_COMMANDS.IPC_PLINEGETCURVECP);

            cmd.AddInt(rec);
            cmd.AddInt(cp);
            cmd.AddInt(curve_type);
            cmd.AddDoubleArray(attr);

            serviceModel.ExchangeCommand(ref cmd);

            curve_type = cmd.GetInt(2);
            Array.Copy(cmd.GetDoubleArray(3), attr, attr.Length);

            return cmd.GetReturnIntData();
        }

        /// <summary>
        /// The two ints take positions 0 and 1, so x and y are replaced from positions 2 and 3.
        /// </summary>
        public static int TM_PlineGetCp(int rec, int cp, ref double x, ref double y)
        {
            ProDataIPC.IPCCommand cmd = new ProDataIPC.IPCCommand((int)ProDataIPC.IPC_COMMANDS.IPC_PLINEGETCP);

            cmd.AddInt(rec);
            cmd.AddInt(cp);
            cmd.AddDouble(x);
            cmd.AddDouble(y);

            serviceModel.ExchangeCommand(ref cmd);

            x = cmd.GetDouble(2);
            y = cmd.GetDouble(3);

            return cmd.GetReturnIntData();
        }

        /// <summary>
        /// Coordinates come first here, then rec and cp, which is the reverse of TM_PlineGetCp;
        /// only the return code is read.
        /// </summary>
        public static int TM_PlineAddCp(double x, double y, int rec, int cp)
        {
            ProDataIPC.IPCCommand cmd = new ProDataIPC.IPCCommand((int)ProDataIPC.IPC_COMMANDS.IPC_PLINEADDCP);

            cmd.AddDouble(x);
            cmd.AddDouble(y);
            cmd.AddInt(rec);
            cmd.AddInt(cp);

            serviceModel.ExchangeCommand(ref cmd);

            return cmd.GetReturnIntData();
        }

        /// <summary>
        /// Same argument layout as TM_PlineAddCp, sent under the move command code.
        /// </summary>
        public static int TM_PlineMoveCp(double x, double y, int rec, int cp)
        {
            ProDataIPC.IPCCommand cmd = new ProDataIPC.IPCCommand((int)ProDataIPC.IPC_COMMANDS.IPC_PLINEMOVECP);

            cmd.AddDouble(x);
            cmd.AddDouble(y);
            cmd.AddInt(rec);
            cmd.AddInt(cp);

            serviceModel.ExchangeCommand(ref cmd);

            return cmd.GetReturnIntData();
        }

    }
}
