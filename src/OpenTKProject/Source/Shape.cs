/*
 * Abstract holder for mesh arrays: vertices, normals, texture coordinates, indices and colours,
 * which only subclasses may assign.
 */
using OpenTK;
using OpenTK.Graphics.OpenGL;
using OpenTKProject.Engine;

namespace OpenTKProject.Source {
    public abstract class Shape {
        public Vector3[] Vertices { get; protected set; }
        public Vector3[] Normals { get; protected set; }
        public Vector2[] Texcoords { get; protected set; }
        public int[] Indices { get; protected set; }
        public int[] Colors { get; protected set; }
    }
}
