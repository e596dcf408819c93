using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using WELREVEL.Graphics;
using Microsoft.Xna.Framework.Audio;

namespace WELREVEL
{
    internal static class Func
    {
        //Public Methods
        #region CreatePixel
        /// <summary>
        /// Creates a simple 1x1 Pixel Image
        /// </summary>
        /// <param name="gD">Graphics Device</param>
        public static Texture2D CreatePixel(GraphicsDevice gD)
        {
            Texture2D pixel = new Texture2D(gD, 1, 1);
            pixel.SetData(new Color[] { Color.White });
            return pixel;
        }
        #endregion CreatePixel
        #region AddVectorToRectangle
        /// <summary>
        /// Adds a position for a given rectangle
        /// </summary>
        /// <param name="v">Position to add the rectangle</param>
        /// <param name="rect">Source Rectangle</param>
        public static Rectangle AddVectorToRectangle(Vector2 v, Rectangle rect)
        {
            return new Rectangle((int)v.X + rect.X, (int)v.Y + rect.Y, rect.Width, rect.Height);
        }
        #endregion AddVectorToRectangle
        #region MixColors
        /// <summary>
        /// Makes a combination out of two colors
        /// </summary>
        /// <param name="c1">First Color</param>
        /// <param name="c2">Second Color</param>
        public static Color MixColors(Color c1, Color c2)
        {
            // Multiplies channels as fractions, so white leaves a color unchanged and black turns
            // it black, e.g. red 255 and 128 gives 128.
            return new Color((byte)(((c1.R / 255.0f) * (c2.R / 255.0f)) * 255), (byte)(((c1.G / 255.0f) * (c2.G / 255.0f)) * 255), (byte)(((c1.B / 255.0f) * (c2.B / 255.0f)) * 255), (byte)(((c1.A / 255.0f) * (c2.A / 255.0f)) * 255));
        }
        #endregion MixColors
        #region HSV2RGB & HSL2RGB
        /// <summary>
        /// Coverts HSV colors into RGB colors
        /// </summary>
        /// <param name="h">Scala of Hue</param>
        /// <param name="s">Scala of Saturation</param>
        /// <param name="v">Scala of Value</param>
        /// <param name="a">Scala of Alpha</param>
        public static Color HSV2RGB(float h, float s, float v, float a)
        {
            // h is expected in [0, 1] and split into six sectors, e.g. h 0.25 becomes 1.5, sector
            // 1 with f 0.5; h 1 wraps to sector 0.
            h *= 6;
            int i = (int)h % 6;
            // v0 is the smallest channel; v1 ramps between v0 and v across the sector.
            float f = h - (int)h, v0 = v * (1 - s), v1;
            switch (i)
            {
                case 0:
                    v1 = v * (1 - (1 - f) * s);
                    return new Color(v, v1, v0, a);
                case 1:
                    v1 = v * (1 - f * s);
                    return new Color(v1, v, v0, a);
                case 2:
                    v1 = v * (1 - (1 - f) * s);
                    return new Color(v0, v, v1, a);
                case 3:
                    v1 = v * (1 - f * s);
                    return new Color(v0, v1, v, a);
                case 4:
                    v1 = v * (1 - (1 - f) * s);
                    return new Color(v1, v0, v, a);
                default:
                    v1 = v * (1 - f * s);
                    return new Color(v, v0, v1, a);
            }
        }
        /// <summary>
        /// Coverts HSL colors into RGB colors
        /// </summary>
        /// <param name="h">Scala of Hue</param>
        /// <param name="s">Scala of Saturation</param>
        /// <param name="l">Scala of Light</param>
        /// <param name="a">Scala of Alpha</param>
        public static Color HSL2RGB(float h, float s, float l, float a)
        {
            // s, l, h and a are fractions in [0, 1]; t1 is the upper and t2 the lower channel
            // level.
            float r = 0, g = 0, b = 0, t1 = 0, t2 = 0, tr = 0, tg = 0, tb = 0;

            if (l < 0.5f)
                t1 = l * (1.0f + s);
            else if (l >= 0.5f)
                t1 = l + s - (l * s);
            t2 = 2.0f * l - t1;

            // Each channel reads the hue shifted by a third; the loops below bring them back into
            // [0, 1].
            tr = h + (1.0f / 3.0f);
            tg = h;
            tb = h - (1.0f / 3.0f);

            while (tr < 0.0f) tr++;
            while (tr > 1.0f) tr--;
            while (tg < 0.0f) tg++;
            while (tg > 1.0f) tg--;
            while (tb < 0.0f) tb++;
            while (tb > 1.0f) tb--;

            // Ramps up over the first sixth, holds t1 until one half, ramps down until two thirds,
            // then holds t2; e.g. h 0, s 1, l 0.5 gives pure red.
            if (tr < (1.0f / 6.0f))
                r = t2 + (t1 - t2) * 6f * tr;
            else if (tr >= (1.0f / 6.0f) && tr < (1.0f / 2.0f))
                r = t1;
            else if (tr >= (1.0f / 2.0f) && tr < (2.0f / 3.0f))
                r = t2 + (t1 - t2) * 6f * ((2.0f / 3.0f) - tr);
            else
                r = t2;

            if (tg < (1.0f / 6.0f))
                g = t2 + (t1 - t2) * 6f * tg;
            else if (tg >= (1.0f / 6.0f) && tg < (1.0f / 2.0f))
                g = t1;
            else if (tg >= (1.0f / 2.0f) && tg < (2.0f / 3.0f))
                g = t2 + (t1 - t2) * 6f * ((2.0f / 3.0f) - tg);
            else
                g = t2;

            if (tb < (1.0f / 6.0f))
                b = t2 + (t1 - t2) * 6f * tb;
            else if (tb >= (1.0f / 6.0f) && tb < (1.0f / 2.0f))
                b = t1;
            else if (tb >= (1.0f / 2.0f) && tb < (2.0f / 3.0f))
                b = t2 + (t1 - t2) * 6f * ((2.0f / 3.0f) - tb);
            else
                b = t2;
            return new Color(r, g, b, a);

        }
        #endregion HSV2RGB & HSL2RGB
        #region Wrap & ClampValue
        /// <summary>
        /// Wraps of cut a value's payload into a given strip.
        /// </summary>
        /// <param name="value">Value to wrap</param>
        /// <param name="min">Bottom Border</param>
        /// <param name="max">Up Border</param>
        public static int WrapValue(int value, int min, int max)
        {
            // The step is the inclusive span size, e.g. 12 on [0, 9] becomes 2 and -1 becomes 9;
            // each pass removes one span, so values far outside take many passes.
            while (value > max)
                value -= Math.Abs(min - max) + 1;
            while (value < min)
                value += Math.Abs(min - max) + 1;
            return value;
        }
        /// <summary>
        /// Wraps of cut a value's payload into a given strip.
        /// </summary>
        /// <param name="value">Value to wrap</param>
        /// <param name="min">Bottom Border</param>
        /// <param name="max">Up Border</param>
        public static float WrapValue(float value, float min, float max)
        {
            // The result lies in [min, max), e.g. 370 on [0, 360] gives 10 and -10 gives 350;
            // float.Epsilon keeps the divisor nonzero when min equals max.
            int i = (int)Math.Floor((value - max) / (max - min + float.Epsilon) + 1);
            return value - i * (max - min + float.Epsilon);
        }
        /// <summary>
        /// Wraps of cut a value's payload into a given strip.
        /// </summary>
        /// <param name="value">Value to wrap</param>
        /// <param name="min">Bottom Border</param>
        /// <param name="max">Up Border</param>
        /// <param name="loops">Out the loops</param>
        public static int WrapValue(int value, int min, int max, out int loops)
        {
            // loops counts whole spans between value and min, done in constant time, e.g. 23 on
            // [0, 9] gives loops 2 and 3, and -1 gives loops -1 and 9.
            loops = (int)Math.Floor((float)(value - min) / (float)(max - min + 1));
            return value - loops * (max - min + 1);
        }
        /// <summary>
        /// Wraps of cut a value's payload into a given strip.
        /// </summary>
        /// <param name="value">Value to wrap</param>
        /// <param name="min">Bottom Border</param>
        /// <param name="max">Up Border</param>
        /// <param name="loops">Out the loops</param>
        public static float WrapValue(float value, float min, float max, out int loops)
        {
            // Same wrap as the float overload above, also reporting how many spans were removed.
            loops = (int)Math.Floor(((value - max) / (max - min + float.Epsilon)) + 1);
            return value - loops * (max - min + float.Epsilon);
        }

