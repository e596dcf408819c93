/*
 * Keeps loaded sound effects in a list with an optional name-to-index map and plays them at a
 * shared Volume. Init must supply the ContentManager and set the Sounds/ folder before any Load.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;

namespace WELREVEL
{
    static class SoundManager
    {
        public static List<SoundEffect> Sounds = new List<SoundEffect>();

        /// <summary>
        /// Maps a name to an index in Sounds; only the two-argument Load adds entries.
        /// </summary>
        public static Dictionary<string, int> Names = new Dictionary<string, int>();

        public static SoundEffect G(string name) //Get
        {
            // Returns null for a name that was never loaded.
            if (Names.ContainsKey(name))
                return Sounds[Names[name]];

            return null;
        }

        /// <summary>
        /// A negative index returns the most recently loaded sound.
        /// </summary>
        public static SoundEffect G(int index) //Get
        {
            if (index < 0)
                return Sounds[Sounds.Count - 1];

            return Sounds[index];
        }

        /// <summary>
        /// Plays at Volume, with pitch and pan both 0.
        /// </summary>
        public static void Play(string name)
        {
            G(name).Play(Volume, 0, 0);
        }

        public static void Play(int index)
        {
            G(index).Play(Volume, 0, 0);
        }

        private static ContentManager CM;

        public static string SoundFolder;

        public static void Init(ContentManager cM)
        {
            CM = cM;

            SoundFolder = "Sounds/";
        }

        public static SoundEffect Load(string path)
        {
            // Paths are relative to SoundFolder inside the content root.
            Sounds.Add(CM.Load<SoundEffect>(SoundFolder + path));

            return Sounds[Sounds.Count - 1];
        }

        /// <summary>
        /// The sound is added to the list before its name is, so a duplicate name makes Names.Add
        /// throw after the sound is already in Sounds.
        /// </summary>
        public static SoundEffect Load(string name, string path)
        {
            Sounds.Add(CM.Load<SoundEffect>(SoundFolder + path));
            Names.Add(name, Sounds.Count - 1);


            return Sounds[Sounds.Count - 1];
        }

        /// <summary>
        /// Shared by every Play call; SoundEffect.Play expects a value from 0 to 1.
        /// </summary>
        public static float Volume = 1;
    }
}
