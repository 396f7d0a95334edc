/*
 * Checks whether an extension name appears as a whole space-separated token in the current
 * context's GL extension string.
 */
using System;
using System.Linq;
using System.Text;
using OpenTK;
using OpenTK.Graphics.OpenGL;
using Boolean = System.Boolean;

namespace OpenTKProject.Engine {
    class GLUtils {
        public static Boolean SupportsExtension(String ext) {
            return GL.GetString(StringName.Extensions).Split(' ').Contains(ext);
        }
    }
}
