/*
 * Exposes cross-section, road and roadway operations as static methods. Each method packs its
 * arguments into an IPCCommand in a fixed order, hands it to the shared static serviceModel
 * through ExchangeCommand, and returns the command's integer return value. After the exchange,
 * each by-ref or buffer argument is read back from the slot whose index equals its position when
 * it was added. The slot order therefore has to match the command layout expected by the other
 * side of the exchange, both when adding and when reading.
 */
using System;
using System.Runtime.InteropServices;
using ProDataIPC;

namespace Brimeto.SCS900.Data.ProData
{
    #region xsection
    #region class XSECTION
    public static partial class P3EngVcAPI
    {
        /// <summary>
        /// Sends 21 scalar slots (station at 0 through nwarn at 20) plus an empty int array at slot
        /// 21. After the exchange it reads slots 5 to 20 back into the ref arguments. Slots 0 to 4
        /// are inputs only.
        /// </summary>
        public static int TM_GetXDesign(double station, int xsection, int segment, int dup_flag, int init_vols, ref double x, ref double y, ref double z,
        ref double skew, ref int bent, ref int surfaces, ref int nsurfaces, ref int sits, ref int nsits, ref int nSurfVols, ref int nSubVols, ref int nShapeVols, ref int xline, ref int finish, ref int subgrade, ref int nwarn, IntPtr warn)
        {

            var cmd = new IPCCommand((int)DataConnectDotnetCommands.TM_GetXDesign);
            cmd.AddDouble(station);
            cmd.AddInt(xsection);
            cmd.AddInt(segment);
            cmd.AddInt(dup_flag);
            cmd.AddInt(init_vols);
            cmd.AddDouble(x);
            cmd.AddDouble(y);
            cmd.AddDouble(z);
            cmd.AddDouble(skew);
            cmd.AddInt(bent);
            cmd.AddInt(surfaces);
            cmd.AddInt(nsurfaces);
            cmd.AddInt(sits);
            cmd.AddInt(nsits);
            cmd.AddInt(nSurfVols);
            cmd.AddInt(nSubVols);
            cmd.AddInt(nShapeVols);
            cmd.AddInt(xline);
            cmd.AddInt(finish);
            cmd.AddInt(subgrade);
            cmd.AddInt(nwarn);
            // The empty array only reserves slot 21; its returned length is decided by the
            // exchange, not by this side.
            cmd.AddIntArray(new int[0]);
            serviceModel.ExchangeCommand(ref cmd);
            // These indices continue the add order: x was the sixth value added, so it sits in
            // slot 5, and subgrade sits in slot 19.
            x = cmd.GetDouble(5);
            y = cmd.GetDouble(6);
            z = cmd.GetDouble(7);
            skew = cmd.GetDouble(8);
            bent = cmd.GetInt(9);
            surfaces = cmd.GetInt(10);
            nsurfaces = cmd.GetInt(11);
            sits = cmd.GetInt(12);
            nsits = cmd.GetInt(13);
            nSurfVols = cmd.GetInt(14);
            nSubVols = cmd.GetInt(15);
            nShapeVols = cmd.GetInt(16);
            xline = cmd.GetInt(17);
            finish = cmd.GetInt(18);
            subgrade = cmd.GetInt(19);
            nwarn = cmd.GetInt(20);
            int[] warnings = cmd.GetIntArray(21);
            // The caller's warn pointer must address unmanaged memory with room for as many ints
            // as the returned array holds, because that length alone sets how much is copied.
            Marshal.Copy(warnings, 0, warn, warnings.Length);

            return cmd.GetReturnIntData();
        }

        /// <summary>
        /// The delete_xline and delete_xsec values are passed through unchanged, and only the
        /// integer return value comes back.
        /// </summary>
        public static int TM_DeleteXsection(double station, int segment, int delete_xline, int delete_xsec)
        {
            var cmd = new IPCCommand((int)DataConnectDotnetCommands.TM_DeleteXsection);

            cmd.AddDouble(station);
            cmd.AddInt(segment);
            cmd.AddInt(delete_xline);
            cmd.AddInt(delete_xsec);
            serviceModel.ExchangeCommand(ref cmd);
            return cmd.GetReturnIntData();
        }

