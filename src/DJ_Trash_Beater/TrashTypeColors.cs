/*
 * Maps trash types to colors for three uses, keeping one hue per type (Problem red, Metal yellow,
 * Glass blue, Bio green); the three methods differ only in alpha and in their fallback color.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using WELREVEL;
using WELREVEL.Graphics;
using Microsoft.Xna.Framework.Content;

namespace DJ_Trash_Beater
{
    static class TrashTypeColors
    {
        /// <summary>
        /// Trash colors carry alpha 200, making them slightly translucent.
        /// </summary>
        public static Color ByTrashTypeForTrashes(TrashType trashType)
        {
            switch (trashType)
            {
                case TrashType.Problem: return new Color(255, 0, 0, 200);
                case TrashType.Metal: return new Color(255, 255, 0, 200);
                case TrashType.Glass: return new Color(0, 0, 255, 200);
                case TrashType.Bio: return new Color(0, 255, 0, 200);
            }
            // Unlisted types, such as Empty, get fully transparent black.
            return new Color(0, 0, 0, 0);
        }

        /// <summary>
        /// The three-argument Color constructor sets alpha to 255, so these hues are fully opaque.
        /// </summary>
        public static Color ByTrashTypeForCompactors(TrashType trashType)
        {
            switch (trashType)
            {
                case TrashType.Problem: return new Color(255, 0, 0);
                case TrashType.Metal: return new Color(255, 255, 0);
                case TrashType.Glass: return new Color(0, 0, 255);
                case TrashType.Bio: return new Color(0, 255, 0);
            }
            return new Color(0, 0, 0, 0);
        }

        /// <summary>
        /// Unlike the other two methods, this one maps Empty to opaque white, and any other
        /// unlisted value falls back to white at alpha 127.
        /// </summary>
        public static Color ByTrashTypeForTarget(TrashType trashType)
        {
            switch (trashType)
            {
                case TrashType.Problem: return new Color(255, 0, 0);
                case TrashType.Metal: return new Color(255, 255, 0);
                case TrashType.Glass: return new Color(0, 0, 255);
                case TrashType.Bio: return new Color(0, 255, 0);
                case TrashType.Empty: return new Color(255, 255, 255);
            }
            return new Color(255, 255, 255, 127);
        }
    }
}
