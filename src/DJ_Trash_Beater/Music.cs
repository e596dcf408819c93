/*
 * Holds one track's name, playable song, genre and artist together.
 */
using Microsoft.Xna.Framework.Media;

namespace DJ_Trash_Beater
{
    class Music
    {
        public string Name;
        public Song Song;
        public Genre Genre;
        public string Artist;
    }
}
