namespace ProDataIPC
{
    /// <summary>   The parts of a polyseg as ProService sends them. </summary>
    public static class PolysegAPIConstants
    {
        /// <summary>   A node of a polyseg. </summary>
        public class POLYSEG_NODE
        {
            public int segType;
            public int lr;
            public int visible;
            public int breakpoint;
            public int index;
            public int ptnum;
            public int node_prev;
            public int node_next;
            public double x;
            public double y;
            public double z;
            public double station;
        }

        /// <summary>   The header of a polyseg. </summary>
        public class POLYSEG_HEADER
        {
            public double min_x;
            public double min_y;
            public double max_x;
            public double max_y;
            public double chord_def;
            public int modified;
            public int npoints;
            public int color;
            public int ltype;
            public int index;
            public int color_shade;
        }

        /// <summary>   A segment of a polyseg. </summary>
        public class POLYSEG_SEGMENT
        {
            public int segType;
            public int lr;
            public int index_cp;
            public double x;
            public double y;
            public double z;
            public double r1;
            public double r2;
            public double lc;
        }
    }
}
