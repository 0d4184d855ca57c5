/*
 * Sorts a list of Breps by the Z value of their area centroids, measured in a chosen plane, and
 * outputs the sorted Breps with their centroids. SolveInstance reads the Breps and the plane and
 * stores the plane and the viewport CPlane in static fields. It then runs Grasshopper's Area
 * component through NodeInCode to get each Brep's area and centroid. Each Brep is bundled with its
 * area and centroid in JointData, the bundles are sorted with SortJointDataByZ, and they are split
 * back into lists. The comparer reads the two static fields, so both must be set before the sort
 * runs; being static, they are shared by every instance of the component.
 */
using Grasshopper.Kernel;
using Microsoft.CSharp.RuntimeBinder;
using Rhino;
using Rhino.Display;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;

namespace SortSurfaces
{
    public class SortSurfacesByZ : GH_Component
    {
        public SortSurfacesByZ() : base("Sort Surfaces By Z", "SortSrfcZ", "Sort surfaces by Z component of their centroids", "Kingfisher", "Surface") { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Surfaces", "G", "Add surfaces to sort", GH_ParamAccess.list);
            // The default is an unset plane, which SolveInstance replaces with the active
            // viewport's CPlane.
            pManager.AddPlaneParameter("Custom CPlane", "CPln", "Custom CPlane to sort by.\nDefault is your active viewport's CPlane", GH_ParamAccess.item, Plane.Unset);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Sorted Surfaces", "G", "Sorted surfaces", GH_ParamAccess.list);
            pManager.AddPointParameter("Centroids", "P", "Centroid of the surfaces", GH_ParamAccess.list);
        }

        /// <summary>
        /// Origin of this plane breaks ties between centroids with equal Z, using their world
        /// positions.
        /// </summary>
        private static Plane defaultPlane;
        /// <summary>
        /// The comparer receives only the two items being compared, so it reads the sort plane from
        /// this static field instead.
        /// </summary>
        private static Plane Cplane;

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var surfaces = new List<Brep>();
            if (!DA.GetDataList(0, surfaces)) return;
            // An empty list ends the solve with no output.
            if (surfaces.Count == 0) return;
            for (int i = 0; i < surfaces.Count; i++)
            {
                // A single invalid Brep stops the whole solve, leaving both outputs empty.
                if (!surfaces[i].IsValid) return;
            }

            RhinoDoc doc = RhinoDoc.ActiveDoc;
            RhinoViewport viewPort = doc.Views.ActiveView.ActiveViewport;
            // Refreshed on every solve so that the fallback follows the active viewport's CPlane.
            defaultPlane = viewPort.ConstructionPlane();

            // If the plane input cannot be read, the solve stops here.
            if (!DA.GetData(1, ref Cplane)) return;
            // An invalid plane input falls back to the viewport CPlane.
            if (!Cplane.IsValid) Cplane = defaultPlane;
            
            // Looks up the Area component by name; when it is not found, nothing is output.
            var area = Rhino.NodeInCode.Components.FindComponent("Area");

            if (area == null) return;

            dynamic component = area.Delegate;
            // Output 0 of the result is read as the areas and output 1 as the centroids, one entry
            // per input Brep.
            var areaResult = component(surfaces);
            dynamic areaOutput = areaResult[0];
            dynamic centroidOutput = areaResult[1];

            var areas = new List<double>();
            var centroids = new List<Point3d>();

            // The loop is bounded by the area count, so the two lists stay the same length and
            // line up index by index with surfaces.
            for (int i = 0; i < areaOutput.Count; i++)
            {
                areas.Add(areaOutput[i]);
                centroids.Add(centroidOutput[i]);
            }

