/*
 * Sends template-editor operations to another process and hands back its answers. Each method
 * builds an IPCCommand with a fixed numeric code and adds its arguments in a fixed order. It then
 * sends the command through the shared serviceModel with ExchangeCommand and reads the results
 * back from the same command object. Output values are read by the position they were added at, so
 * the order of the Add calls defines the indexes passed to GetDouble and GetString. Node, delete,
 * reset, copy and slope calls pass no roadway or template index, so the receiving side decides
 * which template they act on.
 */
using ProDataIPC;

namespace Brimeto.SCS900.Data.ProData
{
    public static partial class P3EngVcAPI
    {
        public static bool TE_GetFirstTemplateStation(int roadNdx, int halNdx, out double firstStation, ref string firstTemplateName, int iLinearType, int iUserLinearType)
        {
            // The out parameter must be assigned before it can be added as a placeholder; the
            // placeholder takes slot 2, after roadNdx (0) and halNdx (1).
            firstStation = 0d;
            IPCCommand iPCCommand = new IPCCommand(122);
            iPCCommand.AddInt(roadNdx);
            iPCCommand.AddInt(halNdx);
            iPCCommand.AddDouble(firstStation);
            // The incoming name is sent in slot 3 and is then overwritten by the returned string,
            // which is why it is a ref parameter.
            iPCCommand.AddString(firstTemplateName);
            iPCCommand.AddInt(iLinearType);
            iPCCommand.AddInt(iUserLinearType);
            serviceModel.ExchangeCommand(ref iPCCommand);
            // Reads by slot position, not by name: moving or adding an Add call before this one
            // would shift these indexes and return the wrong values.
            firstStation = iPCCommand.GetDouble(2);
            firstTemplateName = iPCCommand.GetString(3);
            // Only a return value of exactly 1 counts as success; 0, -1, 2 or any other value
            // gives false.
            return iPCCommand.GetReturnIntData() == 1;
        }

        public static bool TE_GetNextTemplateStation(int roadNdx, int halNdx, double currentStation, out double nextTemplateStation, ref string nextTemplateName, int iLinearType, int iUserLinearType)
        {
            // Here currentStation takes slot 2, so the station placeholder moves to slot 3 and the
            // name to slot 4.
            nextTemplateStation = 0d;
            IPCCommand iPCCommand = new IPCCommand(123);
            iPCCommand.AddInt(roadNdx);
            iPCCommand.AddInt(halNdx);
            iPCCommand.AddDouble(currentStation);
            iPCCommand.AddDouble(nextTemplateStation);
            iPCCommand.AddString(nextTemplateName);
            iPCCommand.AddInt(iLinearType);
            iPCCommand.AddInt(iUserLinearType);
            serviceModel.ExchangeCommand(ref iPCCommand);
            // Index 3 rather than 2 because currentStation was added before the placeholder.
            nextTemplateStation = iPCCommand.GetDouble(3);
            nextTemplateName = iPCCommand.GetString(4);
            return iPCCommand.GetReturnIntData() == 1;
        }

        public static bool TE_GetPreviousTemplateStation(int roadNdx, int halNdx, double currentStation, out double previousTemplateStation, ref string previousTemplateName, int iLinearType, int iUserLinearType)
        {
            // Uses the same slot layout as TE_GetNextTemplateStation: current station in 2, result
            // station in 3, name in 4.
            previousTemplateStation = 0d;
            IPCCommand iPCCommand = new IPCCommand(124);
            iPCCommand.AddInt(roadNdx);
            iPCCommand.AddInt(halNdx);
            iPCCommand.AddDouble(currentStation);
            iPCCommand.AddDouble(previousTemplateStation);
            iPCCommand.AddString(previousTemplateName);
            iPCCommand.AddInt(iLinearType);
            iPCCommand.AddInt(iUserLinearType);
            serviceModel.ExchangeCommand(ref iPCCommand);
            previousTemplateStation = iPCCommand.GetDouble(3);
            previousTemplateName = iPCCommand.GetString(4);
            return iPCCommand.GetReturnIntData() == 1;
        }

