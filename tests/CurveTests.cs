using System;
using System.Collections.Generic;
using Rhino.Geometry;
using SortCurves;
using Xunit;

namespace KingfisherSort.Tests
{
    public class CurveTests
    {
        [Fact]
        public void SortsCurvesByLength()
        {
            Curve five = new LineCurve(new Point3d(0, 0, 0), new Point3d(3, 4, 0));
            // Four long, but over a parameter domain only two long.
            Curve four = new PolylineCurve(new[] { new Point3d(0, 0, 0), new Point3d(2, 0, 0), new Point3d(2, 2, 0) });
            Curve three = new LineCurve(new Point3d(1, 1, 1), new Point3d(1, 1, 4));

            Assert.Equal(new object[] { three, four, five }, Host.Solve(new SortCurvesByLength(), new List<Curve> { five, four, three })[0]);
            Curve circle = new ArcCurve(new Circle(1));
            Assert.Equal(new object[] { five, circle }, Host.Solve(new SortCurvesByLength(), new List<Curve> { circle, five })[0]);
        }

        [Theory]
        [InlineData(typeof(SortCurvesByX), 0)]
        [InlineData(typeof(SortCurvesByY), 1)]
        [InlineData(typeof(SortCurvesByZ), 2)]
        public void SortsCurvesByTheirMidpoints(Type component, int axis)
        {
            // A line centred on the first place, an L-shaped polyline whose corner is the second,
            // and a polyline of a 2 and a 4 long segment whose midpoint lies 1 into the second.
            Point3d[] m = Host.Places;
            Point3d corner = m[2] - new Vector3d(1, 0, 0);
            var curves = new List<Curve>
            {
                new LineCurve(m[0] - new Vector3d(1, 0, 0), m[0] + new Vector3d(1, 0, 0)),
                new PolylineCurve(new[] { m[1] - new Vector3d(2, 0, 0), m[1], m[1] + new Vector3d(0, 2, 0) }),
                new PolylineCurve(new[] { corner - new Vector3d(0, 0, 2), corner, corner + new Vector3d(4, 0, 0) }),
            };

            Func<Point3d, Curve> across = p => new LineCurve(p - new Vector3d(1, 0, 0), p + new Vector3d(1, 0, 0));
            Host.AssertSortedByPlace(component, curves, axis, across);
            // A curve and its copy, with one midpoint, both come out.
            Curve copy = across(m[0]);
            Assert.Equal(new object[] { curves[0], copy }, Host.Solve(component, new List<Curve> { curves[0], copy })[0]);
        }
    }
}
