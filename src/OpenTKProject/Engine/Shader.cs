/*
 * Compiles one OpenGL shader object for a given stage from a string, a string array or a UTF-8
 * file, and keeps its GL name in ID. Compilation happens inside the constructor. On failure the
 * object deletes its shader and throws GraphicsException carrying the info log, so a constructed
 * instance holds a compiled shader until Dispose. The three subclasses only fix the shader stage.
 */
using System;
using System.IO;
using System.Text;
using OpenTK;
using OpenTK.Graphics.OpenGL;

namespace OpenTKProject.Engine {
    public abstract class Shader : IDisposable {
        private int _shaderId;

        /// <summary>
        /// When exactly one string is passed, C# picks the single-string constructor, because the
        /// params form applies only in its expanded form.
        /// </summary>
        public Shader(ShaderType type, params String[] source) {
            CompileShader(type, source);
        }

        public Shader(ShaderType type, string source) {
            CompileShader(type, source);
        }

        /// <summary>
        /// Reads the whole file as UTF-8 and chains to the single-string constructor.
        /// </summary>
        public Shader(ShaderType type, FileInfo f) : this(type, File.ReadAllText(f.FullName, Encoding.UTF8)) {
        }

        public int ID {
            get { return _shaderId; }
        }

        protected void CompileShader(ShaderType type, String source) {
            _shaderId = GL.CreateShader(type);
            GL.ShaderSource(ID, source);
            GL.CompileShader(ID);

            int compileResult;

            GL.GetShader(ID, ShaderParameter.CompileStatus, out compileResult);
            if (compileResult == 0) {
                String message = String.Format("Error compiling {0} shader: {1}", type.ToString(), GL.GetShaderInfoLog(ID));
                // The failed shader object is deleted before the throw, so the caller receives no
                // handle that needs cleaning up.
                Dispose();
                throw new GraphicsException(message);
            }
        }

        protected void CompileShader(ShaderType type, String[] source) {
            _shaderId = GL.CreateShader(type);

            int[] srcLengths = new int[source.Length];
            // A length of -1 tells GL to treat each string as null-terminated.
            for (int i = 0; i < srcLengths.Length; i++)
                srcLengths[i] = -1;

            // Passing srcLengths[0] by ref hands GL the start of the whole lengths array, one
            // entry per source string.
            GL.ShaderSource(ID, source.Length, source, ref srcLengths[0]);
            GL.CompileShader(ID);

            int compileResult;

            GL.GetShader(ID, ShaderParameter.CompileStatus, out compileResult);
            if (compileResult == 0) {
                String message = String.Format("Error compiling {0} shader: {1}", type.ToString(), GL.GetShaderInfoLog(ID));
                Dispose();
                throw new GraphicsException(message);
            }
        }
        #region IDisposable Members

        public void Dispose() {
            // Dispose can be called repeatedly: after the first call _shaderId is -1, so the
            // delete is skipped.
            if (_shaderId >= 0) {
                GL.DeleteShader(ID);
            }
            _shaderId = -1;
        }

        #endregion
    }

    public class VertexShader : Shader {
        public VertexShader(params String[] source) : base(ShaderType.VertexShader, source) { }
        public VertexShader(String source) : base(ShaderType.VertexShader, source) { }
        public VertexShader(FileInfo f) : base(ShaderType.VertexShader, f) { }
    }

    public class FragmentShader : Shader {
        public FragmentShader(params String[] source) : base(ShaderType.FragmentShader, source) { }
        public FragmentShader(String source) : base(ShaderType.FragmentShader, source) { }
        public FragmentShader(FileInfo f) : base(ShaderType.FragmentShader, f) { }
    }

    public class GeometryShader : Shader {
        public GeometryShader(params String[] source) : base(ShaderType.GeometryShader, source) { }
        public GeometryShader(String source) : base(ShaderType.GeometryShader, source) { }
        public GeometryShader(FileInfo f) : base(ShaderType.GeometryShader, f) { }
    }
}