        /// <summary>
        /// The current nXsects value is sent in slot 0 so the same slot can carry the count back.
        /// </summary>
        public static int TM_NumberXsections(ref int nXsects)
        {
            var cmd = new IPCCommand((int)DataConnectDotnetCommands.TM_NumberXsections);

            cmd.AddInt(nXsects);
            serviceModel.ExchangeCommand(ref cmd);
            nXsects = cmd.GetInt(0);
            return cmd.GetReturnIntData();
        }

        /// <summary>
        /// Of the three slots, only slot 2 (no_memory) is read back. The ihal and iroad values are
        /// inputs only.
        /// </summary>
        public static int TM_OpenXsections(int ihal, int iroad, ref int no_memory)
        {
            var cmd = new IPCCommand((int)DataConnectDotnetCommands.TM_OpenXsections);

            cmd.AddInt(ihal);
            cmd.AddInt(iroad);
            cmd.AddInt(no_memory);
            serviceModel.ExchangeCommand(ref cmd);
            no_memory = cmd.GetInt(2);
            return cmd.GetReturnIntData();
        }

        /// <summary>
        /// Sends a command with no arguments; the integer return value is the only result.
        /// </summary>
        public static int TM_CloseXsections()
        {
            var cmd = new IPCCommand((int)DataConnectDotnetCommands.TM_CloseXsections);

            serviceModel.ExchangeCommand(ref cmd);
            return cmd.GetReturnIntData();
        }

        /// <summary>
        /// Slots 0 to 2 (xsection, design, node) are inputs. Slots 3 to 8 come back as the road,
        /// roadway, template class, template, side and sit indices.
        /// </summary>
        public static int TM_GetSitIndexXdesign(int xsection, int design, int node, ref int iroad, ref int iroadway, ref int tmpltClass, ref int itemplate, ref int lr, ref int isit)
        {
            var cmd = new IPCCommand((int)DataConnectDotnetCommands.TM_GetSitIndexXdesign);

            cmd.AddInt(xsection);
            cmd.AddInt(design);
            cmd.AddInt(node);
            cmd.AddInt(iroad);
            cmd.AddInt(iroadway);
            cmd.AddInt(tmpltClass);
            cmd.AddInt(itemplate);
            cmd.AddInt(lr);
            cmd.AddInt(isit);

            serviceModel.ExchangeCommand(ref cmd);
            iroad = cmd.GetInt(3);
            iroadway = cmd.GetInt(4);
            tmpltClass = cmd.GetInt(5);
            itemplate = cmd.GetInt(6);
            lr = cmd.GetInt(7);
            isit = cmd.GetInt(8);
            return cmd.GetReturnIntData();
        }

        /// <summary>
        /// Slot 0 carries xsection both ways, so the value passed in is replaced by the one
        /// returned.
        /// </summary>
        public static int TM_InitXsection(ref int xsection)
        {
            var cmd = new IPCCommand((int)DataConnectDotnetCommands.TM_InitXsection);

            cmd.AddInt(xsection);
            serviceModel.ExchangeCommand(ref cmd);
            xsection = cmd.GetInt(0);

            return cmd.GetReturnIntData();
        }

        /// <summary>
        /// Passes the three values through and reads nothing back except the integer return value.
        /// </summary>
        public static int TM_SetCurrXsection(int xsection, int design_extents, int showpolys)
        {
            var cmd = new IPCCommand((int)DataConnectDotnetCommands.TM_SetCurrXsection);

            cmd.AddInt(xsection);
            cmd.AddInt(design_extents);
            cmd.AddInt(showpolys);
            serviceModel.ExchangeCommand(ref cmd);
            return cmd.GetReturnIntData();
        }

