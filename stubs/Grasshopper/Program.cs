// Stand-in for the host's part of Grasshopper: loads a .gha as Grasshopper does and solves each of its
// components once on a mesh read from an OBJ file.
// Usage: Grasshopper.exe <plug-in.gha> <mesh.obj> [iterations] [energy]
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Grasshopper.Kernel;
using Rhino.Geometry;

/// <summary>
/// Prints each assembly info first, then reads OBJ "v" and "f" lines into a mesh, making face
/// indices 0-based and repeating C as D for triangles, and solves every component on that mesh plus
/// any further arguments as integers.
/// </summary>
static class Program
{
    static void Main(string[] args)
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        var types = Assembly.LoadFrom(args[0]).GetExportedTypes();
        foreach (var info in types.Where(t => t.IsSubclassOf(typeof(GH_AssemblyInfo))).Select(t => (GH_AssemblyInfo)Activator.CreateInstance(t)))
            Console.WriteLine("{0} {1}: {2}, by {3} ({4})", info.Name, info.Version, info.Description, info.AuthorName, info.AuthorContact);

        var mesh = new Mesh();
        foreach (var line in File.ReadLines(args[1]))
        {
            var parts = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length > 3 && parts[0] == "v")
                mesh.Vertices.Add(new Point3d(double.Parse(parts[1]), double.Parse(parts[2]), double.Parse(parts[3])));
            if (parts.Length > 3 && parts[0] == "f")
            {
                var corners = parts.Skip(1).Select(p => int.Parse(p.Split('/')[0]) - 1).ToList();
                mesh.Faces.AddFace(corners[0], corners[1], corners[2], corners[corners.Count > 3 ? 3 : 2]);
            }
        }

        var inputs = new object[] { mesh }.Concat(args.Skip(2).Select(a => (object)int.Parse(a))).ToArray();
        foreach (var component in types.Where(t => t.IsSubclassOf(typeof(GH_Component))).Select(t => (GH_Component)Activator.CreateInstance(t)))
        {
            Console.WriteLine("{0} ({1} > {2}), icon {3}", component.Name, component.Category, component.SubCategory, component.IconBitmap == null ? "missing" : "loaded");
            var outputs = component.Solve(inputs);
            component.RuntimeMessages.ForEach(Console.WriteLine);
            foreach (var point in outputs.Values.SelectMany(o => o.Cast<object>()))
                Console.WriteLine("  " + point);
        }
    }
}
