/*
 * Animates falling trash for the menu background. Init loads three texture variants for each named
 * item, and it must run before Update and Draw, which index those textures. Update spawns one item
 * per interval at a random spot near the top, gives it a weighted depth layer and a speed tied to
 * that layer, moves every item and drops those below the screen. Draw is called once per layer and
 * draws only the items on that layer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using WELREVEL.Graphics;

namespace DJ_Trash_Beater {
    static class MenuTrashes {

        /// <summary>
        /// Indexed as [item][variant], with three variants per item.
        /// </summary>
        static List<Texture2D[]> MenuTrashTextures = new List<Texture2D[]>();
        static List<MenuTrash> MenuTrashList = new List<MenuTrash>();

        /// <summary>
        /// The timer is set back to 0 rather than reduced by Interval, so leftover time is lost and
        /// at most one item spawns per frame.
        /// </summary>
        const float Interval = 0.05f;
        static float fTimer = 0;

        static Random Rand = new Random();

        public static void Init() {
            string folder = "Menu/Trashes/";
            string names = "battery,glassbowl,glassjar,lamp,sardinecan,scrapmeat,tincan";
            int count = WELREVEL.Func.CountWords(names, ",");

            for (int i = 0; i < count; i++) {
                MenuTrashTextures.Add(new Texture2D[3]);

                for (int t = 0; t < 3; t++) {
                    // With t starting at 0, the first file is e.g. "Menu/Trashes/battery01.png".
                    MenuTrashTextures[i][t] = TM.Load(folder + WELREVEL.Func.GetWord(names, i + 1, ",") + "0" + (t + 1) + ".png");
                }
            }
        }
        public static void Clear() {
            MenuTrashList.Clear();
        }

        public static void Update(WELREVEL.World world, WELREVEL.Graphics.Screen screen) {
            fTimer += world.FrameTime;
            if (fTimer > Interval) {
                fTimer = 0;

                // NextDouble is below 1, so the value is 0 to 255. The chances come out as 20/256
                // for layer 0, 20/256 for layer 1, 50/256 each for layers 2 and 3, and 116/256 for
                // layer 4.
                byte layer = (byte)(Rand.NextDouble() * 256);
                if (layer < 20) layer = 0;
                else if (layer < 40) layer = 1;
                else if (layer < 90) layer = 2;
                else if (layer < 140) layer = 3;
                else layer = 4;

                // Speed runs from 0.9 for layer 0 to 0.5 for layer 4. X lies between Width/3 + 20
                // and 2*Width/3 - 60 under integer division, and spawning at y -100 starts items
                // above the top edge.
                MenuTrashList.Add(new MenuTrash(
                    (int)(Rand.NextDouble() * MenuTrashTextures.Count), 
                    new Vector2(screen.Width / 3 + 20 + (float)(Rand.NextDouble()) * (screen.Width / 3 - 80), -100),
                    layer,
                    0.5f + (4 - layer) * 0.1f,
                    (float)Rand.NextDouble() * 3.14f * 2
                    ));
            }

            int removed = 0;
            // i - removed tracks the real index while items are removed during the loop.
            for (int i = 0; i - removed < MenuTrashList.Count; i++) {
                MenuTrashList[i - removed].Update();
                if (MenuTrashList[i - removed].Position.Y > screen.Height + 50) {
                    MenuTrashList.Remove(MenuTrashList[i - removed]);
                    removed++;
                }
            }
        }

        public static void Draw(Screen screen, int layer, float scale) {
            for (int i = 0; i < MenuTrashList.Count; i++) {
                if (layer == MenuTrashList[i].Layer) {
                    // Layers 3 and 4 use the third texture tinted black; layers 0 to 2 use the
                    // variant matching their layer number at full colour.
                    if (layer >= 3) {
                        screen.Draw(MenuTrashTextures[MenuTrashList[i].TextureID][2], MenuTrashList[i].Position, WELREVEL.Align.Center, Color.Black, MenuTrashList[i].Rotation, MenuTrashList[i].Scale * scale);
                    } else {
                        screen.Draw(MenuTrashTextures[MenuTrashList[i].TextureID][layer], MenuTrashList[i].Position, WELREVEL.Align.Center, Color.White, MenuTrashList[i].Rotation, MenuTrashList[i].Scale * scale);
                    }
                }
            }
        }

    }
    /// <summary>
    /// Moves down by Speed on each Update call, not scaled by frame time, so fall speed depends on
    /// frame rate.
    /// </summary>
    class MenuTrash {
        public int TextureID;
        public Vector2 Position;
        public byte Layer;
        public float Rotation;
        public float Scale = 1;
        public float Speed;

        public MenuTrash(int textureID, Vector2 position, byte layer, float speed, float rotation) {
            TextureID = textureID;
            Position = position;
            Layer = layer;
            Speed = speed;
            Rotation = rotation;
        }

        public void Update() {
            Position.Y += Speed;
        }

    }
}
