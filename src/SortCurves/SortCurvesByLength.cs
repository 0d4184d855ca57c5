/*
 * Sorts a list of curves by length, shortest first, as a Grasshopper component. SolveInstance
 * reads the curve list and stops with no output if the list is empty or holds an invalid curve.
 * Otherwise it sorts the list in place with the SortCurves comparer and sends it to the single
 * output.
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
    public class SortCurvesByLength : GH_Component
    {
        public SortCurvesByLength()
          : base("Sort Curves By Length", "SortCrvLen", "Sort curves by their length", "Kingfisher", "Curve")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter("Curves", "C", "Add curves to sort", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddCurveParameter("Sorted Curves", "C", "Sorted curves", GH_ParamAccess.list);        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<Curve> crvs = new List<Curve>();
            if (!DA.GetDataList(0, crvs)) return;

            if (crvs.Count == 0) return;
            foreach (Curve C in crvs)
            {
                // One invalid curve stops the whole solve with no output.
                if (!C.IsValid) return;
            }
            // List.Sort is not stable, so curves of exactly equal length may come out in a
            // different order than they went in.
            crvs.Sort(SortCurves);
            DA.SetDataList(0, crvs);
        }
        /// <summary>
        /// Compares the two lengths from GetLength: lengths 3.0 and 7.5 give -1, so the 3.0 curve
        /// goes first, and exactly equal lengths give 0.
        /// </summary>
        int SortCurves(Curve a, Curve b)
        {
            double x, y;
            x = a.GetLength();
            y = b.GetLength();


            if (x < y)
                return -1;
            else if (x > y)
                return 1;
            else
                return 0;
        }


        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                 Bitmap icons;
                List<string> resources = new List<string>(Assembly.GetExecutingAssembly().GetManifestResourceNames());
                // The icon is built from the first embedded resource whose name contains
                // crv_length.
                Stream icon = Assembly.GetExecutingAssembly().GetManifestResourceStream(resources.Find(x => x.Contains("crv_length")));
                icons = new Bitmap(icon);
                return icons;
            }
        }

        public override Guid ComponentGuid
        {
            // Grasshopper matches saved components by this id, so it must not change.
            get { return new Guid("cc2bff5f-e5b3-4106-b69d-c875b9093a7f"); }
        }
    }
}