        /// <summary>
        /// Only the xsection index is sent; no argument is updated.
        /// </summary>
        public static int TM_FreeXsection(int xsection)
        {
            var cmd = new IPCCommand((int)DataConnectDotnetCommands.TM_FreeXsection);

            cmd.AddInt(xsection);
            serviceModel.ExchangeCommand(ref cmd);
            return cmd.GetReturnIntData();
        }

        /// <summary>
        /// The station and indices in slots 0 to 3 are inputs. station_road (slot 4) and
        /// segment_road (slot 5) are overwritten from the reply.
        /// </summary>
        public static int TM_LocateStationRoadway(double station, int iRoad, int iRoadway, int segment, ref double station_road, ref int segment_road)
        {
            var cmd = new IPCCommand((int)DataConnectDotnetCommands.TM_LocateStationRoadway);

            cmd.AddDouble(station);
            cmd.AddInt(iRoad);
            cmd.AddInt(iRoadway);
            cmd.AddInt(segment);
            cmd.AddDouble(station_road);
            cmd.AddInt(segment_road);

            serviceModel.ExchangeCommand(ref cmd);
            station_road = cmd.GetDouble(4);
            segment_road = cmd.GetInt(5);
            return cmd.GetReturnIntData();
        }

        /// <summary>
        /// The count is read back from slot 0, the same slot its starting value was sent in.
        /// </summary>
        public static int TM_GetNumberRoad(ref int nRoads)
        {
            var cmd = new IPCCommand((int)DataConnectDotnetCommands.TM_GetNumberRoad);

            cmd.AddInt(nRoads);

            serviceModel.ExchangeCommand(ref cmd);
            nRoads = cmd.GetInt(0);
            return cmd.GetReturnIntData();
        }

        /// <summary>
        /// The name and desc buffers go out in slots 1 and 2 and are refilled in place from the
        /// reply. The five ints in slots 3 to 7 are replaced by their returned values.
        /// </summary>
        public static int TM_GetRoad(int iRoad, byte[] name, byte[] desc, ref int iHal, ref int nroads, ref int nxsections, ref int nskip, ref int found)
        {
            var cmd = new IPCCommand((int)DataConnectDotnetCommands.TM_GetRoad);

            cmd.AddInt(iRoad);
            cmd.AddByteArray(name);
            cmd.AddByteArray(desc);
            cmd.AddInt(iHal);
            cmd.AddInt(nroads);
            cmd.AddInt(nxsections);
            cmd.AddInt(nskip);
            cmd.AddInt(found);

            serviceModel.ExchangeCommand(ref cmd);

            // Copies exactly name.Length bytes, so the returned array must be at least as long as
            // the caller's buffer. Any extra returned bytes are dropped.
            Array.Copy(cmd.GetByteArray(1), name, name.Length);
            Array.Copy(cmd.GetByteArray(2), desc, desc.Length);
            iHal = cmd.GetInt(3);
            nroads = cmd.GetInt(4);
            nxsections = cmd.GetInt(5);
            nskip = cmd.GetInt(6);
            found = cmd.GetInt(7);
            return cmd.GetReturnIntData();
        }

        /// <summary>
        /// Slot 2 (iHalMain) is input only. The name and desc buffers and the iRoad and saved
        /// values are refreshed from slots 0, 1, 3 and 4.
        /// </summary>
        public static int TM_SaveRoad(byte[] name, byte[] desc, int iHalMain, ref int iRoad, ref int saved)
        {
            var cmd = new IPCCommand((int)DataConnectDotnetCommands.TM_SaveRoad);

            cmd.AddByteArray(name);
            cmd.AddByteArray(desc);
            cmd.AddInt(iHalMain);
            cmd.AddInt(iRoad);
            cmd.AddInt(saved);

            serviceModel.ExchangeCommand(ref cmd);

            // Like the other buffer methods, this fills the caller's arrays in place rather than
            // replacing them, so their lengths stay fixed.
            Array.Copy(cmd.GetByteArray(0), name, name.Length);
            Array.Copy(cmd.GetByteArray(1), desc, desc.Length);
            iRoad = cmd.GetInt(3);
            saved = cmd.GetInt(4);

            return cmd.GetReturnIntData();
        }

