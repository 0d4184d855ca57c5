/*
 * Tests the three point-sorting components, one per axis, by feeding Places through Host as
 * points, then Switch, then CPlane, in that input order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;
using SortPoints;
using Xunit;

namespace KingfisherSort.Tests
{
    public class PointTests
    {
        [Theory]
        [InlineData(typeof(SortPointsByX), 0)]
        [InlineData(typeof(SortPointsByY), 1)]
        [InlineData(typeof(SortPointsByZ), 2)]
        public void SortsPointsByTheirCoordinate(Type component, int axis)
        {
            var points = Host.Places.ToList();
            // Under Rotated each CPlane coordinate is the next world one, so an X sort orders by
            // world Y: Places 0, 1, 2 instead of 1, 2, 0 by world X.
            Func<int, List<object>> ascendingBy = k => Host.Order(k).Select(i => (object)points[i]).ToList();

            // Unset Switch and CPlane: ascending in the viewport's world XY.
            Assert.Equal(ascendingBy(axis), Host.Solve(component, points)[0]);
            // With Switch true the ascending order is reversed.
            Assert.Equal(Enumerable.Reverse(ascendingBy(axis)), Host.Solve(component, points, true)[0]);
            Assert.Equal(ascendingBy((axis + 1) % 3), Host.Solve(component, points, false, Host.Rotated)[0]);
            Assert.Equal(ascendingBy((axis + 1) % 3), Host.SolveIn(Host.Rotated, component, points)[0]);
            // Of two level points the nearer comes first, ascending or descending.
            List<Point3d> level = Host.Level(axis).ToList();
            Assert.Equal(new object[] { level[1], level[0] }, Host.Solve(component, level)[0]);
            Assert.Equal(new object[] { level[1], level[0] }, Host.Solve(component, level, true)[0]);
            // One unset point among the inputs empties the output instead of sorting the rest.
            Assert.Empty(Host.Solve(component, new List<Point3d> { points[0], Point3d.Unset })[0]);
        }
    }
}
