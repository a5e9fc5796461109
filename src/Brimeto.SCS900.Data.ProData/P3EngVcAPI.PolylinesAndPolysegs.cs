/*
 * Wraps polyline, cross-line, grade and polyseg operations as remote calls. Each method packs its
 * arguments into an IPCCommand tagged with a fixed command number (40 through 55), passes it by
 * reference to serviceModel.ExchangeCommand, and reads results back out of the same command.
 * Arguments are added in parameter order, and each ref result is read with GetInt or GetDouble at
 * the zero-based slot where it was added, so the add order and the read indexes must stay in step.
 * Every method returns the command's integer return data unchanged and leaves its meaning to the
 * caller.
 */
namespace Brimeto.SCS900.Data.ProData
{
    using Brimeto.Notelib;
    using ProDataIPC;
    using System;

    public static partial class P3EngVcAPI
    {
        public static int TM_PlineCpCount(int rec, ref int ncp)
        {
            // The incoming ncp is sent as well, so the slot it fills is the one the result is read
            // back from.
            IPCCommand ipccommand = new IPCCommand(40);
            ipccommand.AddInt(rec);
            ipccommand.AddInt(ncp);
            serviceModel.ExchangeCommand(ref ipccommand);
            // Slot 1 holds ncp, because rec was added first at slot 0.
            ncp = ipccommand.GetInt(1);
            return ipccommand.GetReturnIntData();
        }

        public static int TM_PlineGetHeader(int rec, ref int c_type, ref double beg_sta, ref double elev)
        {
            IPCCommand ipccommand = new IPCCommand(41);
            ipccommand.AddInt(rec);
            ipccommand.AddInt(c_type);
            ipccommand.AddDouble(beg_sta);
            ipccommand.AddDouble(elev);
            serviceModel.ExchangeCommand(ref ipccommand);
            // Slots 1 to 3 mirror the add order c_type, beg_sta, elev; slot 0 (rec) is not read
            // back.
            c_type = ipccommand.GetInt(1);
            beg_sta = ipccommand.GetDouble(2);
            elev = ipccommand.GetDouble(3);
            return ipccommand.GetReturnIntData();
        }

        public static int TM_PlineSetHeader(int rec, int type, double beg_sta, double elev)
        {
            // Write counterpart of command 41 with the same argument layout, but nothing is read
            // back except the return value.
            IPCCommand ipccommand = new IPCCommand(42);
            ipccommand.AddInt(rec);
            ipccommand.AddInt(type);
            ipccommand.AddDouble(beg_sta);
            ipccommand.AddDouble(elev);
            serviceModel.ExchangeCommand(ref ipccommand);
            return ipccommand.GetReturnIntData();
        }

        /// <summary>
        /// A null pts throws at pts.Length before anything is sent; count is passed through as
        /// given and is not compared with pts.Length.
        /// </summary>
        public static int TM_NewPlineRec(int layer, int view, int count, P3EngVcAPIContants.tmPOINT[] pts, ref int plineRec)
        {
            // create managed array
            PRO_LOCATION[] locations = new PRO_LOCATION[pts.Length];
            for (int i = 0; i < pts.Length; i++)
            {
                // Only x and y come from each tmPOINT, so Z is marked with
                // NLLocation.InvalidCoordinate instead of being left at its default of zero.
                PRO_LOCATION loc = new PRO_LOCATION()
                   {
                       X = pts[i].x,
                       Y = pts[i].y,
                       Z = NLLocation.InvalidCoordinate
                   };

                locations[i] = loc;
            }

            IPCCommand ipccommand = new IPCCommand(43);
            ipccommand.AddInt(layer);
            ipccommand.AddInt(view);
            ipccommand.AddInt(count);
            // The whole location array takes a single slot, slot 3.
            ipccommand.AddLocationArray(locations);
            ipccommand.AddInt(plineRec);
            serviceModel.ExchangeCommand(ref ipccommand);
            // Slot 4 is plineRec: layer 0, view 1, count 2, locations 3.
            plineRec = ipccommand.GetInt(4);
            return ipccommand.GetReturnIntData();
        }