        /// <summary>
        /// The iRoad and iHalMain values are inputs only. The name and desc buffers are rewritten
        /// in place from slots 2 and 3 after the exchange.
        /// </summary>
        public static int TM_EditRoad(int iRoad, int iHalMain, byte[] name, byte[] desc)
        {
            var cmd = new IPCCommand((int)DataConnectDotnetCommands.TM_EditRoad);

            cmd.AddInt(iRoad);
            cmd.AddInt(iHalMain);
            cmd.AddByteArray(name);
            cmd.AddByteArray(desc);

            serviceModel.ExchangeCommand(ref cmd);

            Array.Copy(cmd.GetByteArray(2), name, name.Length);
            Array.Copy(cmd.GetByteArray(3), desc, desc.Length);

            return cmd.GetReturnIntData();
        }

        /// <summary>
        /// The iRoad and iRoadway values in slots 0 and 1 select the roadway. Slots 2 to 6 fill the
        /// five ref counts and indices, and slot 7 refills name.
        /// </summary>
        public static int TM_GetRoadway(int iRoad, int iRoadway, ref int iHal, ref int iVal, ref int nSupers, ref int nFinish, ref int nSubgrade, byte[] name)
        {
            var cmd = new IPCCommand((int)DataConnectDotnetCommands.TM_GetRoadway);

            cmd.AddInt(iRoad);
            cmd.AddInt(iRoadway);
            cmd.AddInt(iHal);
            cmd.AddInt(iVal);
            cmd.AddInt(nSupers);
            cmd.AddInt(nFinish);
            cmd.AddInt(nSubgrade);
            cmd.AddByteArray(name);

            serviceModel.ExchangeCommand(ref cmd);

            iHal = cmd.GetInt(2);
            iVal = cmd.GetInt(3);
            nSupers = cmd.GetInt(4);
            nFinish = cmd.GetInt(5);
            nSubgrade = cmd.GetInt(6);
            Array.Copy(cmd.GetByteArray(7), name, name.Length);

            return cmd.GetReturnIntData();
        }

        /// <summary>
        /// Both iRoadway_in (slot 1) and iRoadway (slot 5) are sent, but only slot 5 is read back
        /// into iRoadway. The name buffer is refilled from slot 4.
        /// </summary>
        public static int TM_SaveRoadway(int iRoad, int iRoadway_in, int iHal, int iVal, byte[] name, ref int iRoadway)
        {
            var cmd = new IPCCommand((int)DataConnectDotnetCommands.TM_SaveRoadway);

            cmd.AddInt(iRoad);
            cmd.AddInt(iRoadway_in);
            cmd.AddInt(iHal);
            cmd.AddInt(iVal);
            cmd.AddByteArray(name);
            cmd.AddInt(iRoadway);

            serviceModel.ExchangeCommand(ref cmd);

            Array.Copy(cmd.GetByteArray(4), name, name.Length);
            iRoadway = cmd.GetInt(5);

            return cmd.GetReturnIntData();
        }

        /// <summary>
        /// The iroad value in slot 0 is input only, and the surface count returns in slot 1.
        /// </summary>
        public static int TM_GetNumberSurfaces(int iroad, ref int nSurfaces)
        {
            var cmd = new IPCCommand((int)DataConnectDotnetCommands.TM_GetNumberSurfaces);

            cmd.AddInt(iroad);
            cmd.AddInt(nSurfaces);
            serviceModel.ExchangeCommand(ref cmd);
            nSurfaces = cmd.GetInt(1);
            return cmd.GetReturnIntData();
        }
    }
    #endregion
    #endregion
}
