/*
 * Keeps a list of text lines and a changed flag. AddLine, Clear and BGColor only edit them. The
 * next Draw repaints the whole bitmap with System.Drawing, copies it into one GL texture and draws
 * that as a quad. Draw sets up its own top-left-origin projection for the client size and restores
 * both matrices afterwards, so it does not depend on the caller's projection.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using OpenTK.Graphics.OpenGL;

namespace Engine
{
    /// <summary>
    /// Lines of text drawn with System.Drawing into a bitmap of the area size and shown as one
    /// texture. The bitmap is drawn again on the next Draw after the lines or BGColor change.
    /// </summary>
    class MyTextWriter
    {
        /// <summary>
        /// Position is in bitmap pixels from the area's top left; text beyond the area is cut off
        /// at the bitmap's edges.
        /// </summary>
        struct Line
        {
            public string text;
            public PointF position;
            public Brush brush;
        }

        Size clientSize;
        Bitmap bitmap;
        Font font;
        List<Line> lines = new List<Line>();
        /// <summary>
        /// Zero means no texture yet; Upload generates one then and reuses it on later uploads.
        /// </summary>
        int tex;
        /// <summary>
        /// Starts true so the first Draw creates and fills the texture even when no lines were
        /// added.
        /// </summary>
        bool changed = true;
        Color bgColor = Color.Transparent;

        public MyTextWriter(Size clientSize, Size areaSize, int fontSize)
        {
            this.clientSize = clientSize;
            bitmap = new Bitmap(areaSize.Width, areaSize.Height);
            font = new Font(FontFamily.GenericSansSerif, fontSize, GraphicsUnit.Point);
        }

        public Color BGColor
        {
            get { return bgColor; }
            set { bgColor = value; changed = true; }
        }

        public void Clear()
        {
            lines.Clear();
            changed = true;
        }

        /// <summary>
        /// The brush is copied, so a caller may change its own afterwards.
        /// </summary>
        public void AddLine(string text, PointF position, Brush brush)
        {
            lines.Add(new Line { text = text, position = position, brush = (Brush)brush.Clone() });
            changed = true;
        }

        void Upload()
        {
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                // Clearing with bgColor first removes the text of earlier uploads; with the
                // default Transparent, pixels without text keep alpha 0 and blend away.
                g.Clear(bgColor);
                g.TextRenderingHint = TextRenderingHint.AntiAlias;
                foreach (Line line in lines)
                    g.DrawString(line.text, font, line.brush, line.position);
            }
            if (tex == 0)
                tex = GL.GenTexture();
            GL.BindTexture(TextureTarget.Texture2D, tex);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMinFilter, (int)TextureMinFilter.Linear);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMagFilter, (int)TextureMagFilter.Linear);
            // Format32bppArgb stores each pixel as the bytes B, G, R, A, hence Bgra below; the
            // data starts with the bitmap's top row.
            BitmapData data = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadOnly,
                                              System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            GL.TexImage2D(TextureTarget.Texture2D, 0, PixelInternalFormat.Rgba, data.Width, data.Height, 0,
                          OpenTK.Graphics.OpenGL.PixelFormat.Bgra, PixelType.UnsignedByte, data.Scan0);
            bitmap.UnlockBits(data);
            changed = false;
        }

        /// <summary>
        /// Draws the area with its top left at (x, y) in window pixels.
        /// </summary>
        public void Draw(float x, float y)
        {
            if (changed)
                Upload();

            // This ortho flips y, so texture coordinate v = 0, the bitmap's top row, lands at the
            // quad's top: a 200 by 100 area drawn at (0, 0) covers window pixels 0 to 200 across
            // and 0 to 100 down.
            GL.MatrixMode(MatrixMode.Projection);
            GL.PushMatrix();
            GL.LoadIdentity();
            GL.Ortho(0, clientSize.Width, clientSize.Height, 0, -1, 1);
            GL.MatrixMode(MatrixMode.Modelview);
            GL.PushMatrix();
            GL.LoadIdentity();
            GL.Translate(x, y, 0);

            GL.Enable(EnableCap.Texture2D);
            GL.Enable(EnableCap.Blend);
            GL.BlendFunc(BlendingFactorSrc.SrcAlpha, BlendingFactorDest.OneMinusSrcAlpha);
            GL.BindTexture(TextureTarget.Texture2D, tex);

            GL.Begin(PrimitiveType.Quads);
            GL.TexCoord2(0, 0); GL.Vertex2(0, 0);
            GL.TexCoord2(1, 0); GL.Vertex2(bitmap.Width, 0);
            GL.TexCoord2(1, 1); GL.Vertex2(bitmap.Width, bitmap.Height);
            GL.TexCoord2(0, 1); GL.Vertex2(0, bitmap.Height);
            GL.End();

            GL.BindTexture(TextureTarget.Texture2D, 0);
            GL.PopMatrix();
            GL.MatrixMode(MatrixMode.Projection);
            GL.PopMatrix();
            GL.MatrixMode(MatrixMode.Modelview);
        }
    }
}
