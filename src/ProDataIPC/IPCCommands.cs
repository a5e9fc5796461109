namespace ProDataIPC
{
    /// <summary>   The ids of the TML, settings, record and polyline commands. </summary>
    public enum IPC_COMMANDS
    {
        IPC_TMLGETXYZ = 21,
        IPC_TMLPUTINT,
        IPC_TMLPUTDBL,
        IPC_TMLPUT4DBL,
        IPC_TMLPUTSTRING,
        IPC_TMLPUTXYZ,
        IPC_GETMAXOBJECTS,
        IPC_SETMAXOBJECTS,
        IPC_GETCONVERSIONFACTORS,
        IPC_SETCONVERSIONFACTORS,
        IPC_GETRECINFO,
        IPC_VALIDREC,
        IPC_PUTRECNAME,
        IPC_DELETERECS,
        IPC_PLINEADDCURVECP,
        IPC_PLINEGETCURVECP,
        IPC_PLINEGETCP,
        IPC_PLINEADDCP,
        IPC_PLINEMOVECP
    }

    /// <summary>   The ids of the cross section, road and roadway commands. </summary>
    public enum DataConnectDotnetCommands
    {
        TM_GetXDesign = 80,
        TM_DeleteXsection,
        TM_NumberXsections,
        TM_OpenXsections,
        TM_CloseXsections,
        TM_GetSitIndexXdesign,
        TM_InitXsection,
        TM_SetCurrXsection,
        TM_FreeXsection,
        TM_LocateStationRoadway,
        TM_GetNumberRoad,
        TM_GetRoad,
        TM_SaveRoad,
        TM_EditRoad,
        TM_GetRoadway,
        TM_SaveRoadway,
        TM_GetNumberSurfaces
    }

    /// <summary>   The ids of the surface, template and road display commands. </summary>
    public enum COMMAND
    {
        TM_GETSURFACE = 97,
        TM_GETHEADERTEMPLATE,
        TM_FINDTEMPLATE,
        TM_GETSHAPEINTEMPLATE,
        TMO_GETPOLYLINE,
        TMO_INITSTATIONS,
        TMO_GETXSECTION,
        TPR_GETXSECTIONPOINTS,
        GET_TEMPLATE_HORIZONTAL_SEGMENTS,
        GET_TMO_POINT_ARRAY
    }

    /// <summary>   The ids of the template maker, polyseg and template editor commands. </summary>
    public class IPCMethods
    {
        public enum eIPCMethods
        {
            TMO_CreateTemplateAtStation = 107,
            TMO_MarshalPolysegNode,
            TMO_MarshalPolysegHeader,
            TMO_SaveProToFile,
            PSEG_AzimuthRateOfPolyseg,
            PSEG_GetSegmentPolyseg,
            PSEG_InsertNodePolyseg,
            PSEG_InsertPointPolyseg,
            PSEG_FormSegmentPolyseg,
            PSEG_InsertArcPolyseg,
            TE_Dispose,
            TE_TemplateEditor1,
            TE_TemplateEditor2,
            TE_GetNumberOfFinishedGradeTemplates,
            TE_GetFinishedGradeTemplateStation
        }
    }
}
