/*
 * Tests the surface-sorting components on Breps built here: one-face plane-surface rectangles and
 * six-face boxes. The area sort checks the order, the areas and the centroids; the axis sorts
 * reuse Host's shared placement checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;
using SortSurfaces;
using Xunit;

namespace KingfisherSort.Tests
{
    public class SurfaceTests
    {
        static Brep Rectangle(Point3d centre, double width, double depth) =>
            new PlaneSurface(new Plane(centre, Vector3d.ZAxis), new Interval(-width / 2, width / 2), new Interval(-depth / 2, depth / 2)).ToBrep();

        static Brep Box(Point3d centre, Vector3d half) => Brep.CreateFromBox(new BoundingBox(centre - half, centre + half));

        [Fact]
        public void SortsSurfacesByArea()
        {
            Brep six = Rectangle(new Point3d(1, 1.5, 0), 2, 3);
            // A 1 by 1 by 2 box: two 1x1 faces and four 1x2 faces give 2 + 8 = 10, centred on
            // (0.5, 0.5, 1).
            Brep ten = Box(new Point3d(0.5, 0.5, 1), new Vector3d(0.5, 0.5, 1));
            Brep one = Rectangle(new Point3d(0.5, 0.5, 5), 1, 1);

            List<List<object>> outputs = Host.Solve(new SortSurfacesByArea(), new List<Brep> { six, ten, one });
            Assert.Equal(new object[] { one, six, ten }, outputs[0]);
            // Rounding to nine places absorbs floating-point error from the face integration.
            Assert.Equal(new[] { 1.0, 6, 10 }, outputs[1].Select(area => Math.Round((double)area, 9)));
            Host.AssertPoints(new[] { new Point3d(0.5, 0.5, 5), new Point3d(1, 1.5, 0), new Point3d(0.5, 0.5, 1) }, outputs[2]);
        }

        [Theory]
        [InlineData(typeof(SortSurfacesByX), 0)]
        [InlineData(typeof(SortSurfacesByY), 1)]
        [InlineData(typeof(SortSurfacesByZ), 2)]
        public void SortsSurfacesByTheirCentroids(Type component, int axis)
        {
            Point3d[] c = Host.Places;
            // Differently shaped Breps centred on Places, so only their centroids decide the
            // order.
            var surfaces = new List<Brep> { Box(c[0], new Vector3d(1, 1, 1)), Rectangle(c[1], 2, 4), Box(c[2], new Vector3d(0.5, 1, 2)) };

            Host.AssertSortedByPlace(component, surfaces, axis, p => Box(p, new Vector3d(1, 1, 1)));
        }
    }
}
