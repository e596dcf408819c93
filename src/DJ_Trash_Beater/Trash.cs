/*
 * Models one piece of sortable trash as a physics object and drives it each frame. TrashCollection
 * first calls CheckHit on each trash so the player's current weapon can change its velocity, then
 * calls Update, which integrates motion, resolves overlaps with other trash and walls, pushes
 * trash off the player's body, detects landing and costs the player Sanity. Static fields carry
 * the trash nearest the player's target from frame to frame, and per-frame collision buffers are
 * filled and averaged inside a single Update call. Construction registers each object in either
 * TrashCollection's live list or its template list.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using WELREVEL.Graphics;


namespace DJ_Trash_Beater
{
    class Trash : WELREVEL.PhysObj
    {


        /// <summary>
        /// Maps a name to its TrashType ignoring case; "class" and "glass" both give Glass, and any
        /// unmatched name gives None. A null name throws at ToLower.
        /// </summary>
        public static TrashType TrashTypeByName(string name)
        {
            switch (name.ToLower())
            {
                case ("problem"):
                    {
                        return TrashType.Problem;
                    }
                    case ("metal"):
                    {
                        return TrashType.Metal;
                    }
                    case ("class"):
                    case ("glass"):
                    {
                        return TrashType.Glass;
                    }
                    case ("bio"):
                    {
                        return TrashType.Bio;
                    }
            };

            return TrashType.None;
            
        }

        /// <summary>
        /// Rate at which RangeTimer climbs back toward 1 per unit of frame time; starting from 0 it
        /// takes a total frame time of 10 to restore the full collision range.
        /// </summary>
        public const float RangeRevertSpeed = 0.1f;

        /// <summary>
        /// Trash closest to player.Target among those not thrown by the hand, chosen during Update
        /// while HighlightNearestTrash is set; it persists across frames, is replaced only by a
        /// closer trash, and is cleared when thrown or when it dies.
        /// </summary>
        public static Trash TargetNearestTrash;
        public static bool HighlightNearestTrash = false;

        public string Name;
        public TrashType TrashType;

        public SoundEffect HitSound;
        public SoundEffect WallHitSound;

        public bool Dead;
        /// <summary>
        /// Set when the hand throw launches this trash; while set, the trash skips trash-trash
        /// collisions and the hand's pull, and the flag is cleared once it touches the ground.
        /// </summary>
        public bool HandUsed;

        public bool OnGround;
        public bool Collided;

        /// <summary>
        /// Sanity the player loses when this trash first collides with another trash or lands;
        /// PointLost limits that loss to once per trash.
        /// </summary>
        public int Points = 1;

        /// <summary>
        /// Score value, recomputed on each bat-style hit as 100 times the player's combo and never
        /// below 100.
        /// </summary>
        public int Scores = 100;


        public bool PointLost;

        public Image GlowImage;


        /// <summary>
        /// Defaults inGame to true, so the object joins the live TrashList.
        /// </summary>
        public Trash(string name, TrashType trashtype, Image image, Image glowImage, float range):
            this(name, trashtype, image, glowImage, range, true) { 
        
        }

        /// <summary>
        /// Scale factor on the trash-trash collision range: 0 while the hand is active, then rising
        /// back to 1 at RangeRevertSpeed.
        /// </summary>
        public float RangeTimer = 1.0f;

        Random Rand = new Random();

        /// <summary>
        /// Set when this trash touches a trash that is on the ground or itself rests on such a
        /// trash, so grounding spreads through a pile; it switches on the stronger ground friction
        /// in UpdateMove.
        /// </summary>
        public bool CollideToGroundObj = false;

        /// <summary>
        /// Number of overlaps recorded into the three collision arrays during the current Update;
        /// reset to 0 at the start of each Update.
        /// </summary>
        public byte CollisionCount;

        /// <summary>
        /// Contact angle, contact point and other trash for each overlap, filled in parallel at
        /// index CollisionCount and averaged after the overlap scan.
        /// </summary>
        public float[] CollisionAngle = new float[256];

        public Vector2[] CollisionPosition = new Vector2[256];

        public Trash[] CollisionTrash = new Trash[256];

        /// <summary>
        /// Centres both images and tints the glow by type, then registers the object: inGame true
        /// adds it to the live TrashList, false adds it to NewTrashList as a template.
        /// </summary>
        public Trash(string name, TrashType trashtype, Image image, Image glowImage, float range, bool inGame)
        {
            Name = name;
            TrashType = trashtype;
            Image     = image;
            Image.Align = WELREVEL.Align.Center;
            Range     = range;
            GlowImage = glowImage;

            // The colour is set on the image passed in, so each trash needs its own glow instance;
            // Init clones the glow between templates for this reason.
            GlowImage.Color = TrashTypeColors.ByTrashTypeForTrashes(trashtype);
            GlowImage.Align = WELREVEL.Align.Center;

            if(inGame)
            { 
                TrashCollection.TrashList.Add(this);
            }else{
                TrashCollection.NewTrashList.Add(this);
            }
        }


        /// <summary>
        /// Copy constructor used by Clone: the base copies the physics state, while this copies
        /// name, type, sounds and the Dead, OnGround and Collided flags and clones the glow image.
        /// Unlike the public constructor, it adds the copy to neither list.
        /// </summary>
        Trash(Trash trash):
            base(trash)
        {
            Name = trash.Name;
            TrashType = trash.TrashType;
            HitSound = trash.HitSound;
            WallHitSound = trash.WallHitSound;

            Dead = trash.Dead;
            OnGround = trash.OnGround;
            Collided = trash.Collided;

            GlowImage = trash.GlowImage.Clone();
        }


        /// <summary>
        /// Step order matters: the trash-trash pass reads CollideToGround from the first ground
        /// check, and the landing test reads it from the second ground check, taken after trash and
        /// wall corrections have moved the trash.
        /// </summary>
        public void Update(WELREVEL.World world, Player player, WELREVEL.WallCollection wallcollection, bool noCollide)
        {
            CollisionCount = 0;

            UpdateMove(world);
            UpdateGroundCollision();

            // While the hand is active the overlap range is zero; afterwards it regrows, e.g. a
            // FrameTime of 0.5 adds 0.05 per frame and reaches 1 after 20 frames.
            if (player.TheHandActivated)
            {
                RangeTimer = 0.0f;
            }
            else
            {
                RangeTimer = Math.Min(RangeTimer + RangeRevertSpeed * world.FrameTime, 1.0f);
            }
            double angle;
            Vector2 point;
            // Overlaps are resolved only when collisions are enabled, the trash is not flying from
            // a hand throw, and its Y is at or below both TrashLevel and 0, which keeps trash
            // above TrashLevel out of this scan over the whole list.
            if((!noCollide) && (!HandUsed) && (Position.Y <= TrashCollection.TrashLevel) && (Position.Y <= 0.0f))
            {
                for (int i = TrashCollection.TrashList.Count - 1; i >= 0; i--)
                {
                    var trash = TrashCollection.TrashList[i];
                    var minRange = Math.Min(trash.Range, Range) * RangeTimer;
                    // A cheap box test on both axes runs before the distance test. Only trash
                    // whose Y does not exceed this one's is tested, so for trash at different
                    // heights each pair is resolved by the one with the larger Y.
                    if ((trash != this) && (Math.Abs(trash.Position.Y - Position.Y) < minRange) && (Math.Abs(trash.Position.X - Position.X) < minRange) && (trash.Position.Y <= Position.Y))
                    {
                        var distVec = trash.Position - Position;

                        // The 0.01 margin treats pairs that are only just touching as separate.
                        if (distVec.Length() < minRange - 0.01)
                        {
                            // Grounding spreads through contact: the other trash is marked as
                            // resting on a grounded object when this one touches the ground.
                            if(CollideToGround)
                            {
                                trash.CollideToGroundObj = true;
                            }

                            Collided = true;

                            if (!PointLost)
                            {
                                PointLost = true;
                                player.Sanity -= Points;
                            }


                            // Records the contact point on the other trash's collision circle, at
                            // distance minRange along the negated angle, for averaging below.
                            angle = -WELREVEL.Func.Angle(trash.Position, Position);

                            point = trash.Position + new Vector2((float)(Math.Cos(angle)), (float)(Math.Sin(angle))) * minRange;
                            CollisionAngle[CollisionCount] = (float)angle;
                            CollisionPosition[CollisionCount] = point;
                            CollisionTrash[CollisionCount] = trash;
                            CollisionCount++;

                            // Adds spin against the horizontal motion, scaled by 0.001.
                            RotVelocity -= Velocity.X * 0.001f;
                        }
                    }
                }
            }

            // Recomputed from this frame's contacts only; it is set below if any touched trash is
            // grounded or rests on something grounded.
            CollideToGroundObj = false;
            
            // With several contacts, the angles and points are averaged, e.g. contacts at angles
            // 1.0 and 2.0 give 1.5. The trash is then placed one unit from the averaged point
            // along that angle. Its velocity is rotated by angle2, one component is damped by (1 -
            // Friction) and the other scaled by E, and the result is rotated back and reversed.
            if (CollisionCount > 0)
            {
                angle = 0.0;
                point = Vector2.Zero;

                for (int i = 0; i < CollisionCount; i++)
                {
                    angle += CollisionAngle[i];
                    point += CollisionPosition[i];
                    if(CollisionTrash[i].CollideToGround || CollisionTrash[i].CollideToGroundObj)
                    {
                        CollideToGroundObj = true;
                    }
                }

                angle /= CollisionCount;
                point /= CollisionCount;

                Position.X = point.X + (float)(Math.Cos(angle));
                Position.Y = point.Y - (float)(Math.Sin(angle));

                var angle2 = MathHelper.PiOver2 - angle;

                var realAngle = WELREVEL.Func.Angle(Velocity);

                var vecLength = Velocity.Length();

                Velocity.X = (float)(Math.Cos(realAngle + angle2)) * vecLength * (1.0f - Friction);
                Velocity.Y = (float)(Math.Sin(realAngle + angle2)) * vecLength * E;

                realAngle = WELREVEL.Func.Angle(Velocity);
                vecLength = Velocity.Length();

                Velocity.X = -(float)(Math.Cos(realAngle - angle2)) * vecLength;
                Velocity.Y = -(float)(Math.Sin(realAngle - angle2)) * vecLength;

                RotVelocity -= Velocity.X * 0.001f;
            }

            // Trash inside a box 20 wide and 100 tall, with its corner at the player's X−10,
            // Y−100, gets 0.7 of the player's horizontal speed in the opposite direction, and the
            // player is slowed by TrashFriction.
            if((!player.IgnoreTrashes) && WELREVEL.Func.PointInRectangle(Position, (int)player.Position.X - 10, (int)player.Position.Y - 100, 20, 100))
            {
                Velocity.X = player.Velocity.X * -0.7f;

                player.Velocity.X *= (1.0f - Player.TrashFriction);
            }

            UpdateWallCollision(wallcollection);

            // Ground is checked again after walls have moved the trash, so the landing test below
            // sees the final position.
            UpdateGroundCollision();

            if(CollideToGround)
            {
                HandUsed = false;

                // The first landing of a live trash plays the wall sound and costs Sanity, unless
                // a trash collision has already taken the point.
                if (!OnGround && !Dead)
                {
                    OnGround = true;
                    if (WallHitSound != null)
                    {
                        WallHitSound.Play();
                    }
                    if (!PointLost)
                    {
                        player.Sanity -= Points;
                        PointLost = true;
                    }
                }
            }

            // Runs for every updated trash, so by the end of TrashCollection.Update the target is
            // the closest non-thrown trash to player.Target, each candidate being compared against
            // the previous target's current position.
            if(HighlightNearestTrash)
            {
                if(!HandUsed)
                {
                    if(TargetNearestTrash != null)
                    {
                        if (WELREVEL.Func.Distance(player.Target, Position) < WELREVEL.Func.Distance(player.Target, TargetNearestTrash.Position))
                        {
                            TargetNearestTrash = this;
                        }
                    }else{
                        TargetNearestTrash = this;
                    }
                }
            }

            // The base update runs last, after all of this frame's velocity and position changes.
            Update(world);
        }

        /// <summary>
        /// Applies the player's current weapon to this trash. Distance is measured from
        /// player.Position, but the angle is taken from player.TargetCenter. Each weapon has its
        /// own range and angle tests, and only the bat-style branch scores, plays a sound and
        /// breaks the image.
        /// </summary>
        public void CheckHit(WELREVEL.World world, Player player)
        {
            float distance = WELREVEL.Func.Distance(Position, player.Position);
            double objAngle, playerAngle = player.Angle;
            objAngle = WELREVEL.Func.Angle(player.TargetCenter, Position);
            

            // An inactive hand behaves like the bat. A hit needs the trash strictly between
            // MinRange and MaxRange and at an angle strictly between π and 2π.
            if (player.Weapon == Weapon.Bat || (!player.TheHandActivated && player.Weapon == Weapon.TheHand))
            {
                if (distance < player.MaxRange && distance > player.MinRange && (objAngle > Math.PI) && (objAngle < MathHelper.TwoPi) && player.IsHitting)
                {

                    // A sorting section launches the trash at a compactor target: Problem and
                    // Glass go to HigherTarget, other sections to LowerTarget. Empty pops it
                    // straight with HitPower on Y, and the remaining case, None, fires it along
                    // -objAngle.
                    if((player.AngleSection != TrashType.Empty)&&(player.AngleSection != TrashType.None))
                    {

                        // Bio and Problem aim at the mirror image of the target: X is flipped, the
                        // launch is computed as for the unmirrored side, then both velocity X and
                        // position X are flipped back.
                        if ((player.AngleSection == TrashType.Bio) || (player.AngleSection == TrashType.Problem))
                        {
                            Position.X *= -1.0f;
                        }

                        Vector2 rTarget;

                        if ((player.AngleSection == TrashType.Problem) || (player.AngleSection == TrashType.Glass))
                        {
                            rTarget = Compactor.HigherTarget;
                        }
                        else
                        {
                            rTarget = Compactor.LowerTarget;
                        }

                        // The launch angle is fixed at 2.0 radians. The speed inside the square
                        // root comes from the horizontal gap (-Position.X - rTarget.X) and the
                        // vertical gap to rTarget, scaled by the constants 500 and 13.
                        float angle = 2.0f;
                        Velocity = WELREVEL.Func.Vector(angle, (float)Math.Sqrt(Math.Pow(500.0f * (-Position.X - rTarget.X), 2.0) / (2.0 * Math.Cos(angle) * (rTarget.Y - Position.Y - Math.Tan(angle) * (-Position.X - rTarget.X)))) / 13.0f);

                        if ((player.AngleSection == TrashType.Bio) || (player.AngleSection == TrashType.Problem))
                        {
                            Velocity.X *= -1.0f;
                            Position.X *= -1.0f;
                        }
                    }else
                    if (player.AngleSection == TrashType.Empty)
                    {
                        Velocity = new Vector2(0, player.HitPower);
                    }
                    else
                    {

                        Velocity = WELREVEL.Func.Vector(-objAngle, player.HitPower);
                    }

                    // Spin is 5 to 15 against the sign of the horizontal velocity; a purely
                    // vertical launch, as in the Empty case, gets none.
                    RotVelocity = (float)(5.0 + 10.0 * Rand.NextDouble()) * -Math.Sign(Velocity.X);

                    // Switches to Broken only if the image has that animation and is not already
                    // in Broken2, so a trash already in Broken2 keeps that animation.
                    if (Image.ContainsAnimation("Broken"))
                    {
                        if (Image.CurrentAnimationName != "Broken2")
                        {
                            Image.CurrentAnimationName = "Broken";
                        }
                    }

                    player.Hitted = true;


                    // A hit in the Empty section still counts as a hit but does not raise the
                    // combo; a combo of 3 gives Scores 300, and a combo of 0 gives 100.
                    if (player.AngleSection != TrashType.Empty)
                    {
                        player.AddCombo();
                    }

                    Scores = 100 * Math.Max(1, player.Combo);

                    if (HitSound != null)
                    {
                        HitSound.Play(WELREVEL.SoundManager.Volume, 1.0f, 0.0f);
                    }
                    player.MakeBang(Position);

                }
            }else
            if (player.Weapon == Weapon.Blower)
            {
                // The blower's push falls linearly from full ThrustPower at MinRange to zero at
                // MaxRange, e.g. a range of 50–150 at distance 100 gives half power, scaled by
                // frame time.
                if (distance < player.MaxRange && distance > player.MinRange && objAngle < playerAngle + player.Sector && objAngle > playerAngle - player.Sector && player.IsHitting)
                {
                    Velocity += WELREVEL.Func.Vector(-objAngle, player.ThrustPower - player.ThrustPower * (((float)(distance - player.MinRange)) / (player.MaxRange - player.MinRange))) * world.FrameTime;
                }
            }else
            if (player.Weapon == Weapon.GravityGun)
            {
                // Inside the range band the gravity gun pushes like the blower. Closer than
                // MinRange, and within a sector widened by 0.1, it makes this trash the player's
                // held trash; trash beyond MaxRange fails both tests.
                if (distance < player.MaxRange && distance > player.MinRange)
                {
                    if (objAngle < playerAngle + player.Sector && objAngle > playerAngle - player.Sector && player.IsHitting)
                    {
                        Velocity += WELREVEL.Func.Vector(-objAngle, player.ThrustPower - player.ThrustPower * (((float)(distance - player.MinRange)) / (player.MaxRange - player.MinRange))) * world.FrameTime;
                    }
                }
                else
                {
                    if (objAngle < (playerAngle + player.Sector + 0.1f) && objAngle > (playerAngle - player.Sector - 0.1f) && distance < player.MinRange && player.IsHitting)
                    {
                        player.Trash = this;
                    }
                }
            }else
            if (player.Weapon == Weapon.GrooveOMG)
            {
                // GrooveOMG works around player.Target instead of the player: it pushes along the
                // negated angle from the target while hitting, and with reversed thrust on the
                // secondary hit.
                distance = WELREVEL.Func.Distance(player.Target, Position);
                float power = -(float)WELREVEL.Func.Angle(player.Target, Position);
                if (player.IsHitting)
                {
                    Velocity += WELREVEL.Func.Vector(power, player.ThrustPower) * world.FrameTime;
                }
                else
                {
                    if (player.HitSecondary)
                    {
                        Velocity += WELREVEL.Func.Vector(power, -player.ThrustPower) * world.FrameTime;
                    }
                }

            }else
            if(player.Weapon == Weapon.TheHand)
            {
                // The activated hand gathers every non-thrown trash. Ground flags are cleared, X
                // speed is damped by 1% and nudged back by 30 outside ±280, and Y speed gains a
                // twentieth of the gap to TheHandTrashLevel, e.g. a gap of 200 adds 10, with 10%
                // damping within 100 of that level.
                if((!HandUsed) && player.TheHandActivated)
                {
                    CollideToGroundObj = false;
                    CollideToGround = false;

                    Velocity.X *= 0.99f;

                    if(Position.X < -280.0f)
                    {
                        Velocity.X += 30.0f;
                    }

                    if (Position.X > 280.0f)
                    {
                        Velocity.X -= 30.0f;
                    }



                    Velocity.Y += ((Player.TheHandTrashLevel - Position.Y) / 20.0f);

                    if(Math.Abs(Player.TheHandTrashLevel - Position.Y) < 100.0f)
                    {
                        Velocity.Y *= 0.9f;
                    }
        
                    // TrashCollection.Update computes TrashLevel before calling CheckHit, so this
                    // reset holds for the trash updates of the same frame.
                    TrashCollection.TrashLevel = TrashCollection.DefaultTrashLevel;
                }
            }
        }




        /// <summary>
        /// Gravity is scaled by Mass and frame time before position is integrated. Air friction is
        /// ten times stronger for trash touching the ground or a grounded object, and spin damping
        /// is twenty times stronger once the trash has landed or collided.
        /// </summary>
        protected void UpdateMove(WELREVEL.World world)
        {
            Velocity.Y += WELREVEL.World.Gravity * world.FrameTime * Mass;

            if((CollideToGroundObj) || (CollideToGround))
            {
                Position += Velocity * world.FrameTime;
                Velocity *= (1f - AirFriction*world.FrameTime*10.0f);
            }else
            {
                Position += Velocity * world.FrameTime;
                Velocity *= (1f - AirFriction * world.FrameTime);
            }
            Rotation += RotVelocity * world.FrameTime;
            if (OnGround || Collided || CollideToGroundObj || CollideToGround)
            {
                RotVelocity *= (1f - AirFriction * world.FrameTime * 20.0f);
            }
            else
            {
                RotVelocity *= (1f - AirFriction * world.FrameTime);
            }
        }

        /// <summary>
        /// Pushes the trash out of each wall closer than Range and bounces it. A TrashWall whose
        /// TrashTypes flags share a bit with this trash's type is skipped, so matching trash passes
        /// through it.
        /// </summary>
        protected override void UpdateWallCollision(WELREVEL.WallCollection wallCollection)
        {
            Vector2 point;
            float distance;
            foreach (WELREVEL.Wall wall in wallCollection.WallList)
            {
                if (!(wall is TrashWall) || ((((TrashWall)wall).TrashTypes & this.TrashType) == 0))
                {
                point = wall.ClosestPointLineSegment(Position);
                distance = WELREVEL.Func.Distance(Position, point);

                if (distance < Range)
                {
                    if(!Collided)
                    {
                        Collided = true;
                    }

                    double pointAngle = WELREVEL.Func.Angle(point, Position);
                    // Places the trash exactly Range from the closest point, keeping the same
                    // direction. It then damps one velocity component by (1 - Friction) and scales
                    // the other by E in a rotated frame, as in the trash-trash bounce, reversing
                    // only Y on the way back.
                    Position.X = point.X + (float)(Math.Cos(pointAngle)) * Range;
                    Position.Y = point.Y - (float)(Math.Sin(pointAngle)) * Range;

                    double angle = MathHelper.PiOver2 - pointAngle;

                    double realAngle = WELREVEL.Func.Angle(Velocity);
                    float vecLength = Velocity.Length();

                    Velocity.X = (float)(Math.Cos(realAngle + angle)) * vecLength * (1.0f - Friction);
                    Velocity.Y = (float)(Math.Sin(realAngle + angle)) * vecLength * E;

                    realAngle = WELREVEL.Func.Angle(Velocity);
                    vecLength = Velocity.Length();

                    Velocity.X = (float)(Math.Cos(realAngle - angle)) * vecLength;
                    Velocity.Y = -(float)(Math.Sin(realAngle - angle)) * vecLength;
                }
                }
            }
        }

        /// <summary>
        /// The type-coloured glow is drawn under the trash only while the trash is airborne and
        /// typeHelp is on.
        /// </summary>
        public void Draw(WELREVEL.Graphics.Camera sB, bool typeHelp)
        {

            if ((!Collided) && (!OnGround))
            {
                if(typeHelp)
                {
                    GlowImage.Draw(sB, Position, Rotation, Scale);
                }
            }

            base.Draw(sB);
        }

        public Trash Clone()
        {
            return new Trash(this);
        }

    }
}
