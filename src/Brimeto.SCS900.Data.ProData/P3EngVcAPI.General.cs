/*
 * Wraps calls to a separate process: each method builds an IPCCommand with its own fixed command
 * code, appends every argument in parameter order, and sends it through the shared serviceModel
 * with ExchangeCommand. Afterwards, each ref parameter and byte buffer is read back from the slot
 * matching its position in the append order, counting from zero. The integer the method returns
 * comes from GetReturnIntData. Ref parameters are sent with their current values as well, so the
 * slot numbering stays aligned with the parameter list. Byte buffers are filled in place rather
 * than replaced.
 */
using System;
using ProDataIPC;

namespace Brimeto.SCS900.Data.ProData
{
    public static partial class P3EngVcAPI
    {
        #region General APIs

        #region Road APIs
        //This function is used to get the length value from horizontal alignment for one station.        
        public static int TM_StationToLengthHal(double station, int segment, int ihal, ref double length)
        {
            // Slots are station 0, segment 1, ihal 2 and length 3, so only slot 3 is read back
            // after the exchange.
            IPCCommand ipccommand= new IPCCommand(68);
            ipccommand.AddDouble(station);
            ipccommand.AddInt(segment);
            ipccommand.AddInt(ihal);
            ipccommand.AddDouble(length);
            serviceModel.ExchangeCommand(ref ipccommand);
            length = ipccommand.GetDouble(3);
            // The status comes from the command's return data, not from any argument slot, so
            // callers must check it before trusting length.
            return ipccommand.GetReturnIntData();
        }

        //This function is used to get the station value from a horizontal alignment for one point.
        public static int TM_LocatePointPolysegHal(double x, double y, int ihal, ref double offset, ref double station, ref int segment)
        {
            // Six slots are appended: x 0, y 1, ihal 2, offset 3, station 4, segment 5. Slots 3 to
            // 5 are the outputs read after the exchange.
            IPCCommand ipccommand= new IPCCommand(69);
            ipccommand.AddDouble(x);
            ipccommand.AddDouble(y);
            ipccommand.AddInt(ihal);
            ipccommand.AddDouble(offset);
            ipccommand.AddDouble(station);            
            ipccommand.AddInt(segment);  
           serviceModel.ExchangeCommand(ref ipccommand);
            // The reads must use the same indices as the append order above; moving or adding a
            // parameter shifts every later index.
            offset = ipccommand.GetDouble(3);
            station = ipccommand.GetDouble(4);
            segment = ipccommand.GetInt(5);
            return ipccommand.GetReturnIntData();
        }
                
        #endregion Road APIs

        #region Value APIs
        /// <summary>
        /// Sends the name buffer and iVal, then copies both back from slots 0 and 1.
        /// </summary>
        public static int TM_GetValIndex(byte[] name, ref int iVal)
        {
            IPCCommand ipccommand= new IPCCommand(70);
            ipccommand.AddByteArray(name);
            ipccommand.AddInt(iVal);
           serviceModel.ExchangeCommand(ref ipccommand);
            // Copies exactly name.Length bytes into the caller's own array, so the buffer is
            // updated in place. Array.Copy throws ArgumentException if the returned array is
            // shorter than that length.
            Array.Copy(ipccommand.GetByteArray(0), name, name.Length);
            iVal = ipccommand.GetInt(1);
            return ipccommand.GetReturnIntData();
        }

        /// <summary>
        /// iVal is input only in slot 0, while valRec, noffsets and strName in slots 1 to 3 are
        /// returned to the caller.
        /// </summary>
        public static int TM_GetVal(int iVal, ref int valRec, ref int noffsets, byte[] strName)
        {
            IPCCommand ipccommand= new IPCCommand(71);
            ipccommand.AddInt(iVal);
            ipccommand.AddInt(valRec);
            ipccommand.AddInt(noffsets);
            ipccommand.AddByteArray(strName);
            serviceModel.ExchangeCommand(ref ipccommand);
            // Reading starts at slot 1 because slot 0 holds iVal, which is not read back.
            valRec = ipccommand.GetInt(1);
            noffsets = ipccommand.GetInt(2);
            // strName is overwritten in place up to its own length, so the caller must size it
            // before the call.
            Array.Copy(ipccommand.GetByteArray(3), strName, strName.Length);
            return ipccommand.GetReturnIntData();
        }

