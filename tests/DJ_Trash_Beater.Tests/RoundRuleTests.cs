/*
 * Checks the rules of a round through the same game driver. Most tests place trash straight into
 * TrashCollection's static TrashList and then call static steps such as Compactor.UpdateAll or
 * TrashCollection.Update, reading the results right after. Others press keys through the driver or
 * write private fields by reflection. Together they cover compactor scoring, damage and repair,
 * the score-to-money rate, bat sections, the ground penalty, thrower aim, update prices and
 * purchases, difficulty, and the four ways a round ends.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using WELREVEL;
using WELREVEL.Graphics;
using WELREVEL.Input;
using Xunit;

namespace DJ_Trash_Beater.Tests
{
    /// <summary>
    /// The rules a round rests on: compactors, batting, throwers, updates, scores and the round's end.
    /// </summary>
    [Collection("Game")]
    public class RoundRuleTests
    {
        /// <summary>
        /// Clones the first template of the given type from NewTrashList, places the clone and adds
        /// it to TrashList, the list the update steps act on. If no template has the type, Find
        /// returns null and Clone throws.
        /// </summary>
        private static Trash NewTrash(TrashType type, Vector2 position)
        {
            Trash trash = TrashCollection.NewTrashList.Find(t => t.TrashType == type).Clone();
            trash.Position = position;
            TrashCollection.TrashList.Add(trash);
            return trash;
        }

        /// <summary>
        /// TrashCheckArea is relative to the compactor, so its integer centre is added to the
        /// compactor's position.
        /// </summary>
        private static Trash IntoCompactor(Compactor compactor, TrashType type)
        {
            Rectangle area = compactor.TrashCheckArea;
            return NewTrash(type, compactor.Position + new Vector2(area.Center.X, area.Center.Y));
        }

        [Fact]
        public void CompactorScoresItsOwnKindIsDamagedByOthersAndIsRepaired()
        {
            GameDriver.Play(game =>
            {
                game.Frames(1);
                Player player = game.Get<Player>("Player");
                World world = game.Get<World>("World");
                Compactor glass = Compactor.CompactorList[0];
                player.Sanity = 3;

                // Two glass items in the glass compactor are both consumed. They give 200 scores
                // and 4 money, and raise sanity from 3 to 4.
                IntoCompactor(glass, TrashType.Glass);
                IntoCompactor(glass, TrashType.Glass);
                Compactor.UpdateAll(world, player);
                Assert.Equal(0, TrashCollection.Count);
                Assert.Equal(200, player.Scores);
                Assert.Equal(4, player.Money);
                Assert.Equal(4, player.Sanity);

                player.AddCombo();
                // Wrong trash costs the compactor a third of its health (66, logo "2/3"), costs
                // one sanity, and resets the combo built by AddCombo.
                IntoCompactor(glass, TrashType.Metal);
                Compactor.UpdateAll(world, player);
                Assert.Equal(66, glass.Health);
                Assert.Equal("2/3", glass.Logo.CurrentAnimationName);
                Assert.Equal(3, player.Sanity);
                Assert.Equal(0, player.Combo);

                // Two more wrong items break the compactor: health at or below 0, logo "0/3" and
                // its emitter active. Sanity ends at -1 and CountWorkingCompactors drops to 3.
                IntoCompactor(glass, TrashType.Bio);
                Compactor.UpdateAll(world, player);
                IntoCompactor(glass, TrashType.Problem);
                Compactor.UpdateAll(world, player);
                Assert.True(glass.Health <= 0);
                Assert.Equal("0/3", glass.Logo.CurrentAnimationName);
                Assert.True(glass.ParticleEmitter.Active);
                Assert.Equal(-1, player.Sanity);
                Assert.Equal(3, Compactor.CountWorkingCompactors());

                // A broken compactor scores nothing, even for its own kind.
                IntoCompactor(glass, TrashType.Glass);
                Compactor.UpdateAll(world, player);
                Assert.Equal(200, player.Scores);

                // Two bio items are placed above the compactor. Repair restores health 100 and the
                // "Full" logo, and TrashCollection.Count reads 0 afterwards.
                NewTrash(TrashType.Bio, glass.Position + new Vector2(0, 150));
                NewTrash(TrashType.Bio, glass.Position + new Vector2(10, 170));
                glass.Repair();
                Assert.Equal(100, glass.Health);
                Assert.Equal("Full", glass.Logo.CurrentAnimationName);
                Assert.Equal(0, TrashCollection.Count);

                // With TakeAllTrashTypes set, metal scores 100 in the glass compactor and does no
                // damage.
                glass.TakeAllTrashTypes = true;
                IntoCompactor(glass, TrashType.Metal);
                Compactor.UpdateAll(world, player);
                Assert.Equal(300, player.Scores);
                Assert.Equal(100, glass.Health);
            });
        }

        [Fact]
        public void EveryFiftyPointsMakeAnUpdatePoint()
        {
            GameDriver.Play(game =>
            {
                Player player = game.Get<Player>("Player");
                // Every 50 points is one unit of money, and the remainder carries over. 30 gives
                // 0, 60 gives 1, and a further 140 makes 200, which gives 4. Scores reads 0
                // afterwards.
                player.AddScores(30);
                Assert.Equal(0, player.Money);
                player.AddScores(30);
                Assert.Equal(1, player.Money);
                player.AddScores(140);
                Assert.Equal(4, player.Money);
                Assert.Equal(0, player.Scores);
            });
        }

        [Fact]
        public void TheBatSendsTrashByTheAimsSection()
        {
            GameDriver.Play(game =>
            {
                game.Frames(1);
                Player player = game.Get<Player>("Player");
                World world = game.Get<World>("World");
                WallCollection walls = game.Get<WallCollection>("WallCollection");

                // Aims the bat at a section with ControlType 2, runs one update with no keys, and
                // then sets Space with two input updates, so Space is down in both the current and
                // the previous state. The trash is then placed 70 units from TargetCenter along
                // -Angle, and one collection update applies the hit.
                Trash Swing(TrashType section)
                {
                    player.Reset();
                    player.ControlType = 2;
                    player.TargetAngle = Player.SectionAngle(section);
                    game.SetKeys();
                    Inputs.Update();
                    player.Update(world);
                    game.SetKeys(Keys.Space);
                    Inputs.Update();
                    Inputs.Update();
                    player.Update(world);
                    Assert.True(player.IsHitting);
                    Assert.Equal(section, player.AngleSection);
                    Trash trash = NewTrash(TrashType.Glass, player.TargetCenter + Func.Vector(-player.Angle, 70));
                    TrashCollection.Update(world, player, walls);
                    return trash;
                }

                // The Empty section sends trash straight up (X velocity 0, Y between 480 and 500)
                // with no combo. The glass section sends it up and to the left and adds one to the
                // combo.
                Trash up = Swing(TrashType.Empty);
                Assert.Equal(0, up.Velocity.X);
                Assert.InRange(up.Velocity.Y, 480, 500);
                Assert.Equal(0, player.Combo);

                TrashCollection.Reset();
                Trash batted = Swing(TrashType.Glass);
                Assert.Equal(1, player.Combo);
                Assert.True(batted.Velocity.X < 0 && batted.Velocity.Y > 0);
                // Up to 600 steps let the batted glass land. It scores 100 and damages no
                // compactor.
                for (int i = 0; i < 600 && TrashCollection.TrashList.Contains(batted); i++)
                {
                    TrashCollection.Update(world, player, walls);
                    Compactor.UpdateAll(world, player);
                }
                Assert.DoesNotContain(batted, TrashCollection.TrashList);
                Assert.Equal(100, player.Scores);
                Assert.All(Compactor.CompactorList, compactor => Assert.Equal(100, compactor.Health));

                // With ControlType 3, the numpad keys choose the section directly: NumPad3 gives
                // Bio and NumPad7 gives Glass.
                player.ControlType = 3;
                foreach ((Keys key, TrashType section) in new[] { (Keys.NumPad3, TrashType.Bio), (Keys.NumPad7, TrashType.Glass) })
                {
                    game.SetKeys(key);
                    Inputs.Update();
                    Inputs.Update();
                    player.Update(world);
                    Assert.Equal(section, player.AngleSection);
                }
            });
        }

        [Fact]
        public void TrashOnTheGroundCostsOneSanityOnce()
        {
            GameDriver.Play(game =>
            {
                game.Frames(1);
                Player player = game.Get<Player>("Player");
                World world = game.Get<World>("World");
                // Metal dropped from (-200, -290) is on the ground after 60 updates, and sanity
                // reads 4, so lying there doesn't keep lowering it.
                Trash trash = NewTrash(TrashType.Metal, new Vector2(-200, -290));
                for (int i = 0; i < 60; i++)
                    TrashCollection.Update(world, player, game.Get<WallCollection>("WallCollection"));
                Assert.True(trash.OnGround);
                Assert.Equal(4, player.Sanity);
            });
        }

        [Fact]
        public void ThrowersAimAtThePlayerOnHatedMusicUnlessItIsHappyHour()
        {
            GameDriver.Play(game =>
            {
                game.Frames(1);
                Player player = game.Get<Player>("Player");
                World world = game.Get<World>("World");
                MusicManager music = game.Get<MusicManager>("MM");
                // Metal music is playing and the first thrower hates metal, so it aims unless it's
                // happy hour.
                music.CurrentMusic = music.MusicList.Find(m => m.Genre == Genre.Metal);
                Window window = Window.GetWindow(0, 0);
                Thrower thrower = window.RoomThrowersList[0];
                thrower.gHateGenres = Genre.Metal;

                // Clones the first template and calls thrower 0. The thrower shows animation "A"
                // when aiming and the default one in happy hour. The window is then updated, up to
                // 600 times, until the trash is released into TrashList.
                Trash Throw(bool happyHour)
                {
                    Trash trash = TrashCollection.NewTrashList[0].Clone();
                    window.CallThrower(0, trash, music, happyHour, player);
                    Assert.Equal(happyHour ? Image.DefaultAnimation : "A", thrower.Image.CurrentAnimationName);
                    for (int i = 0; i < 600 && !TrashCollection.TrashList.Contains(trash); i++)
                        window.Update(world, player);
                    Assert.Contains(trash, TrashCollection.TrashList);
                    return trash;
                }

                // With the player 100 units right of the window, the thrower flips horizontally.
                // The trash flies at speed 300 (to one decimal place), and its direction is within
                // a cosine of 0.9999 of the line to the player.
                player.Position.X = window.Position.X + 100;
                Trash aimed = Throw(false);
                Assert.Equal(SpriteEffects.FlipHorizontally, thrower.Image.Flip);
                Vector2 toPlayer = Vector2.Normalize(player.Position - aimed.Position);
                Assert.Equal(300, aimed.Velocity.Length(), 1);
                Assert.True(Vector2.Dot(Vector2.Normalize(aimed.Velocity), toPlayer) > 0.9999f);
                // Waits until the window is free before the happy-hour throw, whose Y velocity is
                // 200.
                for (int i = 0; i < 600 && window.InUse; i++)
                    window.Update(world, player);
                Assert.Equal(200, Throw(true).Velocity.Y);
            });
        }

        [Fact]
        public void UpdatesNeedTheirPointsAndSolarPowerNeedsTheGloves()
        {
            GameDriver.Play(game =>
            {
                UpdateControl updates = game.Get<UpdateControl>("UC");
                // Tree 0 costs 100 points and tree 1 costs 200. Tree 1 is shown only once
                // PointNeed[2] is 0, and item 6 can be bought only once PointNeed[3] is 0. Reset
                // restores PointNeed[3] to 200.
                Assert.False(updates.CanBuyTree(0, 99));
                Assert.True(updates.CanBuyTree(0, 100));
                Assert.False(updates.CanShowTree(1, 199));
                updates.PointNeed[2] = 0;
                Assert.True(updates.CanShowTree(1, 0));
                Assert.False(updates.CanBuyTree(1, 199));
                Assert.True(updates.CanBuyTree(1, 200));
                Assert.False(updates.CanBuy(6, 1000));
                updates.PointNeed[3] = 0;
                Assert.True(updates.CanBuy(6, 400));
                Assert.False(updates.CanBuy(3, 1000));
                updates.Reset();
                Assert.Equal(200, updates.PointNeed[3]);
            });
        }

        [Fact]
        public void TheUpdateCircleRepairsTheChosenCompactorAndBuysTheGloves()
        {
            GameDriver.Play(game =>
            {
                game.StartRound("Transmorpher");
                Player player = game.Get<Player>("Player");
                UpdateControl updates = game.Get<UpdateControl>("UC");
                Compactor metal = Compactor.CompactorList[1];
                metal.Health = 32;
                player.Money = 350;

                // Tab opens the update circle. The first A enters compactor repair mode and the
                // second A repairs the metal compactor: health from 32 to 100, money from 350 to
                // 250, and PointNeed[0] rises to 110.
                game.Press(Keys.Tab);
                game.Press(Keys.W);
                game.Press(Keys.A);
                Assert.True(game.Get<bool>("CompactorRepairMode"));
                game.Press(Keys.A);
                Assert.False(game.Get<bool>("CompactorRepairMode"));
                Assert.Equal(100, metal.Health);
                Assert.Equal(250, player.Money);
                Assert.Equal(110, updates.PointNeed[0]);
                // Waits for the break timer between purchases before opening the circle again.
                game.Until(() => game.Get<float>("BreakTimer") == 0);

                game.Press(Keys.Tab);
                // Tab, D and S buy TheHand for 200, add it to the weapons and equip it.
                game.Press(Keys.D);
                game.Press(Keys.S);
                Assert.Contains(Weapon.TheHand, player.Weapons);
                Assert.Equal(Weapon.TheHand, player.Weapon);
                Assert.Equal(50, player.Money);

                game.Until(() => game.Get<float>("BreakTimer") == 0);
                player.TheHandEnergy = player.TheHandMaxEnergy;
                player.TheHandActivation = true;
                // With TheHand charged and active, D1 keeps it equipped.
                game.Press(Keys.D1);
                Assert.Equal(Weapon.TheHand, player.Weapon);
                // Reads the player's private bat-change sound and the playing-instance list of the
                // MonoGame sound pool by reflection. The check passes only if no playing instance
                // uses that sound.
                object batSound = typeof(Player).GetField("ToBatChangeSound", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(player);
                FieldInfo effect = typeof(SoundEffectInstance).GetField("_effect", BindingFlags.NonPublic | BindingFlags.Instance);
                var playing = (List<SoundEffectInstance>)typeof(SoundEffect).Assembly.GetType("Microsoft.Xna.Framework.Audio.SoundEffectInstancePool")
                    .GetField("_playingInstances", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                Assert.DoesNotContain(playing, sound => effect.GetValue(sound) == batSound);
            });
        }

        [Fact]
        public void TheDifficultySetsSanityAndThrowsQuickenWithTime()
        {
            GameDriver.Play(game =>
            {
                game.OpenPlaylist();
                // Medium difficulty gives 5 max sanity and a throw delay of 1, and turns trash
                // help off.
                game.Choose("mpMusic", "Medium");
                game.AddSong("IceWander");
                game.Choose("mpMusic", "Play");
                game.Until(() => game.Get<float>("GameStartTimer") == 0);
                Player player = game.Get<Player>("Player");
                Assert.Equal(5, player.MaxSanity);
                Assert.Equal(1f, game.Get<float>("ThrowDelay"));
                Assert.False(game.Get<MenuCheckbox>("cSettings_TrashHelp").Value);
                // After PlayedTime is set to 181 seconds, one frame raises Level to 1 and lowers
                // ThrowDelay to 0.9.
                game.Get<World>("World").PlayedTime = TimeSpan.FromSeconds(181);
                game.Frames(1);
                Assert.Equal(1, game.Get<byte>("Level"));
                Assert.Equal(0.9f, game.Get<float>("ThrowDelay"));
            });
        }

        [Fact]
        public void ARoundEndsWhenDrownedWhenAllCompactorsBreakWhenWonAndWhenThePlaylistIsPlayed()
        {
            GameDriver.Play(game =>
            {
                game.StartRound("Point of no return in the abyss");
                Player player = game.Get<Player>("Player");
                // Infinite sanity keeps the player's sanity from ending the round, so each end
                // below comes from the condition it sets up.
                player.InfiniteSanity = true;

                // Clears End and all trash, applies the setup, runs one frame and returns the End
                // that frame set.
                End After(Action setUp)
                {
                    game.Set("End", End.None);
                    TrashCollection.Reset();
                    setUp();
                    game.Frames(1);
                    return game.Get<End>("End");
                }

                Assert.Equal(End.DrownedInTrashes, After(() =>
                {
                    // 301 bio items spread 50 apart from x = -7500 to 7500 drown the player, and
                    // the game-over song is queued. An empty setup right after gives End.None.
                    for (int i = 0; i < 301; i++)
                        NewTrash(TrashType.Bio, new Vector2(-7500 + i * 50, 200));
                }));
                Assert.Equal("GameOver", MediaPlayer.Queue.ActiveSong.Name);
                Assert.Equal(End.None, After(() => { }));

                // All compactors at health 0 end the round. ResetAll restores them before the next
                // case.
                Assert.Equal(End.AllCompactorsBroken, After(() => Array.ForEach(Compactor.CompactorList, c => c.Health = 0)));
                Compactor.ResetAll();

                UpdateControl updates = game.Get<UpdateControl>("UC");
                // PointNeed[7] at 0 wins the round, and resetting the music manager gives ListEnd.
                Assert.Equal(End.Win, After(() => updates.PointNeed[7] = 0));
                updates.Reset();

                MusicManager music = game.Get<MusicManager>("MM");
                Assert.Equal(End.ListEnd, After(() => music.Reset()));
            });
        }
    }
}