        /// <summary>
        /// Clamps the value into a given strip
        /// </summary>
        /// <param name="value">Value to clamp</param>
        /// <param name="min">Bottom Border</param>
        /// <param name="max">Up Border</param>
        public static int Clamp(int value, int min, int max)
        {
            return (int)MathHelper.Clamp((float)value, (float)min, (float)max);
        }
        /// <summary>
        /// Clamps the value into a given strip
        /// </summary>
        /// <param name="value">Value to clamp</param>
        /// <param name="min">Bottom Border</param>
        /// <param name="max">Up Border</param>
        public static float Clamp(float value, float min, float max)
        {
            return MathHelper.Clamp(value, min, max);
        }

        /// <summary>
        /// Clamps the value like Func.Clamp, but limits his values between the starting and ending point. Should the value be smaller than the starting point, the method returns the minimum value. Should it be larger than the ending point, the method returns the maximum value.
        /// </summary>
        /// <param name="value">Value to clamp</param>
        /// <param name="min">Bottom border</param>
        /// <param name="max">Up border</param>
        /// <param name="start">Starting point</param>
        /// <param name="end">Ending point</param>
        public static float Clamp(float value, float min, float max, float start, float end)
        {
            // Outside [start, end] this snaps to min or max; inside it only clamps the value
            // itself and does not rescale it, unlike Clamp2.
            if (value <= start) return min;
            if (value >= end) return max;
            return Clamp(value, min, max);
        }
        /// <summary>
        /// Clamps the value into the region and stretches it
        /// </summary>
        /// <param name="value">Value to clamp</param>
        /// <param name="min">Minimum result</param>
        /// <param name="max">Maximum result</param>
        /// <param name="start">Minimim border</param>
        /// <param name="end">Maximum border</param>
        public static float Clamp2(float value, float min, float max, float start, float end)
        {
            if (value <= start) return min;
            if (value >= end) return max;
            // Maps [start, end] linearly onto [min, max], e.g. value 5 on 0..10 to 100..200 gives
            // 150; when end <= start the two early returns catch every value, so the division only
            // runs with end > start.
            return Clamp(min + (value - start) * ((max - min) / (end - start)), min, max);
        }
        /// <summary>
        /// Clamps the value into the region and stretches it.
        /// </summary>
        /// <param name="value">Value to clamp</param>
        /// <param name="startMin">Minimim result at start border</param>
        /// <param name="midMax">Maximum result and mid border</param>
        /// <param name="endMin">Minimim result at end border</param>
        /// <param name="start">Minimim border</param>
        /// <param name="mid">Middle border</param>
        /// <param name="end">Maximum border</param>
        public static float Clamp2(float value, float startMin, float midMax, float endMin, float start, float mid, float end)
        {
            // Tent shape that rises from startMin at start to midMax at mid, then falls to endMin
            // at end; e.g. start 0, mid 5, end 10 and results 0, 1, 0.5 turn 7.5 into 0.75.
            if (value <= start) return startMin;
            if (value >= end) return endMin;
            if (value == mid) return midMax;
            if (value < mid) return Clamp(startMin + (value - start) * ((midMax - startMin) / (mid - start)), startMin, midMax);
            return midMax - Clamp((value - mid) * ((midMax - endMin) / (end - mid)), 0, midMax - endMin);
        }
        #endregion Wrap & ClampValue
        #region On/Off
        /// <summary>
        /// Inverts a value with an if-command(value = value ? false : true;).
        /// </summary>
        public static bool Switch(bool value)
        {
            if (value)
                return false;
            return true;
        }
        /// <summary>
        /// Inverts a value directly.
        /// </summary>
        /// <param name="value">Inverting value</param>
        public static void Switch(ref bool value)
        {
            // Same result as value = !value.
            value = !value ? true : false;
        }
        /// <summary>
        /// Converts a "on/off"-string into its bool value
        /// </summary>
        /// <param name="value">On or off...</param>
        public static bool OnOff(string value)
        {
            // Only "on" or "true" in any case give true; a null value throws in ToLower.
            if (value.ToLower() == "on" || value.ToLower() == "true")
                return true;
            else
                return false;
        }
        /// <summary>
        /// Converts a bool into an on/off string value
        /// </summary>
        /// <param name="value">true or false...</param>
        /// <returns></returns>
        public static string OnOff(bool value)
        {
            if (value)
                return "On";
            else
                return "Off";
        }
        #endregion On/Off
        #region Vector Mathematics
        /// <summary>
        /// Calculates the distance between two vectors
        /// </summary>
        /// <param name="v1">Vector1</param>
        /// <param name="v2">Vector2</param>
        public static float Distance(Vector2 v1, Vector2 v2)
        {
            return (v2 - v1).Length();
        }
        /// <summary>
        /// Calculates the angle of a rotated vector/position
        /// </summary>
        /// <param name="v1">Original Vector</param>
        /// <param name="v2">Rotated Vector</param>
        public static double Angle(Vector2 v1, Vector2 v2)
        {
            // atan2(dx, dy) plus a quarter turn gives a counterclockwise angle from +X with Y
            // pointing up, e.g. v2 = v1 + (1, 0) gives 0 and v2 = v1 + (0, -1) gives pi/2;
            // negatives are shifted so the result lies in [0, 2pi).
            double rad = Math.Atan2(v1.X - v2.X, v1.Y - v2.Y) + (float)(Math.PI / 2);
            if (rad < 0) return Rad360 + rad;
            return rad;
        }
        /// <summary>
        /// Calculates the angle of a vector
        /// </summary>
        /// <param name="v">Vector</param>
        public static double Angle(Vector2 v)
        {
            return Func.Angle(Vector2.Zero, v);
        }
        /// <summary>
        /// Calculates the angle of a vector
        /// </summary>
        /// <param name="x">X-Value of the vector</param>
        /// <param name="y">Y-Value of the vector</param>
        public static double Angle(float x, float y)
        {
            return Func.Angle(Vector2.Zero, new Vector2(x, y));
        }
        /// <summary>
        /// Calculates the angle of a rotated vector/position when one of the vectors has a Y-Offset
        /// </summary>
        /// <param name="v1">Original Vector</param>
        /// <param name="v2">Rotated Vector</param>
        /// <param name="offSetY">Y Offset</param>
        public static double Angle(Vector2 v1, Vector2 v2, float offSetY)
        {
            // Shifts v2 by offSetY along the direction a quarter turn past v1 to v2, then measures
            // the angle to the shifted point.
            double rad = Func.Angle(v1, v2) + (float)(Math.PI / 2);
            return Func.Angle(v1, new Vector2(v2.X - (float)Math.Cos(rad) * offSetY, v2.Y + (float)Math.Sin(rad) * offSetY));
        }
        /// <summary>
        /// Determines wether an angle is between two other angles.
        /// </summary>
        /// <param name="angle">First angle of definition</param>
        /// <param name="angle1">Second angle of definiton</param>
        /// <param name="angle2">Desired angle</param>
        public static bool BetweenAngles(float angle, float angle1, float angle2)
        {
            // Both bounds are made relative to angle and wrapped to [-pi, pi]; true only when the
            // first is strictly behind and the second strictly ahead, so an exact match with
            // either bound is false.
            angle1 = MathHelper.WrapAngle(angle1 - angle);
            angle2 = MathHelper.WrapAngle(angle2 - angle);
            if (angle1 < 0 && angle2 > 0)
                return true;
            return false;
        }
        /// <summary>
        /// Determines wether an angle is in the angle/range sector.
        /// </summary>
        /// <param name="angle">First angle of definition</param>
        /// <param name="sectorAngle">Second angle of definiton</param>
        /// <param name="sectorRange">Desired angle</param>
        public static bool InSector(float angle, float sectorAngle, float sectorRange)
        {
            // The sector is centered on sectorAngle and sectorRange wide in total.
            return BetweenAngles(angle, sectorAngle - sectorRange / 2, sectorAngle + sectorRange / 2);
        }
        /// <summary>
        /// Converts an angle and a lenght into a position
        /// </summary>
        /// <param name="rotation">Angle</param>
        /// <param name="distance">Lenght</param>
        public static Vector2 Vector(double rotation, float distance)
        {
            // Uses cos and sin directly, so Y grows with sin, the opposite sense to Angle; callers
            // negate Angle output first, as RotateVector does.
            return new Vector2((float)Math.Cos(rotation), (float)Math.Sin(rotation)) * distance;
        }
        /// <summary>
        /// Converts an angle and a lenght into a position
        /// </summary>
        /// <param name="rotation">Angle</param>
        /// <param name="distance">Lenght</param>
        public static Vector2 Vector(float rotation, float distance)
        {
            return new Vector2((float)Math.Cos(rotation), (float)Math.Sin(rotation)) * distance;
        }
        /// <summary>
        /// Rotates a vector by adding two angles
        /// </summary>
        /// <param name="v">Original Vector/Position</param>
        /// <param name="rotation">Angle for the rotation</param>
        public static Vector2 RotateVector(Vector2 v, float rotation)
        {
            return Func.Vector(-(Func.Angle(v) + rotation), v.Length());
        }
        /// <summary>
        /// Rotates and scals a position around the center of the coordinate-system
        /// </summary>
        /// <param name="v">Position to rotate and scale</param>
        /// <param name="rotation">Angle of rotation</param>
        /// <param name="scale">Scaling of the vector</param>
        public static Vector2 ScaleRotatePosition(Vector2 v, float rotation, float scale)
        {
            double rad = Func.Angle(v) + rotation;
            float lenght = v.Length() * scale;

            // The negated sine turns Angle's y-up result back into y-down coordinates.
            return new Vector2((float)Math.Cos(rad) * lenght, -(float)Math.Sin(rad) * lenght);
        }
        #endregion Vector Mathematics
        #region Graphic Functions
        public static Vector2 Alignment(Vector2 point, Rectangle dRect, Align align)
        {
            // Moves point into rectangle-local coordinates and adds the anchor offset; TopLeft and
            // unlisted values return it unchanged, and integer halves round down, e.g. width 5
            // gives 2.
            point -= new Vector2(dRect.X, dRect.Y);
            dRect.X = 0;
            dRect.Y = 0;

            if (align == Align.Top)
            {
                return point + new Vector2(dRect.Width / 2, 0);
            }
            else if (align == Align.TopRight)
            {
                return point + new Vector2(dRect.Width, 0);
            }
            else if (align == Align.Left)
            {
                return point + new Vector2(0, dRect.Height / 2);
            }
            else if (align == Align.Center)
            {
                return point + new Vector2(dRect.Width / 2, dRect.Height / 2);
            }
            else if (align == Align.Right)
            {
                return point + new Vector2(dRect.Width, dRect.Height / 2);
            }
            else if (align == Align.BottomLeft)
            {
                return point + new Vector2(0, dRect.Height);
            }
            else if (align == Align.Bottom)
            {
                return point + new Vector2(dRect.Width / 2, dRect.Height);
            }
            else if (align == Align.BottomRight)
            {
                return point + new Vector2(dRect.Width, dRect.Height);
            }

            return point;
        }

