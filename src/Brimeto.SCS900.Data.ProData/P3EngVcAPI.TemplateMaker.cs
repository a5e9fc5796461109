/*
 * Forwards template-maker, polyseg, template-editor and finished-grade template calls to another
 * process over IPC. Every method follows one pattern: build an IPCCommand tagged with its
 * eIPCMethods id, append arguments in a fixed order, hand it to the shared static serviceModel
 * through ExchangeCommand, then read by-reference results back and return the reply's integer
 * data. Results are read by their zero-based position in the argument list, so the order of the
 * Add calls is what gives each Get index its meaning. Reordering, adding or removing an argument
 * shifts every later index in that method.
 */
using System;

using ProDataIPC;

namespace Brimeto.SCS900.Data.ProData
{
    public static partial class P3EngVcAPI
    {
        #region TemplateMaker Functions

        /// <summary>
        /// Sends three polyseg ids and three stations, and gets back a status plus an updated
        /// create-template flag. The flag is both sent and read back because it is the seventh
        /// argument.
        /// </summary>
        public static int TMO_CreateTemplateAtStation(
            int newPolysegId,
            int currTempPolyseg_PolysegId,
            int nextTempPolyseg_PolysegId,
            double dTMPrevStation,
            double dTMNextStation,
            double dTMCurrSta,
            ref bool bShouldCreateTemplate)
        {
            IPCCommand ipcCommand = new IPCCommand((int)IPCMethods.eIPCMethods.TMO_CreateTemplateAtStation);

            ipcCommand.AddInt(newPolysegId);
            ipcCommand.AddInt(currTempPolyseg_PolysegId);
            ipcCommand.AddInt(nextTempPolyseg_PolysegId);
            ipcCommand.AddDouble(dTMPrevStation);
            ipcCommand.AddDouble(dTMNextStation);
            ipcCommand.AddDouble(dTMCurrSta);
            ipcCommand.AddBool(bShouldCreateTemplate);

            serviceModel.ExchangeCommand(ref ipcCommand);

            // Position 6 is the seventh argument added, the flag itself (the ints occupy 0–2 and
            // the doubles 3–5).
            bShouldCreateTemplate = ipcCommand.GetBool(6);

            return ipcCommand.GetReturnIntData();
        }

        #endregion
        #region Polyseg Functions

        /// <summary>
        /// Fetches the node for a polyseg id by sending an empty node as a slot the reply fills.
        /// </summary>
        public static int TMO_MarshalPolysegNode(
            int polysegId,
            out PolysegAPIConstants.POLYSEG_NODE polysegNode)
        {
            // The out parameter has to be assigned before it can be passed to AddPolysegNode. This
            // blank instance is only a placeholder and is replaced after the exchange.
            polysegNode = new PolysegAPIConstants.POLYSEG_NODE();
            IPCCommand ipcCommand = new IPCCommand((int)IPCMethods.eIPCMethods.TMO_MarshalPolysegNode);

            ipcCommand.AddInt(polysegId);
            ipcCommand.AddPolysegNode(polysegNode);

            serviceModel.ExchangeCommand(ref ipcCommand);

            // The returned node is at position 1, after the id at position 0.
            polysegNode = ipcCommand.GetPolysegNode(1);

            return ipcCommand.GetReturnIntData();
        }

        /// <summary>
        /// Same round trip as TMO_MarshalPolysegNode, but with a header struct in place of a node.
        /// </summary>
        public static int TMO_MarshalPolysegHeader(
            int polysegHeaderId,
            out PolysegAPIConstants.POLYSEG_HEADER polysegHeader)
        {
            polysegHeader = new PolysegAPIConstants.POLYSEG_HEADER();
            IPCCommand ipcCommand = new IPCCommand((int)IPCMethods.eIPCMethods.TMO_MarshalPolysegHeader);

            ipcCommand.AddInt(polysegHeaderId);
            ipcCommand.AddPolysegHeader(polysegHeader);

            serviceModel.ExchangeCommand(ref ipcCommand);

            polysegHeader = ipcCommand.GetPolysegHeader(1);

            return ipcCommand.GetReturnIntData();
        }

        /// <summary>
        /// Passes four strings and reads nothing back but the integer status.
        /// </summary>
        public static int TMO_SaveProToFile(
            string projectPath,
            string designName,
            string proFileName,
            string roadName)
        {
            IPCCommand ipcCommand = new IPCCommand((int)IPCMethods.eIPCMethods.TMO_SaveProToFile);

            ipcCommand.AddString(projectPath);
            ipcCommand.AddString(designName);
            ipcCommand.AddString(proFileName);
            ipcCommand.AddString(roadName);

            serviceModel.ExchangeCommand(ref ipcCommand);

            return ipcCommand.GetReturnIntData();
        }