            // Bundling keeps each Brep attached to its own area and centroid while the list is
            // reordered.
            List<JointData> jointData = JointData.CreateJointData(surfaces, areas, centroids);
            // Sort out brep-area-centroid data chunk by centroid Z component
            jointData.Sort(JointData.SortJointDataByZ);
            // The out parameters replace the local lists with new ones in sorted order.
            JointData.SplitJointData(jointData, out surfaces, out areas, out centroids);
            DA.SetDataList(0, surfaces);
            DA.SetDataList(1, centroids);
        }

        /// <summary>
        /// Squared distances keep the same order as true distances without a square root; with a
        /// strict comparison, equal distances give false both ways.
        /// </summary>
        private static bool ClosestToOrigin(Point3d a, Point3d b, Plane CPlane) => CPlane.Origin.DistanceToSquared(a) < CPlane.Origin.DistanceToSquared(b);

        protected override Bitmap Icon
        {
            get
            {
                Bitmap iconImage;
                var resourceList = new List<string>(Assembly.GetExecutingAssembly().GetManifestResourceNames());
                var resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceList.Find(x => x.Contains("srf_z")));
                iconImage = new Bitmap(resourceStream);
                return iconImage;
            }
        }

        public override Guid ComponentGuid => new Guid("7b3b877f-e166-456f-a9a4-11e937a4c39e");

        private struct JointData
        {
            public Brep geo { get; set; }
            public double area { get; set; }
            public Point3d centroid { get; set; }

            public JointData(Brep g, double a, Point3d c)
            {
                geo = g;
                area = a;
                centroid = c;
            }

            /// <summary>
            /// Iterates over areas.Count, so geos and centroids must each hold at least that many
            /// entries.
            /// </summary>
            public static List<JointData> CreateJointData(List<Brep> geos, List<double> areas, List<Point3d> centroids)
            {
                var jd = new List<JointData>();
                for (int i = 0; i < areas.Count; i++)
                {
                    jd.Add(new JointData(geos[i], areas[i], centroids[i]));
                }
                return jd;
            }
            public static void SplitJointData(List<JointData> jd, out List<Brep> geos, out List<double> areas, out List<Point3d> centroids)
            {
                geos = new List<Brep>();
                areas = new List<double>();
                centroids = new List<Point3d>();
                foreach (JointData j in jd)
                {
                    geos.Add(j.geo);
                    areas.Add(j.area);
                    centroids.Add(j.centroid);
                }
            }

            /// <summary>
            /// For example, with a world XY sort plane, centroids (0,0,5) and (3,0,5) tie on Z;
            /// with a viewport origin at (0,0,0) their squared distances are 25 and 34, so a comes
            /// first.
            /// </summary>
            public static int SortJointDataByZ(JointData a, JointData b)
            {
                Point3d pA = a.centroid;
                Point3d pB = b.centroid;
                // If the CPlane is not world XY:
                if (!SortSurfacesByZ.Cplane.Equals(Plane.WorldXY))
                {
                    // Remap 3D points to the custom CPlane.
                    // The custom CPlane will have a custom Origin and Normal
                    SortSurfacesByZ.Cplane.RemapToPlaneSpace(a.centroid, out pA);
                    // After remapping, Z is the height along the plane's normal, measured from its
                    // origin; a plane at (0,0,2) with a world Z normal turns a centroid Z of 5
                    // into 3.
                    SortSurfacesByZ.Cplane.RemapToPlaneSpace(b.centroid, out pB);
                }
                // 1st deciding factor
                if (pA.Z < pB.Z) return -1;
                else if (pA.Z > pB.Z) return 1;
                else // --> If two points' Z component are equal then,
                {
                    // 2nd deciding factor (only based off of its actual location, not their remapped location)
                    if (SortSurfacesByZ.ClosestToOrigin(a.centroid, b.centroid, SortSurfacesByZ.defaultPlane))
                    {
                        return -1;
                    }
                    else if (SortSurfacesByZ.ClosestToOrigin(b.centroid, a.centroid, SortSurfacesByZ.defaultPlane)) return 1;
                    else return 0;
                }
            }
        }
    }
}