        /// <summary>
        /// Has no output slots; the raw integer result is passed through unchanged, so the caller
        /// must interpret any value other than 0 or 1.
        /// </summary>
        public static int TE_FinishedGradeTemplateExists(int roadNdx, int halIndex, double station, int searchType, int iLinearType, int iUserLinearType)
        {
            IPCCommand iPCCommand = new IPCCommand(125);
            iPCCommand.AddInt(roadNdx);
            iPCCommand.AddInt(halIndex);
            iPCCommand.AddDouble(station);
            iPCCommand.AddInt(searchType);
            iPCCommand.AddInt(iLinearType);
            iPCCommand.AddInt(iUserLinearType);
            serviceModel.ExchangeCommand(ref iPCCommand);
            return iPCCommand.GetReturnIntData();
        }

        /// <summary>
        /// The node is sent with side and index first, then coordinates x and y, then its code
        /// string; success again means a result of exactly 1.
        /// </summary>
        public static bool TE_InsertNode(int side, int index, double x, double y, string nodeCode)
        {
            IPCCommand iPCCommand = new IPCCommand(126);
            iPCCommand.AddInt(side);
            iPCCommand.AddInt(index);
            iPCCommand.AddDouble(x);
            iPCCommand.AddDouble(y);
            iPCCommand.AddString(nodeCode);
            serviceModel.ExchangeCommand(ref iPCCommand);
            return iPCCommand.GetReturnIntData() == 1;
        }

        /// <summary>
        /// Uses the same side and index pair as TE_InsertNode, so an index valid for insertion
        /// addresses the same position here.
        /// </summary>
        public static bool TE_DeleteNode(int side, int index)
        {
            IPCCommand iPCCommand = new IPCCommand(127);
            iPCCommand.AddInt(side);
            iPCCommand.AddInt(index);
            serviceModel.ExchangeCommand(ref iPCCommand);
            return iPCCommand.GetReturnIntData() == 1;
        }

        /// <summary>
        /// Takes no arguments; the integer result is returned as received rather than turned into a
        /// bool.
        /// </summary>
        public static int TE_DeleteTemplate()
        {
            IPCCommand iPCCommand = new IPCCommand(128);
            serviceModel.ExchangeCommand(ref iPCCommand);
            return iPCCommand.GetReturnIntData();
        }

        public static int TE_DeleteNodes()
        {
            IPCCommand iPCCommand = new IPCCommand(129);
            serviceModel.ExchangeCommand(ref iPCCommand);
            return iPCCommand.GetReturnIntData();
        }

        public static int TE_Reset()
        {
            IPCCommand iPCCommand = new IPCCommand(130);
            serviceModel.ExchangeCommand(ref iPCCommand);
            return iPCCommand.GetReturnIntData();
        }

        /// <summary>
        /// Only the destination side is sent; the source side is not passed by this call.
        /// </summary>
        public static int TE_CopySide(int copyToSide)
        {
            IPCCommand iPCCommand = new IPCCommand(131);
            iPCCommand.AddInt(copyToSide);
            serviceModel.ExchangeCommand(ref iPCCommand);
            return iPCCommand.GetReturnIntData();
        }

        /// <summary>
        /// All four out values are zeroed so they can be sent as placeholders in slots 0 to 3, then
        /// replaced by the returned values in the same order.
        /// </summary>
        public static int TE_GetCutFillSlopes(out double leftCutSlope, out double rightCutSlope, out double leftFillSlope, out double rightFillSlope)
        {
            leftCutSlope = 0d;
            rightCutSlope = 0d;
            leftFillSlope = 0d;
            rightFillSlope = 0d;
            IPCCommand iPCCommand = new IPCCommand(132);
            iPCCommand.AddDouble(leftCutSlope);
            iPCCommand.AddDouble(rightCutSlope);
            iPCCommand.AddDouble(leftFillSlope);
            iPCCommand.AddDouble(rightFillSlope);
            serviceModel.ExchangeCommand(ref iPCCommand);
            // The slot order is left cut, right cut, left fill, right fill; swapping two reads
            // would silently exchange slopes.
            leftCutSlope = iPCCommand.GetDouble(0);
            rightCutSlope = iPCCommand.GetDouble(1);
            leftFillSlope = iPCCommand.GetDouble(2);
            rightFillSlope = iPCCommand.GetDouble(3);
            return iPCCommand.GetReturnIntData();
        }

