/*
 * Owns the live trash list and the template list, and runs the per-frame pipeline over the live
 * trash. Update sorts trash by Y into a local order, derives TrashLevel from the pile, and lets
 * each trash react to the weapon through CheckHit. It then performs the hand throw on the
 * highlighted trash, updates the trash with the largest Y and removes dead ones. Draw renders
 * everything and counts airborne trash into ActiveCount; Init builds the templates, and Reset
 * clears only the live list.
 */
using System.Collections.Generic;
using System.Linq;
using WELREVEL.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using System;

namespace DJ_Trash_Beater
{
    static class TrashCollection
    {
        /// <summary>
        /// Upper bound on trash updated per frame; only the entries with the largest Y in the
        /// sorted order are updated, e.g. with 3200 trash, indices 200 to 3199.
        /// </summary>
        public const int TrashUpdateLimit = 3000;

        private const float OutTrashTime = 10.0f;

        /// <summary>
        /// Templates built by Init through the constructor's inGame false path; Reset leaves them
        /// in place.
        /// </summary>
        public static List<Trash> NewTrashList = new List<Trash>();

        /// <summary>
        /// Live trash, filled by the constructor's default path and pruned of dead trash at the end
        /// of Update.
        /// </summary>
        public static List<Trash> TrashList = new List<Trash>();

        public const int DefaultTrashLevel = -300;

        /// <summary>
        /// Y above which trash skips trash-trash collisions in Trash.Update; recomputed from the
        /// pile in Update and reset by the active hand.
        /// </summary>
        public static int TrashLevel = DefaultTrashLevel;

        /// <summary>
        /// Count of drawn trash that has neither collided nor landed; it is only meaningful after
        /// Draw, which rebuilds it on each call.
        /// </summary>
        public static int ActiveCount = 0;

        public static int Count
        {
            get
            {
                return TrashList.Count;
            }
        }

        /// <summary>
        /// Passed to every Trash.Update; when true, no trash-trash overlaps are resolved.
        /// </summary>
        public static bool NoCollide = false;