        public static int TM_CreateXlineAtStation(double station, double xs_lwide, double xs_rwide, int layer_xline, int rec_hal, int ihal, ref int rec_xline)
        {
            IPCCommand ipccommand = new IPCCommand(44);
            ipccommand.AddDouble(station);
            ipccommand.AddDouble(xs_lwide);
            ipccommand.AddDouble(xs_rwide);
            ipccommand.AddInt(layer_xline);
            ipccommand.AddInt(rec_hal);
            ipccommand.AddInt(ihal);
            ipccommand.AddInt(rec_xline);
            serviceModel.ExchangeCommand(ref ipccommand);
            // Slot 6 follows three doubles (slots 0 to 2) and three ints (slots 3 to 5).
            rec_xline = ipccommand.GetInt(6);
            return ipccommand.GetReturnIntData();
        }

        public static int TM_CreateXlinesAtHalPts(double sta1, double sta2, double xs_lwide, double xs_rwide, int layer_xline, int rec_hal, int ihal)
        {
            // Unlike command 44, this takes a station range instead of one station and yields no
            // record number, only the return value.
            IPCCommand ipccommand = new IPCCommand(45);
            ipccommand.AddDouble(sta1);
            ipccommand.AddDouble(sta2);
            ipccommand.AddDouble(xs_lwide);
            ipccommand.AddDouble(xs_rwide);
            ipccommand.AddInt(layer_xline);
            ipccommand.AddInt(rec_hal);
            ipccommand.AddInt(ihal);
            serviceModel.ExchangeCommand(ref ipccommand);
            return ipccommand.GetReturnIntData();
        }

        public static int TM_GetXSettings(ref double xs_inc, ref double lwide, ref double rwide, ref double sta1, ref double sta2, ref int hal_pts)
        {
            IPCCommand ipccommand = new IPCCommand(46);
            ipccommand.AddDouble(xs_inc);
            ipccommand.AddDouble(lwide);
            ipccommand.AddDouble(rwide);
            ipccommand.AddDouble(sta1);
            ipccommand.AddDouble(sta2);
            ipccommand.AddInt(hal_pts);
            serviceModel.ExchangeCommand(ref ipccommand);
            // Every slot is read back, so all six incoming values are replaced; they only serve to
            // fill their positions.
            xs_inc = ipccommand.GetDouble(0);
            lwide = ipccommand.GetDouble(1);
            rwide = ipccommand.GetDouble(2);
            sta1 = ipccommand.GetDouble(3);
            sta2 = ipccommand.GetDouble(4);
            hal_pts = ipccommand.GetInt(5);
            return ipccommand.GetReturnIntData();
        }

        public static int TM_GetDtmInfo(int Layer, ref int IsWrapDtm, ref int HalRec, ref int ValRec)
        {
            IPCCommand ipccommand = new IPCCommand(47);
            ipccommand.AddInt(Layer);
            ipccommand.AddInt(IsWrapDtm);
            ipccommand.AddInt(HalRec);
            ipccommand.AddInt(ValRec);
            serviceModel.ExchangeCommand(ref ipccommand);
            // Slot 0 (Layer) is input only; slots 1 to 3 overwrite the three ref ints.
            IsWrapDtm = ipccommand.GetInt(1);
            HalRec = ipccommand.GetInt(2);
            ValRec = ipccommand.GetInt(3);
            return ipccommand.GetReturnIntData();
        }

        public static int TM_ComputeGradeVal(int rec, double station, ref int valid, ref double elev, ref double grade_slope)
        {
            IPCCommand ipccommand = new IPCCommand(48);
            ipccommand.AddInt(rec);
            ipccommand.AddDouble(station);
            ipccommand.AddInt(valid);
            ipccommand.AddDouble(elev);
            ipccommand.AddDouble(grade_slope);
            serviceModel.ExchangeCommand(ref ipccommand);
            // Slots 0 and 1 (rec, station) are inputs; results start at slot 2.
            valid = ipccommand.GetInt(2);
            elev = ipccommand.GetDouble(3);
            grade_slope = ipccommand.GetDouble(4);
            return ipccommand.GetReturnIntData();
        }

        public static int TM_NewPolyseg(ref int polyseg)
        {
            IPCCommand ipccommand = new IPCCommand(49);
            ipccommand.AddInt(polyseg);
            serviceModel.ExchangeCommand(ref ipccommand);
            // polyseg is the only argument, so its result sits at slot 0.
            polyseg = ipccommand.GetInt(0);
            return ipccommand.GetReturnIntData();
        }

