/*
 * Finds each UV component by name in SlimGH.gha beside the kernel assembly, solves it on a small
 * grid, a closed tetrahedron or an empty mesh, and checks its output points and runtime messages.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Xunit;

public class ComponentTests
{
    /// <summary>
    /// Each call makes a new instance, so RuntimeMessages starts empty; Single throws unless
    /// exactly one exported component has the name.
    /// </summary>
    static GH_Component Load(string name)
    {
        var gha = Assembly.LoadFrom(Path.Combine(Path.GetDirectoryName(typeof(GH_Component).Assembly.Location), "SlimGH.gha"));
        return gha.GetExportedTypes().Where(t => t.IsSubclassOf(typeof(GH_Component)))
            .Select(t => (GH_Component)Activator.CreateInstance(t)).Single(c => c.Name == name);
    }

    /// <summary>
    /// Counter-clockwise quads of a 2x2 grid whose centre, vertex 4, is written again as vertex 9.
    /// </summary>
    static readonly int[][] Quads = { new[] { 0, 1, 4, 3 }, new[] { 1, 2, 5, 4 }, new[] { 3, 4, 7, 6 }, new[] { 9, 5, 8, 7 } };

    static Mesh Grid()
    {
        var mesh = new Mesh();
        for (int i = 0; i < 10; i++)
            mesh.Vertices.Add(i < 9 ? new Point3d(i % 3, i / 3, i == 4 ? 0.5 : 0) : mesh.Vertices[4]);
        foreach (var q in Quads)
            mesh.Faces.AddFace(q[0], q[1], q[2], q[3]);
        return mesh;
    }

    static bool CounterClockwise(Point3d a, Point3d b, Point3d c)
    {
        // Compares the two halves of the z part of the cross product (b − a) × (c − a), which is
        // positive when a, b, c turn counter-clockwise in the XY plane.
        return (b.X - a.X) * (c.Y - a.Y) > (b.Y - a.Y) * (c.X - a.X);
    }

    [Theory]
    [InlineData("SLIM UV")]
    [InlineData("SCAF UV")]
    public void FlattensOpenMeshOntoDisc(string name)
    {
        var component = Load(name);
        var input = Grid();
        var uv = component.Solve(input)[0].Cast<Point3d>().ToList();

        Assert.NotNull(component.IconBitmap);
        Assert.Empty(component.RuntimeMessages);
        // The input must keep its 10 vertices while the output has 9 points, vertex 9 being merged
        // into 4.
        Assert.Equal(10, input.Vertices.Count);
        Assert.Equal(9, uv.Count);
        Assert.All(uv, p => Assert.Equal(0, p.Z));
        // Every boundary point must lie on the unit circle to 9 decimal places; only the centre is
        // exempt.
        Assert.All(uv.Where((p, i) => i != 4), p => Assert.Equal(1, p.X * p.X + p.Y * p.Y, 9));
        // Index 9 is read as 4, and each quad's triangles ABC and ACD must stay counter-clockwise,
        // so no triangle flips.
        foreach (var q in Quads.Select(q => q.Select(i => uv[i == 9 ? 4 : i]).ToArray()))
            Assert.True(CounterClockwise(q[0], q[1], q[2]) && CounterClockwise(q[0], q[2], q[3]));
    }

    [Theory]
    [InlineData("SLIM UV", "Error: SLIM failed")]
    [InlineData("SCAF UV", "Error: SCAF failed")]
    public void ReportsUnsolvableInputs(string name, string error)
    {
        var tetrahedron = new Mesh();
        tetrahedron.Vertices.AddRange(new[] { new Point3d(0, 0, 0), new Point3d(1, 0, 0), new Point3d(0, 1, 0), new Point3d(0, 0, 1) });
        tetrahedron.Faces.AddRange(new[] { new MeshFace(0, 2, 1, 1), new MeshFace(0, 1, 3, 3), new MeshFace(1, 2, 3, 3), new MeshFace(0, 3, 2, 2) });
        var component = Load(name);
        // The same component collects one error from the tetrahedron and one from the grid, whose
        // null keeps the second input's default and whose 5 replaces the third.
        Assert.Empty(component.Solve(tetrahedron));
        Assert.Empty(component.Solve(Grid(), null, 5));
        Assert.Equal(new[] { error, error }, component.RuntimeMessages);

        var empty = Load(name);
        // A fresh component given an empty mesh must return nothing without reporting an error.
        Assert.Empty(empty.Solve(new Mesh()));
        Assert.Empty(empty.RuntimeMessages);
    }
}
