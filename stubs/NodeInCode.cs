// Stand-in for RhinoCommon's NodeInCode, which no registry serves. It is not Rhino.
using System;

namespace Rhino.NodeInCode
{
    public class ComponentFunctionInfo
    {
        public Delegate Delegate { get; }
    }

    public static class Components
    {
        public static ComponentFunctionInfo FindComponent(string fullName)
        {
            throw new NotImplementedException(fullName);
        }
    }
}
