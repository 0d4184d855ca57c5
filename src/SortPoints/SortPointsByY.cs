using Grasshopper.Kernel;
using Rhino;
using Rhino.Display;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;

namespace SortPoints
{
    /// <summary>
    /// Same as SortPointsByX, except that points are ordered by the Y coordinate.
    /// </summary>
    public class SortPointsByY : GH_Component
    {
        public SortPointsByY() : base("Sort Points By Y", "SortPtsY", "Sort selected points by their Y component", "Kingfisher", "Point") { }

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

        /// <summary>
        /// Static fields are shared by all SortPointsByY instances and are read by the instance
        /// comparers.
        /// </summary>
        static bool direction = false;
        private static Plane defaultPlane;
        private static Plane Cplane;
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var points = new List<Point3d>();
            if (!DA.GetDataList(0, points)) return;
            // Reset before each read so that no value carries over from an earlier solve.
            direction = false;
            if (!DA.GetData(1, ref direction)) return;
            if (points.Count == 0) return;
            foreach (var point in points)
            {
                if (!point.IsValid)
                {
                    return;
                }
            }
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            RhinoViewport viewPort = doc.Views.ActiveView.ActiveViewport;
            defaultPlane = viewPort.ConstructionPlane();

            if (!DA.GetData(2, ref Cplane)) return;
            // An invalid plane falls back to the viewport CPlane.
            if (!Cplane.IsValid) Cplane = defaultPlane;
            if (!direction) points.Sort(SortPointsAscending);
            else points.Sort(SortPointsDescending);
            DA.SetDataList(0, points);

        }
        /// <summary>
        /// Orders points by ascending Y. On equal Y, the point closer to defaultPlane's origin goes
        /// first.
        /// </summary>
        private int SortPointsAscending(Point3d a, Point3d b)
        {
            Point3d pA = a;
            Point3d pB = b;
            // If the CPlane is not world XY:
            if (!Cplane.Equals(Plane.WorldXY))
            {
                // Remap 3D points to the custom CPlane.
                // The custom CPlane will have a custom Origin and Normal
                Cplane.RemapToPlaneSpace(a, out pA);
                // RemapToPlaneSpace expresses the point in the custom plane's coordinates, so Y is
                // measured along that plane's Y axis.
                Cplane.RemapToPlaneSpace(b, out pB);
            }
            // 1st deciding factor
            if (pA.Y < pB.Y) return -1;
            else if (pA.Y > pB.Y) return 1;
            else // --> If two points' Y component are equal then,
            {
                // 2nd deciding factor (only based off of its actual location, not their remapped location)
                if (ClosestToOrigin(a, b, defaultPlane))
                {
                    return -1;
                }
                else if (ClosestToOrigin(b, a, defaultPlane)) return 1;
                else return 0;
            }
        }
        /// <summary>
        /// Orders points by descending Y; ties still put the closer point first, not reversed.
        /// </summary>
        private int SortPointsDescending(Point3d a, Point3d b)
        {
            Point3d pA = a;
            Point3d pB = b;
            // If the CPlane is not world XY:
            if (!Cplane.Equals(Plane.WorldXY))
            {
                // Remap 3D points to the custom CPlane.
                // The custom CPlane will have a custom Origin and Normal
                Cplane.RemapToPlaneSpace(a, out pA);
                Cplane.RemapToPlaneSpace(b, out pB);
            }
            // 1st deciding factor
            if (pA.Y < pB.Y) return 1;
            else if (pA.Y > pB.Y) return -1;
            else // --> If two points' Y component are equal then,
            {
                // 2nd deciding factor (only based off of its actual location, not their remapped location)
                if (ClosestToOrigin(a, b, defaultPlane))
                {
                    return -1;
                }
                else if (ClosestToOrigin(b, a, defaultPlane)) return 1;
                else return 0;
            }
        }
        private bool ClosestToOrigin(Point3d a, Point3d b, Plane CPlane) => CPlane.Origin.DistanceToSquared(a) < CPlane.Origin.DistanceToSquared(b);

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                Bitmap iconImage;
                var resourceList = new List<string>(Assembly.GetExecutingAssembly().GetManifestResourceNames());
                var resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceList.Find(x => x.Contains("pts_y")));
                iconImage = new Bitmap(resourceStream);
                return iconImage;
            }
        }

        public override Guid ComponentGuid => new Guid("78124fce-da51-4ff1-b940-b97dd167a04f");
    }
}
