/*
 * Contract for images that advance by total elapsed seconds and draw with position, tint,
 * rotation, scale, flip effect and depth.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace WELREVEL.Graphics
{
    interface ImageBase
    {
        void Update(float totalSeconds);
        void Draw(Screen screen, Vector2 position, Color color, float rotation, float scale, SpriteEffects effect, float depht);
    }
}
