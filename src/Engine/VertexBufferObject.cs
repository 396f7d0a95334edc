using OpenTK;
using OpenTK.Graphics;
using OpenTK.Graphics.OpenGL;

namespace Engine
{
    /// <summary>
    /// Only x and y, because the emitter is 2D.
    /// </summary>
    struct Vertex
    {
        public float x, y;
    }

    struct TexCoord
    {
        public float u, v;
    }
}
