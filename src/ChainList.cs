/*
 * Simulates a chain of twelve links hanging between two pinned points and draws it as textured
 * segments. SetPosition sets the pinned ends. Update moves the inner links under gravity, then
 * repeatedly adjusts velocities so each neighboring pair returns toward its rest spacing.
 * initPosition lays the links out in a straight row first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

/// <summary>
/// One link: its position, its rest distance to the next link, and its velocity per update.
/// </summary>
public class Chain {
    public double px, py, pw;
    public double vx, vy;

    public Chain(double px, double py, double pw) {
        this.px = px;
        this.py = py;
        this.pw = pw;
        this.vx = vy = 0;
    }

};

public class ChainList {
    const int CHAIN_LEN = 20;
    const int CHAIN_MAX = 12;

    private Texture2D chainTex;
    private Chain[] chains;

    double sx, sy, ex, ey, pwidth;

    public ChainList(ContentManager content, float len) {
        chainTex = content.Load<Texture2D>("Materials/chain");
        List<Chain> reChains = new List<Chain>();
        // Rest spacing per link; a len of 120 gives 10.
        pwidth = len / CHAIN_MAX;
        for (int i = 0; i < CHAIN_MAX; i++) {
            reChains.Add(new Chain(i * pwidth, 0, pwidth));
        }
        chains = reChains.ToArray();
    }


    /// <summary>
    /// Lays the links out in a row to the right of st, each pw apart, and clears the inner links'
    /// velocities.
    /// </summary>
    public void initPosition(Vector2 st) {
        for (int i = 0; i < CHAIN_MAX; i++) {
            if (i == 0) {
                chains[i].px = st.X;
                chains[i].py = st.Y;
                chains[i].pw = pwidth;
            }
            else {
                chains[i].px = chains[i - 1].px + chains[i - 1].pw;
                chains[i].py = chains[i - 1].py;
                chains[i].pw = chains[i - 1].pw;
                chains[i].vx = chains[i].vy = 0;
            }
        }
    }

    public void Update(GameTime gameTime) {
        for (int i = 0; i < CHAIN_MAX; i++) {

            // The first and last links are pinned to the SetPosition points; until SetPosition is
            // called, both sit at the origin.
            if (i == 0) {
                chains[i].px = sx;
                chains[i].py = sy;
            }
            else if (i == CHAIN_MAX - 1) {
                chains[i].px = ex;
                chains[i].py = ey;
            }
            else {
                // Inner links gain 1 unit of downward velocity per update, then move by their
                // velocity.
                chains[i].vy += 1;

                chains[i].px += chains[i].vx;
                chains[i].py += chains[i].vy;
            }

        }

        // Twelve relaxation passes over the eleven joints. Each pass compares the positions a pair
        // would reach after applying their current velocities.
        for (int i = 0; i < CHAIN_MAX; i++) {
            for (int joint = 0; joint < CHAIN_MAX - 1; joint++) {
                int j0 = joint;
                int j1 = joint + 1;
                double dx = chains[j1].px + chains[j1].vx - (chains[j0].px + chains[j0].vx);
                double dy = chains[j1].py + chains[j1].vy - (chains[j0].py + chains[j0].vy);

                double dist = Math.Sqrt(dx * dx + dy * dy);
                if (dist > 0) {
                    // rate is the fraction of the gap beyond rest length. With rest 10 and a gap
                    // of 12, rate is 2/12 and the correction has length 2. A gap under 10 makes
                    // rate negative, which pushes the links apart.
                    double rate = ((dist - chains[j0].pw) / (dist));

                    double dx1 = dx * rate;
                    double dy1 = dy * rate;


                    // A pinned end never takes a correction, so its neighbor takes all of it; two
                    // free links take half each, 1 unit apiece in the example above.
                    if (j0 == 0) {
                        chains[j1].vx -= dx1;
                        chains[j1].vy -= dy1;
                    }
                    else if (j1 == CHAIN_MAX - 1) {
                        chains[j0].vx += dx1;
                        chains[j0].vy += dy1;
                    }
                    else {
                        chains[j0].vx += dx1 * 0.5;
                        chains[j0].vy += dy1 * 0.5;

                        chains[j1].vx -= dx1 * 0.5;
                        chains[j1].vy -= dy1 * 0.5;
                    }
                }
            }
        }

    }

    public void SetPosition(Vector2 st, Vector2 ed) {
        sx = st.X;
        sy = st.Y;
        ex = ed.X;
        ey = ed.Y;
    }

    public void Draw(SpriteBatch spBatch) {
        for (int i = 0; i < CHAIN_MAX - 1; i++) {
            Chain p = chains[i];
            Chain n = chains[i + 1];
            this.DrawLine(spBatch, chainTex, new Vector2((float)p.px, (float)p.py), new Vector2((float)n.px, (float)n.py), 10);
        }

    }


    public void DrawLine(SpriteBatch spBatch, Texture2D texture, Vector2 spos, Vector2 epos, int siz) {
        float w = epos.X - spos.X;
        float h = epos.Y - spos.Y;
        float r = (float)Math.Atan2(h, w);
        float len = (float)Math.Sqrt(w * w + h * h);

        // The texture-center origin centers the box on the segment midpoint, and the box is
        // rotated to the segment angle: from (0,0) to (30,40) it sits at (15,20), 50 by siz.
        Rectangle dr = new Rectangle((int)(spos.X + w / 2), (int)(spos.Y + h / 2), (int)len, siz);


        spBatch.Draw(texture, dr, new Rectangle(0, 0, texture.Width, texture.Height),
             Color.White, r, new Vector2(texture.Width / 2, texture.Height / 2), SpriteEffects.None, 0);
    }
}
