using System;
using OpenTK;
using OpenTK.Graphics.OpenGL;

namespace Engine
{
    /// <summary>
    /// Animates a sheet of columns x rows frames, counted left to right and then top to bottom.
    /// The clock moves only with Update; frame 0 shows at clock time offset.
    /// </summary>
    class Sprite : Image
    {
        public double offset;
        public float scaleX = 1, scaleY = 1;

        int columns, rows, framesPerSecond;
        double clock;

        public void Init(ref Image sheet, int columns, int rows, int framesPerSecond)
        {
            tex = sheet.tex;
            w = sheet.w;
            h = sheet.h;
            this.columns = columns;
            this.rows = rows;
            this.framesPerSecond = framesPerSecond;
        }

        public void Update(double time)
        {
            clock += time;
        }

        public new void Draw(int left, int top)
        {
            int frames = columns * rows;
            int frame = (int)Math.Floor((clock - offset) * framesPerSecond) % frames;
            if (frame < 0)
                frame += frames;
            float u0 = (float)(frame % columns) / columns, u1 = u0 + 1f / columns;
            // Texture coordinates as Image.Draw maps them: v = 0 at the top of the sheet.
            float vTop = (float)(frame / columns) / rows, vBottom = vTop + 1f / rows;
            float frameW = (float)w / columns * scaleX, frameH = (float)h / rows * scaleY;

            GL.Enable(EnableCap.Texture2D);
            GL.Enable(EnableCap.Blend);
            GL.BlendFunc(blendingFactorSrc, blendingFactorDest);
            GL.BindTexture(TextureTarget.Texture2D, tex);
            GL.LoadIdentity();
            GL.Translate(new Vector3(left, top, 0));

            GL.Begin(PrimitiveType.Quads);
            GL.TexCoord2(u0, vTop); GL.Vertex2(0, 0);
            GL.TexCoord2(u1, vTop); GL.Vertex2(frameW, 0);
            GL.TexCoord2(u1, vBottom); GL.Vertex2(frameW, frameH);
            GL.TexCoord2(u0, vBottom); GL.Vertex2(0, frameH);
            GL.End();
            GL.BindTexture(TextureTarget.Texture2D, 0);
        }
    }
}