        /// <summary>
        /// Used to save a value row.
        /// </summary>
        /// <param name="valRec">Parameter defines position in value list.</param>
        /// <param name="name">A multi-byte value row name.</param>
        /// <param name="iVal">A value set where the value row is stored.</param>
        /// <param name="no_memory">This parameter defines how much memory is required for value rows.</param>
        public static int TM_SaveVal(int valRec, byte[] name, ref int iVal, ref int no_memory)
        {
            // valRec in slot 0 is sent only. The name buffer, iVal and no_memory come back from
            // slots 1, 2 and 3.
            IPCCommand ipccommand= new IPCCommand(72);
            ipccommand.AddInt(valRec);
            ipccommand.AddByteArray(name);
            ipccommand.AddInt(iVal);
            ipccommand.AddInt(no_memory);
            serviceModel.ExchangeCommand(ref ipccommand);
            Array.Copy(ipccommand.GetByteArray(1), name, name.Length);
            iVal = ipccommand.GetInt(2);
            no_memory = ipccommand.GetInt(3);            
            return ipccommand.GetReturnIntData();
        }

        /// <summary>
        /// iVal and valRec are input only; the name buffer in slot 2 and no_memory in slot 3 are
        /// read back.
        /// </summary>
        public static int TM_EditVal(int iVal, int valRec, byte[] name, ref int no_memory)
        {
            IPCCommand ipccommand= new IPCCommand(73);
            ipccommand.AddInt(iVal);
            ipccommand.AddInt(valRec);
            ipccommand.AddByteArray(name);
            ipccommand.AddInt(no_memory);
            serviceModel.ExchangeCommand(ref ipccommand);
            // The name buffer is refreshed from slot 2 even though the caller passed it as input,
            // so its contents after the call are whatever the exchange returned.
            Array.Copy(ipccommand.GetByteArray(2), name, name.Length);
            no_memory = ipccommand.GetInt(3);            
            return ipccommand.GetReturnIntData();
        }

        #endregion Value APIs

        #region Station Equation APIs
        /// <summary>
        /// iHal goes in slot 0 and the equation count comes back from slot 1.
        /// </summary>
        public static int TM_GetNumberEquations(int iHal, ref int nStaEqus)
        {
            IPCCommand ipccommand= new IPCCommand(74);
            ipccommand.AddInt(iHal);
            ipccommand.AddInt(nStaEqus);
           serviceModel.ExchangeCommand(ref ipccommand);
            nStaEqus = ipccommand.GetInt(1);            
            return ipccommand.GetReturnIntData();
        }

        /// <summary>
        /// iHal and iStaEqu in slots 0 and 1 select the equation. staBack, staAhead and direction
        /// are returned from slots 2, 3 and 4.
        /// </summary>
        public static int TM_GetStationEquation(int iHal, int iStaEqu, ref double staBack, ref double staAhead, ref int direction)
        {
            IPCCommand ipccommand= new IPCCommand(75);
            ipccommand.AddInt(iHal);
            ipccommand.AddInt(iStaEqu);
            ipccommand.AddDouble(staBack);
            ipccommand.AddDouble(staAhead);
            ipccommand.AddInt(direction);            
            serviceModel.ExchangeCommand(ref ipccommand);
            // The two doubles are read before the int in slot 4, matching the order they were
            // appended.
            staBack = ipccommand.GetDouble(2);
            staAhead = ipccommand.GetDouble(3);
            direction = ipccommand.GetInt(4);
            return ipccommand.GetReturnIntData();
        }
        #endregion Station Equation

        #region Cross Section

        /// <summary>
        /// Fifteen slots are appended. iSGroup, iShape and polyseg in slots 0 to 2 are input only,
        /// tie_bench starts the outputs at slot 3, and shapeName is last at slot 14.
        /// </summary>
        public static int TM_GetShape(int iSGroup, int iShape, int polyseg, ref double tie_bench, ref int pt_in, ref int pt_out, ref int use, ref int imaterial, ref int isubmaterial, ref int imclosed, ref int tie, ref int tie_pt, ref int tie_x, ref int side, byte[] shapeName)
        {
            IPCCommand ipccommand= new IPCCommand(76);
            ipccommand.AddInt(iSGroup);
            ipccommand.AddInt(iShape);
            ipccommand.AddInt(polyseg);            
            ipccommand.AddDouble(tie_bench);
            ipccommand.AddInt(pt_in);
            ipccommand.AddInt(pt_out);            
            ipccommand.AddInt(use);
            ipccommand.AddInt(imaterial);
            ipccommand.AddInt(isubmaterial);
            ipccommand.AddInt(imclosed);            
            ipccommand.AddInt(tie);
            ipccommand.AddInt(tie_pt);
            ipccommand.AddInt(tie_x);
            ipccommand.AddInt(side);
            ipccommand.AddByteArray(shapeName);            
            serviceModel.ExchangeCommand(ref ipccommand);
            // Each output index is its parameter position; for example side is the fourteenth
            // parameter, so it is read from slot 13.
            tie_bench = ipccommand.GetDouble(3);
            pt_in = ipccommand.GetInt(4);
            pt_out = ipccommand.GetInt(5);
            use = ipccommand.GetInt(6);
            imaterial = ipccommand.GetInt(7);
            isubmaterial = ipccommand.GetInt(8);
            imclosed = ipccommand.GetInt(9);
            tie = ipccommand.GetInt(10);
            tie_pt = ipccommand.GetInt(11);
            tie_x = ipccommand.GetInt(12);
            side = ipccommand.GetInt(13);
            Array.Copy(ipccommand.GetByteArray(14), shapeName, shapeName.Length);
            return ipccommand.GetReturnIntData();
        }

