/*
 * Opens a project file, looks up a road by name, then reads one cross section on that road's
 * alignment, printing each call's result code. Init must run before the other calls, and Destroy
 * runs after them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Brimeto.Notelib;
using Brimeto.SCS900.Data.ProData;
using ProDataIPC;
using TMFormatUnits;

namespace Example
{
    /// <summary>   Opens a project in ProService, reads a road and a cross section, and leaves. </summary>
    public static class Program
    {
        public static void Main()
        {
            P3EngVcAPI.Init();

            // The trailing null byte ends the path as a C-style string for the native call.
            byte[] projectName = Encoding.ASCII.GetBytes("C:\\Projects\\Highway.pro\0");
            int lockStatus = 0;
            int result = P3EngVcAPI.TM_ReadProject(projectName, ref lockStatus);
            Console.WriteLine("TM_ReadProject: {0}, lock status {1}", result, lockStatus);

            // "Main Street" is 11 characters, so five null bytes pad it to 16 bytes, the size of
            // the description buffer.
            byte[] roadName = Encoding.ASCII.GetBytes("Main Street\0\0\0\0\0");
            byte[] roadDescription = new byte[16];
            int iHal = 0, nroads = 0, nxsections = 0, nskip = 0, found = 0;
            result = P3EngVcAPI.TM_GetRoad(0, roadName, roadDescription, ref iHal, ref nroads, ref nxsections, ref nskip, ref found);
            // Only bytes before the index IndexOfBytes returns for zero are decoded, dropping the
            // padding.
            string name = Encoding.ASCII.GetString(roadName, 0, P3EngVcAPI.IndexOfBytes(roadName, 0));
            Console.WriteLine("TM_GetRoad: {0}, road \"{1}\" on alignment {2}", result, name, iHal);

            double station;
            NLLocation stationLoc;
            double azimuth;
            PRO_XSECTION_POLYLINE[] lines;
            List<PRO_XSECTION_SEGMENT[]> segments;
            // The iHal filled in by TM_GetRoad selects the alignment for this call.
            result = P3EngVcAPI.TMO_GetXSection(LinearType.Meters, iHal, 0, 120.0, 0, true, false, out station, out stationLoc, out azimuth, out lines, out segments);
            Console.WriteLine("TMO_GetXSection: {0}, station {1} at ({2}, {3}, {4}), {5} lines", result, station, stationLoc.x, stationLoc.y, stationLoc.z, lines.Length);

            P3EngVcAPI.Destroy();
        }
    }
}
