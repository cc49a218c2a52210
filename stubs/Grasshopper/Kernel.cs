// Stand-in for Grasshopper's kernel, with only the members that the plug-in, the host and the tests call.
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace Grasshopper.Kernel
{
    /// <summary>
    /// Solve overlays the given values on each input's registered default and runs SolveInstance
    /// with the component itself as data access, gathering lists by output index.
    /// GH_RuntimeMessageLevel has only Error here, unlike Grasshopper, which also has Blank, Remark
    /// and Warning.
    /// </summary>
    public enum GH_ParamAccess
    {
        item,
        list
    }

    public enum GH_RuntimeMessageLevel
    {
        Error
    }

    public abstract class GH_AssemblyInfo
    {
        public abstract string Name { get; }
        public abstract string Version { get; }
        public abstract string AuthorName { get; }
        public abstract string AuthorContact { get; }
        public abstract string Description { get; }
    }

    /// <summary>
    /// The default value of each input, null where it has none.
    /// </summary>
    public class GH_InputParamManager : List<object>
    {
        public void AddMeshParameter(string name, string nickname, string description, GH_ParamAccess access)
        {
            Add(null);
        }

        public void AddIntegerParameter(string name, string nickname, string description, GH_ParamAccess access, int defaultValue)
        {
            Add(defaultValue);
        }
    }

    public class GH_OutputParamManager
    {
        /// <summary>
        /// Ignores its arguments and registers nothing, unlike Grasshopper, which adds an output
        /// parameter.
        /// </summary>
        public void AddPointParameter(string name, string nickname, string description, GH_ParamAccess access)
        {
        }
    }

    public interface IGH_DataAccess
    {
        bool GetData<T>(int index, ref T destination);
        void SetDataList(int index, IEnumerable data);
    }

    /// <summary>
    /// Hands itself to SolveInstance as the data access.
    /// </summary>
    public abstract class GH_Component : IGH_DataAccess
    {
        readonly GH_InputParamManager inputs = new GH_InputParamManager();
        object[] values;
        Dictionary<int, IEnumerable> outputs;

        public readonly string Name, Category, SubCategory;
        public readonly List<string> RuntimeMessages = new List<string>();

        protected GH_Component(string name, string nickname, string description, string category, string subCategory)
        {
            Name = name;
            Category = category;
            SubCategory = subCategory;
            RegisterInputParams(inputs);
            RegisterOutputParams(new GH_OutputParamManager());
        }

        protected abstract Bitmap Icon { get; }
        public abstract System.Guid ComponentGuid { get; }

        public Bitmap IconBitmap
        {
            get { return Icon; }
        }

        protected abstract void RegisterInputParams(GH_InputParamManager pManager);
        protected abstract void RegisterOutputParams(GH_OutputParamManager pManager);
        protected abstract void SolveInstance(IGH_DataAccess DA);

        /// <summary>
        /// Solves once, an input that is missing or null taking its default, and returns the lists
        /// set by output index.
        /// </summary>
        public Dictionary<int, IEnumerable> Solve(params object[] given)
        {
            values = inputs.ToArray();
            for (int i = 0; i < given.Length; i++)
                values[i] = given[i] ?? values[i];
            outputs = new Dictionary<int, IEnumerable>();
            SolveInstance(this);
            return outputs;
        }

        bool IGH_DataAccess.GetData<T>(int index, ref T destination)
        {
            if (values[index] == null) return false;
            destination = (T)values[index];
            return true;
        }

        void IGH_DataAccess.SetDataList(int index, IEnumerable data)
        {
            outputs[index] = data;
        }

        public void AddRuntimeMessage(GH_RuntimeMessageLevel level, string text)
        {
            RuntimeMessages.Add(level + ": " + text);
        }
    }
}