        public static SpriteEffects MergeFlips(SpriteEffects se1, SpriteEffects se2)
        {
            // XOR, so applying the same flip twice cancels it.
            return se1 ^ se2;
        }
        public static Vector2 InvertY(Vector2 v)
        {
            return new Vector2(v.X, -v.Y);
        }
        public static Vector2 InvertX(Vector2 v)
        {
            return new Vector2(-v.X, v.Y);
        }
        public static bool PointInRectangle(Vector2 v, Rectangle rectangle)
        {
            // Inclusive on every edge, so a point on the right or bottom edge counts as inside.
            return (v.X >= rectangle.X && v.Y >= rectangle.Y && v.X <= rectangle.X + rectangle.Width && v.Y <= rectangle.Y + rectangle.Height);
        }
        public static bool PointInRectangle(Vector2 v, int x, int y, int width, int height)
        {
            return Func.PointInRectangle(v, new Rectangle(x, y, width, height));
        }
        public static Vector2 ClosestPointLineSegment(Vector2 P, Vector2 V1, Vector2 V2)
        {
            Vector2 v = V2 - V1, w = P - V1;

            float c1 = Vector2.Dot(w, v);
            float c2 = Vector2.Dot(v, v);
            // b is the projection along the segment; clamping to [0, 1] keeps the result between
            // V1 and V2.
            float b = c1 / c2;

            return V1 + v * MathHelper.Clamp(b, 0f, 1f);
        }
        public static Vector2 ClosestPointToRectangle(Vector2 p, Rectangle rectangle)
        {
            Vector2 p1 = Func.ClosestPointLineSegment(p, new Vector2(rectangle.X, rectangle.Y), new Vector2(rectangle.X + rectangle.Width, rectangle.Y));
            Vector2 p2 = Func.ClosestPointLineSegment(p, new Vector2(rectangle.X, rectangle.Y), new Vector2(rectangle.X, rectangle.Y+rectangle.Height));
            return Vector2.Max(p1, p2);
        }
        #region LineDrawing
        public static void Line(Screen screen, Vector2 v1, Vector2 v2, Color color, int width)
        {
            Line(screen, Screen.Dot, v1, v2, color, width);
        }
        public static void Line(Screen screen, Texture2D texture, Vector2 v1, Vector2 v2, Color color, int width)
        {
            // Stretches the texture to the line length and rotates it about v1; origin y of width
            // / 2 centers the thickness on the line.
            screen.Draw(texture, new Rectangle((int)v1.X, (int)v1.Y, (int)Func.Distance(v1, v2), width), new Rectangle(0, 0, texture.Width, width), color, (float)Func.Angle(v1, v2), new Vector2(0, width / 2), SpriteEffects.None, 0);
        }
        public static void Box(Screen screen, Rectangle rectangle, float rotation, Color color, bool fill)
        {
            Box(screen, Screen.Dot, rectangle, rotation, color, fill);
        }
        public static void Box(Screen screen, Texture2D texture, Rectangle rectangle, float rotation, Color color, bool fill)
        {
            if (fill)
            {
                Vector2 temp = Vector2.Zero;
                // temp is zero, so the origin is zero and a filled box rotates about its top-left
                // corner; rotation is negated like Angle output.
                screen.Draw(texture, rectangle, null, color, -rotation, new Vector2(temp.X * ((float)texture.Width / (float)rectangle.Width), -temp.Y * ((float)texture.Height / (float)rectangle.Height)), SpriteEffects.None, 0);
                return;
            }

            // The outline ignores rotation and draws four 1-pixel lines.
            Line(screen, texture, new Vector2(rectangle.X, rectangle.Y), new Vector2(rectangle.X + rectangle.Width, rectangle.Y), color, 1);
            Line(screen, texture, new Vector2(rectangle.X, rectangle.Y), new Vector2(rectangle.X, rectangle.Y + rectangle.Height), color, 1);
            Line(screen, texture, new Vector2(rectangle.X + rectangle.Width, rectangle.Y), new Vector2(rectangle.X + rectangle.Width, rectangle.Y + rectangle.Height), color, 1);
            Line(screen, texture, new Vector2(rectangle.X, rectangle.Y + rectangle.Height), new Vector2(rectangle.X + rectangle.Width, rectangle.Y + rectangle.Height), color, 1);
        }
        #endregion LineDrawing
        #region Circle
        public static void Circle(Screen screen, Vector2 position, float range, Color color, int quality, int width)
        {
            for (int x = 0; x < quality; x++)
            {
                // Starting at x - 1 joins the first segment to the last point of the lap, so
                // quality segments close the ring; quality 4 draws a diamond.
                Func.Line(screen, position + new Vector2((float)Math.Cos((x - 1) * (Func.Rad360 / quality)), (float)Math.Sin((x - 1) * (Func.Rad360 / quality))) * range, position + new Vector2((float)Math.Cos(x * (Func.Rad360 / quality)), (float)Math.Sin(x * (Func.Rad360 / quality))) * range, color, width);
            }
        }
        #endregion Circle
        #region Bar
        public static void Bar(Screen screen, Rectangle rectangle, float value, Color color1, Color color2)
        {
            Func.Box(screen, rectangle, 0, color1, true);
            // Inset by 1 pixel on each side; value is the fill fraction, so 0.5 fills half of
            // width - 2.
            Func.Box(screen, new Rectangle(rectangle.X + 1, rectangle.Y + 1, (int)((rectangle.Width - 2) * value), rectangle.Height - 2), 0, color2, true);
        }
        #endregion Bar
        #region Sector
        public static void Sector(Screen screen, Texture2D texture, Vector2 position, float minRange, float maxRange, float angle, float angleRange, Color color, int width)
        {
            Line(screen, texture, position + Vector(angle - angleRange / 2, minRange), position + Vector(angle - angleRange / 2, maxRange), color, width);
            Line(screen, texture, position + Vector(angle + angleRange / 2, minRange), position + Vector(angle + angleRange / 2, maxRange), color, width);

            // Each arc is drawn as 10 straight segments.
            for (int i = 0; i < 10; i++)
            {
                Line(screen, texture, position + Vector(angle - angleRange / 2 + i * (angleRange / 10), minRange), position + Vector(angle - angleRange / 2 + (i + 1) * (angleRange / 10), minRange), color, width);
            }
            for (int i = 0; i < 10; i++)
            {
                Line(screen, texture, position + Vector(angle - angleRange / 2 + i * (angleRange / 10), maxRange), position + Vector(angle - angleRange / 2 + (i + 1) * (angleRange / 10), maxRange), color, width);
            }
        }
        #endregion Sector
        #region DrawRepeat
        public static void DrawRepeat(Screen screen, Texture2D texture, int x, int y, int width, int height, Color color)
        {
            DrawRepeat(screen, texture, x, y, width, height, color, 0, 0);
        }

