/*
 * Drives the running game through GameDriver.Play, whose driver sets the keyboard, advances frames
 * and fetches named objects, to check the menu and screen rules: list sorting and reordering,
 * scrollbar clicks, input event states, the name keyboard, off-screen removal, animation frame
 * cutting, camera mapping and LED letter spacing. The pixel tests share Render, which draws
 * through the game's camera into an off-screen target and reads the pixels back. Input,
 * MouseControl and the menu trash list are static and are written directly. The class is in the
 * xUnit "Game" collection, so its tests don't run in parallel with the other class in that
 * collection.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using WELREVEL;
using WELREVEL.Graphics;
using WELREVEL.Input;
using Xunit;

namespace DJ_Trash_Beater.Tests
{
    /// <summary>
    /// The rules the menus and the screen rest on: lists, input events, the name keyboard, the camera and the display.
    /// </summary>
    [Collection("Game")]
    public class MenuAndScreenRuleTests
    {
        /// <summary>
        /// Shift alone switches the music list into order mode, Shift with the arrows picks a
        /// column and a direction, and Shift+Tab leaves the list so later arrows no longer act on
        /// it.
        /// </summary>
        [Fact]
        public void TheLibrarySortsByAColumnWithShiftAndTheArrows()
        {
            GameDriver.Play(game =>
            {
                game.OpenPlaylist();
                game.Until(() => game.Get<MenuPage>("mpMusic").Fade == 1);
                game.Get<MenuPage>("mpMusic").SelectedIndex = 0;
                Listbox library = game.Get<Listbox>("ltbMusic_Music");
                // Holds Shift with the key for one frame and then Shift alone for one frame, so
                // each call makes one fresh key press while Shift stays held.
                void WithShift(Keys key)
                {
                    game.SetKeys(Keys.LeftShift, key);
                    game.Frames(1);
                    game.SetKeys(Keys.LeftShift);
                    game.Frames(1);
                }

                // Holding Shift alone for two frames is enough to enter order mode.
                game.SetKeys(Keys.LeftShift);
                game.Frames(2);
                Assert.True(library.OrderMode);
                // Two presses of Right move the order column from the first column to index 2, and
                // Down then sorts that column ascending, so "Blues" comes first and "Techno" last.
                WithShift(Keys.Right);
                WithShift(Keys.Right);
                WithShift(Keys.Down);
                Assert.Equal(2, library.OrderColumn);
                Assert.Equal("Blues", library[0][2]);
                Assert.Equal("Techno", library[library.Count - 1][2]);
                // Up reverses the sort, so "Techno" moves to the top.
                WithShift(Keys.Up);
                Assert.Equal("Techno", library[0][2]);

                // After Shift+Tab the list is no longer selected, so Shift+Left leaves the column
                // at 2 and order mode is off.
                WithShift(Keys.Tab);
                Assert.False(library.Selected);
                WithShift(Keys.Left);
                Assert.Equal(2, library.OrderColumn);
                Assert.False(library.OrderMode);
            });
        }

        [Fact]
        public void AClickOnTheScrollbarsEdgeKeepsItsValueOnTheTrack()
        {
            GameDriver.Play(game =>
            {
                game.OpenPlaylist();
                game.Until(() => game.Get<MenuPage>("mpMusic").Fade == 1);
                VerticalScrollbar scrollbar = game.Get<Listbox>("ltbMusic_Music").Scrollbar;
                scrollbar.BarLenght = 100;
                // Writes one pressed-left-button MouseState into both private static fields of
                // MouseControl, so the current and the previous mouse state both show the button
                // held at x = ScreenX + 2. Then it updates the scrollbar on its own, without a
                // game frame.
                void ClickAt(int y)
                {
                    MouseState down = new MouseState(scrollbar.ScreenX + 2, y, 0, ButtonState.Pressed, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released);
                    foreach (string state in new[] { "cState", "oState" })
                        typeof(MouseControl).GetField(state, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, down);
                    scrollbar.Update();
                }

                // A click 2 pixels inside the top edge gives Value 0, and one 2 pixels inside the
                // bottom edge gives 1. Value stays in 0..1 at both ends of the track, and
                // IntValue(5) scales 1 to 5.
                ClickAt(scrollbar.ScreenY + 2);
                Assert.Equal(0, scrollbar.Value);
                ClickAt(scrollbar.ScreenY + scrollbar.Height - 2);
                Assert.Equal(1, scrollbar.Value);
                Assert.Equal(5, scrollbar.IntValue(5));
            });
        }

        /// <summary>
        /// Once the list has been sorted ascending, a new item is inserted in order. MoveUp and
        /// MoveDown carry the selection with the item, and removals shift or clear the selection.
        /// </summary>
        [Fact]
        public void AListKeepsItsOrderAndSelectionAsItemsComeGoAndMove()
        {
            GameDriver.Play(game =>
            {
                Listbox list = new Listbox(game.Get<SpriteFont>("SmallFont"), 0, 0, 300, 5, 20, new[] { 200 }, null, null, null, null, null);
                list.AllowOrder = true;
                list.Add(new[] { "b", "2" });
                list.Add(new[] { "c", "1" });
                list.Add(new[] { "a", "3" });
                list.AscOrder = true;
                list.Order();
                // "ab" is added after Order(), yet it lands between "a" and "b".
                list.Add(new[] { "ab", "4" });
                Assert.Equal(new[] { "a", "ab", "b", "c" }, new[] { list[0][0], list[1][0], list[2][0], list[3][0] });

                // With "b" selected at index 2, MoveUp swaps it with index 1 and Value follows to
                // 1. Two MoveDowns bring it to 3, the last index, and a third MoveDown leaves it
                // there.
                list.Value = 2;
                list.MoveUp();
                Assert.Equal(1, list.Value);
                Assert.Equal("b", list[1][0]);
                list.MoveDown();
                list.MoveDown();
                Assert.Equal(3, list.Value);
                Assert.Equal("b", list[3][0]);
                list.MoveDown();
                Assert.Equal(3, list.Value);

                // Removing index 0, which is before the selection, shifts Value from 3 to 2.
                // Remove() with no argument then drops the selected "b" and sets Value to -1,
                // leaving "ab" and "c".
                list.RemoveAt(0);
                Assert.Equal(2, list.Value);
                list.Remove();
                Assert.Equal(-1, list.Value);
                Assert.Equal(new[] { "ab", "c" }, new[] { list[0][0], list[1][0] });
            });
        }

        [Fact]
        public void InputEventsFireOnTheirKeyStatesAndCombinations()
        {
            GameDriver.Play(game =>
            {
                // Two AddEvent calls under "Test_Hold" make either K or J fire it. AddAndEvent
                // adds a condition that must hold as well, so "Test_Combo" needs LeftControl down
                // and K freshly pressed.
                Inputs.AddEvent("Test_Press", Keys.K, State.WasUp);
                Inputs.AddEvent("Test_Hold", Keys.K, State.Down);
                Inputs.AddEvent("Test_Hold", Keys.J, State.Down);
                Inputs.AddEvent("Test_Combo", Keys.LeftControl, State.Down);
                Inputs.AddAndEvent("Test_Combo", Keys.K, State.WasUp);

                // One call is one input frame: the keys listed are down and all others are up.
                void Frame(params Keys[] keys)
                {
                    game.SetKeys(keys);
                    Inputs.Update();
                }

                // On the first frame with K down, WasUp fires and Down does not. On the second
                // held frame it is the other way round.
                Frame(Keys.K);
                Assert.True(Inputs.OnEvent("Test_Press"));
                Assert.False(Inputs.OnEvent("Test_Hold"));
                Frame(Keys.K);
                Assert.False(Inputs.OnEvent("Test_Press"));
                Assert.True(Inputs.OnEvent("Test_Hold"));
                // J held for two frames fires "Test_Hold" through its own registration.
                // "Test_Combo" stays false because LeftControl isn't down.
                Frame(Keys.J);
                Frame(Keys.J);
                Assert.True(Inputs.OnEvent("Test_Hold"));
                Assert.False(Inputs.OnEvent("Test_Combo"));
                Frame(Keys.LeftControl);
                Frame(Keys.LeftControl);
                // LeftControl has been held for two frames, and K is newly pressed with it, so
                // both conditions of the combo are met.
                Frame(Keys.LeftControl, Keys.K);
                Assert.True(Inputs.OnEvent("Test_Combo"));
                // Releases every key, so the static input state ends with nothing held.
                Frame();
            });
        }

        [Fact]
        public void TheNameIsTypedOnTheKeyboardOrTheScreenKeyboardUpToTwentyLetters()
        {
            GameDriver.Play(game =>
            {
                ScreenKeyboard keyboard = new ScreenKeyboard(0, 540, Screen.Dot, game.Get<SpriteFont>("SmallFont"));

                // Runs three input and keyboard updates: all keys down, then all but the last
                // (keys[..^1]), then none. A modifier listed first, like LeftShift, is therefore
                // still held for one frame after the letter is released.
                void Type(params Keys[] keys)
                {
                    game.SetKeys(keys);
                    Inputs.Update();
                    keyboard.Update();
                    game.SetKeys(keys[..^1]);
                    Inputs.Update();
                    keyboard.Update();
                    game.SetKeys();
                    Inputs.Update();
                    keyboard.Update();
                }

                // Shift+D types "D", J types "j", and Back erases the "x", giving "Dj". Thirty
                // more A presses stop at 20 characters.
                Type(Keys.LeftShift, Keys.D);
                Type(Keys.J);
                Type(Keys.X);
                Type(Keys.Back);
                Assert.Equal("Dj", keyboard.Text);
                for (int i = 0; i < 30; i++)
                    Type(Keys.A);
                Assert.Equal(20, keyboard.Text.Length);

                // With the screen keyboard shown, Space types the highlighted key: "q" at the
                // start, and "s" after one step right and one step down.
                keyboard.Text = "";
                keyboard.Show = true;
                Type(Keys.Space);
                Type(Keys.Right);
                Type(Keys.Down);
                Type(Keys.Space);
                Assert.Equal("qs", keyboard.Text);
            });
        }

        /// <summary>
        /// Draws into a 1280×720 target cleared to black, between the camera's Begin and End. It
        /// then sets the render target back to null before copying the pixels out. The pixels come
        /// back row by row, so pixel (x, y) is at y * 1280 + x, and the using block disposes the
        /// target once they are copied.
        /// </summary>
        private static Color[] Render(GameDriver game, Action<Camera> draw)
        {
            GraphicsDevice device = game.Game.GraphicsDevice;
            using (RenderTarget2D target = new RenderTarget2D(device, 1280, 720))
            {
                device.SetRenderTarget(target);
                device.Clear(Color.Black);
                Camera camera = game.Get<Camera>("Camera");
                camera.Begin();
                draw(camera);
                camera.End();
                device.SetRenderTarget(null);
                Color[] pixels = new Color[1280 * 720];
                target.GetData(pixels);
                return pixels;
            }
        }

        /// <summary>
        /// Objects far off screen are dropped during their update, and the next object in the same
        /// list is still moved in that update, not skipped.
        /// </summary>
        [Fact]
        public void WhatLeavesTheScreenGoesAndWhatFollowsItStillMovesThatFrame()
        {
            GameDriver.Play(game =>
            {
                World world = game.Get<World>("World");
                Camera camera = game.Get<Camera>("Camera");
                Clouds clouds = game.Get<Clouds>("CloudsControl");
                clouds.CloudList.Clear();
                // The cloud at x = -5000 is removed. The one at the origin, listed after it, has
                // moved left by the time Update returns.
                clouds.CloudList.Add(new Cloud(new Vector2(-5000, 0), Vector2.One, Color.White, -15));
                Cloud cloud = new Cloud(Vector2.Zero, Vector2.One, Color.White, -15);
                clouds.CloudList.Add(cloud);
                clouds.Update(world, camera);
                Assert.DoesNotContain(clouds.CloudList, c => c.Position.X == -5000);
                Assert.True(cloud.Position.X < 0);

                Sparks sparks = game.Get<Sparks>("SparksControl1");
                sparks.SparkList.Clear();
                sparks.SparkList.Add(new Spark(sparks.iSpark, new Vector2(-5000, 0), -15, 0));
                Spark spark = new Spark(sparks.iSpark, Vector2.Zero, -15, 0);
                sparks.SparkList.Add(spark);
                sparks.Update(world, camera);
                Assert.True(spark.Position.X < 0);

                // The menu trash list is private and static, so it is reached by reflection and
                // edited in place.
                var menuTrashes = (System.Collections.Generic.List<MenuTrash>)typeof(MenuTrashes).GetField("MenuTrashList", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
                menuTrashes.Clear();
                // The trash at y = 5000 is removed, and the one after it moves from y = 0 to y = 1
                // in the same update.
                menuTrashes.Add(new MenuTrash(0, new Vector2(0, 5000), 1, 1, 0));
                MenuTrash menuTrash = new MenuTrash(0, Vector2.Zero, 1, 1, 0);
                menuTrashes.Add(menuTrash);
                MenuTrashes.Update(world, game.Get<Screen>("Screen"));
                Assert.Equal(1, menuTrash.Position.Y);
            });
        }

        [Fact]
        public void ANegativeFrameCountPlaysTheStripBackwardsInsideTheTextureOfTheLastAnimation()
        {
            GameDriver.Play(game =>
            {
                Texture2D strip = new Texture2D(game.Game.GraphicsDevice, 40, 10);
                Image image = new Image(strip);
                // A frame count of -4 on a 40-pixel-wide strip cuts four 10-pixel frames and
                // orders them right to left, at X = 30, 20, 10, 0.
                image.AddAnimation("Back", strip, -4, 1, 0, 0.1f);
                Assert.Equal(new[] { 30, 20, 10, 0 }, image["Back"].FrameList.ConvertAll(frame => frame.Rectangle.X));

                // The overload without a texture uses the texture of the last animation added, the
                // 40×20 "Tall" one, not the current "Back". So four frames are 10×20, and frame 1
                // starts at X = 10.
                image.AddAnimation("Tall", new Texture2D(game.Game.GraphicsDevice, 40, 20), 1, 0);
                image.CurrentAnimationName = "Back";
                image.AddAnimation("TallStrip", 4, 0.1f, null);
                Assert.Equal(new Rectangle(10, 0, 10, 20), image["TallStrip"].FrameList[1].Rectangle);
            });
        }

        /// <summary>
        /// The world origin maps to screen (640, 360) and world y grows upward.
        /// </summary>
        [Fact]
        public void TheCameraDrawsTheWorldWithItsOriginAtTheCentreAndYUp()
        {
            GameDriver.Play(game =>
            {
                Color[] pixels = Render(game, camera =>
                {
                    // (100, 100) lands at column 640 + 100 = 740 and row 360 − 100 = 260.
                    camera.Draw(Screen.Dot, new Vector2(100, 100), Align.None, Color.White);
                    // A 3×3 rectangle at (-640, -355) covers column 0, row 360 + 355 = 715. Lime
                    // at (-10, -325) covers column 630, row 685.
                    camera.Draw(Screen.Dot, new Rectangle(-640, -355, 3, 3), Align.None, Color.Red);
                    camera.Draw(Screen.Dot, new Vector2(-10, -325), null, Color.Lime, 0, Vector2.Zero, 1, SpriteEffects.None, 0);
                });
                Assert.Equal(Color.White, pixels[260 * 1280 + 740]);
                Assert.Equal(Color.Red, pixels[715 * 1280]);
                Assert.Equal(Color.Lime, pixels[685 * 1280 + 630]);
                // Nothing is drawn at the world origin, so the centre pixel keeps the clear
                // colour.
                Assert.Equal(Color.Black, pixels[360 * 1280 + 640]);
            });
        }

        [Fact]
        public void TheDisplayDrawsItsLettersSeventeenApartAndNothingForSpaces()
        {
            GameDriver.Play(game =>
            {
                // The position (-299, -101) maps to column 640 − 299 = 341 and row 360 + 101 =
                // 461. Each character then takes a 17-pixel cell, at 341, 358, 375 and 392.
                Color[] pixels = Render(game, camera => LedDisplay.DrawString(camera, "\\ !Z", new Vector2(-299, -101), Color.Yellow));
                // Counts the yellow pixels in one 17-pixel-wide cell over rows 461 to 481.
                int Lit(int left)
                {
                    int count = 0;
                    for (int y = 461; y < 482; y++)
                        for (int x = left; x < left + 17; x++)
                            count += pixels[y * 1280 + x] == Color.Yellow ? 1 : 0;
                    return count;
                }
                Assert.Equal(Color.Yellow, pixels[461 * 1280 + 341]);
                // The backslash cell lights 28 pixels, the space cell none and the '!' cell 24.
                // The cell for 'Z', at x = 392, is also expected to light nothing.
                Assert.Equal(7 * 4, Lit(341));
                Assert.Equal(0, Lit(358));
                Assert.Equal(6 * 4, Lit(375));
                Assert.Equal(Color.Yellow, pixels[461 * 1280 + 375 + 6]);
                Assert.Equal(0, Lit(392));
            });
        }
    }
}
