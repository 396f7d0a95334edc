using OpenTK.Graphics.OpenGL;

namespace Engine
{
    /// <summary>
    /// Sets up the drawing space the scenes share: pixel positions with (0,0) at the top left.
    /// </summary>
    class Core
    {
        public void Init()
        {
            int[] viewport = new int[4];
            GL.GetInteger(GetPName.Viewport, viewport);
            GL.MatrixMode(MatrixMode.Projection);
            GL.LoadIdentity();
            GL.Ortho(viewport[0], viewport[0] + viewport[2], viewport[1] + viewport[3], viewport[1], -1, 1);
            GL.MatrixMode(MatrixMode.Modelview);
        }
    }
}