        public static int TM_ComputePolysegRec(int rec, int station, double ext_dist, ref double staBeg, ref double staEnd, ref int polyseg)
        {
            // station is packed with AddInt here, unlike the double stations used by the other
            // commands, so the slot type follows the int parameter.
            IPCCommand ipccommand = new IPCCommand(50);
            ipccommand.AddInt(rec);
            ipccommand.AddInt(station);
            ipccommand.AddDouble(ext_dist);
            ipccommand.AddDouble(staBeg);
            ipccommand.AddDouble(staEnd);
            ipccommand.AddInt(polyseg);
            serviceModel.ExchangeCommand(ref ipccommand);
            // Slots 3 to 5 hold staBeg, staEnd and polyseg after rec, station and ext_dist.
            staBeg = ipccommand.GetDouble(3);
            staEnd = ipccommand.GetDouble(4);
            polyseg = ipccommand.GetInt(5);
            return ipccommand.GetReturnIntData();
        }

        public static int TM_StationPolyseg(double StationBegin, int polyseg, ref double staEnd)
        {
            IPCCommand ipccommand = new IPCCommand(51);
            ipccommand.AddDouble(StationBegin);
            ipccommand.AddInt(polyseg);
            ipccommand.AddDouble(staEnd);
            serviceModel.ExchangeCommand(ref ipccommand);
            // Slot 2 follows StationBegin (0) and polyseg (1).
            staEnd = ipccommand.GetDouble(2);
            return ipccommand.GetReturnIntData();
        }

        public static int TM_DeletePolyseg(int polyseg)
        {
            // Takes a polyseg number such as one produced by command 49, 50 or 53; nothing but the
            // return value comes back.
            IPCCommand ipccommand = new IPCCommand(52);
            ipccommand.AddInt(polyseg);
            serviceModel.ExchangeCommand(ref ipccommand);
            return ipccommand.GetReturnIntData();
        }

        public static int TM_OffsetPolyseg(int polyseg, double offset_dist, ref int polyseg_new)
        {
            IPCCommand ipccommand = new IPCCommand(53);
            ipccommand.AddInt(polyseg);
            ipccommand.AddDouble(offset_dist);
            ipccommand.AddInt(polyseg_new);
            serviceModel.ExchangeCommand(ref ipccommand);
            // Slot 2 holds the new polyseg number; the source polyseg at slot 0 is not read back.
            polyseg_new = ipccommand.GetInt(2);
            return ipccommand.GetReturnIntData();
        }

        public static int TM_LinearizePolyseg(int[] num_segs, int maxsegs, int poly)
        {
            IPCCommand ipccommand = new IPCCommand(54);
            // num_segs is not a ref parameter, so results reach the caller by being copied into
            // this same array after the exchange.
            ipccommand.AddIntArray(num_segs);
            ipccommand.AddInt(maxsegs);
            ipccommand.AddInt(poly);
            serviceModel.ExchangeCommand(ref ipccommand);
            // Array.Copy copies exactly num_segs.Length elements from the returned slot 0 array,
            // overwriting the caller's array in place; a shorter returned array makes Array.Copy
            // throw ArgumentException. For example, a 4-element num_segs receives the first 4
            // returned values.
            Array.Copy(ipccommand.GetIntArray(0), num_segs, num_segs.Length);
            return ipccommand.GetReturnIntData();
        }

        public static int TM_PolysegToRec(int polyseg, int search4pt, int move_pt, int breakAtBreaks, int rec_old, int replace_rec, int type_new, int view_new, int layer_new, int color_new, int ltype_new, ref int rec_new)
        {
            IPCCommand ipccommand = new IPCCommand(55);
            // Twelve ints fill slots 0 to 11 in parameter order; only the last one is an output.
            ipccommand.AddInt(polyseg);
            ipccommand.AddInt(search4pt);
            ipccommand.AddInt(move_pt);
            ipccommand.AddInt(breakAtBreaks);
            ipccommand.AddInt(rec_old);
            ipccommand.AddInt(replace_rec);
            ipccommand.AddInt(type_new);
            ipccommand.AddInt(view_new);
            ipccommand.AddInt(layer_new);
            ipccommand.AddInt(color_new);
            ipccommand.AddInt(ltype_new);
            ipccommand.AddInt(rec_new);
            serviceModel.ExchangeCommand(ref ipccommand);
            // rec_new was added last, at slot 11.
            rec_new = ipccommand.GetInt(11);
            return ipccommand.GetReturnIntData();
        }
    }
}
