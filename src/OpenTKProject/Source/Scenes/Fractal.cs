/*
 * Scene that fills the window with a shader-drawn effect. The constructor compiles and links the
 * vertex and fragment shaders from files, so it needs a current GL context. Each render sets a
 * 0..1 orthographic projection, passes the window size and the scene time as uniforms, and draws
 * one quad that covers the view.
 */
using System.Drawing.Imaging;
using System.IO;
using FastIntroFramework;
using OpenTK;
using OpenTK.Graphics.OpenGL;
using OpenTKProject.Engine;

namespace OpenTKProject.Source.Scenes {
    class Fractal : Scene {
        ShaderProgram _shader;

        public Fractal(GameWindow gameWindow) : base(gameWindow) {
            _shader = new ShaderProgram();
            Shader vertex = new VertexShader(new FileInfo("Shaders/Fractal.vert"));
            Shader fragment = new FragmentShader(new FileInfo("Shaders/Fractal.frag"));
            _shader.Attach(vertex, fragment);
            _shader.Link();
            ShaderProgram.Clear();
        }

        public override void OnRenderFrame(double relativeSceneTime) {
            base.OnRenderFrame(relativeSceneTime);
        
            GL.MatrixMode(MatrixMode.Projection);
            GL.LoadIdentity();
            // Maps the unit square to the whole viewport, so the quad below covers every pixel
            // whatever the window size.
            GL.Ortho(0, 1, 0, 1, -1, 1);
            GL.MatrixMode(MatrixMode.Modelview);
            GL.LoadIdentity();
            GL.Clear(ClearBufferMask.ColorBufferBit | ClearBufferMask.DepthBufferBit);

            _shader.Use();
            _shader["resolution"] = new Vector2(_gameWindow.Width, _gameWindow.Height);
            _shader["time"] = (float) relativeSceneTime;

            GL.Begin(BeginMode.Quads);
            // Texture v runs opposite to y, so the bottom-left vertex gets v = 1.
            GL.TexCoord2(0, 1); GL.Vertex2(0, 0);
            GL.TexCoord2(1, 1); GL.Vertex2(1, 0);
            GL.TexCoord2(1, 0); GL.Vertex2(1, 1);
            GL.TexCoord2(0, 0); GL.Vertex2(0, 1);
            GL.End();

            ShaderProgram.Clear();
        }
    }
}
