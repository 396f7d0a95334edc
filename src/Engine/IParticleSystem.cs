using System;
using OpenTK;
using OpenTK.Graphics.OpenGL;

namespace Engine
{
    struct Particle
    {
        public bool active;
        public float addX, addY;
        public double time;
    }

    /// <summary>
    /// Emitter state shared by particle systems. Particles live for time, then respawn at (x, y)
    /// while active is on.
    /// </summary>
    abstract class IParticleSystem
    {
        protected Image image;
        protected VertexBufferObject vbo = new VertexBufferObject();
        protected Particle[] particles;
        protected int numParticles;
        /// <summary>The number of active particles, packed at the front of the vertices.</summary>
        protected int length;
        public float x, y;
        protected float speed, dirX, dirY;
        protected double time;
        protected Random random = new Random();
        public bool active;

        protected void PreInit(ref Image image, int particles, double time, float speed, float dirX, float dirY)
        {
            this.image = image;
            this.numParticles = particles;
            this.particles = new Particle[particles];
            this.time = time;
            this.speed = speed;
            this.dirX = dirX;
            this.dirY = dirY;
            this.length = 0;
            this.active = true;
            // Every particle is due at the first Update, which spawns it.
            for (int i = 0; i < particles; ++i)
                this.particles[i].time = time;
        }

        protected void Begin(int x, int y)
        {
            GL.PushMatrix();
            GL.LoadIdentity();
            GL.Translate(new Vector3(x, y, 0));
            GL.Enable(EnableCap.Texture2D);
            GL.Enable(EnableCap.Blend);
            GL.BlendFunc(image.blendingFactorSrc, image.blendingFactorDest);
            GL.BindTexture(TextureTarget.Texture2D, image.tex);
        }

        protected void End()
        {
            GL.BindTexture(TextureTarget.Texture2D, 0);
            GL.PopMatrix();
        }
    }
}