        public static void DrawRepeat(Screen screen, Texture2D texture, int x, int y, int width, int height, Color color, bool xRepeat, bool yRepeat)
        {
            // true maps to 0, tiling the whole area, and false to -1, at most one texture along
            // that axis.
            DrawRepeat(screen, texture, x, y, width, height, color, xRepeat ? 0 : -1, yRepeat ? 0 : -1);
        }

        public static void DrawRepeat(Screen screen, Texture2D texture, int x, int y, int width, int height, Color color, int xLimit, int yLimit)
        {
            // -1 caps the area at one texture, a positive limit caps it at that many pixels, and 0
            // keeps the given size.
            if (xLimit == -1)
                width = Math.Min(width, texture.Width);
            else if (xLimit > 0)
                width = Math.Min(width, xLimit);
            if (yLimit == -1)
                height = Math.Min(height, texture.Height);
            else if (yLimit > 0)
                height = Math.Min(height, yLimit);

            // Whole tiles per axis; the remainder is a strip cropped from the texture's top-left,
            // e.g. width 100 with a 32-pixel texture gives 3 tiles and a 4-pixel strip.
            int repeatX = width / texture.Width;
            int repeatY = height / texture.Height;
            // The outer loop runs at least once, so the cropped right-hand column is still drawn
            // when no full tile fits across.
            for (int xx = 0; xx < Math.Max(repeatX, 1); xx++)
            {
                for (int yy = 0; yy < repeatY; yy++)
                {
                    if (repeatX > 0)
                        screen.Draw(texture, new Rectangle(x + xx * texture.Width, y + yy * texture.Height, texture.Width, texture.Height), color);
                    screen.Draw(texture, new Rectangle(x + repeatX * texture.Width, y + yy * texture.Height, width - repeatX * texture.Width, texture.Height), new Rectangle(0, 0, width - repeatX * texture.Width, texture.Height), color);
                }
                if (repeatX > 0)
                {
                    screen.Draw(texture, new Rectangle(x + xx * texture.Width, y + repeatY * texture.Height, texture.Width, height - repeatY * texture.Height), new Rectangle(0, 0, texture.Width, height - repeatY * texture.Height), color);
                }
            }
            // Bottom-right piece where both remainders meet; it has zero size when width and
            // height are exact multiples.
            screen.Draw(texture, new Rectangle(x + repeatX * texture.Width, y + repeatY * texture.Height, width - repeatX * texture.Width, height - repeatY * texture.Height), new Rectangle(0, 0, width - repeatX * texture.Width, height - repeatY * texture.Height), color);
        }
        #endregion DrawRepeat
        #endregion GraphicFunctions
        #region Text/String Functions
        public static int CountWords(string Text, string Seperator)
        {
            int index;
            int n = 1;
            // Returns separator count plus one, e.g. "a,,b" with "," gives 3 and empty text gives
            // 1.
            while ((index = Text.IndexOf(Seperator)) != -1)
            {
                n++;
                Text = Text.Substring(index + Seperator.Length);
            }
            return n;
        }
        /// <summary>
        /// Index is 1-based; an Index below 1 or past the last separator returns the last piece.
        /// </summary>
        public static string GetWord(string Text, int Index, string Seperator)
        {
            int index;
            int n = 1;
            while ((index = Text.IndexOf(Seperator)) != -1)
            {
                if (n == Index)
                    return Text.Substring(0, index);
                n++;
                Text = Text.Substring(index + Seperator.Length);
            }
            return Text;
        }
        /// <summary>
        /// True when text1 sorts at or before text2, ignoring case and comparing character codes; a
        /// shorter prefix comes first, equal strings give true, an empty text1 always gives true.
        /// </summary>
        public static bool RightAlphabetOrder(string text1, string text2)
        {
            if (text1 != "" && text2 != "")
            {
                char[] t1 = text1.ToLower().ToCharArray();
                char[] t2 = text2.ToLower().ToCharArray();
                int min = Math.Min(text1.Length, text2.Length);
                for (int i = 0; i < min; i++)
                {
                    if (t1[i] != t2[i])
                    {
                        if (t1[i] > t2[i])
                            return false;
                        else
                            return true;
                    }
                }
                if (text1.Length > text2.Length)
                    return false;
                else
                    return true;
            }
            else if (text1 == "")
                return true;
            else
                return false;
        }
        public static string CutStringEnd(string text, SpriteFont font, int width)
        {
            if (text != "" && width > 0)
            {
                // Reserves room for "..." before cutting, so the result with the ellipsis fits
                // width unless LimitString stops at one character.
                if (font.MeasureString(text).X > width)
                    text = LimitString(text, font, width - (int)font.MeasureString("...").X) + "...";
            }
            return text;
        }
        public static string LimitString(string text, SpriteFont font, int width)
        {
            return LimitString(text, font, width, 0);
        }
        public static string LimitString(string text, SpriteFont font, int width, int firstShownLetter)
        {
            if (text != "" && width > 0)
            {
                // Drops characters from the front while firstShownLetter is positive, then from
                // the end; it never goes below one character, which may still be wider than width.
                while (font.MeasureString(text).X > width)
                {
                    if (text.Length == 1)
                        break;
                    if (firstShownLetter > 0)
                    {
                        text = text.Substring(1, text.Length - 1);
                        firstShownLetter--;
                    }
                    else
                        text = text.Substring(0, text.Length - 1);
                }
            }
            return text;
        }
        public static string BuildString(int num, int lenght)
        {
            return BuildString(num.ToString(), lenght, '0');
        }
        public static string BuildString(string text, int lenght, char fillChar)
        {
            // Pads on the left only; longer text is returned uncut, e.g. BuildString(7, 2) gives
            // "07".
            if (text.Length < lenght)
                return new string(fillChar, lenght - text.Length) + text;
            else
                return text;
        }
        public static string TrimTime(TimeSpan tS)
        {
            string time = "";
            // Hours appear only when nonzero and unpadded and days are ignored, e.g. 1:02:03 or
            // 01:15 for 75 seconds.
            if (tS.Hours > 0)
                time = tS.Hours + ":";
            time += Func.BuildString(tS.Minutes, 2) + ":" + Func.BuildString(tS.Seconds, 2);
            return time;
        }
        #endregion TextFunctions
        #region Angles
        public const double Rad45 = Math.PI / 4;
        public const double Rad90 = Math.PI / 2;
        public const double Rad180 = Math.PI;
        public const double Rad270 = Math.PI + Math.PI / 2;
        public const double Rad360 = Math.PI * 2;
        #endregion Angles
    }
}
