/*
 * Offers a Grasshopper component that computes 2D coordinates for a mesh's vertices by calling the
 * native RunSLIM routine. SolveInstance gathers the mesh, iteration count and energy selector,
 * triangulates and tidies a private copy, then flattens its vertices and faces into arrays. It
 * passes those arrays, together with a preallocated output buffer, to the native routine. On
 * success it emits one XY-plane point per vertex. On failure it raises an error message and emits
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using Grasshopper.Kernel;
using Rhino.Geometry;

public class SlimComponent : GH_Component
{
    /// <summary>
    /// Counts are passed alongside the arrays because the native side receives bare pointers. The
    /// result array is filled in place and read back only when the call returns true.
    /// </summary>
    [DllImport("FeLib.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern bool RunSLIM(double[] V, int vCount, int[] F, int fCount, int energyType, int iterNum, double[] uv_out);

    public SlimComponent()
      : base("SLIM UV", "SLIM", "Extract mesh UV", "Mesh", "FeLab")
    {
    }

    protected override Bitmap Icon
    {
        get
        {
            var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("SlimGH.Resources.icon.png");
            return stream == null ? null : new Bitmap(stream);
        }
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
        pManager.AddMeshParameter("Mesh", "M", "Mesh to flatten", GH_ParamAccess.item);
        pManager.AddIntegerParameter("Iterations", "I", "Number of iterations", GH_ParamAccess.item, 100);
        pManager.AddIntegerParameter("Energy", "E", "0=Symmetric Dirichlet, 1=ARAP", GH_ParamAccess.item, 0);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
        pManager.AddPointParameter("UV points", "UV", "UV points risultanti", GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
        Mesh m = null;
        int iterations = 100; int energyType = 0;

        if (!DA.GetData(0, ref m)) return;
        DA.GetData( 1, ref iterations);
        DA.GetData( 2, ref energyType);

        if (m == null || m.Vertices.Count == 0) return;

        // The duplicate absorbs the vertex merging and face changes below without touching the
        // input mesh.
        m = m.DuplicateMesh();
        m.Vertices.CombineIdentical(true, true);
        m.Faces.CullDegenerateFaces();
        m.Faces.ConvertQuadsToTriangles();
        m.UnifyNormals();
        m.Normals.ComputeNormals();

        // These counts reflect the merged, culled and triangulated copy, so the emitted points
        // index that copy rather than the input mesh.
        int vCount = m.Vertices.Count;
        int fCount = m.Faces.Count;

        // Vertex i fills V[3i] to V[3i+2]; for example, vertex 1 lands in V[3], V[4] and V[5].
        double[] V = new double[vCount * 3];
        for (int i = 0; i < vCount; i++)
        {
            var pt = m.Vertices[i];
            V[i * 3 + 0] = pt.X;
            V[i * 3 + 1] = pt.Y;
            V[i * 3 + 2] = pt.Z;
        }

        int[] F = new int[fCount * 3];
        for (int i = 0; i < fCount; i++)
        {
            var f = m.Faces[i];
            F[i * 3 + 0] = f.A;
            F[i * 3 + 1] = f.B;
            F[i * 3 + 2] = f.C;
        }

        // Two doubles per vertex: u at index 2i and v at 2i+1, which become the X and Y of each
        // output point.
        double[] uv_out = new double[vCount * 2];

        if (!RunSLIM(V, vCount, F, fCount, energyType, iterations, uv_out))
        {
            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "SLIM failed");
            return;
        }

        var uvPoints = new List<Point3d>();
        for (int i = 0; i < vCount; i++)
            uvPoints.Add(new Point3d(uv_out[i * 2], uv_out[i * 2 + 1], 0));

        DA.SetDataList(0, uvPoints);
    }

    public override Guid ComponentGuid
    {
        get { return new Guid("A1B2C3D4-E5F6-47A8-9123-ABCDEF123456"); }
    }
}
