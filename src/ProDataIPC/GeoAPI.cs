namespace ProDataIPC
{
    /// <summary>   The geometry values that the polyseg calls pass. </summary>
    public static class GeoAPI
    {
        /// <summary>   A 3D point. </summary>
        public struct DPT3D
        {
            /// <summary>
            /// It has the same fields as tmPOINT3D but is a distinct type, with no conversion
            /// between them.
            /// </summary>
            public double x;
            public double y;
            public double z;
        }
    }
}
