// Does Grasshopper's part for the plug-in from the command line, through the stand-in host in
// stubs/: lists the library and its components, or runs one component on typed input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace KingfisherSort.Example
{
    static class Program
    {
        static int Main(string[] args)
        {
            // Invariant culture makes double.Parse and bool.Parse read "1.5" with a dot, and makes
            // printed numbers use a dot, whatever culture the machine has.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            // Builds each non-abstract component in the plug-in assembly with its parameterless
            // constructor, which registers its inputs and outputs, ordered by subcategory and then
            // name.
            List<GH_Component> components = typeof(KingfisherSortInfo).Assembly.GetTypes()
                .Where(type => typeof(GH_Component).IsAssignableFrom(type) && !type.IsAbstract)
                .Select(type => (GH_Component)Activator.CreateInstance(type))
                .OrderBy(component => component.SubCategory).ThenBy(component => component.Name)
                .ToList();

            // With no arguments, prints the library, then each component with its inputs.
            if (args.Length == 0)
            {
                var info = new KingfisherSortInfo();
                Console.WriteLine($"{info.Name} by {info.AuthorName}, {info.Id}, icon {info.Icon.Width}x{info.Icon.Height}");
                foreach (GH_Component component in components)
                {
                    Console.WriteLine($"{component.Category}/{component.SubCategory}: {component.Name} ({component.NickName}), icon {component.Icon_24x24.Width}x{component.Icon_24x24.Height}");
                    foreach (GH_Param input in component.Params.Input)
                        Console.WriteLine($"    {input.Name} ({input.NickName}): {input.Access}");
                }
                return 0;
            }

            // Find returns the first match in the sorted order, so of two components with one
            // nickname only the first can run.
            GH_Component chosen = components.Find(component => component.NickName == args[0]);
            if (chosen == null)
            {
                Console.Error.WriteLine($"No component has the nickname {args[0]}.");
                return 1;
            }
            // Argument i feeds input i - 1; arguments beyond the input count are ignored, and "-"
            // leaves an input empty so that the solve reads its registered default.
            for (int i = 1; i < args.Length && i <= chosen.Params.Input.Count; i++)
            {
                GH_Param input = chosen.Params.Input[i - 1];
                if (args[i] != "-") input.AddVolatileDataList(Parse(input.DataType, args[i]));
            }
            chosen.ComputeData();

            // Geometry output prints as its 1-based position in the first input's data: an output
            // whose first item is the third curve given prints "#3", and an item not found there
            // prints "#0".
            List<object> given = chosen.Params.Input[0].VolatileData;
            foreach (GH_Param output in chosen.Params.Output)
            {
                Console.WriteLine(output.Name + ":");
                foreach (object item in output.VolatileData)
                    Console.WriteLine("    " + (item is GeometryBase ? "#" + (given.IndexOf(item) + 1) : item.ToString()));
            }
            return 0;
        }

        /// <summary>
        /// Reads the text of one input by its kind: points, curves and surfaces are items separated
        /// by spaces, a Switch is true or false, a plane is origin;x-axis;y-axis.
        /// </summary>
        static IEnumerable<object> Parse(Type kind, string text)
        {
            // RemoveEmptyEntries lets items be separated by more than one space.
            string[] items = text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (kind == typeof(bool)) return new object[] { bool.Parse(text) };
            if (kind == typeof(Plane))
            {
                // "0,0,0;1,0,0;0,1,0" gives origin 0,0,0 with X axis 1,0,0 and Y axis 0,1,0.
                Point3d[] p = Points(text);
                return new object[] { new Plane(p[0], new Vector3d(p[1]), new Vector3d(p[2])) };
            }
            // Each item, such as "0,0,0;2,0,0;2,2,0", becomes a polyline through its points.
            if (kind == typeof(Curve)) return items.Select(item => new PolylineCurve(Points(item)));
            if (kind == typeof(GeometryBase)) return items.Select(item => Surface(Points(item)));
            // Any other kind takes the first point of each item, so "1,2,3 4,5,6" gives two
            // points.
            return items.Select(item => (object)Points(item)[0]);
        }

        /// <summary>
        /// Points are separated by ';' and coordinates by ','; each point needs at least three
        /// coordinates, and any after the third are ignored.
        /// </summary>
        static Point3d[] Points(string text) =>
            text.Split(';').Select(point => point.Split(',').Select(double.Parse).ToArray()).Select(c => new Point3d(c[0], c[1], c[2])).ToArray();

        /// <summary>
        /// Two opposite corners: a flat rectangle when they have the same Z, else the box between them.
        /// </summary>
        static Brep Surface(Point3d[] corners)
        {
            var box = new BoundingBox(corners);
            if (corners[0].Z != corners[1].Z) return Brep.CreateFromBox(box);
            var plane = new Plane(box.Min, Vector3d.XAxis, Vector3d.YAxis);
            // Corners 0,0,0 and 2,3,0 give a 2 by 3 rectangle with its corner at the origin, along
            // the world X and Y axes.
            return new PlaneSurface(plane, new Interval(0, box.Max.X - box.Min.X), new Interval(0, box.Max.Y - box.Min.Y)).ToBrep();
        }
    }
}
