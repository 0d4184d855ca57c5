// Stand-in for the RhinoCommon Curve members that Rhino3dm's Curve lacks. It is not Rhino: it
// measures the curve by chords over samples of each span, with evaluation handed on to
// Rhino3dm. That is exact for lines and polylines and close for arcs and NURBS curves.
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Geometry
{
    public static class CurveExtensions
    {
        private const int SamplesPerSpan = 64;

        public static double GetLength(this Curve curve)
        {
            var parameters = new List<double>();
            var lengths = new List<double>();
            Sample(curve, parameters, lengths);
            return lengths[lengths.Count - 1];
        }

        /// <summary>
        /// The parameters, and through points the points, that split the curve into segmentCount
        /// pieces of equal length; the start and end only when includeEnds is true. Null when the
        /// curve can't be divided.
        /// </summary>
        public static double[] DivideByCount(this Curve curve, int segmentCount, bool includeEnds, out Point3d[] points)
        {
            points = null;
            var parameters = new List<double>();
            var lengths = new List<double>();
            Sample(curve, parameters, lengths);
            double length = lengths[lengths.Count - 1];
            if (segmentCount < 1 || !(length > 0)) return null;

            var result = new List<double>();
            int at = 1;
            for (int k = includeEnds ? 0 : 1; k <= (includeEnds ? segmentCount : segmentCount - 1); k++)
            {
                double target = length * k / segmentCount;
                while (at < lengths.Count - 1 && lengths[at] < target) at++;
                double fraction = (target - lengths[at - 1]) / (lengths[at] - lengths[at - 1]);
                result.Add(parameters[at - 1] + fraction * (parameters[at] - parameters[at - 1]));
            }
            points = result.Select(curve.PointAt).ToArray();
            return result.ToArray();
        }

        /// <summary>
        /// Samples each span evenly and gives, for each sample, its parameter and the chord length
        /// summed from the start up to it.
        /// </summary>
        private static void Sample(Curve curve, List<double> parameters, List<double> lengths)
        {
            Point3d previous = curve.PointAtStart;
            double length = 0;
            for (int span = 0; span < curve.SpanCount; span++)
            {
                Interval domain = curve.SpanDomain(span);
                for (int i = span == 0 ? 0 : 1; i <= SamplesPerSpan; i++)
                {
                    double t = domain.ParameterAt(i / (double)SamplesPerSpan);
                    Point3d point = curve.PointAt(t);
                    length += point.DistanceTo(previous);
                    previous = point;
                    parameters.Add(t);
                    lengths.Add(length);
                }
            }
        }
    }
}
