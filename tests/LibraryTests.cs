/*
 * Checks the plug-in assembly as a whole: every concrete GH_Component type in it is built through
 * its parameterless constructor, then the count, category and icon sizes are asserted.
 */
using System;
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel;
using Xunit;

namespace KingfisherSort.Tests
{
    public class LibraryTests
    {
        [Fact]
        public void LoadsEveryComponentWithItsIconAndOwnGuid()
        {
            var components = typeof(KingfisherSortInfo).Assembly.GetTypes()
                .Where(type => typeof(GH_Component).IsAssignableFrom(type) && !type.IsAbstract)
                .Select(type => (GH_Component)Activator.CreateInstance(type))
                .ToList();

            Assert.Equal(11, components.Count);
            Assert.Equal(new Size(24, 24), new KingfisherSortInfo().Icon.Size);
            Assert.All(components, component =>
            {
                Assert.Equal("Kingfisher", component.Category);
                Assert.Equal(new Size(24, 24), component.Icon_24x24.Size);
            });
            // Eleven distinct GUIDs among eleven components means none is shared; a repeated GUID
            // would lower the count.
            Assert.Equal(11, components.Select(component => component.ComponentGuid).Distinct().Count());
        }
    }
}