        /// <summary>
        /// Loads one glow image and three shared sounds, then creates each template with its own
        /// image and animations. The glow is cloned after each template because the constructor
        /// recolours the glow it is given; sharing one instance would leave every template with the
        /// last type's colour.
        /// </summary>
        public static void Init()
        {
            Image glow = new Image(TM.Load("Recycle/Trashes/glow.png"));
            Image image;
            SoundEffect metalSound = WELREVEL.SoundManager.Load("Plastic");
            SoundEffect glassSound = WELREVEL.SoundManager.Load("Glass_bowl");
            SoundEffect bioSound = WELREVEL.SoundManager.Load("Very_big_teabag");

            image = new Image(TM.Load("Recycle/Trashes/tincan.png"));
            image.AddAnimation("Whole", 1, 2, 0, 0);
            image.AddAnimation("Broken", 1, 2, 1, 0);
            image.CurrentAnimationName = "Whole";
            Trash trash = new Trash("Tin can", TrashType.Metal, image, glow, 23.0f, false);
            trash.Scale = 1.0f;
            trash.HitSound = metalSound;

            glow           = glow.Clone();


            image = new Image(TM.Load("Recycle/Trashes/glassjar.png"));
            image.AddAnimation("Whole", 1, 2, 0, 0);
            trash = new Trash("Glass jar", TrashType.Glass, image, glow, 23.0f, false);
            trash.Scale = 1.0f;
            trash.HitSound = glassSound;

            glow = glow.Clone();


            image = new Image(TM.Load("Recycle/Trashes/battery.png"));
            image.AddAnimation("Whole", 4, 2, 0, 0);
            image.AddAnimation("Broken", 4, 2, 1, 0.1f, "Broken2");
            image.AddAnimation("Broken2", 4, 3, 2, 1, 0);
            image.CurrentAnimationName = "Whole";
            trash = new Trash("Battery", TrashType.Problem, image, glow, 23.0f, false);
            trash.Scale = 1.0f;
            trash.HitSound = metalSound;

            glow = glow.Clone();

            image = new Image(TM.Load("Recycle/Trashes/teabag.png"));
            image.AddAnimation("Whole", 6, 2, 0, 0.1f);
            image.AddAnimation("Broken", 6, 2, 1, 0.1f, "Broken2");
            image.AddAnimation("Broken2", 6, 5, 2, 1, 0);
            image.CurrentAnimationName = "Whole";
            // The teabag has half the collision range of the other templates.
            trash = new Trash("Teabag", TrashType.Bio, image, glow, 11.5f, false);
            trash.Scale = 1.0f;
            trash.HitSound = bioSound;

            glow = glow.Clone();

            image = new Image(TM.Load("Recycle/Trashes/glassbowl.png"));
            image.AddAnimation("Whole", 1, 2, 0, 0);
            image.AddAnimation("Broken", 1, 2, 1, 0);
            image.CurrentAnimationName = "Whole";
            trash = new Trash("Glass bowl", TrashType.Glass, image, glow, 23.0f, false);
            trash.Scale = 1.0f;
            trash.HitSound = glassSound;

            glow = glow.Clone();


            image = new Image(TM.Load("Recycle/Trashes/SardineCan.png"));
            image.AddAnimation("Whole", 1, 2, 0, 0);
            image.AddAnimation("Broken", 1, 2, 1, 0);
            image.CurrentAnimationName = "Whole";
            trash = new Trash("Sardine can", TrashType.Metal, image, glow, 23.0f, false);
            trash.Scale = 1.0f;
            trash.HitSound = metalSound;

            glow = glow.Clone();

            image = new Image(TM.Load("Recycle/Trashes/lamp_sheet.png"));
            image.AddAnimation("Whole", 1, 2, 0, 0);
            image.AddAnimation("Broken", 1, 2, 1, 0);
            image.CurrentAnimationName = "Whole";
            trash = new Trash("Lamp", TrashType.Problem, image, glow, 23.0f, false);
            trash.Scale = 1.0f;
            trash.HitSound = metalSound;

            glow = glow.Clone();

            image = new Image(TM.Load("Recycle/Trashes/scrapmeat_sheet.png"));
            image.AddAnimation("Whole", 5, 2, 0, 0);
            image.AddAnimation("Broken", 5, 2, 1, 0.1f, "Broken2");
            image.AddAnimation("Broken2", 5, 4, 2, 1, 0);
            image.CurrentAnimationName = "Whole";
            trash = new Trash("MeatBone", TrashType.Bio, image, glow, 23.0f, false);
            trash.Scale = 1.0f;
            trash.HitSound = bioSound;

            glow = glow.Clone();


            image = new Image(TM.Load("Recycle/Trashes/banana_sheet.png"));
            image.AddAnimation("Whole", 1, 1, 0, 0);
            image.AddAnimation("Broken", 1, 1, 0, 0);
            image.CurrentAnimationName = "Whole";
            trash = new Trash("Banana", TrashType.Bio, image, glow, 23.0f, false);
            trash.Scale = 1.0f;
            trash.HitSound = bioSound;

            glow = glow.Clone();

            image = new Image(TM.Load("Recycle/Trashes/thermometer_sheet.png"));
            image.AddAnimation("Whole", 1, 1, 0, 0);
            image.AddAnimation("Broken", 1, 1, 0, 0);
            image.CurrentAnimationName = "Whole";
            trash = new Trash("Thermometer", TrashType.Problem, image, glow, 23.0f, false);
            trash.Scale = 1.0f;
            trash.HitSound = metalSound;

            glow = glow.Clone();

            image = new Image(TM.Load("Recycle/Trashes/pot_sheet"));
            image.AddAnimation("Whole", 1, 1, 0, 0);
            image.AddAnimation("Broken", 1, 1, 0, 0);
            image.CurrentAnimationName = "Whole";
            trash = new Trash("Pot", TrashType.Metal, image, glow, 23.0f, false);
            trash.Scale = 1.0f;
            trash.HitSound = metalSound;

            glow = glow.Clone();

            image = new Image(TM.Load("Recycle/Trashes/beerbottle_sheet.png"));
            image.AddAnimation("Whole", 1, 1, 0, 0);
            image.AddAnimation("Broken", 1, 1, 0, 0);
            image.CurrentAnimationName = "Whole";
            trash = new Trash("Beerbottle", TrashType.Glass, image, glow, 23.0f, false);
            trash.Scale = 1.0f;
            trash.HitSound = glassSound;
        }


        /// <summary>
        /// The level and active count are reset along with the live list, so a new round starts
        /// from the default level.
        /// </summary>
        public static void Reset()
        {
            TrashList.Clear();
            TrashLevel = DefaultTrashLevel;
            ActiveCount = 0;
        }

