/*
 * Runs four static trash compactors that accept trash by a type bitmask and lose health when fed
 * the wrong kind. InitAll builds them with their images, their own smoke emitter clones and wall
 * segments, and it must run before ResetAll, UpdateAll, DrawAll or CountWorkingCompactors, which
 * all index CompactorList. Each Update scans the global TrashCollection.TrashList and removes
 * every item inside the compactor's check area, scoring matching trash and damaging the compactor
 * otherwise. Health sets the logo frame through UpdateLogoColor and switches on smoke once the
 * compactor breaks. Repair clears trash from a taller area and then calls Reset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using WELREVEL.Graphics;

namespace DJ_Trash_Beater {
    class Compactor {
        /// <summary>
        /// Multiplies wall coordinates in AddWall and the logo size in Draw.
        /// </summary>
        public const float Scale = 0.45f;

        public static Vector2 HigherTarget = new Vector2(550, -30);
        public static Vector2 LowerTarget = new Vector2(450, -165);
        /// <summary>
        /// The loops run over this many entries, and InitAll fills indices 0 to 3 by hand, so
        /// changing it means adding or removing entries there.
        /// </summary>
        public const int CompactorCount = 4;
        /// <summary>
        /// Stays null until InitAll fills it.
        /// </summary>
        public static Compactor[] CompactorList;

        /// <summary>
        /// Bitmask tested with a bitwise AND against each trash's TrashType in Update.
        /// </summary>
        public TrashType TrashTypes;
        /// <summary>
        /// When set, any trash type is accepted; Reset clears it.
        /// </summary>
        public bool TakeAllTrashTypes;

        /// <summary>
        /// Each compactor holds its own emitter, active only while the compactor is broken.
        /// </summary>
        public WELREVEL.Graphics.ParticleEmitter ParticleEmitter;
        public Vector2 Position;
        public Image FrontImage;
        public Vector2 LogoPosition;
        public Vector2 CoverPosition;
        public float CoverAngle;
        public Image Logo;
        public Image Cover;
        public int Direction = 1;
        /// <summary>
        /// Each wrong item takes 34, so 100 falls to 66, then 32, then -2, and the third wrong item
        /// breaks the compactor.
        /// </summary>
        public float Health = 100;


        /// <summary>
        /// Offsets from Position, not world coordinates; the constructor sets (-44, 81, 89, 40) and
        /// InitAll adds 44 to Y for compactors 0 and 2.
        /// </summary>
        public Rectangle TrashCheckArea;

        public static void ResetAll() {
            for (int i = 0; i < CompactorCount; i++) {
                CompactorList[i].Reset();
            }
        }
        /// <summary>
        /// Builds one smoke emitter template and one energy image, then gives each compactor its
        /// own copy, so Active and Position set in the constructor stay separate per compactor.
        /// </summary>
        public static void InitAll(WELREVEL.Graphics.ParticleControl particleControl, WELREVEL.WallCollection wallCollection) {
            CompactorList = new Compactor[CompactorCount];

            WELREVEL.Graphics.ParticleEmitter pe = new WELREVEL.Graphics.ParticleEmitter(particleControl, new Image(TM.Load("World/smoke.png"), 4, 0), 0.001f, new Vector2(0, 15), 8, 0, 6.14f, 8);
            pe.Particle.UseAlphaFade = true;
            pe.Particle.StartAlphaFade = 4;
            pe.Particle.AlphaFadeSpeed = 2;

            Image energy = new Image(TM.Load("Recycle/Compactor/energy.png"));

            CompactorList[0] = new Compactor(TrashType.Glass, new Vector2(-560, -325), new Image(TM.Load("Recycle/Compactor/glass.png")), energy.Clone(), new Image(TM.Load("Recycle/Compactor/glass_cover.png")), 1, 200, pe, wallCollection);
            // Four 80x80 frames side by side at x 0, 80, 160 and 240, named for the health left;
            // UpdateLogoColor selects them by these exact names.
            CompactorList[0].Logo.AddAnimation("Full", 0, 0, 80, 80, 1, 0);
            CompactorList[0].Logo.AddAnimation("2/3", 80, 0, 80, 80, 1, 0);
            CompactorList[0].Logo.AddAnimation("1/3", 160, 0, 80, 80, 1, 0);
            CompactorList[0].Logo.AddAnimation("0/3", 240, 0, 80, 80, 1, 0);
            CompactorList[0].Logo.CurrentAnimationName = "Full";
            // Offsets from Position used in Draw; the cover also gets its own rotation.
            CompactorList[0].LogoPosition = new Vector2(-7.2f, 187.2f);
            CompactorList[0].CoverPosition = new Vector2(-46.8f, 219.6f);
            CompactorList[0].CoverAngle = -0.14f;


            // Cloned before construction because the constructor writes Active and Position on the
            // emitter it receives; compactor 0 keeps the template itself.
            pe = pe.Clone();
            CompactorList[1] = new Compactor(TrashType.Metal, new Vector2(-440, -325), new Image(TM.Load("Recycle/Compactor/metal.png")), energy.Clone(), new Image(TM.Load("Recycle/Compactor/metal_cover.png")), 1, 150, pe, wallCollection);
            CompactorList[1].Logo.AddAnimation("Full", 0, 0, 80, 80, 1, 0);
            CompactorList[1].Logo.AddAnimation("2/3", 80, 0, 80, 80, 1, 0);
            CompactorList[1].Logo.AddAnimation("1/3", 160, 0, 80, 80, 1, 0);
            CompactorList[1].Logo.AddAnimation("0/3", 240, 0, 80, 80, 1, 0);
            CompactorList[1].Logo.CurrentAnimationName = "Full";
            CompactorList[1].LogoPosition = new Vector2(28.8f, 130.95f);
            CompactorList[1].CoverPosition = new Vector2(-44.1f, 163.35f);
            CompactorList[1].CoverAngle = -0.1f;


            pe = pe.Clone();
            CompactorList[2] = new Compactor(TrashType.Problem, new Vector2(580, -325), new Image(TM.Load("Recycle/Compactor/hazard.png")), energy.Clone(), new Image(TM.Load("Recycle/Compactor/hazard_cover.png")), -1, 200, pe, wallCollection);
            CompactorList[2].Logo.AddAnimation("Full", 0, 0, 80, 80, 1, 0);
            CompactorList[2].Logo.AddAnimation("2/3", 80, 0, 80, 80, 1, 0);
            CompactorList[2].Logo.AddAnimation("1/3", 160, 0, 80, 80, 1, 0);
            CompactorList[2].Logo.AddAnimation("0/3", 240, 0, 80, 80, 1, 0);
            CompactorList[2].Logo.CurrentAnimationName = "Full";
            CompactorList[2].LogoPosition = new Vector2(-1.8f, 198.9f);
            CompactorList[2].CoverPosition = new Vector2(32.85f, 225);
            CompactorList[2].CoverAngle = 0.14f;


            pe = pe.Clone();
            // The last compactor takes the original energy image, since no later compactor needs
            // another clone.
            CompactorList[3] = new Compactor(TrashType.Bio, new Vector2(440, -325), new Image(TM.Load("Recycle/Compactor/bio.png")), energy, new Image(TM.Load("Recycle/Compactor/bio_cover.png")), -1, 150, pe, wallCollection);
            CompactorList[3].Logo.AddAnimation("Full", 0, 0, 80, 80, 1, 0);
            CompactorList[3].Logo.AddAnimation("2/3", 80, 0, 80, 80, 1, 0);
            CompactorList[3].Logo.AddAnimation("1/3", 160, 0, 80, 80, 1, 0);
            CompactorList[3].Logo.AddAnimation("0/3", 240, 0, 80, 80, 1, 0);
            CompactorList[3].Logo.CurrentAnimationName = "Full";
            CompactorList[3].LogoPosition = new Vector2(-16.2f, 113.85f);
            CompactorList[3].CoverPosition = new Vector2(50.85f, 155.25f);
            CompactorList[3].CoverAngle = 0.14f;


            // Gives compactors 0 and 2 a check-area Y of 125 while 1 and 3 keep 81; the lines
            // adding 0 leave the value unchanged.
            CompactorList[0].TrashCheckArea.Y += 44;
            CompactorList[1].TrashCheckArea.Y += 0;
            CompactorList[2].TrashCheckArea.Y += 44;
            CompactorList[3].TrashCheckArea.Y += 0;



            // Coordinates here are unscaled offsets that AddWall multiplies by Scale; this first
            // group has equal y at both ends, so each segment is horizontal.
            CompactorList[0].AddWall(81, 273, -100, 273, wallCollection);
            CompactorList[1].AddWall(109, 182, -100, 182, wallCollection);
            CompactorList[2].AddWall(91, 273, -91, 273, wallCollection);
            CompactorList[3].AddWall(109, 182, -109, 182, wallCollection);

            // Side segments run from the top edge at y 273 or 182 to points 163 to 237 units
            // further along y.
            CompactorList[0].AddWall(-45, 273, -91, 273 + 218, wallCollection);
            CompactorList[0].AddWall(18, 273, 81, 273 + 217, wallCollection);
            CompactorList[1].AddWall(-73, 182, -91, 182 + 173, wallCollection);
            CompactorList[1].AddWall(100, 0, 100, 182 + 173, wallCollection);
            CompactorList[2].AddWall(-64, 273, -91, 273 + 237, wallCollection);
            CompactorList[2].AddWall(55, 273, 73, 273 + 236, wallCollection);
            CompactorList[3].AddWall(-91, 0, -109, 182 + 163, wallCollection);
            CompactorList[3].AddWall(100, 182, 122, 182 + 163, wallCollection);

            CompactorList[0].AddWall(81 + 39, 273 + 257, 81, 273 + 217, wallCollection);
            CompactorList[2].AddWall(-91 - 39, 273 + 277, -91, 273 + 237, wallCollection);

            CompactorList[0].AddWall(-91, 273 + 218, -118, 273 + 218 + 173, wallCollection);
            CompactorList[1].AddWall(-91, 182 + 173, -118, 182 + 173 + 196, wallCollection);
            CompactorList[2].AddWall(73, 273 + 236, 87, 273 + 236 + 164, wallCollection);
            CompactorList[3].AddWall(122, 182 + 163, 48 + 122, 182 + 163 + 225, wallCollection);

        }

        /// <summary>
        /// A compactor counts as working only while Health is above zero.
        /// </summary>
        public static int CountWorkingCompactors() {
            int count = 0;
            for (int i = 0; i < CompactorCount; i++) count += CompactorList[i].Health > 0 ? 1 : 0;
            return count;
        }

        public static void UpdateAll(WELREVEL.World world, Player player) {
            for (int i = 0; i < CompactorCount; i++) CompactorList[i].Update(world, player);
        }

        public static void DrawAll(WELREVEL.Graphics.Camera camera) {
            for (int i = 0; i < CompactorCount; i++) CompactorList[i].Draw(camera);
        }

        /// <summary>
        /// Only logoImage, frontImage and coverImage alignment, the emitter and the default check
        /// area are set here; InitAll sets the logo, cover and area offsets afterwards.
        /// </summary>
        public Compactor(TrashType trashtypes, Vector2 position, Image frontImage, Image logoImage, Image coverImage, 
            int direction, int smokePositionY, WELREVEL.Graphics.ParticleEmitter pe, WELREVEL.WallCollection wC) {
            TrashTypes = trashtypes;
            Position = position;
            FrontImage = frontImage;
            FrontImage.Align = WELREVEL.Align.Bottom;
            Direction = direction;
            
            ParticleEmitter = pe;
            ParticleEmitter.Active = false;
            // For compactor 0 at (-560, -325) with smokePositionY 200, the emitter sits at (-560,
            // -125).
            ParticleEmitter.Position = Position + new Vector2(0, smokePositionY);


            Logo = logoImage;
            Logo.Align = WELREVEL.Align.Center;

            Cover = coverImage;
            Cover.Align = WELREVEL.Align.Bottom;

            TrashCheckArea = new Rectangle(-44, 81, 89, 40);
        }

        /// <summary>
        /// Each coordinate is multiplied by 0.45 and truncated toward zero before Position is
        /// added. For compactor 0 at (-560, -325), the point (81, 273) becomes (36, 122) and then
        /// (-524, -203).
        /// </summary>
        public void AddWall(int x, int y, int x2, int y2, WELREVEL.WallCollection wC) {
            x = (int)(x * Scale);
            y = (int)(y * Scale);
            x2 = (int)(x2 * Scale);
            y2 = (int)(y2 * Scale);
            wC.AddWall(new Vector2(Position.X + x, Position.Y + y), new Vector2(Position.X + x2, Position.Y + y2));
        }

        /// <summary>
        /// Uses the check area with 200 added to its height, so it clears more trash than Update
        /// would take in. No score or penalty is applied before Reset restores the compactor.
        /// </summary>
        public void Repair() {
            int removed = 0;
            // i - removed is the real index: each removal shifts later items down one place, so
            // the index stays put for the next check. With [a, b, c] and a removed at i = 0, i = 1
            // reads index 0, which is b.
            for (int i = 0; i - removed < TrashCollection.TrashList.Count; i++) {
                Trash trash = TrashCollection.TrashList[i - removed];

                if (WELREVEL.Func.PointInRectangle(trash.Position, 
                    new Rectangle((int)Position.X + TrashCheckArea.X, (int)Position.Y + TrashCheckArea.Y, TrashCheckArea.Width, TrashCheckArea.Height + 200))) {
                    TrashCollection.TrashList.Remove(trash);
                    removed++;
                }
            }

            Reset();
        }

        /// <summary>
        /// Restoring Health to 100 turns the logo back to "Full" and stops the smoke.
        /// </summary>
        public void Reset() {
            ParticleEmitter.Active = false;
            Health = 100;
            UpdateLogoColor();

            TakeAllTrashTypes = false;
        }

        public void Update(WELREVEL.World world, Player player) {
            // The emitter is stepped only while the compactor is broken.
            if (ParticleEmitter.Active) ParticleEmitter.Update(world);

            int removed = 0;
            for (int i = 0; i - removed < TrashCollection.TrashList.Count; i++) {
                Trash trash = TrashCollection.TrashList[i - removed];

                // The comparisons are strict, so trash exactly on the area's edge is left alone;
                // horizontally the area spans Position.X - 44 to Position.X + 45.
                if (trash.Position.X > Position.X + TrashCheckArea.X && trash.Position.X < Position.X + TrashCheckArea.X + TrashCheckArea.Width) {
                    if (trash.Position.Y > Position.Y + TrashCheckArea.Y && trash.Position.Y < Position.Y + TrashCheckArea.Y + TrashCheckArea.Height) {
                        // A broken compactor still swallows trash in its area, because the removal
                        // below runs whatever the health, but it gives no score and takes no
                        // further damage.
                        if (Health > 0) {


                            // Accepted when any bit of the compactor's mask matches the trash's
                            // type, or when TakeAllTrashTypes is set.
                            if ((TrashTypes & trash.TrashType) != 0 || TakeAllTrashTypes) {
                                // A flat 100 goes through AddScores, and the trash's own value is
                                // added straight to Scores on top of it.
                                player.AddScores(100);
                                player.Scores += trash.Scores;
                                player.SanityCounter++;
                                // Every second accepted item raises Sanity by one, capped at
                                // MaxSanity.
                                if (player.SanityCounter >= 2) {
                                    player.Sanity = Math.Min(player.Sanity + 1, player.MaxSanity);
                                    player.SanityCounter = 0;
                                }
                            } else {
                                player.ResetCombo();

                                Health -= 34;
                                player.Sanity--;
                                // This check runs only on the hit that drops Health to zero or
                                // below, so the extra sanity loss of 2 and the smoke start happen
                                // once per breakage.
                                if (Health <= 0) {
                                    ParticleEmitter.Active = true;
                                    player.Sanity -= 2;
                                }
                                UpdateLogoColor();
                            }
                        }
                        TrashCollection.TrashList.Remove(trash);
                        removed++;
                    }
                }
            }
        }

        /// <summary>
        /// The bands are: 0 or below gives "0/3", up to 34 gives "1/3", up to 68 gives "2/3", and
        /// above 68 gives "Full". The health steps 100, 66, 32 and -2 land one in each band.
        /// </summary>
        void UpdateLogoColor() {
            if (Health <= 0) {
                Logo.CurrentAnimationName = "0/3";
                return;
            }
            if (Health > 0 && Health <= 34) {
                Logo.CurrentAnimationName = "1/3";
                return;
            }
            if (Health > 34 && Health <= 68) {
                Logo.CurrentAnimationName = "2/3";
                return;
            }
            if (Health > 68) {
                Logo.CurrentAnimationName = "Full";
                return;
            }
        }

        /// <summary>
        /// The cover is drawn first so the front image covers it; the logo goes on top at Scale.
        /// </summary>
        public void Draw(WELREVEL.Graphics.Camera sB) {
            Cover.Draw(sB, Position + CoverPosition, CoverAngle);
            FrontImage.Draw(sB, Position);
            Logo.Draw(sB, Position + LogoPosition, 0, Compactor.Scale);


        }

    }
}
