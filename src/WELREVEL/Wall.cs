/*
 * Stores a wall as the line segment V1 to V2, and gives the nearest point on it to a given
 * position.
 */
using System;
using Microsoft.Xna.Framework;

namespace WELREVEL {
    class Wall {

        public Vector2 V1;
        public Vector2 V2;

        public Wall(Vector2 v1, Vector2 v2) {
            V1 = v1;
            V2 = v2;
        }

        public Vector2 ClosestPointLineSegment(Vector2 p) {
            return Func.ClosestPointLineSegment(p, V1, V2);
        }

    }
}
