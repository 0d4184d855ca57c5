/*
 * Sorts points by their Z coordinate in a chosen plane, ascending or descending according to the
 * Switch input. SolveInstance reads the points and the switch, and ends with no output on an empty
 * list or any invalid point. It then stores the active viewport CPlane and the sort plane in
 * static fields. Finally it sorts the list in place with one of two comparers, both of which read
 * those fields.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using Rhino;
using Rhino.Geometry;

namespace SortPoints
{
    public class SortPointsByZ : GH_Component
    {
        /// <summary>
        /// Static and shared by every instance. It is set from the Switch input on each solve, and
        /// true selects the descending comparer.
        /// </summary>
        static bool direction;
        /// <summary>
        /// The active viewport CPlane from the last solve. Its origin breaks ties in both
        /// comparers.
        /// </summary>
        static Plane defaultPlane;
        static Plane Cplane;
        public SortPointsByZ()
            : base("Sort Points By Z", "SortPtsZ", "Sort selected points by their Z component", "Kingfisher", "Point")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("Points", "P", "Add points to sort", GH_ParamAccess.list);
            pManager.AddBooleanParameter("Switch", "S", "Set false for ascending sort, true for descending.\nDefault is false", GH_ParamAccess.item, false);
            // The default is an unset plane, which SolveInstance replaces with the active
            // viewport's CPlane.
            pManager.AddPlaneParameter("Custom CPlane", "CPln", "Custom CPlane to sort by.\nDefault is your active viewport's CPlane", GH_ParamAccess.item, Plane.Unset);

        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddPointParameter("Sorted Points", "X", "Sorted Points", GH_ParamAccess.list);         
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<Point3d> pts = new List<Point3d>();
            if (!DA.GetDataList(0, pts)) return; 

            direction = false;
            if (!DA.GetData(1, ref direction)) return;
            if (pts.Count == 0) return;
            foreach (Point3d pt in pts)
            {
                if (!pt.IsValid) return;
            }
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            Rhino.Display.RhinoViewport vport = doc.Views.ActiveView.ActiveViewport;
            defaultPlane = vport.ConstructionPlane();

            // Both comparers read Cplane and defaultPlane, so these must be set before the sort
            // below.
            if (!DA.GetData(2, ref Cplane))
                return;
            if (!Cplane.IsValid)
                Cplane = defaultPlane;

            // List.Sort is not stable, so points equal in both Z and tie distance may come out in
            // any order.
            if (!direction)
                pts.Sort(SortPointsAscending);
            else
                pts.Sort(SortPointsDescending);

            DA.SetDataList(0, pts);
        }
        /// <summary>
        /// Comparer for List.Sort: -1 puts a first, 1 puts b first. Points are compared in Cplane
        /// space, which is world space when Cplane is world XY.
        /// </summary>
        int SortPointsAscending(Point3d a, Point3d b)
        {

            Point3d pointInCplaneA = a, pointInCplaneB = b;

            if (!Cplane.Equals(Plane.WorldXY))
            {
                Cplane.RemapToPlaneSpace(a, out pointInCplaneA);
                Cplane.RemapToPlaneSpace(b, out pointInCplaneB);
            }

            // Example in world XY: Z values 1 and 4 give -1, so the lower point goes first.
            if (pointInCplaneA.Z < pointInCplaneB.Z)
                return -1;
            else if (pointInCplaneA.Z > pointInCplaneB.Z)
                return 1;
            else
            {

                // On equal Z the point nearer the default plane's origin goes first; at equal
                // distances 0 is returned.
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
        /// Works like the ascending comparer with the Z test reversed: Z values 4 and 1 give -1, so
        /// the higher point goes first. The tie-break is not reversed, so on equal Z the point
        /// nearer the viewport CPlane origin still comes first.
        /// </summary>
        int SortPointsDescending(Point3d a, Point3d b)
        {

            Point3d pointInCplaneA = a, pointInCplaneB = b;

            if (!Cplane.Equals(Plane.WorldXY))
            {
                Cplane.RemapToPlaneSpace(a, out pointInCplaneA);
                Cplane.RemapToPlaneSpace(b, out pointInCplaneB);
            }

            if (pointInCplaneA.Z < pointInCplaneB.Z)
                return 1;
            else if (pointInCplaneA.Z > pointInCplaneB.Z)
                return -1;
            else
            {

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

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                    Bitmap icons;
                    List<string> resources = new List<string>(Assembly.GetExecutingAssembly().GetManifestResourceNames());
                    // The icon is the first embedded resource whose name contains pts_z.
                    Stream icon = Assembly.GetExecutingAssembly().GetManifestResourceStream(resources.Find(x => x.Contains("pts_z")));
                    icons = new Bitmap(icon);
                    return icons;
            }
        }
        /// <summary>
        /// Grasshopper matches saved components by this id, so it must not change.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("aa2acb0a-b6f8-4a5a-8dc4-e68a168cb504"); }
        }
    }
}
