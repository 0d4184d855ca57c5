/*
 * Sorts curves by the X coordinate of their midpoints, measured in a chosen plane, and outputs the
 * sorted curves together with those midpoints. SolveInstance checks the input and stores two
 * planes in static fields: the active viewport CPlane and the plane to sort in.
 * GetCurveMidpointMap then keys each curve by its midpoint. SortPoints orders the midpoint list
 * and reads the static fields, so they must be set before pts.Sort runs. RearrangeCurvesByPointMap
 * walks the sorted points and pulls the curves back out of the map in that order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel;
using Rhino.Geometry;
using System.IO;
using System.Reflection;
using Grasshopper.Kernel.Special;
using Rhino;

namespace SortCurves
{
    public class SortCurvesByX : GH_Component
    {
        /// <summary>
        /// Static, so every instance of this component shares it. It holds the active viewport
        /// CPlane from the last solve, and its origin settles ties in SortPoints.
        /// </summary>
        static Plane defaultPlane;
        /// <summary>
        /// The plane whose local X the comparer sorts by. It is also static and is rewritten on
        /// each solve.
        /// </summary>
        static Plane Cplane;
        public SortCurvesByX()
          : base("Sort Curves By X", "SortCrvX", "Sort curves by X component of their midpoints", "Kingfisher", "Curve")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter("Curves", "C", "Add curves to sort", GH_ParamAccess.list);
            // The default is an unset plane, which SolveInstance replaces with the active
            // viewport's CPlane.
            pManager.AddPlaneParameter("Custom CPlane", "CPln", "Custom CPlane to sort by.\nDefault is your active viewport's CPlane", GH_ParamAccess.item, Plane.Unset);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddCurveParameter("Sorted Curves", "C", "Sorted curves", GH_ParamAccess.list);
            pManager.AddPointParameter("Midpoints", "P", "Midpoint of the curves", GH_ParamAccess.list);      }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<Curve> crvs = new List<Curve>();
            if (!DA.GetDataList(0, crvs))
                return;

            if (crvs.Count == 0)
                return;
            foreach (Curve C in crvs)
            {
                // Any invalid curve, or any curve that is a circle, ends the solve with no output.
                if (!C.IsValid || C.IsCircle()) return;
            }
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            Rhino.Display.RhinoViewport vport = doc.Views.ActiveView.ActiveViewport;
            defaultPlane = vport.ConstructionPlane();
            if (!DA.GetData(1, ref Cplane))
                return;
            if (!Cplane.IsValid)
                Cplane = defaultPlane;
            List<Point3d> pts;
            Dictionary<Point3d, Queue<Curve>> map = GetCurveMidpointMap(crvs, out pts);
            pts.Sort(SortPoints);

            List<Curve> rearranged = RearrangeCurvesByPointMap(crvs, pts, map);
            DA.SetDataList(0, rearranged);
            DA.SetDataList(1, pts);
        }
        /// <summary>
        /// Comparer for List.Sort. Points are remapped into Cplane coordinates unless Cplane is
        /// world XY, where plane and world coordinates already match. Example with world XY and a
        /// viewport CPlane at the world origin: a=(1,5,0) and b=(1,2,0) tie on X, their squared
        /// distances are 26 and 5, so the result is 1 and b goes first.
        /// </summary>
        int SortPoints(Point3d a, Point3d b)
        {

            Point3d pointInCplaneA = a, pointInCplaneB = b;

            if (!Cplane.Equals(Plane.WorldXY))
            {
                Cplane.RemapToPlaneSpace(a, out pointInCplaneA);
                Cplane.RemapToPlaneSpace(b, out pointInCplaneB);
            }

            if (pointInCplaneA.X < pointInCplaneB.X)
                return -1;
            else if (pointInCplaneA.X > pointInCplaneB.X)
                return 1;
            else
            {

                // On equal X the point nearer the default plane's origin goes first; at equal
                // distances the pair is treated as equal.
                if (ClosestToOrigin(a, b, defaultPlane))
                {
                    return -1;
                }
                else if (ClosestToOrigin(b, a, defaultPlane))
                    return 1;
                else
                    return 0;
            }
        }
        /// <summary>
        /// Compares squared distances, which order points the same way as true distances; it is
        /// true only when a is strictly nearer.
        /// </summary>
        bool ClosestToOrigin(Point3d a, Point3d b, Plane CPlane)
        {
            return CPlane.Origin.DistanceToSquared(a) < CPlane.Origin.DistanceToSquared(b);
        }
        /// <summary>
        /// Returns the map and, through points, every midpoint in input order, with one entry per
        /// kept curve even when two curves share a point. A curve whose division returns null goes
        /// into neither, so both outputs can be shorter than the input.
        /// </summary>
        Dictionary<Point3d, Queue<Curve>> GetCurveMidpointMap(List<Curve> curves, out List<Point3d> points)
        {
            Point3d[] p3;
            Dictionary<Point3d, Queue<Curve>> map = new Dictionary<Point3d, Queue<Curve>>();
            points = new List<Point3d>();
            foreach (Curve C in curves)
            {
                // Divides into two segments and keeps p3[0] as the midpoint key. Curves with
                // identical keys queue up under it in input order.
                if (C.DivideByCount(2, false, out p3) == null)
                {

                }
                else if (p3[0].IsValid)
                {
                    if (!map.ContainsKey(p3[0])) map.Add(p3[0], new Queue<Curve>());
                    map[p3[0]].Enqueue(C);
                    points.Add(p3[0]);
                }
            }
            return map;
        }

        /// <summary>
        /// Each sorted point dequeues one curve from its queue, so curves sharing a midpoint come
        /// out in input order even though List.Sort is not stable.
        /// </summary>
        List<Curve> RearrangeCurvesByPointMap(List<Curve> curves, List<Point3d> points, Dictionary<Point3d, Queue<Curve>> map)
        {
            List<Curve> rearranged = new List<Curve>();
            for (int i = 0; i < points.Count; i++)
            {
                Curve C = map[points[i]].Dequeue();
                rearranged.Add(C);
            }

            return rearranged;
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                    Bitmap icons;
                    List<string> resources = new List<string>(Assembly.GetExecutingAssembly().GetManifestResourceNames());
                    // The icon is the first embedded resource whose name contains crv_x.
                    Stream icon = Assembly.GetExecutingAssembly().GetManifestResourceStream(resources.Find(x => x.Contains("crv_x")));
                    icons = new Bitmap(icon);
                    return icons;
            }
        }
        public override Guid ComponentGuid
        {
            get { return new Guid("45ef4172-494e-43ee-acd3-52d70d2cec99"); }
        }
    }
}
