using System;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using Grasshopper.Kernel;
using Rhino.Geometry;
using Rhino;
using Rhino.Display;
using Rhino.NodeInCode;

namespace SortSurfaces
{
    public class SortSurfacesByX : GH_Component
    {
        /// <summary>
        /// Static, so every instance of this component shares these planes; the sort comparer reads
        /// them because a static comparer cannot reach instance fields.
        /// </summary>
        static Plane defaultPlane;
        static Plane Cplane;

        /// <param name="x"> first keyword in nickname section </param>
        /// <param name="xx"> second keyword in nickname section </param>
        /// <param name="xxx"> component description </param>
        /// <param name="Kingfisher"> name of tab </param>
        /// <param name="Surface"> tab subsection </param>
        public SortSurfacesByX() : base("Sort Surfaces By X", "SortSrfcX", "Sort surfaces by X component of their centroids",
          "Kingfisher", "Surface")
        {
        }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Surfaces", "G", "Add surfaces to sort",
                GH_ParamAccess.list);

            // The default is an unset plane, which SolveInstance replaces with the active
            // viewport's CPlane.
            pManager.AddPlaneParameter("Custom CPlane", "CPln",
                "Custom CPlane to sort by.\nDefault is your active viewport's CPlane",
                GH_ParamAccess.item, Plane.Unset);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Sorted Surfaces", "G", "Sorted surfaces", GH_ParamAccess.list);
            pManager.AddPointParameter("Centroids", "P", "Centroid of the surfaces", GH_ParamAccess.list);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA"> The DA object is used to retrieve from inputs and store in outputs. </param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // declare variables
            List<Brep> Geos = new List<Brep>();

            // assign variables
            if (!DA.GetDataList(0, Geos)) return;

            // ensure data
            if (Geos.Count == 0) return;
            // A single invalid Brep stops the whole solve with no output.
            foreach (Brep geo in Geos) { if (!geo.IsValid) return; }

            // set variables
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            RhinoViewport viewport = doc.Views.ActiveView.ActiveViewport;
            // Read on every solve so the fallback follows whichever viewport is active at that
            // time.
            defaultPlane = viewport.ConstructionPlane();

            if (!DA.GetData(1, ref Cplane)) return;
            // An invalid input plane falls back to the active viewport's CPlane.
            if (!Cplane.IsValid) Cplane = defaultPlane;


            ComponentFunctionInfo componentFunction = Components.FindComponent("Area");
            // if the component is not found
            if (componentFunction == null)
                // stop everything
                return;

            // The Area component is called through its node-in-code delegate; the result is
            // indexed as areas at 0 and centroids at 1.
            dynamic component = componentFunction.Delegate;
            var result    = component(Geos);

            dynamic resultAreas = result[0];
            dynamic resultCentroids = result[1];

            List<double> areas = new List<double>();
            List<Point3d> centroids = new List<Point3d>();
            // Loops over the count of areas returned, so areas and centroids are expected to line
            // up one to one with the input surfaces.
            for (int i = 0; i < resultAreas.Count; i++)
            {
                areas.Add(resultAreas[i]);
                centroids.Add(resultCentroids[i]);
            }

            // setup surface joint data sorter

            // sort
            List<JointData> data = JointData.CreateJointData(Geos, areas, centroids);
            data.Sort(JointData.SortJointDataByX);
            // Rebuilds all three lists from the sorted pairs so surfaces, areas and centroids stay
            // in the same order.
            JointData.SplitJointData(data, out Geos, out areas, out centroids);

            // output
            DA.SetDataList(0, Geos);
            DA.SetDataList(1, centroids);
        }

        #region functions
        static bool ClosestToOrigin(Point3d a, Point3d b, Plane CPlane)
        {
            // Squared distances are enough for the comparison and avoid a square root.
            return CPlane.Origin.DistanceToSquared(a) < CPlane.Origin.DistanceToSquared(b);
        }
        #endregion

        #region joint data
        /// <summary>
        /// Keeps each surface with its area and centroid so one sort reorders all three together.
        /// </summary>
        struct JointData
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

            public static List<JointData> CreateJointData(List<Brep> geos, List<double> areas, List<Point3d> centroids)
            {
                List<JointData> collectionJointData = new List<JointData>();

                // Pairs items by index over areas.Count, so geos and centroids must hold at least
                // as many items as areas or indexing throws.
                for (int i = 0; i < areas.Count; i++)
                {
                    collectionJointData.Add(new JointData(geos[i], areas[i], centroids[i]));
                }

                return collectionJointData;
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

            public static int SortJointDataByX(JointData a, JointData b)
            {
                Point3d pA = a.centroid;
                Point3d pB = b.centroid;

                // Plane-space remapping is skipped when the chosen plane is world XY, where X in
                // the plane is the world X of the centroid.
                if (!Cplane.Equals(Plane.WorldXY))
                {
                    Cplane.RemapToPlaneSpace(a.centroid, out pA);
                    Cplane.RemapToPlaneSpace(b.centroid, out pB);
                }


                if (pA.X < pB.X) return -1;
                else if (pA.X > pB.X) return 1;
                else
                {
                    // Ties on X fall back to squared distance from the viewport CPlane origin,
                    // using the world-space centroids; equal distances compare as 0, so List.Sort
                    // may order those pairs either way.
                    if (ClosestToOrigin(a.centroid, b.centroid, defaultPlane))
                    {
                        return -1;
                    }
                    else if (ClosestToOrigin(b.centroid, a.centroid, defaultPlane))
                    {
                        return 1;
                    }
                    else return 0;
                }
            }
        }
        #endregion

        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                System.Drawing.Bitmap icon;
                List<string> list_resources = new List<string>(Assembly.GetExecutingAssembly().GetManifestResourceNames());
                // Uses the first embedded resource whose name contains "srf_x".
                Stream resource = Assembly.GetExecutingAssembly().GetManifestResourceStream(list_resources.Find(x => x.Contains("srf_x")));
                icon = new System.Drawing.Bitmap(resource);
                return icon;
            }
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            // Grasshopper identifies the component by this ID in saved definitions.
            get { return new Guid("d8791f0d-cfc0-4e85-8bab-7f692b289937"); }
        }
    }
}
