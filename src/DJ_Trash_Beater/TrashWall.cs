/*
 * A wall segment between two points that also records a TrashType value, kept in TrashTypes and
 * set by the constructor.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;


namespace DJ_Trash_Beater
{
    class TrashWall : WELREVEL.Wall
    {
        public TrashType TrashTypes;

        public TrashWall(Vector2 v1, Vector2 v2, TrashType trashTypes) : base(v1, v2) { TrashTypes = trashTypes; }
    }
}
