// Stand-in for RhinoCommon's mesh geometry, with only the members that the plug-in, the host and the
// tests call.
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Geometry
{
    public struct Point3d
    {
        public readonly double X, Y, Z;

        public Point3d(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public override string ToString()
        {
            return X + "," + Y + "," + Z;
        }
    }

    /// <summary>
    /// A quad, or a triangle that repeats C as D.
    /// </summary>
    public struct MeshFace
    {
        public readonly int A, B, C, D;

        public MeshFace(int a, int b, int c, int d)
        {
            A = a;
            B = b;
            C = c;
            D = d;
        }
    }

    public class Mesh
    {
        public readonly MeshVertexList Vertices;
        public readonly MeshFaceList Faces = new MeshFaceList();
        public readonly MeshVertexNormalList Normals = new MeshVertexNormalList();

        public Mesh()
        {
            Vertices = new MeshVertexList { Faces = Faces };
        }

        public Mesh DuplicateMesh()
        {
            var copy = new Mesh();
            copy.Vertices.AddRange(Vertices);
            copy.Faces.AddRange(Faces);
            return copy;
        }

        /// <summary>
        /// The stand-in leaves the faces as they are.
        /// </summary>
        public int UnifyNormals()
        {
            return 0;
        }
    }

    public class MeshVertexList : List<Point3d>
    {
        internal MeshFaceList Faces;

        /// <summary>
        /// Merges the vertices at one position into the first of them and renumbers the faces.
        /// </summary>
        public bool CombineIdentical(bool ignoreNormals, bool ignoreAdditional)
        {
            var first = new Dictionary<Point3d, int>();
            var map = ConvertAll(p => first.ContainsKey(p) ? first[p] : first[p] = first.Count);
            for (int i = 0; i < Faces.Count; i++)
                Faces[i] = new MeshFace(map[Faces[i].A], map[Faces[i].B], map[Faces[i].C], map[Faces[i].D]);
            var merged = first.Count < Count;
            Clear();
            AddRange(first.Keys.OrderBy(p => first[p]));
            return merged;
        }
    }

    public class MeshFaceList : List<MeshFace>
    {
        public void AddFace(int a, int b, int c, int d)
        {
            Add(new MeshFace(a, b, c, d));
        }

        /// <summary>
        /// Removes the faces that use one vertex twice.
        /// </summary>
        public int CullDegenerateFaces()
        {
            return RemoveAll(f => f.A == f.B || f.B == f.C || f.C == f.A || f.D != f.C && (f.D == f.A || f.D == f.B));
        }

        /// <summary>
        /// Splits each quad ABCD into the triangles ABC and ACD.
        /// </summary>
        public bool ConvertQuadsToTriangles()
        {
            var quads = FindAll(f => f.C != f.D);
            RemoveAll(f => f.C != f.D);
            quads.ForEach(f => AddRange(new[] { new MeshFace(f.A, f.B, f.C, f.C), new MeshFace(f.A, f.C, f.D, f.D) }));
            return quads.Count > 0;
        }
    }

    /// <summary>
    /// The stand-in keeps no normals.
    /// </summary>
    public class MeshVertexNormalList
    {
        public bool ComputeNormals()
        {
            return true;
        }
    }
}