        /// <summary>
        /// Sends polyseg, node and direction, and receives azimuth, rate and length. The three
        /// incoming values are sent only to reserve their slots.
        /// </summary>
        public static int PSEG_AzimuthRateOfPolyseg(
            int polyseg,
            int node,
            int direction,
            ref double azimuth,
            ref double rate,
            ref double length)
        {
            IPCCommand ipcCommand = new IPCCommand((int)IPCMethods.eIPCMethods.PSEG_AzimuthRateOfPolyseg);

            ipcCommand.AddInt(polyseg);
            ipcCommand.AddInt(node);
            ipcCommand.AddInt(direction);
            ipcCommand.AddDouble(azimuth);
            ipcCommand.AddDouble(rate);
            ipcCommand.AddDouble(length);

            serviceModel.ExchangeCommand(ref ipcCommand);

            // The three ints take positions 0–2, so the outputs sit at positions 3, 4 and 5 in the
            // same order they were added.
            azimuth = ipcCommand.GetDouble(3);
            rate = ipcCommand.GetDouble(4);
            length = ipcCommand.GetDouble(5);

            return ipcCommand.GetReturnIntData();
        }

        /// <summary>
        /// Retrieves the segment at a node. The blank segment added third reserves position 2 for
        /// the reply.
        /// </summary>
        public static int PSEG_GetSegmentPolyseg(
            int polyseg,
            int node,
            out PolysegAPIConstants.POLYSEG_SEGMENT segment)
        {
            segment = new PolysegAPIConstants.POLYSEG_SEGMENT();
            IPCCommand ipcCommand = new IPCCommand((int)IPCMethods.eIPCMethods.PSEG_GetSegmentPolyseg);

            ipcCommand.AddInt(polyseg);
            ipcCommand.AddInt(node);
            ipcCommand.AddPolysegSegment(segment);

            serviceModel.ExchangeCommand(ref ipcCommand);

            segment = ipcCommand.GetPolysegSegment(2);

            return ipcCommand.GetReturnIntData();
        }

        /// <summary>
        /// Inserts a node after node_prev. The point is sent as three separate doubles and written
        /// back component by component, so any change the other side makes to the point reaches the
        /// caller.
        /// </summary>
        public static int PSEG_InsertNodePolyseg(
            int polyseg,
            int node_prev,
            int index,
            ref GeoAPI.DPT3D point,
            ref int no_memory)
        {
            IPCCommand ipcCommand = new IPCCommand((int)IPCMethods.eIPCMethods.PSEG_InsertNodePolyseg);

            ipcCommand.AddInt(polyseg);
            ipcCommand.AddInt(node_prev);
            ipcCommand.AddInt(index);
            ipcCommand.AddDouble(point.x);
            ipcCommand.AddDouble(point.y);
            ipcCommand.AddDouble(point.z);
            ipcCommand.AddInt(no_memory);

            serviceModel.ExchangeCommand(ref ipcCommand);

            // x, y and z follow the three leading ints, so they are at 3, 4 and 5. no_memory,
            // added last, is at 6.
            point.x = ipcCommand.GetDouble(3);
            point.y = ipcCommand.GetDouble(4);
            point.z = ipcCommand.GetDouble(5);
            no_memory = ipcCommand.GetInt(6);

            return ipcCommand.GetReturnIntData();
        }

        /// <summary>
        /// Inserts a point after node_prev and returns the resulting node, or null when the reply's
        /// status is nonzero. The point coordinates and no_memory are also copied back into the
        /// caller's variables.
        /// </summary>
        public static PolysegAPIConstants.POLYSEG_NODE PSEG_InsertPointPolyseg(
            int polyseg,
            int node_prev,
            ref GeoAPI.DPT3D point,
            int visible,
            int hatype,
            int dtype,
            int vatype,
            int index,
            string description,
            ref int no_memory)
        {
            IPCCommand ipcCommand = new IPCCommand((int)IPCMethods.eIPCMethods.PSEG_InsertPointPolyseg);
            // A blank node is appended last so the reply can carry the inserted node at position
            // 12.
            PolysegAPIConstants.POLYSEG_NODE polysegNode = new PolysegAPIConstants.POLYSEG_NODE();

            ipcCommand.AddInt(polyseg);
            ipcCommand.AddInt(node_prev);
            ipcCommand.AddDouble(point.x);
            ipcCommand.AddDouble(point.y);
            ipcCommand.AddDouble(point.z);
            ipcCommand.AddInt(visible);
            ipcCommand.AddInt(hatype);
            ipcCommand.AddInt(dtype);
            ipcCommand.AddInt(vatype);
            ipcCommand.AddInt(index);
            ipcCommand.AddString(description);
            ipcCommand.AddInt(no_memory);
            ipcCommand.AddPolysegNode(polysegNode);

            serviceModel.ExchangeCommand(ref ipcCommand);

            // The coordinates come right after polyseg and node_prev, so they are at 2–4. The
            // counting continues past visible (5), hatype (6), dtype (7), vatype (8), index (9)
            // and description (10), which puts no_memory at 11.
            point.x = ipcCommand.GetDouble(2);
            point.y = ipcCommand.GetDouble(3);
            point.z = ipcCommand.GetDouble(4);
            no_memory = ipcCommand.GetInt(11);
            polysegNode = ipcCommand.GetPolysegNode(12);

            // The status is checked only after all by-reference values are copied back, so the
            // caller's point and no_memory are updated even when null is returned.
            if (ipcCommand.GetReturnIntData() != 0) { return null; }

            return polysegNode;
        }

