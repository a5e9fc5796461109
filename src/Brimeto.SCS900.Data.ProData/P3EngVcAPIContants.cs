namespace Brimeto.SCS900.Data.ProData
{
    /// <summary>   The point values that the P3EngVcAPI calls pass. </summary>
    public static class P3EngVcAPIContants
    {
        /// <summary>   A 2D point. </summary>
        public struct tmPOINT
        {
            /// <summary>
            /// A default tmPOINT has both coordinates at 0.
            /// </summary>
            public double x;
            public double y;
        }

        /// <summary>   A 3D point. </summary>
        public struct tmPOINT3D
        {
            /// <summary>
            /// It has the same x and y as tmPOINT plus z, and no conversion between the two is
            /// defined.
            /// </summary>
            public double x;
            public double y;
            public double z;
        }
    }
}
