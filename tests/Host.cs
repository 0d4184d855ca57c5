using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;

namespace KingfisherSort.Tests
{
    /// <summary>
    /// Drives a component as Grasshopper does: each input gets its data (null leaves it unset, a
    /// list fills a list input), then one solve, then the data of every output.
    /// </summary>
    static class Host
    {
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
    }
}