        public static void Update(WELREVEL.World world, Player player, WELREVEL.WallCollection wallCollection)
        {

            // Insertion sort by ascending Y: each trash goes after every already-placed trash with
            // a smaller Y, e.g. placed Ys 1 and 5 plus a new 3 give index 1 and the order [1, 3,
            // 5]. A trash with an equal Y goes before the existing ones, and the cost grows
            // quadratically with the count.
            List<Trash> trashZOrder = new List<Trash>();

            int index;

            foreach (var trash in TrashList)
            {
                index = 0;
                foreach (var trash2 in trashZOrder)
                {
                    if (trash.Position.Y > trash2.Position.Y)
                    {
                        index++;
                    }
                }
                trashZOrder.Insert(index, trash);
            }

            // With at least 20 trash, TrashLevel becomes the Y plus Range of the twentieth trash
            // from the largest-Y end; with fewer, the previous level is kept.
            if (trashZOrder.Count >= 20)
            {
                TrashLevel = (int)trashZOrder[trashZOrder.Count - 20].Position.Y + (int)trashZOrder[trashZOrder.Count - 20].Range;
            }

            // Weapon effects run from the largest Y to the smallest, before any movement this
            // frame.
            for(int i=trashZOrder.Count - 1; i>=0; i--)
            {
                trashZOrder[i].CheckHit(world, player);
            }
           

            // The hand throw needs the hand active, a highlighted target not yet thrown, and both
            // B1Hit and IsHitting. It aims by the trash's own type, where CheckHit aims by the
            // player's AngleSection, and uses the same mirrored launch.
            if((player.TheHandActivated) && (Trash.TargetNearestTrash != null) && (player.B1Hit) && (!Trash.TargetNearestTrash.HandUsed))
            {
                Trash trash = Trash.TargetNearestTrash;
                if(player.IsHitting)
                {
                    if ((trash.TrashType == TrashType.Bio) || (trash.TrashType == TrashType.Problem))
                    {
                        trash.Position.X *= -1.0f;
                    }

                    Vector2 rTarget;

                    if ((trash.TrashType == TrashType.Problem) || (trash.TrashType == TrashType.Glass))
                    {
                        rTarget = Compactor.HigherTarget;
                    }
                    else
                    {
                        rTarget = Compactor.LowerTarget;
                    }

                    float angle = 2.0f;
                    trash.Velocity = WELREVEL.Func.Vector(angle, (float)Math.Sqrt(Math.Pow(500.0f * (-trash.Position.X - rTarget.X), 2.0) / (2.0 * Math.Cos(angle) * (rTarget.Y - trash.Position.Y - Math.Tan(angle) * (-trash.Position.X - rTarget.X)))) / 13.0f);

                    if ((trash.TrashType == TrashType.Bio) || (trash.TrashType == TrashType.Problem))
                    {
                        trash.Velocity.X *= -1.0f;
                        trash.Position.X *= -1.0f;
                    }

                    // HandUsed keeps the thrown trash out of trash collisions and the hand's pull
                    // until it lands; clearing the target lets the next trash updates pick a new
                    // one.
                    trash.HandUsed = true;
                    Trash.TargetNearestTrash = null;
                }
            }

            // Dead trash is removed from TrashList while the loop walks the local sorted copy, so
            // the indices here are not shifted; a dead target is cleared so nothing keeps pointing
            // at it.
            for(int i=Math.Max(trashZOrder.Count - TrashUpdateLimit, 0); i<trashZOrder.Count; i++)
            {
                trashZOrder[i].Update(world, player, wallCollection, NoCollide);
                if (trashZOrder[i].Dead)
                {
                    if (Trash.TargetNearestTrash == trashZOrder[i])
                    {
                        Trash.TargetNearestTrash = null;
                    }
                    TrashList.Remove(trashZOrder[i]);
                }
            }
        }

        public static void Draw(Camera camera, bool typeHelp)
        {
            ActiveCount = 0;
            // Draws from the end of TrashList to the start while counting airborne trash;
            // afterwards the highlighted target is drawn again, tinted red, on top.
            for (int i = TrashList.Count; i > 0;i--)
            {
                TrashList[i-1].Draw(camera, typeHelp);
                if(!(TrashList[i-1].Collided || TrashList[i-1].OnGround))
                {
                    ActiveCount++;
                }
            }
            if(Trash.HighlightNearestTrash)
            {
                if(Trash.TargetNearestTrash != null)
                {
                    Trash.TargetNearestTrash.Image.Draw(camera, Trash.TargetNearestTrash.Position, Color.Red, Trash.TargetNearestTrash.Rotation, Trash.TargetNearestTrash.Scale);
                }
            }
        }
    }
}
