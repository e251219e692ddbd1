/*
 * The title background's plume of dust (砂煙). Each AddParticles call starts one puff of a few
 * particles at the given point; they drift up and into the screen, grow, fade out and die. At
 * most howManyEffects puffs are alive at once: a puff that finds no free particles is dropped.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace TekkyonGirl
{
    public class SmokePlumeParticleSystem
    {
        const int ParticlesPerPuff = 6;

        class Particle
        {
            public Vector2 Position;
            public Vector2 Velocity;
            public float Lifetime;
            public float Age;
            public float StartScale;
            public float EndScale;
            public float Rotation;
            public float RotationSpeed;

            public bool Active
            {
                get { return Age < Lifetime; }
            }
        }

        Texture2D texture;
        Vector2 origin;
        Particle[] particles;
        Random random = new Random();

        public SmokePlumeParticleSystem(ContentManager content, int howManyEffects)
        {
            texture = content.Load<Texture2D>("Materials/smoke");
            origin = new Vector2(texture.Width / 2, texture.Height / 2);
            particles = new Particle[howManyEffects * ParticlesPerPuff];
            for (int i = 0; i < particles.Length; i++)
                particles[i] = new Particle();
        }

        float RandomBetween(float min, float max)
        {
            return min + (float)random.NextDouble() * (max - min);
        }

        public void AddParticles(Vector2 where)
        {
            int started = 0;
            foreach (Particle p in particles)
            {
                if (started == ParticlesPerPuff)
                    break;
                if (p.Active)
                    continue;
                p.Position = where;
                p.Velocity = new Vector2(RandomBetween(40, 120), -RandomBetween(60, 140));
                p.Lifetime = RandomBetween(3.5f, 4.5f);
                p.Age = 0;
                p.StartScale = RandomBetween(0.5f, 1.0f);
                p.EndScale = p.StartScale * 3;
                p.Rotation = RandomBetween(0, MathHelper.TwoPi);
                p.RotationSpeed = RandomBetween(-0.5f, 0.5f);
                started++;
            }
        }

        public void Update(GameTime gameTime)
        {
            float dt = (float)gameTime.ElapsedGameTime.TotalSeconds;
            foreach (Particle p in particles)
            {
                if (!p.Active)
                    continue;
                p.Age += dt;
                p.Position += p.Velocity * dt;
                p.Rotation += p.RotationSpeed * dt;
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            foreach (Particle p in particles)
            {
                if (!p.Active)
                    continue;
                float life = p.Age / p.Lifetime;
                // Fades in quickly, then out: 0 at birth and death, 1 at the middle of its life.
                float alpha = 4 * life * (1 - life);
                float scale = MathHelper.Lerp(p.StartScale, p.EndScale, life);
                spriteBatch.Draw(texture, p.Position, null, new Color(1f, 1f, 1f, alpha * 0.6f),
                    p.Rotation, origin, scale, SpriteEffects.None, 0f);
            }
        }
    }
}
