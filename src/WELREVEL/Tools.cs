using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace WELREVEL
{
    static class Posi
    {
        /// <returns>Returns the point that was inputted in the first variable with the second variable as the dimensions for the alignment to third variables alignment.</returns>
        public static Vector2 Alignment(Vector2 position, Texture2D texture, Align align)
        {
            return Alignment(position, new Vector2(texture.Width, texture.Height), align);
        }

        /// <summary>
        /// Align 0,0 coordinates with a texture
        /// </summary>
        /// <param name="texture">Texture to align to</param>
        /// <param name="align">Alignment of this texture around 0,0</param>
        public static Vector2 Alignment(Texture2D texture, Align align)
        {
            // Negating the result returns the anchor as a positive offset from the texture's
            // top-left corner. Example: Center on a 64x32 texture gives (32,16).
            return -Alignment(Vector2.Zero, new Vector2(texture.Width, texture.Height), align);
        }

        /// <returns>Returns the point that was inputted in the first variables with the second and third variables as the dimensions for the alignment to forth variables alignment.</returns>
        public static Vector2 Alignment(Vector2 position, float width, float height, Align align)
        {
            return Alignment(position, new Vector2(width, height), align);
        }

        /// <returns>Returns the point position with the size dimensions. The alignment may be specified by the last variable.</returns>
        public static Vector2 Alignment(Vector2 position, Vector2 widthHeight, Align align)
        {
            Vector2 newPosition = position;
            // Each branch picks how far the anchor sits from the top-left corner. Values not named
            // here, including TopLeft, give 0. Example: a 100x40 box with Center gives (50,20),
            // and with BottomRight gives (100,40).
            float x = (align == Align.Top || align == Align.Center || align == Align.Bottom ? widthHeight.X / 2 :
                        align == Align.TopRight || align == Align.Right || align == Align.BottomRight ? widthHeight.X : 0);
            float y = (align == Align.Left || align == Align.Center || align == Align.Right ? widthHeight.Y / 2 :
                        align == Align.BottomLeft || align == Align.Bottom || align == Align.BottomRight ? widthHeight.Y : 0);

            // The offset is subtracted so the chosen anchor of the box, not its top-left corner,
            // lands on the given position.
            return newPosition - new Vector2(x, y);
        }

        /// <returns>Returns a rectangle with the position being aligned.</returns>
        public static Rectangle Alignment(Rectangle rectangle, Align align)
        {
            Vector2 p = Alignment(new Vector2(rectangle.X, rectangle.Y), rectangle.Width, rectangle.Height, align);
            // The cast truncates toward zero. Example: Center on width 5 at X 0 gives -2.5, which
            // becomes -2, not -3.
            return new Rectangle((int)p.X, (int)p.Y, rectangle.Width, rectangle.Height);

        }
        #region Keep Point In Rectangle
        public static Point KeepPointInRectangle(Point point, Rectangle rectangle)
        {
            return KeepPointInRectangle(point, rectangle, new Rectangle(0, 0, 0, 0));
        }
        public static Point KeepPointInRectangle(Point point, Rectangle rectangle, int borders)
        {
            return KeepPointInRectangle(point, rectangle, new Rectangle(borders, borders, borders, borders));
        }
        public static Point KeepPointInRectangle(Point point, Rectangle rectangle, Rectangle borders)
        {
            Vector2 p = KeepPointInRectangle(new Vector2(point.X, point.Y), rectangle, borders);
            return new Point((int)p.X, (int)p.Y);
        }
        public static Vector2 KeepPointInRectangle(Vector2 point, Rectangle rectangle)
        {
            return KeepPointInRectangle(point, rectangle, new Rectangle(0, 0, 0, 0));
        }
        public static Vector2 KeepPointInRectangle(Vector2 point, Rectangle rectangle, Rectangle borders)
        {
            // The borders rectangle is read as left, top, right and bottom margins, not as an
            // area. The casts drop any fraction before clamping. Because Right is X + Width, a
            // point may end exactly on the right or bottom edge when the margins are 0.
            point.X = Func.Clamp((int)point.X, rectangle.X + borders.X, rectangle.Right - borders.Width);
            point.Y = Func.Clamp((int)point.Y, rectangle.Y + borders.Y, rectangle.Bottom - borders.Height);

            return point;
        }
        #endregion

        /// <returns>Resizes the rectangle with an offset.</returns>
        public static Rectangle OffsetRectangle(Rectangle rect, int offset)
        {
            // A negative offset shrinks the rectangle. Past half its size, the width or height
            // turns negative.
            return new Rectangle(rect.X - offset, rect.Y - offset, rect.Width + offset * 2, rect.Height + offset * 2);
        }

        /// <returns>Resizes the rectangle with an offset.</returns>
        public static Rectangle OffsetRectangle(Rectangle rect, Rectangle offset)
        {
            // X and Y move the corner once, but Width and Height are doubled. So growth is even on
            // both sides only when offset.X equals offset.Width.
            return new Rectangle(rect.X - offset.X, rect.Y - offset.Y, rect.Width + offset.Width * 2, rect.Height + offset.Height * 2);
        }

        /// <returns>Converts two vectors to a Rectangle</returns>
        public static Rectangle RectangleFromVectors(Vector2 positionVector, Vector2 sizeVector)
        {
            return new Rectangle((int)positionVector.X, (int)positionVector.Y, (int)sizeVector.X, (int)sizeVector.Y);
        }
    }

    class Grid
    {
        /// <returns>Returns a rectangle with the position converted to a grid position by multiplying the position with the spacing.</returns>
        public static Rectangle ToGrid(Point position, Point spacing, int width, int height)
        {
            // Only the position is scaled by spacing. Example: position (2,3) with spacing 16
            // gives (32,48), and width and height stay as given.
            return new Rectangle(position.X * spacing.X, position.Y * spacing.Y, width, height);
        }

        /// <returns>Returns a position offsetted by parameter position which will be increased by multiplying it by the spacing</returns>
        public static Vector2 ToGrid(Vector2 gridPosition, Point position, Point spacing)
        {
            return gridPosition + new Vector2(position.X * spacing.X, position.Y * spacing.Y);
        }

        /// <returns>Returns a position with the point position increased with the spacing</returns>
        public static Vector2 ToGrid(Point position, Point spacing)
        {
            return ToGrid(Vector2.Zero, position, spacing);
        }

        /// <returns>Returns a position offsetted by parameter position which will be increased by multiplying it by the spacing</returns>
        public static Point ToGrid(Point gridPosition, Point position, Point spacing)
        {
            return new Point(gridPosition.X + position.X * spacing.X, gridPosition.Y + position.Y * spacing.Y);
        }
    }
}
