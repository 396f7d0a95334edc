/*
 * Wraps one OpenGL 2D texture built from a bitmap and draws it as a quad at a given position. The
 * filter and format fields are read during Load, so they must be set before Load is called. The
 * blend factors are kept in fields and applied to global GL state at the end of Load. Load also
 * sets w and h from the bitmap, and Draw uses them as the quad size, while tex holds the texture
 * name that Draw binds.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using OpenTK;
using OpenTK.Graphics.OpenGL;

namespace Engine
{
    class Image : IWidget
    {
        /// <summary>
        /// Texture name from GL.GenTexture; it stays zero until Load runs.
        /// </summary>
        public int tex;

        TextureUnit _textureUnit = TextureUnit.Texture0;
        public OpenTK.Graphics.OpenGL.PixelFormat SrcFormat = OpenTK.Graphics.OpenGL.PixelFormat.Bgra;
        public PixelType SrcPixelType = PixelType.UnsignedByte;
        public PixelInternalFormat DstFormat = PixelInternalFormat.Rgba;

        public BlendingFactorSrc blendingFactorSrc = BlendingFactorSrc.SrcAlpha;
        public BlendingFactorDest blendingFactorDest = BlendingFactorDest.OneMinusSrcAlpha;

        public TextureMinFilter TextureMinFilter = TextureMinFilter.Linear;
        public TextureMagFilter TextureMagFilter = TextureMagFilter.Linear;

        public void Load(Bitmap img)
        {
            Load(img, blendingFactorSrc, blendingFactorDest);
        }

        public void SetBlending(BlendingFactorSrc src = BlendingFactorSrc.SrcAlpha, BlendingFactorDest dest = BlendingFactorDest.OneMinusSrcAlpha)
        {
            blendingFactorSrc = src;
            blendingFactorDest = dest;
        }

        public void Load(Bitmap img, BlendingFactorSrc src, BlendingFactorDest dest)
        {
            w = img.Width;
            h = img.Height;

            // Flips the caller's bitmap in place, top to bottom, before the upload, so passing the
            // same Bitmap to Load twice flips it back.
            img.RotateFlip(RotateFlipType.RotateNoneFlipY);

            // Locks the pixels as 32-bit ARGB whatever the file's own format is, so on
            // little-endian machines the byte order matches the default Bgra/UnsignedByte source
            // format.
            BitmapData data = img.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly,
                                           System.Drawing.Imaging.PixelFormat.Format32bppArgb);

            SetBlending(src, dest);

            tex = GL.GenTexture();
            GL.ActiveTexture(_textureUnit);
            GL.Enable(EnableCap.Texture2D);
            GL.BindTexture(TextureTarget.Texture2D, tex);
            GL.TexImage2D(TextureTarget.Texture2D, 0, DstFormat, data.Width, data.Height, 0, SrcFormat,
                          SrcPixelType, data.Scan0);
            // The bitmap is unlocked only after TexImage2D, because the upload reads straight from
            // data.Scan0.
            img.UnlockBits(data);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMagFilter,
                            (int) TextureMagFilter);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMinFilter,
                            (int) TextureMinFilter);


            // Blend state is global GL state, not part of the texture, so it holds for everything
            // drawn afterwards until something changes it again.
            GL.Enable(EnableCap.Blend);
            GL.BlendFunc(blendingFactorSrc, blendingFactorDest);

        }

        /// <summary>
        /// Sets the wrap modes on whatever texture is bound to Texture2D at the time. Load leaves
        /// this image's texture bound, but Draw unbinds it.
        /// </summary>
        public void SetWrapMode(TextureWrapMode s, TextureWrapMode t)
        {
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureWrapS, (int)s);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureWrapT, (int)t);
        }

        public void Load(String file)
        {
            // The bitmap is disposed once it has been uploaded, so its pixels remain only in the
            // GL texture.
            using (Bitmap img = (Bitmap)Bitmap.FromFile(file))
                Load(img, blendingFactorSrc, blendingFactorDest);
        }

        public void Load(Bitmap img, BlendingFactorSrc src)
        {
            Load(img, src, blendingFactorDest);
        }

        /// <summary>
        /// LoadIdentity resets the current matrix, so any transform the caller set there is
        /// discarded. The quad is w by h units with its corner at (left, top).
        /// </summary>
        public void Draw(int left, int top)
        {
            GL.ActiveTexture(_textureUnit);            
            GL.BindTexture(TextureTarget.Texture2D, tex);

            GL.LoadIdentity();
            GL.Translate(new Vector3(left, top, 0));

            GL.Begin(BeginMode.Quads);            

            GL.TexCoord2(0, 0); GL.Vertex2(0, 0);
            GL.TexCoord2(1, 0); GL.Vertex2(w, 0);
            GL.TexCoord2(1, 1); GL.Vertex2(w, h);
            GL.TexCoord2(0, 1); GL.Vertex2(0, h);

            GL.End();
            // Rebinding name zero leaves no texture bound for later drawing.
            GL.BindTexture(TextureTarget.Texture2D, 0);
        }

    }
}
