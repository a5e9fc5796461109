/*
 * Passes calls from managed code to a service process over IPC, through one static ProServiceModel
 * that Init creates and Destroy releases. Each TM_ method builds an IPCCommand tagged with a fixed
 * numeric id and adds its arguments in parameter order. It then calls ExchangeCommand and reads
 * results back by the same zero-based argument positions, writing them into ref parameters and
 * into the caller's arrays. It returns the command's integer return data. Init must run before any
 * TM_ call, since every call uses the shared serviceModel field.
 */
using System;
using ProDataIPC;

namespace Brimeto.SCS900.Data.ProData
{
    public static partial class P3EngVcAPI
    {
        /// <summary>
        /// Shared by every TM_ method; null before Init and after Destroy.
        /// </summary>
        private static ProDataIPC.ProServiceModel serviceModel;

        /// <summary>
        /// Creates and initializes a new service model, first tearing down any existing one so that
        /// at most one instance is ever held.
        /// </summary>
        public static void Init()
        {
            if (serviceModel != null)
            {
                Destroy();
            }
            serviceModel = new ProDataIPC.ProServiceModel();
            serviceModel.Initialize();
        }

        /// <summary>
        /// Calls Exit on the current model, so it needs a prior Init: with a null field the call
        /// throws. The finally block clears the field even if Exit throws, which lets a later Init
        /// start fresh.
        /// </summary>
        public static void Destroy()
        {
            try
            {
                serviceModel.Exit();
            }
            finally
            {
                serviceModel = null;
            }
        }

        /// <summary>
        /// Linear search that returns the index of the first byte equal to value, or -1 for a null
        /// array, an empty array or no match; for example, {5,7,7} with value 7 gives 1.
        /// </summary>
        public static int IndexOfBytes(byte[] bytes, byte value)
        {
            if (bytes == null)
            {
                return -1;
            }
            if (bytes.Length == 0)
            {
                return -1;
            }
            int i = 0;
            while (i < bytes.Length)
            {
                if (bytes[i] == value)
                {
                    return i;
                }
                i++;
            }
            return -1;
        }

        /// <summary>
        /// Any non-negative number counts as valid, so 0 passes and -1 fails.
        /// </summary>
        public static bool IsValidRoadway(int nRoadway)
        {
            return nRoadway >= 0;
        }

        /// <summary>
        /// Command 1 sends ci and replaces it with the value at argument position 0 after the
        /// exchange.
        /// </summary>
        public static int TM_ContextCreate(ref int ci)
        {
            // The constructor argument is the command id; each wrapper uses its own distinct
            // number from 1 to 20.
            IPCCommand command = new IPCCommand(1);
            command.AddInt(ci);
            serviceModel.ExchangeCommand(ref command);
            ci = command.GetInt(0);
            return command.GetReturnIntData();
        }

        public static int TM_ContextDestroy(int ci)
        {
            IPCCommand command = new IPCCommand(2);
            command.AddInt(ci);
            serviceModel.ExchangeCommand(ref command);
            return command.GetReturnIntData();
        }

        /// <summary>
        /// The filename bytes and lockStatus go out as positions 0 and 1, and both are overwritten
        /// in place from the reply.
        /// </summary>
        public static int TM_ReadProject(byte[] fname, ref int lockStatus)
        {
            IPCCommand command = new IPCCommand(3);
            command.AddByteArray(fname);
            command.AddInt(lockStatus);
            serviceModel.ExchangeCommand(ref command);
            // Array.Copy copies exactly fname.Length elements, so the returned array must be at
            // least that long or Array.Copy throws; extra returned bytes are dropped.
            Array.Copy(command.GetByteArray(0), fname, fname.Length);
            lockStatus = command.GetInt(1);
            return command.GetReturnIntData();
        }

        /// <summary>
        /// Takes no arguments and only returns the result code.
        /// </summary>
        public static int TM_CloseProject()
        {
            IPCCommand command = new IPCCommand(4);
            serviceModel.ExchangeCommand(ref command);
            return command.GetReturnIntData();
        }

        /// <summary>
        /// Looks up name; the layer value comes back at position 1, and name is refreshed from
        /// position 0.
        /// </summary>
        public static int TM_GetLayerIndex(byte[] name, ref int layer)
        {
            IPCCommand command = new IPCCommand(5);
            command.AddByteArray(name);
            command.AddInt(layer);
            serviceModel.ExchangeCommand(ref command);
            Array.Copy(command.GetByteArray(0), name, name.Length);
            layer = command.GetInt(1);
            return command.GetReturnIntData();
        }

