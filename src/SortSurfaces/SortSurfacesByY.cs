using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Drawing;

using Rhino.Geometry;
using Rhino.NodeInCode;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace SortSurfaces
{
    public class SortSurfacesByY : GH_Component
    {
        /// <summary>
        /// These are static, so every instance of the component shares them. Each solve overwrites
        /// them with the active viewport plane and the input plane.
        /// </summary>
        static Plane defaultPlane;
        static Plane Cplane;

        
        public SortSurfacesByY()
          : base("Sort Surfaces By Y", "SortSrfcY",
              "Sort surfaces by Y component of their centroids",
              "Kingfisher", "Surface")
        {
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Surfaces", "G", "Add surfaces to sort", GH_ParamAccess.list);
            // The default is an unset plane, which SolveInstance replaces with the active
            // viewport's CPlane.
            pManager.AddPlaneParameter("Custom CPlane", "CPln", "Custom CPlane to sort by.\n" +
                "Default is your active viewport's CPlane", GH_ParamAccess.item, Plane.Unset);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Sorted Surfaces", "G", "Sorted surfaces", GH_ParamAccess.list);
            pManager.AddPointParameter("Centroids", "P", "Centroid of the surfaces", GH_ParamAccess.list);
        }

        /// <summary>
        /// Generic function to execute 
        /// </summary>
        /// <param name="DA">Grasshopper Data access</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<Brep> geos = new List<Brep> { };
            if (!DA.GetDataList(0, geos)) return;
            if (geos.Count == 0) return;
            foreach (Brep geo in geos)
                if (!geo.IsValid) return;

            Rhino.RhinoDoc rhino_doc = Rhino.RhinoDoc.ActiveDoc;
            Rhino.Display.RhinoViewport view_port = rhino_doc.Views.ActiveView.ActiveViewport;
            // The default plane is refreshed on every solve, so it follows the viewport that is
            // active at solve time.
            defaultPlane = view_port.ConstructionPlane();
            if (!DA.GetData(1, ref Cplane)) return;
            // An invalid input plane falls back to the viewport construction plane.
            if (!Cplane.IsValid) Cplane = defaultPlane;

            //call area method
            ComponentFunctionInfo func = Components.FindComponent("Area");
            if (func == null) return;
            dynamic function = func.Delegate;
            // The built-in Area component is called through a dynamic delegate. Its result is
            // indexed as element 0 for the areas and element 1 for the centroids.
            dynamic result = function(geos);

            // Element 0 of the Area result is stored as "area" and in area_final, but the
            // comparer never reads it. Only the centroids in element 1 drive the sort.
            var data = result[0];
            var centroids = result[1];

            //split areas and centroids out
            List<double> area_final = new List<double> { };
            List<Point3d> cent_final = new List<Point3d> { };

            // This loop runs to data.Count, and CreateJointData indexes geos by areas.Count. Both
            // assume Area returns exactly one entry per input Brep, in input order.
            for (int i = 0; i < data.Count; i++)
            {
                area_final.Add(data[i]);
                cent_final.Add(centroids[i]);
            }

            //list of data to run sort method on
            List<JointData> jd = JointData.CreateJointData(geos, area_final, cent_final);
            //do sorting by y
            jd.Sort(JointData.SortJointDataByY);
            //split data for output
            JointData.SplitJointData(jd, out geos, out area_final, out cent_final);
            // geos now refers to the sorted list produced by SplitJointData, not the input list.
            DA.SetDataList(0, geos);
            DA.SetDataList(1, cent_final);
        }

        private static bool ClosestToOrigin(Point3d a, Point3d b, Plane CPlane)
        {
            return ((CPlane.Origin.DistanceToSquared(a) < CPlane.Origin.DistanceToSquared(b)));
        }
         
        #region Util
        // Here we define the component icon
        protected override Bitmap Icon
        {
            get
            {
                Bitmap icon;
                List<string> resources = new List<string>(Assembly.GetExecutingAssembly().GetManifestResourceNames());

                // The icon is the first manifest resource whose name contains "srf_y".
                Stream resource = Assembly.GetExecutingAssembly().GetManifestResourceStream(resources.Find(x => x.Contains("srf_y")));
                icon = new Bitmap(resource);
                return icon;
            }
        }

        //Create a struct to associate the three pieces of data to splt and sort
        private struct JointData
        {
            public Brep geo { get; set; }
            public double area { get; set; }
            public Point3d centroid { get; set; }

            public JointData(Brep g, double a, Point3d c)
            {
                this.geo = g;
                this.area = a;
                this.centroid = c;
            }

            public static List<JointData> CreateJointData(List<Brep> geos, List<double> areas,
                List<Point3d> centroids)
            {
                List<JointData> data = new List<JointData> { };
                for (int i = 0; i < areas.Count; i++)
                {
                    data.Add(new JointData(geos[i], areas[i], centroids[i]));
                }
                return data;
            }

            public static void SplitJointData(List<JointData> jd, out List<Brep> geos,
                out List<double> areas, out List<Point3d> centroids)
            {
                geos = new List<Brep> { };
                areas = new List<double> { };
                centroids = new List<Point3d> { };
                foreach (JointData dat in jd)
                {
                    geos.Add(dat.geo);
                    areas.Add(dat.area);
                    centroids.Add(dat.centroid);
                }
            }

            /// <summary>
            /// This comparer reads the static Cplane and defaultPlane, so it depends on
            /// SolveInstance having set both before jd.Sort runs.
            /// </summary>
            public static int SortJointDataByY(JointData a, JointData b)
            {
                Point3d a_cent_cPlane = a.centroid;
                Point3d b_cent_cPlane = b.centroid;

                // The remap into plane space happens only when Cplane differs from world XY.
                // Otherwise the world-space Y of each centroid is compared directly.
                if (!Cplane.Equals(Plane.WorldXY))
                {
                    Cplane.RemapToPlaneSpace(a.centroid, out a_cent_cPlane);
                    Cplane.RemapToPlaneSpace(b.centroid, out b_cent_cPlane);
                }

                if (a_cent_cPlane.Y < b_cent_cPlane.Y) return -1;
                else if (a_cent_cPlane.Y > b_cent_cPlane.Y) return 1;
                else
                {
                    //a_cent_cPlane.Y == b_cent_cPlane.Y
                    if (ClosestToOrigin(a.centroid, b.centroid, defaultPlane))
                    {
                        return -1;
                    }
                    else if (ClosestToOrigin(b.centroid, a.centroid, defaultPlane)) return 1;
                    else return 0;
                }
            }
        }
        #endregion
        #region Inherited Props
        /// <summary>
        /// Each implementation of GH_Component must provide a unique
        /// ID.
        /// </summary>
        public override Guid ComponentGuid
        {
            // This GUID identifies the component in saved definitions, so changing it breaks
            // existing files.
            get { return new Guid("803c0b68-91c7-4eba-adad-8e0f78a6b54a"); }
        }
        #endregion
    }
}
