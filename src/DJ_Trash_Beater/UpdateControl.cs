/*
 * Runs an upgrade-purchase overlay: a radial menu centred on the screen with four trees of two
 * upgrades each, priced by the eight-entry PointNeed array. Update advances the spin and filter
 * timers, reads mouse hotspots and named input events, and opens one tree at a time. On an
 * affordable pick it hides the overlay, writes the pick's 1-based number into ActiveUpdate and
 * TakeUpdate, and starts a fade. Draw renders the same state each frame, greying or covering
 * options that CanBuy and CanShowTree reject, and after a purchase fades out the chosen logo while
 * TakeTimer runs down. A zero PointNeed entry counts as taken, and ActiveUpdate stays nonzero only
 * until the next Update call.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using WELREVEL;
using WELREVEL.Graphics;
using WELREVEL.Input;

namespace DJ_Trash_Beater
{
    /// <summary>
    /// Holds all overlay state; Update and Draw must be called each frame in turn for the
    /// animations and the one-frame ActiveUpdate signal to behave as described below.
    /// </summary>
    class UpdateControl
    {
        /// <summary>
        /// Price of each upgrade, indexed by upgrade number minus one: entries 0–1 belong to the Up
        /// tree, 2–3 Right, 4–5 Down and 6–7 Left, matching tree*2 and tree*2+1 in CanShowTree.
        /// Zero means taken. Clone gives this instance its own array, so changing an entry never
        /// alters DefaultPointNeed.
        /// </summary>
        public int[] PointNeed = (int[])DefaultPointNeed.Clone();
        /// <summary>
        /// When false, Update and Draw both take the hidden path even if Show is set.
        /// </summary>
        public bool CanBuyAny = true;

        /// <summary>
        /// Offset on each axis from Position to an open tree's upgrade slots; e.g. the Up tree's
        /// left slot sits at (-200, -200).
        /// </summary>
        const float Dis = 200;
        /// <summary>
        /// Distance, 260, from Position to each tree logo and to the centre of its 65-unit click
        /// hotspot in the closed menu.
        /// </summary>
        const float lDis = Dis + 60;
        /// <summary>
        /// Rotation rates multiplied by world.FrameTime and added each Update; the mid circle's
        /// negative rate turns it opposite to the other two.
        /// </summary>
        public const float ICRSpeed = 0.1f;
        public const float OCRSpeed = 1.1f;
        public const float MCRSpeed = -0.1f;
        /// <summary>
        /// Rate at which OCircleScale moves toward 1 while a tree is open and toward 0 while none
        /// is; at 4 the full change takes a quarter of one FrameTime unit.
        /// </summary>
        public const float OCSSpeed = 4;
        /// <summary>
        /// Rate for OCLightAlpha; at 1 a full fade takes one FrameTime unit, four times longer than
        /// the ring's scale change.
        /// </summary>
        public const float LightAlphaSpeed = 1;
        /// <summary>
        /// Draw scale shared by most overlay sprites; the filter frames and info signs draw at 1
        /// instead.
        /// </summary>
        public const float Scale = 0.7f;
        /// <summary>
        /// Length of the filter cycle; Draw splits 0 to 1 into thirds for F1, F2 and F3.
        /// </summary>
        public const float FilterTime = 1f;
        /// <summary>
        /// Starting value of TakeTimer after a purchase; because the timer doubles as the fade
        /// alpha, 1 starts the logo fully opaque.
        /// </summary>
        public const float TakeTime = 1f;
        /// <summary>
        /// Textures are loaded once in the constructor through TM.Load.
        /// </summary>
        public Texture2D MidCircle;
        public Texture2D InnerCircle;
        public Texture2D OuterCircle;
        public Texture2D OuterCircleLight;
        public Texture2D Plate;
        /// <summary>
        /// Logo1 to Logo4 are drawn at the Up, Right, Down and Left tree positions respectively.
        /// </summary>
        public Texture2D Logo1;
        public Texture2D Logo2;
        public Texture2D Logo3;
        public Texture2D Logo4;
        /// <summary>
        /// LogoXY is the art for upgrade number 2(X-1)+Y; e.g. Logo32 is upgrade 6, priced by
        /// PointNeed[5], in the Down tree.
        /// </summary>
        public Texture2D Logo11;
        public Texture2D Logo21;
        public Texture2D Logo31;
        public Texture2D Logo41;
        public Texture2D Logo12;
        public Texture2D Logo22;
        public Texture2D Logo32;
        public Texture2D Logo42;
        public Texture2D PriceSign;
        public Texture2D UpdateCover;
        public Texture2D TakenText;
        public Texture2D TakenBack;
        /// <summary>
        /// Drawn over the Left tree's lower slot in place of its price while CanBuy(6) fails.
        /// </summary>
        public Texture2D InfHandCover;
        /// <summary>
        /// Full-screen frames cycled behind the overlay by FilterTimer.
        /// </summary>
        public Texture2D F1;
        public Texture2D F2;
        public Texture2D F3;
        public Texture2D StatusSign;


        /// <summary>
        /// Side panels drawn 250 units beyond the open tree's slots, numbered like the LogoXY
        /// textures.
        /// </summary>
        public Texture2D InfoSign11;
        public Texture2D InfoSign12;
        public Texture2D InfoSign21;
        public Texture2D InfoSign22;
        public Texture2D InfoSign31;
        public Texture2D InfoSign32;
        public Texture2D InfoSign41;
        public Texture2D InfoSign42;

        /// <summary>
        /// Keyboard and gamepad prompt glyphs; the ButtonW, ButtonA, ButtonS and ButtonD properties
        /// choose within each pair.
        /// </summary>
        public Texture2D RedD;
        public Texture2D RedB;
        public Texture2D YellowW;
        public Texture2D YellowY;
        public Texture2D BlueA;
        public Texture2D BlueX;
        public Texture2D GreenS;
        public Texture2D GreenA;

        /// <summary>
        /// Angles in radians, accumulated each Update without wrapping.
        /// </summary>
        public float MCRotation = 0;
        public float OCRotation = 0;
        public float ICRotation = 0;
        /// <summary>
        /// Screen centre set in the constructor; every hotspot and sprite is placed relative to it,
        /// and this class never recomputes it.
        /// </summary>
        public Vector2 Position;
        /// <summary>
        /// Which tree is open; None shows the four-tree menu.
        /// </summary>
        public Direction CircleOpen = Direction.None;
        /// <summary>
        /// Scale of the outer ring, kept between 0 and 1, so the ring is invisible while no tree is
        /// open.
        /// </summary>
        public float OCircleScale = 0;
        /// <summary>
        /// Alpha of the light that points at the open tree, kept between 0 and 1.
        /// </summary>
        public float OCLightAlpha = 0;
        /// <summary>
        /// Must be set from outside for the overlay to appear; Update clears it after a purchase.
        /// </summary>
        public bool Show;
        /// <summary>
        /// 1-based number of the upgrade picked in the latest Update, or 0. The next Update call
        /// resets it and, if it was nonzero, hides the overlay again.
        /// </summary>
        public byte ActiveUpdate = 0;
        /// <summary>
        /// Position in the filter cycle, from 0 up to FilterTime.
        /// </summary>
        public float FilterTimer = 0;

        /// <summary>
        /// Remaining time of the post-purchase fade; Update counts it down to 0 on every call.
        /// </summary>
        public float TakeTimer = 0;
        /// <summary>
        /// Upgrade number whose logo fades out; unlike ActiveUpdate it keeps its value until Reset
        /// or the next purchase.
        /// </summary>
        public byte TakeUpdate;

        /// <summary>
        /// Prompt for the W direction: the keyboard texture, or the gamepad one while
        /// Inputs.ControlGamepad is set; ButtonA, ButtonS and ButtonD follow the same rule with
        /// their own pair.
        /// </summary>
        public Texture2D ButtonW
        {
            get
            {
                if (!Inputs.ControlGamepad) return YellowW;
                return YellowY;
            }
        }

        public Texture2D ButtonA
        {
            get
            {
                if (!Inputs.ControlGamepad) return BlueA;
                return BlueX;
            }
        }

        public Texture2D ButtonS
        {
            get
            {
                if (!Inputs.ControlGamepad) return GreenS;
                return GreenA;
            }
        }

        public Texture2D ButtonD
        {
            get
            {
                if (!Inputs.ControlGamepad) return RedD;
                return RedB;
            }
        }

        /// <summary>
        /// Centres the overlay on the given screen and loads every texture the overlay draws.
        /// </summary>
        public UpdateControl(Screen screen)
        {
            Position = new Vector2(screen.Width / 2, screen.Height / 2);

            InnerCircle = TM.Load("Update/SmallCircle.png");
            MidCircle = TM.Load("Update/MidCircle.png");
            OuterCircle = TM.Load("Update/BigCircle.png");
            OuterCircleLight = TM.Load("Update/BigCircleLight.png");


            RedB = TM.Load("Update/RB.png");
            RedD = TM.Load("Update/RD.png");
            YellowY = TM.Load("Update/YY.png");
            YellowW = TM.Load("Update/YW.png");
            BlueX = TM.Load("Update/BX.png");
            BlueA = TM.Load("Update/BA.png");
            GreenA = TM.Load("Update/GA.png");
            GreenS = TM.Load("Update/GS.png");

            
            Plate = TM.Load("Update/UpdateBox.png");

            Logo1 = TM.Load("Update/uu1.png");
            Logo2 = TM.Load("Update/uu2.png");
            Logo3 = TM.Load("Update/uu3.png");
            Logo4 = TM.Load("Update/uu4.png");

            Logo11 = TM.Load("Update/uu11.png");
            Logo21 = TM.Load("Update/uu21.png");
            Logo31 = TM.Load("Update/uu31.png");
            Logo41 = TM.Load("Update/uu41.png");

            Logo12 = TM.Load("Update/uu12.png");
            Logo22 = TM.Load("Update/uu22.png");
            Logo32 = TM.Load("Update/uu32.png");
            Logo42 = TM.Load("Update/uu42.png");

            PriceSign = TM.Load("Update/uPrice.png");

            InfoSign11 = TM.Load("Update/Info_1_1.png");
            InfoSign12 = TM.Load("Update/Info_1_2.png");

            InfoSign21 = TM.Load("Update/Info_2_1.png");
            InfoSign22 = TM.Load("Update/Info_2_2.png");

            InfoSign31 = TM.Load("Update/Info_3_1.png");
            InfoSign32 = TM.Load("Update/Info_3_2.png");

            InfoSign41 = TM.Load("Update/Info_4_1.png");
            InfoSign42 = TM.Load("Update/Info_4_2.png");
            
            StatusSign = TM.Load("Update/uStatus");

            UpdateCover = TM.Load("Update/uc.png");

            TakenText = TM.Load("Update/utt.png");
            TakenBack = TM.Load("Update/ut.png");

            InfHandCover = TM.Load("Update/uuc.png");

            F1 = TM.Load("Update/filter_01.png");
            F2 = TM.Load("Update/filter_02.png");
            F3 = TM.Load("Update/filter_03.png");

        }


        /// <summary>
        /// Restores the default prices, so every upgrade counts as untaken again, and stops any
        /// fade; Show, CircleOpen and the rotations keep their values.
        /// </summary>
        public void Reset()
        {
            PointNeed = (int[])DefaultPointNeed.Clone();
            TakeTimer = 0;
            TakeUpdate = 0;
        }

        /// <summary>
        /// Per-frame input and animation step. A purchase in one call leaves ActiveUpdate nonzero
        /// for other code until the next call, and player.Money is only compared against prices
        /// here, never changed.
        /// </summary>
        public void Update(World world, Player player)
        {
            // Keeps the overlay hidden in the call after a purchase, even if Show was set again in
            // between.
            if (ActiveUpdate != 0)
            {
                Show = false;
            }
            ActiveUpdate = 0;
            if (Show && CanBuyAny)
            {
                // FilterTimer advances by FrameTime times FilterTime and wraps to 0 once past
                // FilterTime; e.g. at FrameTime 0.4 it goes 0.4, 0.8, then 1.2 becomes 0.
                FilterTimer += world.FrameTime *FilterTime;
                if (FilterTimer > FilterTime) FilterTimer = 0;
                MCRotation += MCRSpeed * world.FrameTime;
                OCRotation += OCRSpeed * world.FrameTime;
                ICRotation += ICRSpeed * world.FrameTime;

                
                // With no tree open, each tree's hotspot or direction event may open it if
                // CanShowTree allows. The checks run in order, so when several fire in one call
                // the last wins: Right over Left over Down over Up.
                if (CircleOpen == Direction.None)
                {
                    // Up opens tree 0, covering PointNeed[0] and [1].
                    if ((GetMouse(new Vector2(0, -lDis), 65) || Inputs.OnEvent("UpdateW")))
                    {
                        if (CanShowTree(0, player.Money))
                            CircleOpen = Direction.Up;
                    }
                    // Down opens tree 2, covering PointNeed[4] and [5].
                    if ((GetMouse(new Vector2(0, lDis), 65) || Inputs.OnEvent("UpdateS")))
                    {
                        if (CanShowTree(2, player.Money))
                            CircleOpen = Direction.Down;
                    }
                    // Left opens tree 3, covering PointNeed[6] and [7].
                    if ((GetMouse(new Vector2(-lDis, 0), 65) || Inputs.OnEvent("UpdateA")))
                    {
                        if (CanShowTree(3, player.Money))
                            CircleOpen = Direction.Left;
                    }
                    // Right opens tree 1, covering PointNeed[2] and [3].
                    if ((GetMouse(new Vector2(lDis, 0), 65) || Inputs.OnEvent("UpdateD")))
                    {
                        if (CanShowTree(1, player.Money))
                            CircleOpen = Direction.Right;
                    }
                    // While closed, the ring and light shrink back toward 0, clamped there.
                    OCircleScale = Math.Max(OCircleScale - OCSSpeed * world.FrameTime, 0);
                    OCLightAlpha = Math.Max(OCLightAlpha - LightAlphaSpeed * world.FrameTime, 0);
                }
                else
                {
                    // While open they grow toward 1; e.g. at FrameTime 0.1 the scale goes 0.4,
                    // 0.8, 1 while the alpha reaches only 0.3.
                    OCircleScale = Math.Min(OCircleScale + OCSSpeed * world.FrameTime, 1);
                    OCLightAlpha = Math.Min(OCLightAlpha + LightAlphaSpeed * world.FrameTime, 1);

                    // Each open tree offers its two slots on the keys beside it and closes on the
                    // opposite key or a click within 130 of the centre. A successful buy hides the
                    // overlay, sets ActiveUpdate and TakeUpdate to the slot index plus one and
                    // starts the fade.
                    if (CircleOpen == Direction.Up)
                    {
                        // Up tree left slot: PointNeed[0], upgrade 1.
                        if ((GetMouse(new Vector2(-Dis, -Dis), 65) || Inputs.OnEvent("UpdateA")))
                        {
                            if (CanBuy(0, player.Money))
                            {
                                Show = false;
                                ActiveUpdate = TakeUpdate = 1;
                                TakeTimer = TakeTime;
                            }
                        }
                        // Up tree right slot: PointNeed[1], upgrade 2.
                        if ((GetMouse(new Vector2(Dis, -Dis), 65) || Inputs.OnEvent("UpdateD")))
                        {
                            
                            if (CanBuy(1, player.Money))
                            {
                                Show = false;
                                ActiveUpdate = TakeUpdate = 2;
                                TakeTimer = TakeTime;
                            }
                            
                        }
                        // Closes the Up tree; since CircleOpen becomes None, the later branches
                        // skip this call.
                        if ((GetMouse(Vector2.Zero, 130) || Inputs.OnEvent("UpdateS")))
                        {
                            CircleOpen = Direction.None;
                        }
                    }
                    // Down tree: UpdateA buys index 5, the left slot and upgrade 6; UpdateD buys
                    // index 4, the right slot and upgrade 5; UpdateW closes.
                    if (CircleOpen == Direction.Down)
                    {
                        if ((GetMouse(new Vector2(-Dis, Dis), 65) || Inputs.OnEvent("UpdateA")))
                        {
                            if (CanBuy(5, player.Money))
                            {
                                Show = false;
                                ActiveUpdate = TakeUpdate = 6;
                                TakeTimer = TakeTime;
                            }
                        }
                        if ((GetMouse(new Vector2(Dis, Dis), 65) || Inputs.OnEvent("UpdateD")))
                        {
                            
                            if (CanBuy(4, player.Money))
                            {
                                Show = false;
                                ActiveUpdate =TakeUpdate = 5;
                                TakeTimer = TakeTime;
                            }
                            
                        }
                        if ((GetMouse(Vector2.Zero, 130) || Inputs.OnEvent("UpdateW")))
                        {
                            CircleOpen = Direction.None;
                        }
                    }
                    // Left tree: UpdateW buys index 7, the top slot; UpdateS buys index 6, the
                    // bottom slot, which CanBuy also ties to index 3 being taken; UpdateD closes.
                    if (CircleOpen == Direction.Left)
                    {
                        if ((GetMouse(new Vector2(-Dis, -Dis), 65) || Inputs.OnEvent("UpdateW")))
                        {
                            if (CanBuy(7, player.Money))
                            {
                                Show = false;
                                ActiveUpdate = TakeUpdate = 8;
                                TakeTimer = TakeTime;
                            }
                        }
                        if ((GetMouse(new Vector2(-Dis, Dis), 65) || Inputs.OnEvent("UpdateS")))
                        {
                            if (CanBuy(6, player.Money))
                            {
                                Show = false;
                                ActiveUpdate = TakeUpdate = 7;
                                TakeTimer = TakeTime;
                            }
                        }
                        if ((GetMouse(Vector2.Zero, 130) || Inputs.OnEvent("UpdateD")))
                        {
                            CircleOpen = Direction.None;
                        }
                    }
                    // Right tree: UpdateW buys index 2, the top slot; UpdateS buys index 3, the
                    // bottom slot; UpdateA closes.
                    if (CircleOpen == Direction.Right)
                    {
                        if ((GetMouse(new Vector2(Dis, -Dis), 65) || Inputs.OnEvent("UpdateW")))
                        {
                            if (CanBuy(2, player.Money))
                            {
                                Show = false;
                                ActiveUpdate = TakeUpdate = 3;
                                TakeTimer = TakeTime;
                            }
                        }
                        if ((GetMouse(new Vector2(Dis, Dis), 65) || Inputs.OnEvent("UpdateS")))
                        {
                            if (CanBuy(3, player.Money))
                            {
                                Show = false;
                                ActiveUpdate = TakeUpdate =4;
                                TakeTimer = TakeTime;
                            }
                        }
                        if ((GetMouse(Vector2.Zero, 130) || Inputs.OnEvent("UpdateA")))
                        {
                            CircleOpen = Direction.None;
                        }
                    }
                }
            }
            else
            {
                // Hidden or disabled: collapse the tree, ring and light at once, so the next
                // showing starts from the four-tree menu.
                CircleOpen = Direction.None;
                OCircleScale = 0;
                OCLightAlpha = 0;
            }
            // Runs whether or not the overlay is shown, so a purchase fade continues while hidden;
            // e.g. TakeTimer 1 at FrameTime 0.25 reaches 0 after four calls.
            TakeTimer = Math.Max(TakeTimer - world.FrameTime,0);
        }


        /// <summary>
        /// True when the mouse lies strictly within dis of Position plus the offset and
        /// MouseControl reports Mouse1 as WasUp; e.g. offset (0, -260) with dis 65 is the Up tree
        /// logo's circle.
        /// </summary>
        bool GetMouse(Vector2 position, int dis)
        {
            if (Func.Distance(Position + position, MouseControl.MouseV()) < dis && MouseControl.GetState(MouseButton.Mouse1) == State.WasUp)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Buyable means points covers the price and the price is nonzero, so the upgrade is not
        /// taken. Indices outside 0 to 7 throw at the array access.
        /// </summary>
        public bool CanBuy(byte update, int points)
        {
            if (update == 6)
            {
                // Index 6 also needs index 3 taken; e.g. with 500 points and PointNeed[3] still
                // 200, CanBuy(6) is false.
                return points >= PointNeed[update] && PointNeed[update] != 0 && PointNeed[3] == 0;
            }
            return points >= PointNeed[update] && PointNeed[update] != 0;
        }
        /// <summary>
        /// Checks the upgrade picked in the latest Update, so it is only meaningful while
        /// ActiveUpdate is nonzero; for 0 the byte cast of 0 - 1 gives 255, past the eight entries.
        /// </summary>
        public bool CanBuy(int points)
        {
            return CanBuy((byte)(ActiveUpdate-1), points);
        }

        /// <summary>
        /// True when at least one of the tree's two upgrades is untaken and affordable; tree n
        /// covers indices 2n and 2n+1.
        /// </summary>
        public bool CanBuyTree(byte tree, int points)
        {
            return (points >= PointNeed[tree * 2] && PointNeed[tree * 2] != 0) || (points >= PointNeed[tree * 2 + 1] && PointNeed[tree * 2 + 1] != 0);
        }

        /// <summary>
        /// Looser than CanBuyTree: a slot counts if it is affordable or already taken, so a tree
        /// whose upgrades are both taken still opens. E.g. 150 points against tree 1's default 200
        /// and 200 gives false; once PointNeed[2] is 0 it gives true.
        /// </summary>
        public bool CanShowTree(byte tree, int points)
        {
            return (points >= PointNeed[tree * 2] || PointNeed[tree * 2] == 0) || (points >= PointNeed[tree * 2 + 1] || PointNeed[tree * 2 + 1] == 0);
        }

        /// <summary>
        /// Taken means the price entry has reached zero.
        /// </summary>
        bool IsTaken(byte update)
        {
            return PointNeed[update] == 0;
        }

        /// <summary>
        /// Price of the upgrade picked this frame, for reading before the next Update clears
        /// ActiveUpdate; 0 when none was picked.
        /// </summary>
        public int NeedPoints
        {
            get
            {
                if (ActiveUpdate != 0)
                {
                    return PointNeed[ActiveUpdate - 1];
                }
                return 0;
            }
        }

        /// <summary>
        /// Starting prices, two per tree in the order Up, Right, Down, Left; being static, every
        /// instance and every Reset copies the same values.
        /// </summary>
        static int[] DefaultPointNeed = new int[8]{100, 100, 200, 200, 300, 300, 400, 400};

        /// <summary>
        /// Draws either the full overlay, when Show and CanBuyAny hold, or the fading logo of the
        /// last purchase. Apart from fresh CanBuy and CanShowTree checks against player.Money it
        /// only reads state left by Update, so grey or covered options are the ones Update would
        /// refuse in the same frame.
        /// </summary>
        public void Draw(Screen screen, Player player, SpriteFont Font, SpriteFont Font2)
        {
            if (Show && CanBuyAny)
            {
                // Thirds of the cycle choose the frame; e.g. FilterTimer 0.5 draws F2. These
                // bounds are fixed, so they rely on FilterTime being 1.
                if (FilterTimer >= 0 && FilterTimer < 0.3333)
                {
                    screen.Draw(F1, new Vector2(0, 0), Align.None, new Color(1f, 1f, 1f, 1f), 0, 1);
                }
                else if (FilterTimer >= 0.3333 && FilterTimer < 0.6666)
                {
                    screen.Draw(F2, new Vector2(0, 0), Align.None, new Color(1f, 1f, 1f, 1f), 0, 1);
                }
                else if (FilterTimer >= 0.6666 && FilterTimer <= 1)
                {
                    screen.Draw(F3, new Vector2(0, 0), Align.None, new Color(1f, 1f, 1f, 1f), 0, 1);
                }

                // Outer ring scaled by OCircleScale, so it grows from nothing when a tree opens.
                screen.Draw(OuterCircle, Position, Align.Center, Color.White, OCRotation, OCircleScale);
                // The light points toward the open tree: anchored at its top edge 45 units out,
                // rotated by Pi, 0, Pi/2 or 3Pi/2 for Up, Down, Left and Right, and faded in by
                // OCLightAlpha.
                if (CircleOpen == Direction.Up)
                {
                    screen.Draw(OuterCircleLight, Position + new Vector2(0, -45), Align.Top, Func.MixColors(Color.White, new Color(1, 1, 1, OCLightAlpha)), MathHelper.Pi, UpdateControl.Scale);
                }
                if (CircleOpen == Direction.Down)
                {
                    screen.Draw(OuterCircleLight, Position + new Vector2(0, 45), Align.Top, Func.MixColors(Color.White, new Color(1, 1, 1, OCLightAlpha)), 0, UpdateControl.Scale);
                }
                if (CircleOpen == Direction.Left)
                {
                    screen.Draw(OuterCircleLight, Position + new Vector2(-45, 0), Align.Top, Func.MixColors(Color.White, new Color(1, 1, 1, OCLightAlpha)), MathHelper.PiOver2, UpdateControl.Scale);
                }
                if (CircleOpen == Direction.Right)
                {
                    screen.Draw(OuterCircleLight, Position + new Vector2(45, 0), Align.Top, Func.MixColors(Color.White, new Color(1, 1, 1, OCLightAlpha)), MathHelper.Pi * 1.5f, UpdateControl.Scale);
                }


                // Four plates 90 units from the centre, rotated with the same angles as the light
                // so each faces its own direction.
                float Shift = 90;

                screen.Draw(Plate, Position + new Vector2(0, -Shift), Align.Top, Color.White, MathHelper.Pi, UpdateControl.Scale);
                screen.Draw(Plate, Position + new Vector2(0, Shift), Align.Top, Color.White, 0, UpdateControl.Scale);
                screen.Draw(Plate, Position + new Vector2(-Shift, 0), Align.Top, Color.White, MathHelper.PiOver2, UpdateControl.Scale);
                screen.Draw(Plate, Position + new Vector2(Shift, 0), Align.Top, Color.White, MathHelper.Pi * 1.5f, UpdateControl.Scale);
                
                
                screen.Draw(MidCircle, Position, Align.Center, Color.White, MCRotation, UpdateControl.Scale);
                screen.Draw(InnerCircle, Position, Align.Center, Color.White, ICRotation, UpdateControl.Scale);
                // Dimmed tint for buttons whose action Update would refuse.
                Color Gray = new Color(120, 120, 120);
                if (CircleOpen != Direction.None)
                {
                    // Up tree: both buy buttons are tinted by CanBuy, the S prompt closes the
                    // tree, and prices sit above the slots.
                    if (CircleOpen == Direction.Up)
                    {
                        
                        screen.Draw(ButtonA, Position + new Vector2(-80, -Dis), Align.Center, (CanBuy(0, player.Money) ? Color.White : Gray), 0, Scale);
                        screen.Draw(ButtonD, Position + new Vector2(80, -Dis), Align.Center, CanBuy(1, player.Money) ? Color.White : Gray, 0, Scale);
                        screen.Draw(ButtonS, Position + new Vector2(0, -150), Align.Center, Color.White, 0, Scale);
                        screen.Draw(Logo11, Position + new Vector2(-Dis, -Dis), Align.Center, Color.White, 0, Scale);
                        screen.Draw(Logo12, Position + new Vector2(Dis, -Dis), Align.Center, Color.White, 0, Scale);
                        screen.Draw(PriceSign, Position + new Vector2(-Dis, -Dis - 75), Align.Center, Color.White, 0 ,Scale);
                        screen.DrawString(Font, PointNeed[0].ToString(), Position + new Vector2(-Dis, -Dis - 85), Align.Center, Color.White);
                        // Slot 1 shows the taken badge in place of its price once PointNeed[1] is
                        // zero.
                        if (IsTaken(1))
                        {
                            screen.Draw(TakenBack, Position + new Vector2(Dis - 5, -Dis + 5), Align.Center, Color.White, 0, Scale);
                            screen.Draw(TakenText, Position + new Vector2(Dis - 5, -Dis + 5), Align.Center, Color.White, 0, Scale);
                        }
                        else
                        {
                            screen.Draw(PriceSign, Position + new Vector2(Dis, -Dis - 75), Align.Center, Color.White, 0, Scale);
                            screen.DrawString(Font, PointNeed[1].ToString(), Position + new Vector2(Dis, -Dis - 85), Align.Center, Color.White);
                        }
                        screen.Draw(InfoSign11, Position + new Vector2(-Dis - 250, -Dis), Align.Center, Color.White, 0, 1);
                        screen.Draw(InfoSign12, Position + new Vector2(Dis + 250, -Dis), Align.Center, Color.White, 0, 1);
                    }
                    if (CircleOpen == Direction.Down)
                    {
                        screen.Draw(ButtonA, Position + new Vector2(-80, Dis), Align.Center, CanBuy(5, player.Money) ? Color.White : Gray, 0, Scale);
                        screen.Draw(ButtonD, Position + new Vector2(80, Dis), Align.Center, CanBuy(4, player.Money) ? Color.White : Gray, 0, Scale);
                        screen.Draw(ButtonW, Position + new Vector2(0, 150), Align.Center, Color.White, 0, Scale);

                        screen.Draw(Logo31, Position + new Vector2(Dis, Dis), Align.Center, Color.White, 0, Scale);
                        screen.Draw(Logo32, Position + new Vector2(-Dis, Dis), Align.Center, Color.White, 0, Scale);
                        // Badge backs are rotated toward their corner while the text stays
                        // upright, and prices below the slots use a sign flipped by Pi.
                        if (IsTaken(4))
                        {
                            screen.Draw(TakenBack, Position + new Vector2(Dis - 5, Dis - 5), Align.Center, Color.White, MathHelper.PiOver2, Scale);
                            screen.Draw(TakenText, Position + new Vector2(Dis - 5, Dis - 5), Align.Center, Color.White, 0, Scale);
                        }
                        else
                        {
                            screen.Draw(PriceSign, Position + new Vector2(Dis, Dis + 75), Align.Center, Color.White, MathHelper.Pi, Scale);
                            screen.DrawString(Font, PointNeed[4].ToString(), Position + new Vector2(Dis, Dis + 85), Align.Center, Color.White);
                        }
                        if (IsTaken(5))
                        {
                            screen.Draw(TakenBack, Position + new Vector2(-Dis - 5, Dis - 5), Align.Center, Color.White, MathHelper.Pi, Scale);
                            screen.Draw(TakenText, Position + new Vector2(-Dis - 5, Dis - 5), Align.Center, Color.White, 0, Scale);
                        }
                        else
                        {
                            screen.Draw(PriceSign, Position + new Vector2(-Dis, Dis + 75), Align.Center, Color.White, MathHelper.Pi, Scale);
                            screen.DrawString(Font, PointNeed[5].ToString(), Position + new Vector2(-Dis, Dis + 85), Align.Center, Color.White);
                        }
                        screen.Draw(InfoSign32, Position + new Vector2(-Dis - 250, Dis), Align.Center, Color.White, 0, 1);
                        screen.Draw(InfoSign31, Position + new Vector2(Dis + 250, Dis), Align.Center, Color.White, 0, 1);
                    }
                    if (CircleOpen == Direction.Left)
                    {
                        screen.Draw(ButtonD, Position + new Vector2(-150, 0), Align.Center, Color.White, 0, Scale);
                        screen.Draw(ButtonW, Position + new Vector2(-Dis, -80), Align.Center, CanBuy(7, player.Money) ? Color.White : Gray, 0, Scale);
                        screen.Draw(ButtonS, Position + new Vector2(-Dis, 80), Align.Center, CanBuy(6, player.Money) ? Color.White : Gray, 0, Scale);
                        screen.Draw(Logo41, Position + new Vector2(-Dis, Dis), Align.Center, Color.White, 0, Scale);
                        screen.Draw(Logo42, Position + new Vector2(-Dis, -Dis), Align.Center, Color.White, 0, Scale);
                        // Three states for the lower left slot: taken badge, price while CanBuy(6)
                        // passes, otherwise InfHandCover, which also covers it while index 3 is
                        // still untaken.
                        if (IsTaken(6))
                        {
                            screen.Draw(TakenBack, Position + new Vector2(-Dis - 5, Dis - 5), Align.Center, Color.White, MathHelper.Pi, Scale);
                            screen.Draw(TakenText, Position + new Vector2(-Dis - 5, Dis - 5), Align.Center, Color.White, 0, Scale);
                        }
                        else if(CanBuy(6, player.Money))
                        {
                            screen.Draw(PriceSign, Position + new Vector2(-Dis, Dis + 75), Align.Center, Color.White, MathHelper.Pi, Scale);
                            screen.DrawString(Font, PointNeed[6].ToString(), Position + new Vector2(-Dis, Dis + 85), Align.Center, Color.White);
                        }
                        else
                        {
                            screen.Draw(InfHandCover, Position + new Vector2(-Dis, Dis), Align.Center, Color.White, 0, Scale);
                        }
                        if (IsTaken(7))
                        {
                            screen.Draw(TakenBack, Position + new Vector2(-Dis - 5, -Dis + 5), Align.Center, Color.White, MathHelper.Pi * 1.5f, Scale);
                            screen.Draw(TakenText, Position + new Vector2(-Dis - 5, -Dis + 5), Align.Center, Color.White, 0, Scale);
                        }
                        else
                        {
                            screen.Draw(PriceSign, Position + new Vector2(-Dis, -Dis - 75), Align.Center, Color.White, 0, Scale);
                            screen.DrawString(Font, PointNeed[7].ToString(), Position + new Vector2(-Dis, -Dis - 85), Align.Center, Color.White);
                        }
                        screen.Draw(InfoSign42, Position + new Vector2(-Dis - 250, -Dis), Align.Center, Color.White, 0, 1);
                        screen.Draw(InfoSign41, Position + new Vector2(-Dis - 250, Dis), Align.Center, Color.White, 0, 1);
                    }
                    if (CircleOpen == Direction.Right)
                    {
                        screen.Draw(ButtonA, Position + new Vector2(150, 0), Align.Center, Color.White, 0, Scale);
                        screen.Draw(ButtonW, Position + new Vector2(Dis, -80), Align.Center, CanBuy(2, player.Money) ? Color.White : Gray, 0, Scale);
                        screen.Draw(ButtonS, Position + new Vector2(Dis, 80), Align.Center, CanBuy(3, player.Money) ? Color.White : Gray, 0, Scale);
                        screen.Draw(Logo22, Position + new Vector2(Dis, Dis), Align.Center, Color.White, 0, Scale);
                        screen.Draw(Logo21, Position + new Vector2(Dis, -Dis), Align.Center, Color.White, 0, Scale);
                        if (IsTaken(2))
                        {
                            screen.Draw(TakenBack, Position + new Vector2(Dis - 5, -Dis + 5), Align.Center, Color.White, 0, Scale);
                            screen.Draw(TakenText, Position + new Vector2(Dis - 5, -Dis + 5), Align.Center, Color.White, 0, Scale);
                        }
                        else
                        {
                            screen.Draw(PriceSign, Position + new Vector2(Dis, -Dis - 75), Align.Center, Color.White, 0, Scale);
                            screen.DrawString(Font, PointNeed[2].ToString(), Position + new Vector2(Dis, -Dis - 85), Align.Center, Color.White);
                        }
                        if (IsTaken(3))
                        {
                            screen.Draw(TakenBack, Position + new Vector2(Dis - 5, Dis - 5), Align.Center, Color.White, MathHelper.PiOver2, Scale);
                            screen.Draw(TakenText, Position + new Vector2(Dis - 5, Dis - 5), Align.Center, Color.White, 0, Scale);
                        }
                        else
                        {
                            screen.Draw(PriceSign, Position + new Vector2(Dis, Dis + 75), Align.Center, Color.White, MathHelper.Pi, Scale);
                            screen.DrawString(Font, PointNeed[3].ToString(), Position + new Vector2(Dis, Dis + 85), Align.Center, Color.White);
                        }
                        screen.Draw(InfoSign21, Position + new Vector2(Dis + 250, -Dis), Align.Center, Color.White, 0, 1);
                        screen.Draw(InfoSign22, Position + new Vector2(Dis + 250, Dis), Align.Center, Color.White, 0, 1);
                    }

                    // Tree logos stay visible while a tree is open, the open one in full colour
                    // and the others at about half alpha.
                    screen.Draw(Logo1, Position + new Vector2(0, -lDis), Align.Center, CircleOpen == Direction.Up ? Color.White : new Color(255, 255, 255, 127), 0, Scale * (CircleOpen == Direction.Up ? 0.9f : 0.9f));
                    screen.Draw(Logo2, Position + new Vector2(lDis, 0), Align.Center, CircleOpen == Direction.Right ? Color.White : new Color(255, 255, 255, 127), 0, Scale * (CircleOpen == Direction.Right ? 0.9f : 0.9f));
                    screen.Draw(Logo3, Position + new Vector2(0, lDis), Align.Center, CircleOpen == Direction.Down ? Color.White : new Color(255, 255, 255, 127), 0, Scale * (CircleOpen == Direction.Down ? 0.9f : 0.9f));
                    screen.Draw(Logo4, Position + new Vector2(-lDis, 0), Align.Center, CircleOpen == Direction.Left ? Color.White : new Color(255, 255, 255, 127), 0, Scale * (CircleOpen == Direction.Left ? 0.9f : 0.9f));
                }
                else
                {
                    
                    // Closed menu: a direction prompt is grey and its tree logo covered by
                    // UpdateCover when CanShowTree refuses that tree, the same check that gates
                    // opening in Update.
                    screen.Draw(ButtonA, Position + new Vector2(-100, 0), Align.Center, CanShowTree(3, player.Money) ? Color.White : Gray, 0, Scale);
                    screen.Draw(ButtonD, Position + new Vector2(100, 0), Align.Center, CanShowTree(1, player.Money) ? Color.White : Gray, 0, Scale);
                    screen.Draw(ButtonW, Position + new Vector2(0, -100), Align.Center, CanShowTree(0, player.Money) ? Color.White : Gray, 0, Scale);
                    screen.Draw(ButtonS, Position + new Vector2(0, +100), Align.Center, CanShowTree(2, player.Money) ? Color.White : Gray, 0, Scale);
                    screen.Draw(Logo1, Position + new Vector2(0, -lDis), Align.Center, Color.White, 0, Scale);
                    screen.Draw(Logo2, Position + new Vector2(lDis, 0), Align.Center, Color.White, 0, Scale);
                    screen.Draw(Logo3, Position + new Vector2(0, lDis), Align.Center, Color.White, 0, Scale);
                    screen.Draw(Logo4, Position + new Vector2(-lDis, 0), Align.Center, Color.White, 0, Scale);
                    if (!CanShowTree(0, player.Money))
                    {
                        screen.Draw(UpdateCover, Position + new Vector2(0, -lDis), Align.Center, Color.White, 0, Scale);
                    }
                    if (!CanShowTree(1, player.Money))
                    {
                        screen.Draw(UpdateCover, Position + new Vector2(lDis, 0), Align.Center, Color.White, 0, Scale);                   
                    }
                    if (!CanShowTree(2, player.Money))
                    {
                        screen.Draw(UpdateCover, Position + new Vector2(0, lDis), Align.Center, Color.White, 0, Scale);
                    }
                    if (!CanShowTree(3, player.Money))
                    {
                        screen.Draw(UpdateCover, Position + new Vector2(-lDis, 0), Align.Center, Color.White, 0, Scale);
                    }
                }
                // Status sign at the centre, then the player's money in red over it.
                screen.Draw(StatusSign, Position, Align.Center, Color.White, 0, Scale);
                screen.DrawString(Font, player.Money.ToString(), Position, Align.Center, Color.Red, Vector2.One, Color.Black);
            }
            else
            {
                // While hidden, the purchased upgrade's logo fades at its slot with TakeTimer as
                // the alpha; e.g. 0.4 left draws it at 40% opacity.
                if (TakeTimer > 0)
                {
                    // Each case uses the same logo and position as that upgrade's slot in the
                    // open-tree layout; 0 or any other value draws nothing.
                    switch (TakeUpdate)
                    {
                        case 1:
                            screen.Draw(Logo11, Position + new Vector2(-Dis, -Dis), Align.Center,new Color(1,1,1,TakeTimer), 0, Scale);
                            break;
                        case 2:
                            screen.Draw(Logo12, Position + new Vector2(Dis, -Dis), Align.Center, new Color(1, 1, 1, TakeTimer), 0, Scale);
                            break;
                        case 3:
                            screen.Draw(Logo21, Position + new Vector2(Dis, -Dis), Align.Center, new Color(1, 1, 1, TakeTimer), 0, Scale);
                            break;
                        case 4:
                            screen.Draw(Logo22, Position + new Vector2(Dis, Dis), Align.Center, new Color(1, 1, 1, TakeTimer), 0, Scale);
                            break;
                        case 5:
                            screen.Draw(Logo31, Position + new Vector2(Dis, Dis), Align.Center, new Color(1, 1, 1, TakeTimer), 0, Scale);
                            break;
                        case 6:
                            screen.Draw(Logo32, Position + new Vector2(-Dis, Dis), Align.Center, new Color(1, 1, 1, TakeTimer), 0, Scale);
                            break;
                        case 7:
                            screen.Draw(Logo41, Position + new Vector2(-Dis, Dis), Align.Center, new Color(1, 1, 1, TakeTimer), 0, Scale);
                            break;
                        case 8:
                            screen.Draw(Logo42, Position + new Vector2(-Dis, -Dis), Align.Center, new Color(1, 1, 1, TakeTimer), 0, Scale);
                            break;
                    }
                }
            }
        }

    }
}