        /// <summary>
        /// Sends the same four values in the same order that TE_GetCutFillSlopes reads them, so
        /// values read by one can be passed straight to the other.
        /// </summary>
        public static int TE_SaveCutTieSlopes(double leftCutSlope, double rightCutSlope, double leftFillSlope, double rightFillSlope)
        {
            IPCCommand iPCCommand = new IPCCommand(133);
            iPCCommand.AddDouble(leftCutSlope);
            iPCCommand.AddDouble(rightCutSlope);
            iPCCommand.AddDouble(leftFillSlope);
            iPCCommand.AddDouble(rightFillSlope);
            serviceModel.ExchangeCommand(ref iPCCommand);
            return iPCCommand.GetReturnIntData();
        }

        /// <summary>
        /// Although named like a field, every call performs a full exchange; nothing is cached on
        /// this side.
        /// </summary>
        public static int TE_m_roadwayIndex()
        {
            IPCCommand iPCCommand = new IPCCommand(134);
            serviceModel.ExchangeCommand(ref iPCCommand);
            return iPCCommand.GetReturnIntData();
        }

        public static int TE_m_finishedGradeType()
        {
            IPCCommand iPCCommand = new IPCCommand(135);
            serviceModel.ExchangeCommand(ref iPCCommand);
            return iPCCommand.GetReturnIntData();
        }

        public static string TE_m_templateFileExt()
        {
            // The empty string only reserves slot 0 for the returned text and is replaced after
            // the exchange.
            string result = "";
            IPCCommand iPCCommand = new IPCCommand(136);
            iPCCommand.AddString(result);
            serviceModel.ExchangeCommand(ref iPCCommand);
            // The returned string is read from slot 0; the integer result of this exchange is not
            // checked.
            result = iPCCommand.GetString(0);
            return result;
        }

        /// <summary>
        /// The export name, the folder and the start station go in that order; success means a
        /// result of exactly 1.
        /// </summary>
        public static bool TE_ExportTemplate(string exportName, string projectFolder, double dStartStation)
        {
            IPCCommand iPCCommand = new IPCCommand(137);
            iPCCommand.AddString(exportName);
            iPCCommand.AddString(projectFolder);
            iPCCommand.AddDouble(dStartStation);
            serviceModel.ExchangeCommand(ref iPCCommand);
            return iPCCommand.GetReturnIntData() == 1;
        }

        public static bool TE_ImportTemplate(string importName, string projectFolder)
        {
            IPCCommand iPCCommand = new IPCCommand(138);
            iPCCommand.AddString(importName);
            iPCCommand.AddString(projectFolder);
            serviceModel.ExchangeCommand(ref iPCCommand);
            return iPCCommand.GetReturnIntData() == 1;
        }

        /// <summary>
        /// The new name is sent on its own; the integer result is returned unchanged.
        /// </summary>
        public static int TE_UpdateName(string name)
        {
            IPCCommand iPCCommand = new IPCCommand(139);
            iPCCommand.AddString(name);
            serviceModel.ExchangeCommand(ref iPCCommand);
            return iPCCommand.GetReturnIntData();
        }

        public static string TE_TemplateName()
        {
            // Follows the same placeholder pattern as TE_m_templateFileExt, reading the name back
            // from slot 0.
            string text = "";
            IPCCommand iPCCommand = new IPCCommand(140);
            iPCCommand.AddString(text);
            serviceModel.ExchangeCommand(ref iPCCommand);
            text = iPCCommand.GetString(0);
            return text;
        }

        /// <summary>
        /// The side is sent before the point's coordinates, and the matching index comes back as
        /// the raw integer result.
        /// </summary>
        public static int TE_GetNodeIndexOnSide(int sideOfRoad, double x, double y)
        {
            IPCCommand iPCCommand = new IPCCommand(141);
            iPCCommand.AddInt(sideOfRoad);
            iPCCommand.AddDouble(x);
            iPCCommand.AddDouble(y);
            serviceModel.ExchangeCommand(ref iPCCommand);
            return iPCCommand.GetReturnIntData();
        }

        /// <summary>
        /// The count comes back as the command's integer result rather than through an output slot.
        /// </summary>
        public static int TE_GetNodeCountForSide(int sideOfRoad)
        {
            IPCCommand iPCCommand = new IPCCommand(142);
            iPCCommand.AddInt(sideOfRoad);
            serviceModel.ExchangeCommand(ref iPCCommand);
            return iPCCommand.GetReturnIntData();
        }
    }
}
