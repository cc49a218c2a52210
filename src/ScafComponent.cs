/*
 * Provides a Grasshopper component that flattens a mesh into 2D coordinates through a native
 * routine. SolveInstance reads the mesh, the iteration count and the energy selector, then cleans
 * a copy of the mesh into triangles. It packs the vertices and faces into flat arrays and hands
 * them to RunSCAF along with an output buffer. Finally it turns the returned coordinate pairs into
 * points on the XY plane. The buffer sizes must match the counts passed, because the native side
 * is given only pointers and counts.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using Grasshopper.Kernel;
using Rhino.Geometry;

public class ScafComponent : GH_Component
{
    /// <summary>
    /// Arrays cross to the native side as pointers to their first elements, so the counts travel
    /// separately. A false return is the only failure signal the caller checks.
    /// </summary>
    [DllImport("FeLib.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern bool RunSCAF(double[] V, int vCount, int[] F, int fCount, int energyType, int iterNum, double[] uv_out);

    public ScafComponent()
      : base("SCAF UV", "SCAF", "Extract mesh UV", "Mesh", "FeLab")
    {
    }

    protected override Bitmap Icon
    {
        get
        {
            var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("SlimGH.Resources.scaf.png");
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

        // Works on a duplicate so the cleanup below leaves the upstream input mesh unchanged.
        m = m.DuplicateMesh();
        m.Vertices.CombineIdentical(true, true);
        m.Faces.CullDegenerateFaces();
        // After this step every face is a triangle, which is why the face packing below reads only
        // A, B and C.
        m.Faces.ConvertQuadsToTriangles();
        m.UnifyNormals();
        m.Normals.ComputeNormals();

        // Counts are taken after merging and culling, so the output points follow the cleaned
        // copy's vertex order and may be fewer than the input mesh's vertices.
        int vCount = m.Vertices.Count;
        int fCount = m.Faces.Count;

        double[] V = new double[vCount * 3];
        for (int i = 0; i < vCount; i++)
        {
            var pt = m.Vertices[i];
            V[i * 3 + 0] = pt.X;
            V[i * 3 + 1] = pt.Y;
            V[i * 3 + 2] = pt.Z;
        }

        // Face i occupies F[3i] to F[3i+2]; for example, face 2 fills F[6], F[7] and F[8].
        int[] F = new int[fCount * 3];
        for (int i = 0; i < fCount; i++)
        {
            var f = m.Faces[i];
            F[i * 3 + 0] = f.A;
            F[i * 3 + 1] = f.B;
            F[i * 3 + 2] = f.C;
        }

        double[] uv_out = new double[vCount * 2];

        if (!RunSCAF(V, vCount, F, fCount, energyType, iterations, uv_out))
        {
            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "SCAF failed");
            return;
        }

        var uvPoints = new List<Point3d>();
        for (int i = 0; i < vCount; i++)
            uvPoints.Add(new Point3d(uv_out[i * 2], uv_out[i * 2 + 1], 0));

        DA.SetDataList(0, uvPoints);
    }

    public override Guid ComponentGuid
    {
        get { return new Guid("11111111-2222-3333-4444-555555555555"); }
    }
}
