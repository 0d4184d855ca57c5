/*
 * A Grasshopper component takes a list of breps and gets each one's area and centroid by calling
 * the Grasshopper "Area" component through NodeInCode. It then sorts the three lists together in
 * ascending area order and outputs them. The private JointData struct keeps each brep paired with
 * its area and centroid during the sort: CreateJointData zips the lists, SortJointDataByArea
 * orders the pairs, and SplitJointData unzips them back. Empty or invalid input ends the solve
 * without setting any output.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Grasshopper.Kernel;
using Rhino.Geometry;
using System.Linq;
using System.Reflection;
using System.IO;
using Rhino.Collections;
using Rhino.NodeInCode;

namespace SortSurfaces
{
    public class SortSurfacesByArea : GH_Component
    {
        public SortSurfacesByArea()
          : base("Sort Surfaces By Area", "SortSrfcArea",
              "Sort surfaces by their areas",
              "Kingfisher", "Surface")
        {
        }        

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Surfaces", "G", "Add surfaces to sort", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Sorted Surfaces", "G", "Sorted surfaces", GH_ParamAccess.list);
            pManager.AddNumberParameter("Magintude of Areas", "A", "Magnitude of Area in sorted order.", GH_ParamAccess.list);
            pManager.AddPointParameter("Centroids", "P", "Centroid of the surfaces", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<Brep> geos = new List<Brep>();
            // If the input list cannot be read, the solve ends here and all three outputs stay
            // unset.
            if (!DA.GetDataList(0, geos)) return;


            if (geos.Count == 0) return;

            foreach (Brep item in geos)
            {
                // A single invalid brep aborts the whole solve, so no partial or filtered result
                // is produced.
                if (!item.IsValid) return;
            }

            // The "Area" component is looked up by name at solve time; if it is not found, nothing
            // is output.
            Rhino.NodeInCode.ComponentFunctionInfo areaFunc = Rhino.NodeInCode.Components.FindComponent("Area");
            if (areaFunc == null) return;
            dynamic del_Area = areaFunc.Delegate;
            // The result is indexed like an array of output lists, where index 0 holds the areas
            // and index 1 holds the centroids.
            dynamic areaResult = del_Area(geos);

            dynamic areas = areaResult[0];
            dynamic centroids = areaResult[1];
       
            List<double> ars = new List<double>();
            List<Point3d> cents = new List<Point3d>();

            // The length of the area list drives this copy, which turns the dynamic results into
            // typed lists for JointData.
            for (int i = 0; i < areas.Count; i++)
            {
                ars.Add(areas[i]);
                cents.Add(centroids[i]);
            }

            List<JointData> jData = JointData.CreateJointData(geos, ars, cents);
            // List.Sort is not stable, so breps with equal areas may come out in either order.
            jData.Sort(JointData.SortJointDataByArea);
            // The out parameters replace geos, ars and cents with new lists in sorted order before
            // they are written to the outputs.
            JointData.SplitJointData(jData, out geos, out ars, out cents);          

            DA.SetDataList(0, geos);
            DA.SetDataList(1, ars);
            DA.SetDataList(2, cents);           

        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                List<string> resources = new List<string>(Assembly.GetExecutingAssembly().GetManifestResourceNames());
                // This takes the first embedded resource whose name contains "srf_area".
                Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resources.Find(x => x.Contains("srf_area")));
                Bitmap img = new System.Drawing.Bitmap(stream);

                return img;
            }
        }

        public override Guid ComponentGuid
        {
            get {  return new Guid("10fb0662-f297-4ca5-bc08-cebeed39471a"); }
        }     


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

            public static List<JointData> CreateJointData(List<Brep> geos, List<double> areas, List<Point3d> centroids)
            {
                List<JointData> jd = new List<JointData>();

                // The count comes from areas, so geos and centroids must have at least as many
                // items as areas.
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

                foreach (JointData item in jd)
                {
                    geos.Add(item.geo);
                    areas.Add(item.area);
                    centroids.Add(item.centroid);
                }
            }

            /// <summary>
            /// The comparison sorts in ascending order: for areas 2 and 5 it returns -1, so the 2
            /// comes first.
            /// </summary>
            public static int SortJointDataByArea(JointData a, JointData b)
            {
                if (a.area < b.area) return -1;
                else if (a.area > b.area) return 1;
                else return 0;
            }

        }
    }
}
