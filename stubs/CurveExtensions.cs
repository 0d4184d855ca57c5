// Stand-in for the RhinoCommon Curve members that Rhino3dm's Curve lacks. It is not Rhino.
using System;

namespace Rhino.Geometry
{
    public static class CurveExtensions
    {
        public static double GetLength(this Curve curve)
        {
            throw new NotImplementedException();
        }

        public static double[] DivideByCount(this Curve curve, int segmentCount, bool includeEnds, out Point3d[] points)
        {
            throw new NotImplementedException();
        }
    }
}
