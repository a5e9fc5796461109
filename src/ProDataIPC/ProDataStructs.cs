namespace ProDataIPC
{
    /// <summary>   A point as ProService sends it. </summary>
    public struct PRO_LOCATION
    {
        public double X;
        public double Y;
        public double Z;
    }

    /// <summary>   A segment of a road polyline. </summary>
    public struct PRO_SEGMENT
    {
        public PRO_LOCATION Start;
        public PRO_LOCATION End;
    }

    /// <summary>   A segment of a cross section line. </summary>
    public struct PRO_XSECTION_SEGMENT
    {
        public PRO_LOCATION Start;
        public PRO_LOCATION End;
    }

    /// <summary>   A line of a cross section. </summary>
    public struct PRO_XSECTION_POLYLINE
    {
        public string Name;
    }
}
