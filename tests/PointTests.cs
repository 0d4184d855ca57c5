using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Rhino.Geometry;
using SortPoints;
using Xunit;

namespace KingfisherSort.Tests
{
    public class PointTests
    {
        static readonly Func<Point3d, double>[] Coordinate = { p => p.X, p => p.Y, p => p.Z };

        [Theory]
        [InlineData(typeof(SortPointsByX), 0)]
        [InlineData(typeof(SortPointsByY), 1)]
        [InlineData(typeof(SortPointsByZ), 2)]
        public void SortsPointsByTheirCoordinate(Type type, int axis)
        {
            // Ordered by X, Y and Z these three points come out in three different orders.
            var points = new List<Point3d> { new Point3d(3, 1, 2), new Point3d(1, 2, 3), new Point3d(2, 3, 1) };
            Func<int, List<object>> ascendingBy = k => points.OrderBy(Coordinate[k]).Cast<object>().ToList();
            Func<object[], List<object>> sorted = inputs => Host.Solve((GH_Component)Activator.CreateInstance(type), inputs)[0];

            // Unset Switch and CPlane: ascending in the viewport's world XY.
            Assert.Equal(ascendingBy(axis), sorted(new object[] { points }));
            Assert.Equal(Enumerable.Reverse(ascendingBy(axis)), sorted(new object[] { points, true }));
            // In a CPlane whose X, Y and Z axes are world Y, Z and X, each coordinate is the next world one.
            var custom = new Plane(Point3d.Origin, Vector3d.YAxis, Vector3d.ZAxis);
            Assert.Equal(ascendingBy((axis + 1) % 3), sorted(new object[] { points, false, custom }));
            Assert.Empty(sorted(new object[] { new List<Point3d> { points[0], Point3d.Unset } }));
        }
    }
}