        /// <summary>
        /// Reads into lname: the reply's position 0 overwrites the caller's buffer, up to its
        /// existing length.
        /// </summary>
        public static int TM_GetCurrentLayer(byte[] lname)
        {
            IPCCommand command = new IPCCommand(6);
            command.AddByteArray(lname);
            serviceModel.ExchangeCommand(ref command);
            Array.Copy(command.GetByteArray(0), lname, lname.Length);
            return command.GetReturnIntData();
        }

        /// <summary>
        /// Sends lname and, like TM_GetCurrentLayer, copies position 0 back into the same buffer
        /// afterwards.
        /// </summary>
        public static int TM_SetCurrentLayer(byte[] lname)
        {
            IPCCommand command = new IPCCommand(7);
            command.AddByteArray(lname);
            serviceModel.ExchangeCommand(ref command);
            Array.Copy(command.GetByteArray(0), lname, lname.Length);
            return command.GetReturnIntData();
        }

        public static int TM_GetUnits(ref int units)
        {
            IPCCommand command = new IPCCommand(8);
            command.AddInt(units);
            serviceModel.ExchangeCommand(ref command);
            units = command.GetInt(0);
            return command.GetReturnIntData();
        }

        /// <summary>
        /// units is position 0, and the two arrays are positions 1 and 2; both arrays are filled in
        /// place, so the caller must size them beforehand.
        /// </summary>
        public static int TM_GetProjectUnits(ref int units, int[] sheetUnits, int[] scaling)
        {
            IPCCommand command = new IPCCommand(9);
            command.AddInt(units);
            command.AddIntArray(sheetUnits);
            command.AddIntArray(scaling);
            serviceModel.ExchangeCommand(ref command);
            units = command.GetInt(0);
            Array.Copy(command.GetIntArray(1), sheetUnits, sheetUnits.Length);
            Array.Copy(command.GetIntArray(2), scaling, scaling.Length);
            return command.GetReturnIntData();
        }

        /// <summary>
        /// units is passed by value and never read back, but the two arrays are still overwritten
        /// from the reply.
        /// </summary>
        public static int TM_SetProjectUnits(int units, int[] sheetUnits, int[] scaling)
        {
            IPCCommand command = new IPCCommand(10);
            command.AddInt(units);
            command.AddIntArray(sheetUnits);
            command.AddIntArray(scaling);
            serviceModel.ExchangeCommand(ref command);
            Array.Copy(command.GetIntArray(1), sheetUnits, sheetUnits.Length);
            Array.Copy(command.GetIntArray(2), scaling, scaling.Length);
            return command.GetReturnIntData();
        }

        /// <summary>
        /// chord_def is added first as a double, so the seven ints occupy positions 1 to 7 and are
        /// read back by those indexes.
        /// </summary>
        public static int TM_GetCogoSettings(ref double chord_def, ref int cogo_ang, ref int cogo_dms, ref int cogo_ns, ref int cogo_fq, ref int cogo_ha, ref int cogo_va, ref int cogo_dist)
        {
            IPCCommand command = new IPCCommand(11);
            command.AddDouble(chord_def);
            command.AddInt(cogo_ang);
            command.AddInt(cogo_dms);
            command.AddInt(cogo_ns);
            command.AddInt(cogo_fq);
            command.AddInt(cogo_ha);
            command.AddInt(cogo_va);
            command.AddInt(cogo_dist);
            serviceModel.ExchangeCommand(ref command);
            chord_def = command.GetDouble(0);
            cogo_ang = command.GetInt(1);
            cogo_dms = command.GetInt(2);
            cogo_ns = command.GetInt(3);
            cogo_fq = command.GetInt(4);
            cogo_ha = command.GetInt(5);
            cogo_va = command.GetInt(6);
            cogo_dist = command.GetInt(7);
            return command.GetReturnIntData();
        }

        /// <summary>
        /// Sends the same eight values as TM_GetCogoSettings under id 12 but reads nothing back
        /// except the result code.
        /// </summary>
        public static int TM_SetCogoSettings(double chord_def, int cogo_ang, int cogo_dms, int cogo_ns, int cogo_fq, int cogo_ha, int cogo_va, int cogo_dist)
        {
            IPCCommand command = new IPCCommand(12);
            command.AddDouble(chord_def);
            command.AddInt(cogo_ang);
            command.AddInt(cogo_dms);
            command.AddInt(cogo_ns);
            command.AddInt(cogo_fq);
            command.AddInt(cogo_ha);
            command.AddInt(cogo_va);
            command.AddInt(cogo_dist);
            serviceModel.ExchangeCommand(ref command);
            return command.GetReturnIntData();
        }

