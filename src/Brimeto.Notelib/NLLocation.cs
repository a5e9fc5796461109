namespace Brimeto.Notelib
{
    /// <summary>   A location in the design's coordinates. </summary>
    public class NLLocation
    {
        /// <summary>   The coordinate value that stands for no value. </summary>
        public const double InvalidCoordinate = -9.99e+27;

        public double x;
        public double y;
        public double z;

        /// <summary>   Creates a location from its coordinates. </summary>
        public NLLocation(double x, double y, double z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        /// <summary>   Returns the location that stands for no location. </summary>
        public static NLLocation GetInvalidLoc()
        {
            // Returns a new instance on each call, so callers may change it freely. Test for no
            // location by comparing coordinates with InvalidCoordinate, not by reference.
            return new NLLocation(InvalidCoordinate, InvalidCoordinate, InvalidCoordinate);
        }
    }
}
