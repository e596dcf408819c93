/*
 * Builds small dot-matrix textures for a fixed set of characters and draws strings with them
 * through a Camera in world coordinates. LoadLetters must run once a GraphicsDevice exists, before
 * DrawString, because DrawString only draws characters already in Letters. Any character that is
 * missing is skipped silently.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using WELREVEL;
using WELREVEL.Graphics;

namespace DJ_Trash_Beater
{
    /// <summary>
    /// The dot-matrix display on the building.
    /// </summary>
    static class LedDisplay
    {
        /// <summary>
        /// Each dot lights a 2x2 pixel block in the top-left corner of its 3x3 cell, leaving a
        /// one-pixel dark gap between neighbouring dots.
        /// </summary>
        private const int DotSize = 2;
        private const int DotSpacing = 3;
        /// <summary>
        /// A 5-dot row is 15 pixels wide, so an advance of 17 leaves 2 blank pixels between
        /// letters.
        /// </summary>
        private const int LetterWidth = 17;

        /// <summary>
        /// The dots of each letter, 5 x 7, rows separated by '|'.
        /// </summary>
        private static readonly Dictionary<char, string> Patterns = new Dictionary<char, string>
        {
            { '\\', "#....|.#...|.#...|..#..|...#.|...#.|....#" },
            { '!', "..#..|..#..|..#..|..#..|..#..|.....|..#.." },
            { 'G', ".###.|#...#|#....|#.###|#...#|#...#|.###." },
            { 'O', ".###.|#...#|#...#|#...#|#...#|#...#|.###." },
            { 'P', "####.|#...#|#...#|####.|#....|#....|#...." },
            { 'W', "#...#|#...#|#...#|#.#.#|#.#.#|#.#.#|.#.#." },
            { 'Y', "#...#|#...#|.#.#.|..#..|..#..|..#..|..#.." },
            { 'a', ".....|.....|.###.|....#|.####|#...#|.####" },
            { 'd', "....#|....#|.##.#|#..##|#...#|#...#|.####" },
            { 'e', ".....|.....|.###.|#...#|#####|#....|.###." },
            { 'i', "..#..|.....|.##..|..#..|..#..|..#..|.###." },
            { 'l', ".##..|..#..|..#..|..#..|..#..|..#..|.###." },
            { 'm', ".....|.....|##.#.|#.#.#|#.#.#|#...#|#...#" },
            { 'n', ".....|.....|#.##.|##..#|#...#|#...#|#...#" },
            { 'o', ".....|.....|.###.|#...#|#...#|#...#|.###." },
            { 'p', ".....|.....|####.|#...#|####.|#....|#...." },
            { 'r', ".....|.....|#.##.|##..#|#....|#....|#...." },
            { 's', ".....|.....|.####|#....|.###.|....#|####." },
            { 't', ".#...|.#...|###..|.#...|.#...|.#..#|..##." },
            { 'u', ".....|.....|#...#|#...#|#...#|#..##|.##.#" },
            { 'v', ".....|.....|#...#|#...#|#...#|.#.#.|..#.." },
            { 'y', ".....|.....|#...#|#...#|.####|....#|.###." },
        };

        /// <summary>
        /// Empty until LoadLetters fills it, keyed by the same characters as Patterns.
        /// </summary>
        private static Dictionary<char, Texture2D> Letters = new Dictionary<char, Texture2D>();

        /// <summary>
        /// Makes a texture for each letter from its dots.
        /// </summary>
        public static void LoadLetters(GraphicsDevice graphicsDevice)
        {
            // For example, 'O' gives 15x21 pixels: 5 dots of 3 pixels across, 7 rows of 3 down.
            foreach (KeyValuePair<char, string> pattern in Patterns)
            {
                string[] rows = pattern.Value.Split('|');
                int width = rows[0].Length * DotSpacing, height = rows.Length * DotSpacing;
                Color[] data = new Color[width * height];
                // For pixel x=4, cell column 4/3=1 and 4%3=1<2, so it lights if that dot is '#'.
                // For x=5, 5%3=2, so it stays unset, as the gap. Unset pixels keep the default
                // transparent Color.
                for (int y = 0; y < height; y++)
                    for (int x = 0; x < width; x++)
                        if (rows[y / DotSpacing][x / DotSpacing] == '#' && x % DotSpacing < DotSize && y % DotSpacing < DotSize)
                            data[y * width + x] = Color.White;
                Texture2D letter = new Texture2D(graphicsDevice, width, height);
                letter.SetData(data);
                // Indexing, not Add, lets a second load replace the textures without throwing.
                Letters[pattern.Key] = letter;
            }
        }

        /// <summary>
        /// Draws the text from left to right, starting at the world position.
        /// </summary>
        public static void DrawString(Camera camera, string text, Vector2 position, Color color)
        {
            // The offset uses the index i, so a skipped character such as a space still leaves its
            // 17-pixel slot empty. Lookup is case-sensitive: 'g' has no pattern, only 'G'.
            for (int i = 0; i < text.Length; i++)
                if (Letters.ContainsKey(text[i]))
                    camera.Draw(Letters[text[i]], position + new Vector2(i * LetterWidth, 0), Align.None, color);
        }
    }
}
