/*
 * Wraps one loaded texture and fades it in or out over time. Faded sets the direction: Update
 * moves Transition toward 1 while Faded is false and toward 0 while it is true. Most Draw
 * overloads use Transition as the alpha of a white tint, so Update must run each frame for a fade
 * to progress.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;


namespace TekkyonGirl
{
    public class Fade
    {
        /// <summary>
        /// Transition change per second of game time; at 1.5 a full fade between 0 and 1 takes
        /// about 0.67 seconds.
        /// </summary>
        private const float transitionSpeed = 1.5f;

        Texture2D img;

        /// <summary>
        /// Fade level from 0, drawn invisible, to 1, fully shown; it starts at 0, so a new image
        /// fades in.
        /// </summary>
        float transition;
        bool mFaded;

        public Fade(ContentManager theLoader, string theFilePathAndName)
        {
            img = theLoader.Load<Texture2D>(theFilePathAndName);

        }
        public bool Faded { get { return mFaded; } set { mFaded = value; } }

        public int Width
        {
            get { return img.Width; }
        }

        public int Height
        {
            get { return img.Height; }
        }
        public float Transition
        {
            get { return transition; }
            set { transition = value; }
        }
        public void Update(GameTime theGameTime)
        {

            // Each step is scaled by elapsed seconds and clamped, so at 60 frames per second
            // Transition moves by 0.025 per frame and stops at exactly 1 or 0.
            if (!mFaded)
            {
                /* Fade in */
                transition = MathHelper.Min(transition + (float)theGameTime.ElapsedGameTime.TotalSeconds * transitionSpeed, 1);
            }
            else
            {
                transition = MathHelper.Max(transition + (float)theGameTime.ElapsedGameTime.TotalSeconds * -transitionSpeed, 0);
            }
        }

        public void Draw(SpriteBatch theBatch, int theWidth, int theHeight)
        {
            Vector4 vc = Color.White.ToVector4();
            vc.W = transition;
            // Stretches the whole texture over a theWidth by theHeight rectangle at the origin.
            theBatch.Draw(img, new Rectangle(0, 0, theWidth, theHeight), new Rectangle(0, 0, img.Width, img.Height),
                new Color(vc));
        }


        public void Draw(SpriteBatch spBatch, int theWidth, int theHeight, byte alpha)
        {
            // Same stretch, but with a fixed alpha from 0 to 255 that ignores Transition.
            spBatch.Draw(img, new Rectangle(0, 0, theWidth, theHeight), new Rectangle(0, 0, img.Width, img.Height),
                new Color(255, 255, 255, (int)alpha));
        }


        public void Draw(SpriteBatch theBatch, Vector2 pos, Rectangle rect)
        {
            Vector4 vc = Color.White.ToVector4();
            vc.W = transition;
            theBatch.Draw(img, pos, rect, new Color(vc));
        }

        public void Draw(SpriteBatch theBatch, Vector2 pos, Rectangle rect, SpriteEffects effect)
        {
            Vector4 vc = Color.White.ToVector4();
            vc.W = transition;
            // Draws the rect part of the texture at pos with no rotation and unit scale; effect
            // can flip it.
            theBatch.Draw(img, pos, rect, new Color(vc), 0f, Vector2.Zero, 1f, effect, 0f);
        }

        public void Draw(SpriteBatch theBatch, Rectangle rect, Rectangle recto)
        {
            Vector4 vc = Color.White.ToVector4();
            vc.W = transition;
            theBatch.Draw(img, rect, recto, new Color(vc));
        }

    }
}