        /// <summary>
        /// Only name is copied back; iVar at position 1 is send-only.
        /// </summary>
        public static int TM_AddIntProjVar(byte[] name, int iVar)
        {
            IPCCommand command = new IPCCommand(13);
            command.AddByteArray(name);
            command.AddInt(iVar);
            serviceModel.ExchangeCommand(ref command);
            Array.Copy(command.GetByteArray(0), name, name.Length);
            return command.GetReturnIntData();
        }

        /// <summary>
        /// count sits at position 1 between the two byte arrays, so str is read back from position
        /// 2, not 1.
        /// </summary>
        public static int TM_AddStringProjVar(byte[] name, int count, byte[] str)
        {
            IPCCommand command = new IPCCommand(14);
            command.AddByteArray(name);
            command.AddInt(count);
            command.AddByteArray(str);
            serviceModel.ExchangeCommand(ref command);
            Array.Copy(command.GetByteArray(0), name, name.Length);
            Array.Copy(command.GetByteArray(2), str, str.Length);
            return command.GetReturnIntData();
        }

        /// <summary>
        /// Both iVar and type are sent and then replaced from positions 1 and 2.
        /// </summary>
        public static int TM_GetIntProjVar(byte[] name, ref int iVar, ref int type)
        {
            IPCCommand command = new IPCCommand(15);
            command.AddByteArray(name);
            command.AddInt(iVar);
            command.AddInt(type);
            serviceModel.ExchangeCommand(ref command);
            Array.Copy(command.GetByteArray(0), name, name.Length);
            iVar = command.GetInt(1);
            type = command.GetInt(2);
            return command.GetReturnIntData();
        }

        /// <summary>
        /// bufLen at position 1 is send-only, while type and desc come back from positions 2 and 3.
        /// </summary>
        public static int TM_GetStringProjVar(byte[] fname, int bufLen, ref int type, byte[] desc)
        {
            IPCCommand command = new IPCCommand(16);
            command.AddByteArray(fname);
            command.AddInt(bufLen);
            command.AddInt(type);
            command.AddByteArray(desc);
            serviceModel.ExchangeCommand(ref command);
            Array.Copy(command.GetByteArray(0), fname, fname.Length);
            type = command.GetInt(2);
            Array.Copy(command.GetByteArray(3), desc, desc.Length);
            return command.GetReturnIntData();
        }

        /// <summary>
        /// index is position 0 and is not read back; the value comes from position 1.
        /// </summary>
        public static int TM_TmlGetInt(int index, ref int int_val)
        {
            IPCCommand command = new IPCCommand(17);
            command.AddInt(index);
            command.AddInt(int_val);
            serviceModel.ExchangeCommand(ref command);
            int_val = command.GetInt(1);
            return command.GetReturnIntData();
        }

        /// <summary>
        /// Same layout as TM_TmlGetInt, with the value read as a double.
        /// </summary>
        public static int TM_TmlGetDbl(int index, ref double dbl_val)
        {
            IPCCommand command = new IPCCommand(18);
            command.AddInt(index);
            command.AddDouble(dbl_val);
            serviceModel.ExchangeCommand(ref command);
            dbl_val = command.GetDouble(1);
            return command.GetReturnIntData();
        }

        /// <summary>
        /// index is position 0, so the four doubles are read back from positions 1 to 4 in
        /// parameter order.
        /// </summary>
        public static int TM_TmlGet4Dbl(int index, ref double val1, ref double val2, ref double val3, ref double val4)
        {
            IPCCommand command = new IPCCommand(19);
            command.AddInt(index);
            command.AddDouble(val1);
            command.AddDouble(val2);
            command.AddDouble(val3);
            command.AddDouble(val4);
            serviceModel.ExchangeCommand(ref command);
            val1 = command.GetDouble(1);
            val2 = command.GetDouble(2);
            val3 = command.GetDouble(3);
            val4 = command.GetDouble(4);
            return command.GetReturnIntData();
        }

        /// <summary>
        /// buffer is the third argument, after index and bufLen, so its reply is at position 2;
        /// only buffer.Length bytes are copied back, whatever bufLen says.
        /// </summary>
        public static int TM_TmlGetString(int index, int bufLen, byte[] buffer)
        {
            IPCCommand command = new IPCCommand(20);
            command.AddInt(index);
            command.AddInt(bufLen);
            command.AddByteArray(buffer);
            serviceModel.ExchangeCommand(ref command);
            Array.Copy(command.GetByteArray(2), buffer, buffer.Length);
            return command.GetReturnIntData();
        }
    }
}
