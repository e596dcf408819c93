/*
 * Manages a grid of building windows, each with its own pool of five throwers that toss trash into
 * the world. InitWindows must run first because the other static members index the Windows array.
 * CallThrower assigns an idle thrower to an idle window, picks its animation and direction, and
 * attaches a trash item. Thrower.Update releases that trash into TrashCollection.TrashList when
 * its animation reaches the release frame. Window.Update frees the thrower once its non-looping
 * animation stops, and a window draws its thrower in place of its own image while one is assigned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using WELREVEL.Graphics;

namespace DJ_Trash_Beater {
    class Window {

        static Random Rand = new Random();

        public Image Image;
        public Vector2 Position;

        /// <summary>
        /// Null while the window is idle; a non-null value blocks further CallThrower calls.
        /// </summary>
        private Thrower tCurrentThrower;

        public List<Thrower> RoomThrowersList = new List<Thrower>();

        public bool InUse {
            get {
                return (tCurrentThrower != null);
            }
        }
        public Thrower GetCurrentThrower {
            get {
                return tCurrentThrower;
            }
        }

        public Window(Image image, Vector2 position) {
            Image = image;
            Image.Align = WELREVEL.Align.Center;
            Position = position;
        }

        /// <summary>
        /// Indexed as [column, row], that is [x, y].
        /// </summary>
        static Window[,] Windows;

        public static Window GetWindow(int x, int y) {
            return Windows[x, y];
        }

        public static void ResetAll() {
            for (int i = 0; i < Windows.GetLength(0); i++) {
                for (int j = 0; j < Windows.GetLength(1); j++) {
                    Windows[i, j].Reset();
                }
            }
        }

        public static void InitWindows(int rows, int columns) {
            Windows = new Window[columns, rows];

            Image image_window = new Image("World/w_", ".png", 1, 0, 2, 0.1f);
            Image image_thrower1 = new Image("World/Throwers/throw_", ".png", 2, 0, 44, 0.1f);
            image_thrower1.AddAnimation("A", "World/Throwers/throw_a_", ".png", 2, 0, 49, 0.1f);
            image_thrower1.Loop = false;


            Image image_thrower2 = new Image("World/Throwers/throw6_", ".png", 2, 0, 43, 0.1f);
            image_thrower2.AddAnimation("A", "World/Throwers/throw6_a_", ".png", 2, 0, 52, 0.1f);
            image_thrower2.Loop = false;


            Image image_thrower3 = new Image("World/Throwers/throw7_", ".png", 2, 0, 43, 0.1f);
            image_thrower3.AddAnimation("A", "World/Throwers/throw7_a_", ".png", 2, 0, 52, 0.1f);
            image_thrower3.Loop = false;



            for (int y = 0; y < rows; y++) {
                for (int x = 0; x < columns; x++) {
                    // Columns are 250 apart starting at x -255, and rows step 146 down from y 294;
                    // for example window (1, 2) sits at (-5, 2).
                    Windows[x, y] = new Window(image_window.Clone(), new Vector2(-255 + 250 * x, 294 - 146 * y));

                    Thrower thrower;
                    // Index 1 uses the second image set and index 2 the third; indices 0, 3 and 4
                    // share the first. Each thrower has its own release frames and offsets.
                    for (int i = 0; i < 5; i++) {
                        if (i == 1) thrower = new Thrower(image_thrower2.Clone(), 0, 27, new Vector2(-25, -20), 34, new Vector2(-25, 25));
                        else if (i == 2) thrower = new Thrower(image_thrower3.Clone(), 0, 29, new Vector2(-25, -20), 34, new Vector2(25, 25));
                        else thrower = new Thrower(image_thrower1.Clone(), 0, 24, new Vector2(-25, -20), 30, new Vector2(-25, 25));


                        Windows[x, y].RoomThrowersList.Add(thrower);
                    }
                    // Starts each window on a random frame.
                    Windows[x, y].Image.Frame = (int)(Rand.NextDouble() * Windows[x, y].Image.Frames);
                }
            }


        }

        public static void UpdateAll(WELREVEL.World world, Player player) {
            for (int i = 0; i < Windows.GetLength(0); i++) {
                for (int j = 0; j < Windows.GetLength(1); j++) {
                    Windows[i, j].Update(world, player);
                }
            }
        }

        public static void DrawAll(WELREVEL.Graphics.Camera camera) {
            for (int i = 0; i < Windows.GetLength(0); i++) {
                for (int j = 0; j < Windows.GetLength(1); j++) {
                    Windows[i, j].Draw(camera);
                }
            }
        }


        public void Reset() {
            if (tCurrentThrower != null) {
                tCurrentThrower.Reset();
                tCurrentThrower = null;
            }

        }

        /// <summary>
        /// Does nothing if the window already has a thrower. The flip is random, except for the
        /// hostile "A" animation, which flips horizontally when the player is to the right of the
        /// window.
        /// </summary>
        public void CallThrower(Thrower thrower, Trash trash, MusicManager mM, bool throwNormal, Player player) {
            if (tCurrentThrower == null) {
                tCurrentThrower = thrower;

                tCurrentThrower.Image.CurrentAnimationName = "_Default_";

                if (Rand.NextDouble() > 0.5) tCurrentThrower.Image.Flip = SpriteEffects.None;
                else tCurrentThrower.Image.Flip = SpriteEffects.FlipHorizontally;

                // Hostile only when music is playing, its Genre bits overlap the thrower's hated
                // genres, and throwNormal is false.
                if (mM.CurrentMusic != null && (tCurrentThrower.gHateGenres & mM.CurrentMusic.Genre) != 0 && !throwNormal) {
                    tCurrentThrower.Image.CurrentAnimationName = "A";

                    if (player.Position.X > Position.X) tCurrentThrower.Image.Flip = SpriteEffects.FlipHorizontally;
                    else tCurrentThrower.Image.Flip = SpriteEffects.None;
                }


                tCurrentThrower.Image.Loop = false;
                tCurrentThrower.Image.Play = true;

                tCurrentThrower.Trash = trash;
                // This velocity is replaced when Thrower.Update releases the trash.
                trash.Velocity = new Vector2((float)(100 * Rand.NextDouble()), 20);
                tCurrentThrower.InUse = true;
            }
        }
        public void CallThrower(int thrower, Trash trash, MusicManager mM, bool throwNormal, Player player) {
            CallThrower(RoomThrowersList[thrower], trash, mM, throwNormal, player);
        }
        /// <summary>
        /// Tries up to Count random indices, which may repeat; if every pick is busy, no throw
        /// happens.
        /// </summary>
        public void CallThrower(Trash trash, MusicManager mM, bool throwNormal, Player player) {
            Thrower thrower = null;
            for (int i = 0; i < RoomThrowersList.Count; i++) {
                int index = (int)(Rand.NextDouble() * RoomThrowersList.Count);
                thrower = RoomThrowersList[index];
                if (!thrower.InUse) break;
            }
            if (!thrower.InUse) {
                CallThrower(thrower, trash, mM, throwNormal, player);
            }
        }

        public void Update(WELREVEL.World world, Player player) {
            if (tCurrentThrower != null) {
                tCurrentThrower.Update(world, Position, player);

                // The animation is non-looping, so Play turning false marks the end of the throw
                // and frees both the thrower and the window.
                if (!tCurrentThrower.Image.Play) {
                    tCurrentThrower.InUse = false;
                    tCurrentThrower = null;
                }
            }

            Image.Update(world.FrameTime);
        }

        public void Draw(WELREVEL.Graphics.Camera camera) {
            if (tCurrentThrower != null) {
                tCurrentThrower.Draw(camera, Position);
            } else {
                Image.Draw(camera, Position);
            }
        }


    }

    class Thrower {
        static Random Rand = new Random();

        /// <summary>
        /// Built from three random power-of-two bits, which may repeat.
        /// </summary>
        public Genre gHateGenres;
        public float Hostility;
        public Image Image;
        public Trash Trash;

        /// <summary>
        /// Release frame and offset for the default animation; the "2" pair is used for the "A"
        /// animation.
        /// </summary>
        public int ThrowFrame;
        public Vector2 ThrowPosition;

        public int ThrowFrame2;
        public Vector2 ThrowPosition2;

        /// <summary>
        /// True from CallThrower until the release frame hands the trash to the world.
        /// </summary>
        public bool IsThrowing {
            get {
                return (Trash != null);
            }
        }

        /// <summary>
        /// Set by Window.CallThrower and cleared by Window.Update or Reset, so one thrower is not
        /// given to two windows at once.
        /// </summary>
        public bool InUse;


        public Thrower(
            Image image, float hostility, 
            int throwFrame, Vector2 throwPosition, 
            int throwFrame2, Vector2 throwPosition2  
            ) {
            Image = image;
            Image.Align = WELREVEL.Align.Center;
            gHateGenres = GetRandomGenres(3);
            Hostility = hostility;

            ThrowFrame = throwFrame;
            ThrowPosition = throwPosition;
                    
            ThrowFrame2 = throwFrame2;
            ThrowPosition2 = throwPosition2;
        }


        /// <summary>
        /// Each pass ORs in 2^k with k from 1 to 20; k=1 gives 2 and k=20 gives 1048576. The value
        /// 1 is never chosen, and repeated picks mean fewer than count bits may be set.
        /// </summary>
        public static Genre GetRandomGenres(int count) {
            Genre g = Genre.Empty;

            for (int i = 0; i < count; i++) {
                g = g | (Genre)Math.Pow(2, (int)(1 + Rand.NextDouble() * 20));
            }

            return g;
        }

        public void Reset() {
            InUse = false;
        }

        public void Update(WELREVEL.World world, Vector2 position, Player player) {
            Image.Update(world.FrameTime);

            if (Trash != null) {
                // Release happens only on the update where Image.Frame equals the current
                // animation's release frame.
                if (Image.Frame == (Image.CurrentAnimationName == "A" ? ThrowFrame2 : ThrowFrame)) {

                    Trash.Position = position + (Image.CurrentAnimationName == "A" ? ThrowPosition2 : ThrowPosition);

                    Trash.Rotation = (float)(Rand.NextDouble() * Math.PI * 2);
                    Trash.Velocity = new Vector2(25 - (float)(Rand.NextDouble() * 50), 200);

                    // When the sprite is flipped, the offset's X is mirrored so the trash appears
                    // on the thrower's hand side.
                    if (Image.Flip == SpriteEffects.FlipHorizontally) {
                        Trash.Position = position + WELREVEL.Func.InvertX(Image.CurrentAnimationName == "A" ? ThrowPosition2 : ThrowPosition);
                    }

                    // The hostile animation replaces the random toss with a speed-300 shot whose
                    // direction comes from the angle between the trash and the player.
                    if (Image.CurrentAnimationName == "A") {
                        Trash.Velocity = WELREVEL.Func.Vector(-WELREVEL.Func.Angle(Trash.Position, player.Position), 300);
                    }

                    TrashCollection.TrashList.Add(Trash);
                    // Clearing Trash means it is added to the world only once.
                    Trash = null;
                }
            }
        }

        public void Draw(WELREVEL.Graphics.Camera camera, Vector2 position) {
            Image.Draw(camera, position);
        }




    }
}
