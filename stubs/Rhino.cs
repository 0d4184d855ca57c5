// Stand-in for the part of RhinoCommon's document and views that the plug-in reads, which no
// registry serves: one document with one active view, whose construction plane is the world XY
// plane, as in a new Rhino document, until it is set. It is not Rhino.
using Rhino.Geometry;

namespace Rhino
{
    public class RhinoDoc
    {
        public static RhinoDoc ActiveDoc { get; } = new RhinoDoc();
        public Display.ViewTable Views { get; } = new Display.ViewTable();
    }
}

namespace Rhino.Display
{
    public class ViewTable
    {
        public RhinoView ActiveView { get; } = new RhinoView();
    }

    public class RhinoView
    {
        public RhinoViewport ActiveViewport { get; } = new RhinoViewport();
    }

    public class RhinoViewport
    {
        private Plane constructionPlane = Plane.WorldXY;

        public Plane ConstructionPlane() => constructionPlane;

        public void SetConstructionPlane(Plane plane) => constructionPlane = plane;
    }
}
