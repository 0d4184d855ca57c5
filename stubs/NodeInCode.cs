// Stand-in for RhinoCommon's NodeInCode, which no registry serves. It is not Rhino: it knows one
// component, Area, and computes it for real with evaluation handed on to Rhino3dm. Faces are
// taken untrimmed: each face's whole surface domain is integrated.
using System;
using System.Collections.Generic;
using Rhino.Geometry;

namespace Rhino.NodeInCode
{
    public class ComponentFunctionInfo
    {
        internal ComponentFunctionInfo(Delegate function)
        {
            Delegate = function;
        }

        public Delegate Delegate { get; }
    }

    public static class Components
    {
        private const int Divisions = 64;

        /// <summary>
        /// The Area function for "Area"; null for any other name.
        /// </summary>
        public static ComponentFunctionInfo FindComponent(string fullName)
        {
            return fullName == "Area" ? new ComponentFunctionInfo(new Func<List<Brep>, object[]>(Area)) : null;
        }

        /// <summary>
        /// The area and area centroid of each Brep, in input order: the integral of |Su x Sv| and
        /// of the point times it over each face's domain by the midpoint rule, summed over faces.
        /// </summary>
        private static object[] Area(List<Brep> breps)
        {
            var areas = new List<double>();
            var centroids = new List<Point3d>();
            foreach (Brep brep in breps)
            {
                double area = 0;
                Point3d moment = Point3d.Origin;
                foreach (BrepFace face in brep.Faces)
                {
                    Interval u = face.Domain(0), v = face.Domain(1);
                    double cell = Math.Abs(u.Length * v.Length) / (Divisions * Divisions);
                    for (int i = 0; i < Divisions; i++)
                    {
                        for (int j = 0; j < Divisions; j++)
                        {
                            face.Evaluate(u.ParameterAt((i + 0.5) / Divisions), v.ParameterAt((j + 0.5) / Divisions), 1, out Point3d point, out Vector3d[] derivatives);
                            double piece = Vector3d.CrossProduct(derivatives[0], derivatives[1]).Length * cell;
                            area += piece;
                            moment += point * piece;
                        }
                    }
                }
                areas.Add(area);
                centroids.Add(moment / area);
            }
            return new object[] { areas, centroids };
        }
    }
}
