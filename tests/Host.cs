using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Rhino;
using Rhino.Geometry;
using Xunit;

namespace KingfisherSort.Tests
{
    /// <summary>
    /// Drives a component as Grasshopper does: each input gets its data (null leaves it unset, a
    /// list fills a list input), then one solve, then the data of every output.
    /// </summary>
    static class Host
    {
        /// <summary>Three places that come out in three different orders by X, Y and Z.</summary>
        public static readonly Point3d[] Places = { new Point3d(3, 1, 2), new Point3d(1, 2, 3), new Point3d(2, 3, 1) };

        /// <summary>A CPlane whose X, Y and Z axes are world Y, Z and X: each coordinate in it is the next world one.</summary>
        public static readonly Plane Rotated = new Plane(Point3d.Origin, Vector3d.YAxis, Vector3d.ZAxis);

        static readonly Func<Point3d, double>[] Coordinate = { p => p.X, p => p.Y, p => p.Z };

        /// <summary>Two places level on the axis, the first farther from the origin.</summary>
        public static Point3d[] Level(int axis) =>
            new[] { new Point3d(5, 5, 5) - 4 * new[] { Vector3d.XAxis, Vector3d.YAxis, Vector3d.ZAxis }[axis], new Point3d(1, 1, 1) };

        /// <summary>The indices of Places, ascending by the world coordinate axis (0, 1, 2 for X, Y, Z).</summary>
        public static List<int> Order(int axis) => Enumerable.Range(0, Places.Length).OrderBy(i => Coordinate[axis](Places[i])).ToList();

        public static List<List<object>> Solve(Type component, params object[] inputs) => Solve((GH_Component)Activator.CreateInstance(component), inputs);

        public static List<List<object>> Solve(GH_Component component, params object[] inputs)
        {
            for (int i = 0; i < inputs.Length; i++)
            {
                if (inputs[i] != null)
                    component.Params.Input[i].AddVolatileDataList(inputs[i] as IEnumerable ?? new[] { inputs[i] });
            }
            component.ComputeData();
            return component.Params.Output.Select(output => output.VolatileData).ToList();
        }

        /// <summary>Solves with the active viewport's CPlane set to the given plane, then sets it back to world XY.</summary>
        public static List<List<object>> SolveIn(Plane viewport, Type component, params object[] inputs)
        {
            RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport.SetConstructionPlane(viewport);
            try { return Solve(component, inputs); }
            finally { RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport.SetConstructionPlane(Plane.WorldXY); }
        }

        /// <summary>
        /// Geometry standing at Places comes out ordered by the chosen coordinate of its place, in
        /// the viewport's world XY, in Rotated, and in a viewport whose CPlane is Rotated, with the
        /// places output alongside; of two level places, the nearer comes first; no geometry gives
        /// no output.
        /// </summary>
        public static void AssertSortedByPlace<T>(Type component, List<T> geometry, int axis, Func<Point3d, T> at)
        {
            foreach (var (viewport, plane, order) in new[] { (Plane.WorldXY, (object)null, Order(axis)), (Plane.WorldXY, Rotated, Order((axis + 1) % 3)), (Rotated, null, Order((axis + 1) % 3)) })
            {
                List<List<object>> outputs = SolveIn(viewport, component, geometry, plane);
                Assert.Equal(order.Select(i => (object)geometry[i]), outputs[0]);
                AssertPoints(order.Select(i => Places[i]), outputs[1]);
            }
            List<T> level = Level(axis).Select(at).ToList();
            Assert.Equal(new object[] { level[1], level[0] }, Solve(component, level)[0]);
            Assert.Empty(Solve(component, new List<T>())[0]);
        }

        public static void AssertPoints(IEnumerable<Point3d> expected, List<object> actual)
        {
            Assert.Equal(expected.Count(), actual.Count);
            Assert.All(expected.Zip(actual, (e, a) => e.EpsilonEquals((Point3d)a, 1e-9)), Assert.True);
        }
    }
}
