// Stand-in for the Grasshopper SDK, which no registry serves. It holds the members that the
// plug-in calls and the little that a host needs to drive a component the way Grasshopper does:
// put data into the inputs, ComputeData(), read the outputs. It is not Grasshopper.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Rhino.Geometry;

namespace Grasshopper.Kernel
{
    public enum GH_ParamAccess { item, list }

    public interface IGH_DataAccess
    {
        bool GetData<T>(int index, ref T destination);
        bool GetDataList<T>(int index, List<T> list);
        bool SetDataList(int index, IEnumerable data);
    }

    /// <summary>
    /// Library metadata that the host reads from a plug-in assembly.
    /// </summary>
    public abstract class GH_AssemblyInfo
    {
        public abstract string Name { get; }
        public abstract Bitmap Icon { get; }
        public abstract string Description { get; }
        public abstract Guid Id { get; }
        public abstract string AuthorName { get; }
        public abstract string AuthorContact { get; }
    }

    /// <summary>
    /// One input or output of a component: what it was registered with and the data it holds.
    /// </summary>
    public class GH_Param
    {
        public string Name { get; internal set; }
        public string NickName { get; internal set; }
        public string Description { get; internal set; }
        public GH_ParamAccess Access { get; internal set; }
        /// <summary>The kind of data: Curve, Point3d, GeometryBase, bool, Plane or double.</summary>
        public Type DataType { get; internal set; }
        /// <summary>The registered default, handed on while no data was put in; null for none.</summary>
        public object DefaultValue { get; internal set; }
        public List<object> VolatileData { get; } = new List<object>();

        public void AddVolatileDataList(IEnumerable data)
        {
            VolatileData.AddRange(data.Cast<object>());
        }
    }

    public class GH_ComponentParamServer
    {
        public List<GH_Param> Input { get; } = new List<GH_Param>();
        public List<GH_Param> Output { get; } = new List<GH_Param>();
    }

    public abstract class GH_Component
    {
        protected GH_Component(string name, string nickname, string description, string category, string subCategory)
        {
            Name = name;
            NickName = nickname;
            Description = description;
            Category = category;
            SubCategory = subCategory;
            RegisterInputParams(new GH_InputParamManager(Params.Input));
            RegisterOutputParams(new GH_OutputParamManager(Params.Output));
        }

        public string Name { get; }
        public string NickName { get; }
        public string Description { get; }
        public string Category { get; }
        public string SubCategory { get; }
        public GH_ComponentParamServer Params { get; } = new GH_ComponentParamServer();
        public Bitmap Icon_24x24 => Icon;
        protected virtual Bitmap Icon => null;
        public abstract Guid ComponentGuid { get; }

        protected abstract void RegisterInputParams(GH_InputParamManager pManager);
        protected abstract void RegisterOutputParams(GH_OutputParamManager pManager);
        protected abstract void SolveInstance(IGH_DataAccess DA);

        /// <summary>
        /// Clears the outputs and runs SolveInstance once over the data in the inputs.
        /// </summary>
        public void ComputeData()
        {
            foreach (GH_Param output in Params.Output) output.VolatileData.Clear();
            SolveInstance(new DataAccess(Params));
        }

        public abstract class GH_ParamManager
        {
            private readonly List<GH_Param> parameters;

            internal GH_ParamManager(List<GH_Param> parameters)
            {
                this.parameters = parameters;
            }

            protected int Add(Type dataType, string name, string nickname, string description, GH_ParamAccess access, object defaultValue = null)
            {
                parameters.Add(new GH_Param { Name = name, NickName = nickname, Description = description, Access = access, DataType = dataType, DefaultValue = defaultValue });
                return parameters.Count - 1;
            }

            public int AddCurveParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(typeof(Curve), name, nickname, description, access);
            public int AddPointParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(typeof(Point3d), name, nickname, description, access);
            public int AddGeometryParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(typeof(GeometryBase), name, nickname, description, access);
        }

        public class GH_InputParamManager : GH_ParamManager
        {
            internal GH_InputParamManager(List<GH_Param> parameters) : base(parameters) { }

            public int AddBooleanParameter(string name, string nickname, string description, GH_ParamAccess access, bool default_value) => Add(typeof(bool), name, nickname, description, access, default_value);
            public int AddPlaneParameter(string name, string nickname, string description, GH_ParamAccess access, Plane default_value) => Add(typeof(Plane), name, nickname, description, access, default_value);
        }

        public class GH_OutputParamManager : GH_ParamManager
        {
            internal GH_OutputParamManager(List<GH_Param> parameters) : base(parameters) { }

            public int AddNumberParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(typeof(double), name, nickname, description, access);
        }

        private class DataAccess : IGH_DataAccess
        {
            private readonly GH_ComponentParamServer server;

            public DataAccess(GH_ComponentParamServer server)
            {
                this.server = server;
            }

            public bool GetData<T>(int index, ref T destination)
            {
                List<object> data = Read(index);
                if (data.Count == 0 || !(data[0] is T)) return false;
                destination = (T)data[0];
                return true;
            }

            public bool GetDataList<T>(int index, List<T> list)
            {
                List<object> data = Read(index);
                if (data.Count == 0 || !data.All(item => item is T)) return false;
                list.AddRange(data.Cast<T>());
                return true;
            }

            public bool SetDataList(int index, IEnumerable data)
            {
                server.Output[index].AddVolatileDataList(data);
                return true;
            }

            /// <summary>
            /// The data put into the input or, with none, its registered default.
            /// </summary>
            private List<object> Read(int index)
            {
                GH_Param input = server.Input[index];
                if (input.VolatileData.Count > 0 || input.DefaultValue == null) return input.VolatileData;
                return new List<object> { input.DefaultValue };
            }
        }
    }
}

namespace Grasshopper.Kernel.Special
{
    // The plug-in only imports this namespace; a namespace exists for the compiler only when a
    // type is in it.
    internal class NamespaceMarker { }
}

namespace Grasshopper.Kernel.Types
{
    // The plug-in only imports this namespace; a namespace exists for the compiler only when a
    // type is in it.
    internal class NamespaceMarker { }
}