        /// <summary>
        /// Forms a segment at a node and writes back the point, both radii, lc and no_memory. The
        /// integer status is returned converted to IntPtr rather than as an int.
        /// </summary>
        public static IntPtr PSEG_FormSegmentPolyseg(
            int polyseg,
            int node,
            int segType,
            int lr,
            int index_cp,
            ref GeoAPI.DPT3D point,
            ref double r1,
            ref double r2,
            ref double lc,
            ref int no_memory)
        {
            IPCCommand ipcCommand = new IPCCommand((int)IPCMethods.eIPCMethods.PSEG_FormSegmentPolyseg);

            ipcCommand.AddInt(polyseg);
            ipcCommand.AddInt(node);
            ipcCommand.AddInt(segType);
            ipcCommand.AddInt(lr);
            ipcCommand.AddInt(index_cp);
            ipcCommand.AddDouble(point.x);
            ipcCommand.AddDouble(point.y);
            ipcCommand.AddDouble(point.z);
            ipcCommand.AddDouble(r1);
            ipcCommand.AddDouble(r2);
            ipcCommand.AddDouble(lc);
            ipcCommand.AddInt(no_memory);

            serviceModel.ExchangeCommand(ref ipcCommand);

            // Five leading ints occupy 0–4, so the point is at 5–7, r1, r2 and lc at 8–10, and
            // no_memory at 11.
            point.x = ipcCommand.GetDouble(5);
            point.y = ipcCommand.GetDouble(6);
            point.z = ipcCommand.GetDouble(7);
            r1 = ipcCommand.GetDouble(8);
            r2 = ipcCommand.GetDouble(9);
            lc = ipcCommand.GetDouble(10);
            no_memory = ipcCommand.GetInt(11);

            return (IntPtr)ipcCommand.GetReturnIntData();
        }

        /// <summary>
        /// Inserts an arc described by two delta points. Like PSEG_InsertPointPolyseg, it returns
        /// the new node or null on a nonzero status, after updating both deltas and noMemory.
        /// </summary>
        public static PolysegAPIConstants.POLYSEG_NODE PSEG_InsertArcPolyseg(
            int subPolyseg,
            int polyseg,
            int nodePrev,
            ref GeoAPI.DPT3D rpDelta,
            ref GeoAPI.DPT3D ecDelta,
            int lr,
            int hatype,
            int dtype,
            int vatype,
            int indexRp,
            int indexEc,
            string description,
            ref int noMemory)
        {
            IPCCommand ipcCommand = new IPCCommand((int)IPCMethods.eIPCMethods.PSEG_InsertArcPolyseg);
            PolysegAPIConstants.POLYSEG_NODE polysegNode = new PolysegAPIConstants.POLYSEG_NODE();

            ipcCommand.AddInt(subPolyseg);
            ipcCommand.AddInt(polyseg);
            ipcCommand.AddInt(nodePrev);
            ipcCommand.AddDouble(rpDelta.x);
            ipcCommand.AddDouble(rpDelta.y);
            ipcCommand.AddDouble(rpDelta.z);
            ipcCommand.AddDouble(ecDelta.x);
            ipcCommand.AddDouble(ecDelta.y);
            ipcCommand.AddDouble(ecDelta.z);
            ipcCommand.AddInt(lr);
            ipcCommand.AddInt(hatype);
            ipcCommand.AddInt(dtype);
            ipcCommand.AddInt(vatype);
            ipcCommand.AddInt(indexRp);
            ipcCommand.AddInt(indexEc);
            ipcCommand.AddString(description);
            ipcCommand.AddInt(noMemory);
            ipcCommand.AddPolysegNode(polysegNode);

            serviceModel.ExchangeCommand(ref ipcCommand);

            // Three leading ints put rpDelta at 3–5 and ecDelta at 6–8. lr through description
            // then fill 9–15, leaving noMemory at 16 and the node slot at 17.
            rpDelta.x = ipcCommand.GetDouble(3);
            rpDelta.y = ipcCommand.GetDouble(4);
            rpDelta.z = ipcCommand.GetDouble(5);
            ecDelta.x = ipcCommand.GetDouble(6);
            ecDelta.y = ipcCommand.GetDouble(7);
            ecDelta.z = ipcCommand.GetDouble(8);
            noMemory = ipcCommand.GetInt(16);
            polysegNode = ipcCommand.GetPolysegNode(17);

            if (ipcCommand.GetReturnIntData() != 0) { return null; }

            return polysegNode;
        }
        #endregion
        #region TEAPI Functions

