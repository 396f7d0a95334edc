/*
 * Animates a pool of particles drawn as textured point sprites. Init sizes the vertex array to the
 * particle count and reads the driver's largest point size. Update ages each particle, respawns or
 * retires expired ones, moves each vertex by its own velocity plus the shared drift, then uploads
 * the arrays. Draw renders only the first length vertices. Particle records and vertex slots are
 * swapped together, so each index refers to the same particle in both arrays.
 */
using OpenTK;
using OpenTK.Graphics;
using OpenTK.Graphics.OpenGL;
using OpenTKProject.Engine;

namespace Engine
{
    class PointSpriteParticleSystem : IParticleSystem
    {
        /// <summary>
        /// Requested point size in pixels. Draw lowers it to the driver limit once it exceeds it,
        /// so the clamp persists.
        /// </summary>
        public int size;
        float maxSize;

        public void Init(ref Image image, int particles, double time, float speed, float dirX, float dirY, int size)
        {
            PreInit(ref image, particles, time, speed, dirX, dirY);
            vbo.vertices = new Vertex[particles];
            vbo.texcoords = new TexCoord[4];
            this.size = size;
            // Queried once here, so Init must run with a current GL context before Draw compares
            // against it.
            GL.GetFloat(GetPName.PointSizeMax, out maxSize);
        }

        /// <summary>
        /// Swaps the vertex slots with their particle records, so that active particles stay
        /// packed at the front of the array.
        /// </summary>
        void SwitchVertices(int a, int b)
        {
            Vertex v = vbo.vertices[a];
            vbo.vertices[a] = vbo.vertices[b];
            vbo.vertices[b] = v;
            Particle p = particles[a];
            particles[a] = particles[b];
            particles[b] = p;
        }

        /// <summary>
        /// Uses the system's active flag, so an expired particle is either respawned or retired
        /// depending on that flag.
        /// </summary>
        void GenerateParticle(int i)
        {
            GenerateParticle(i, active);
        }

        /// <summary>
        /// The first length vertices are the active ones. Activating grows that range and
        /// deactivating shrinks it, with a swap across the boundary.
        /// </summary>
        void GenerateParticle(int i, bool active)
        {
            if (!active)
            {
                if (particles[i].active)
                {
                    // For example, with length 5, deactivating index 2 makes length 4 and swaps
                    // slots 2 and 4, so the retired record lands at 4, just outside the drawn
                    // range.
                    this.length -= 1;
                    SwitchVertices(i, this.length);
                    i = this.length;
                }
            }
            else
            {
                if (!particles[i].active)
                {
                    this.length += 1;
                    // For example, with length 5, activating index 7 makes length 6 and swaps it
                    // into slot 5.
                    SwitchVertices(i, this.length - 1);
                    i = this.length - 1;
                }

                vbo.vertices[i].x = this.x;
                vbo.vertices[i].y = this.y;
                // Velocity on each axis falls in [-speed/2, speed/2).
                particles[i].addX = (float)((random.NextDouble() - 0.5) * this.speed);
                particles[i].addY = (float)((random.NextDouble() - 0.5) * this.speed);
                // The starting age is random within the lifetime, so respawned particles expire at
                // staggered times rather than all together.
                particles[i].time = random.NextDouble() * this.time;
            }

            particles[i].active = active;
        }
        public void Update(double time)
        {
            for (int i = 0; i < this.numParticles; ++i)
            {
                particles[i].time += time;

                if (particles[i].time >= this.time)
                    GenerateParticle(i);

                // Movement is a fixed step per call and is not scaled by the elapsed time.
                vbo.vertices[i].x += (particles[i].addX + this.dirX);
                vbo.vertices[i].y += (particles[i].addY + this.dirY);
            }

            // Re-uploads the full arrays on every update.
            vbo.Build();
            vbo.BuildTex();
        }
        public void Draw(int x, int y)
        {
            if (GLUtils.SupportsExtension("GL_ARB_point_parameters"))
            {
                this.Begin(x, y);

                // The cast truncates, so a limit of 63.5 clamps the size to 63.
                if (size > (int)maxSize)
                    size = (int)maxSize;

                GL.PointSize(size);
                // CoordReplace makes GL generate texture coordinates across each point, so the
                // whole texture maps onto every sprite.
                GL.TexEnv(TextureEnvTarget.PointSprite, TextureEnvParameter.CoordReplace, 1);
                GL.Enable(EnableCap.PointSprite);
                // Only the packed range of active particles is drawn.
                vbo.Draw(this.length, BeginMode.Points);
                GL.Disable(EnableCap.PointSprite);
                this.End();
            }
        }
    }
}