        /// <summary>
        /// Unlike TM_GetShape there is no polyseg argument, so every output sits one slot earlier.
        /// tie_bench is at slot 2, and color, ltype and nPts are added before side.
        /// </summary>
        public static int TM_GetShapeHeader(int iSGroup, int iShape, ref double tie_bench, ref int pt_in, ref int pt_out, ref int use, ref int imaterial, ref int isubmaterial, ref int imclosed, ref int tie, ref int tie_pt, ref int tie_x, ref int color, ref int ltype, ref int nPts, ref int side, byte[] shapeName)
        {
            IPCCommand ipccommand= new IPCCommand(77);
            ipccommand.AddInt(iSGroup);
            ipccommand.AddInt(iShape);
            ipccommand.AddDouble(tie_bench);
            ipccommand.AddInt(pt_in);
            ipccommand.AddInt(pt_out);
            ipccommand.AddInt(use);
            ipccommand.AddInt(imaterial);
            ipccommand.AddInt(isubmaterial);
            ipccommand.AddInt(imclosed);
            ipccommand.AddInt(tie);
            ipccommand.AddInt(tie_pt);
            ipccommand.AddInt(tie_x);
            ipccommand.AddInt(color);
            ipccommand.AddInt(ltype);
            ipccommand.AddInt(nPts);            
            ipccommand.AddInt(side);            
            ipccommand.AddByteArray(shapeName);            
            serviceModel.ExchangeCommand(ref ipccommand);            
            // The indices here differ from TM_GetShape's by one; copying read lines between the
            // two methods would pick the wrong slots.
            tie_bench = ipccommand.GetDouble(2);                       
            pt_in = ipccommand.GetInt(3);
            pt_out = ipccommand.GetInt(4);
            use = ipccommand.GetInt(5);
            imaterial = ipccommand.GetInt(6);
            isubmaterial = ipccommand.GetInt(7);
            imclosed = ipccommand.GetInt(8);
            tie = ipccommand.GetInt(9);
            tie_pt = ipccommand.GetInt(10);
            tie_x = ipccommand.GetInt(11);
            color = ipccommand.GetInt(12);
            ltype = ipccommand.GetInt(13);
            nPts = ipccommand.GetInt(14);
            side = ipccommand.GetInt(15);
            // shapeName is the seventeenth argument and is filled from slot 16, up to the length
            // of the caller's buffer.
            Array.Copy(ipccommand.GetByteArray(16), shapeName, shapeName.Length);
            return ipccommand.GetReturnIntData();
        }

        /// <summary>
        /// Only sends polyseg and count and reads no slots back; the status code is the whole
        /// result.
        /// </summary>
        public static int TM_SetCurrPoly(int polyseg, int count)
        {
            IPCCommand ipccommand= new IPCCommand(78);
            ipccommand.AddInt(polyseg);
            ipccommand.AddInt(count);            
            serviceModel.ExchangeCommand(ref ipccommand);
            return ipccommand.GetReturnIntData();
        }

        /// <summary>
        /// sta_in, seg_in and find in slots 0 to 2 are input only. Slots 3 to 7 carry sta_out,
        /// length, seg_out, rec_xline and ixsec.
        /// </summary>
        public static int TM_FindXsection(double sta_in, int seg_in, int find, ref double sta_out, ref double length, ref int seg_out, ref int rec_xline, ref int ixsec)
        {
            IPCCommand ipccommand= new IPCCommand(79);
            ipccommand.AddDouble(sta_in);
            ipccommand.AddInt(seg_in);
            ipccommand.AddInt(find);
            ipccommand.AddDouble(sta_out);
            ipccommand.AddDouble(length);
            ipccommand.AddInt(seg_out);
            ipccommand.AddInt(rec_xline);                       
            ipccommand.AddInt(ixsec);
            serviceModel.ExchangeCommand(ref ipccommand);
            // Reading starts at slot 3, skipping the three input-only arguments.
            sta_out = ipccommand.GetDouble(3);
            length = ipccommand.GetDouble(4);            
            seg_out = ipccommand.GetInt(5);
            rec_xline = ipccommand.GetInt(6);
            ixsec = ipccommand.GetInt(7);
            return ipccommand.GetReturnIntData();
        }

        #endregion Cross Section
      }
    #endregion General APIs

    }
