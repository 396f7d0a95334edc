using System;
using OpenTK;
using OpenTK.Graphics.OpenGL;

namespace OpenTKProject.Engine {
    /// <summary>
    /// Owns one GL program object built from attached shaders.
    /// </summary>
    public class ShaderProgram {
        private int _programId;

        public ShaderProgram() {
            _programId = GL.CreateProgram();
        }

        public void Attach(params Shader[] shaders) {
            foreach (Shader shader in shaders)
                GL.AttachShader(_programId, shader.ID);
        }

        /// <summary>
        /// A failed link throws with the driver's info log in the message.
        /// </summary>
        public void Link() {
            GL.LinkProgram(_programId);

            int linkResult;

            GL.GetProgram(_programId, GetProgramParameterName.LinkStatus, out linkResult);
            if (linkResult == 0) {
                throw new GraphicsException(String.Format("Error linking program: {0}", GL.GetProgramInfoLog(_programId)));
            }
        }

        public void Use() {
            GL.UseProgram(_programId);
        }

        public static void Clear() {
            GL.UseProgram(0);
        }

        /// <summary>
        /// Sets a uniform of the program in use: a float or a Vector2.
        /// </summary>
        public object this[string name] {
            set {
                int location = GL.GetUniformLocation(_programId, name);
                if (value is Vector2)
                    GL.Uniform2(location, (Vector2)value);
                else
                    GL.Uniform1(location, (float)value);
            }
        }
    }
}