        /// <summary>
        /// Sends a command with no arguments and returns only the remote status.
        /// </summary>
        public static int TE_Dispose()
        {
            IPCCommand ipcCommand = new IPCCommand((int)IPCMethods.eIPCMethods.TE_Dispose);

            serviceModel.ExchangeCommand(ref ipcCommand);

            return ipcCommand.GetReturnIntData();
        }

        /// <summary>
        /// Identifies the template by station and name, whereas TE_TemplateEditor2 identifies it by
        /// index. Nothing is read back except the status.
        /// </summary>
        public static int TE_TemplateEditor1(int roadIndex, int halIndex, double station, string templateName, int linearType, 
                                             int iUserLinearType)
        {
            IPCCommand ipcCommand = new IPCCommand((int)IPCMethods.eIPCMethods.TE_TemplateEditor1);

            ipcCommand.AddInt(roadIndex);
            ipcCommand.AddInt(halIndex);
            ipcCommand.AddDouble(station);
            ipcCommand.AddString(templateName);
            ipcCommand.AddInt(linearType);
            ipcCommand.AddInt(iUserLinearType);

            serviceModel.ExchangeCommand(ref ipcCommand);

            return ipcCommand.GetReturnIntData();
        }
        /// <summary>
        /// Same request as TE_TemplateEditor1, but it addresses the template by templateNdx instead
        /// of station and name.
        /// </summary>
        public static int TE_TemplateEditor2(int roadIndex, int halIndex, int templateNdx, int linearType, int iUserLinearType)
        {
            IPCCommand ipcCommand = new IPCCommand((int)IPCMethods.eIPCMethods.TE_TemplateEditor2);

            ipcCommand.AddInt(roadIndex);
            ipcCommand.AddInt(halIndex);
            ipcCommand.AddInt(templateNdx);
            ipcCommand.AddInt(linearType);
            ipcCommand.AddInt(iUserLinearType);

            serviceModel.ExchangeCommand(ref ipcCommand);

            return ipcCommand.GetReturnIntData();
        }
        #endregion
        #region VDNPanel Functions
        /// <summary>
        /// The count comes back as the reply's integer data, so no by-reference slot is involved.
        /// </summary>
        public static int TE_GetNumberOfFinishedGradeTemplates(int roadNdx)
        {
            IPCCommand ipcCommand = new IPCCommand((int)IPCMethods.eIPCMethods.TE_GetNumberOfFinishedGradeTemplates);

            ipcCommand.AddInt(roadNdx);

            serviceModel.ExchangeCommand(ref ipcCommand);

            return ipcCommand.GetReturnIntData();
        }
        /// <summary>
        /// Looks up the station and name of one finished-grade template by road and index.
        /// templateName is sent so its slot exists and is then overwritten with the reply's string.
        /// </summary>
        public static int TE_GetFinishedGradeTemplateStation(
            int roadNdx,
            int ndx,
            out double templateStation,
            ref string templateName,
            int iLinearType,
            int iUserLinearType)
        {
            // An out parameter cannot be read before it is assigned, and AddDouble reads it, so it
            // is zeroed first.
            templateStation = 0d;
            IPCCommand ipcCommand = new IPCCommand((int)IPCMethods.eIPCMethods.TE_GetFinishedGradeTemplateStation);

            ipcCommand.AddInt(roadNdx);
            ipcCommand.AddInt(ndx);
            ipcCommand.AddDouble(templateStation);
            ipcCommand.AddString(templateName);
            ipcCommand.AddInt(iLinearType);
            ipcCommand.AddInt(iUserLinearType);

            serviceModel.ExchangeCommand(ref ipcCommand);

            // roadNdx and ndx take positions 0 and 1, so the station is at 2 and the name at 3.
            // The two linear-type ints are not read back.
            templateStation = ipcCommand.GetDouble(2);
            templateName = ipcCommand.GetString(3);

            return ipcCommand.GetReturnIntData();
        }
        #endregion
    }
}
