/*
 * Runs the player's vehicle: input, weapons, movement, swing timing and drawing. Each frame,
 * Update first calls UpdateControls. That method picks Target from the cursor, keyboard or numpad
 * according to ControlType, feeds the movement axis to Move and the buttons to Hit, and handles
 * weapon-switch events. Update then applies gravity, clamps the player to the track, applies
 * friction, aims at Target and counts down the swing timer that Hit starts. Weapon stats come from
 * switch properties keyed on Weapon, and a grabbed Trash is pinned in front of the aim until it is
 * thrown, dropped or dead. Draw mirrors every part when Direction is -1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WELREVEL;
using WELREVEL.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using WELREVEL.Input;

namespace DJ_Trash_Beater
{
	class Player
	{
		#region Weapon

		#region Definitions

		/// <summary>
		/// Scale passed to every body part and outfit drawn in Draw.
		/// </summary>
		private const float Scale = 0.6f;

		/// <summary>
		/// Target center
		/// </summary>
		private const float TargetCenterX = -15.000001F;
		private const float TargetCenterY = 51.000004F;

		/// <summary>
		/// Multiplies Velocity.X once per Update. A held key makes Move add 60 per frame, so
		/// velocity settles where 0.8 × (v + 60) = v, which is 240 after friction and 300 while
		/// moving.
		/// </summary>
		private const float fFriction = 0.8F;
		private const float fWeight = 2;
		/// <summary>
		/// Limit of the track the player drives on
		/// </summary>
		public const int iXLimit = 380;
		/// <summary>
		/// Update clamps Position.X to ±(iXLimit - iWidth / 2), which with integer division is
		/// ±(380 - 75) = ±305.
		/// </summary>
		private const int iWidth = 150;
		private const int iLegs = 45;
		/// <summary>
		/// Restored by Reset. Move receives it times the input axis, so one held key adds 60 to
		/// Velocity.X per frame.
		/// </summary>
		private const float DefaultSpeed = 60;
		private const int DefaultSanity = 5;
		/// <summary>
		/// Seconds that AddCombo grants before the countdown in Update calls ResetCombo.
		/// </summary>
		private const float ComboTime = 3;

		/// <summary>
		/// Charge at which the secondary button can start the super grab; Move also caps
		/// TheHandEnergy here.
		/// </summary>
		public int TheHandMaxEnergy = 10;
		/// <summary>
		/// Height the super grab lifts the trash to
		/// </summary>
		public const int TheHandTrashLevel = 300;

		/// <summary>
		/// Gloves energy used per second of super grab
		/// </summary>
		public const float TheHandTime = 2F;

		/// <summary>
		/// How much trash slows the player down
		/// </summary>
		public const float DefaultTrashFriction = 0.25F;

		/// <summary>
		/// Full sanity
		/// </summary>
		public const int FullSanity = 2;

		#region Direction

		/// <summary>
		/// Clamp bounds in radians for TargetAngle in ControlType 1. Positive means upward, because
		/// Target.Y grows with sin(TargetAngle).
		/// </summary>
		private const float TargetAngleUpLimit = 1.4707963F;
		private const float TargetAngleDownLimit = -0.77079636F;

		/// <summary>
		/// Target center relative to the player
		/// </summary>
		private Vector2 v2TargetCenterPosition = new Vector2(TargetCenterX, TargetCenterY);
		#endregion
		#region Coordinates

		#region Player

		/// <summary>
		/// Rotation point of player body
		/// </summary>
		private const float ControlHandX = TargetCenterX;
		private const float ControlHandY = TargetCenterY;

		/// <summary>
		/// Per-part draw offsets from Position when facing right; Draw negates each X when facing
		/// left. The two hands share the target center offset, so the arm pivots where the aim line
		/// starts.
		/// </summary>
		private const float MainX = 0, MainY = 0;
		private const float BigWheelX = 0, BigWheelY = 0;
		private const float SmallWheelX = -63.000004F, SmallWheelY = -21;
		private const float StrutX = 3, StrutY = 21;
		private const float HitHandX = TargetCenterX, HitHandY = TargetCenterY;
		#endregion
		#endregion
		/// <summary>
		/// Gloves energy, charged by moving
		/// </summary>
		public float TheHandEnergy = 0;

		/// <summary>
		/// Set by Hit when the charge is full and cleared by Update once the charge drains to zero.
		/// While it is set, CanChangeWeapon blocks every weapon change.
		/// </summary>
		public bool TheHandActivation = false;

		public float Speed = DefaultSpeed;

		/// <summary>
		/// Player position
		/// </summary>
		public Vector2 Position = new Vector2(0, -280);
		/// <summary>
		/// Movement velocity
		/// </summary>
		public Vector2 Velocity = Vector2.Zero;

		/// <summary>
		/// Starts true so gravity acts until the first Update lands the player at Y = -280. Jump
		/// reads the value left by the previous frame's landing check.
		/// </summary>
		private bool bInAir = true;

		/// <summary>
		/// Distance of the target
		/// </summary>
		public float TargetDistance = 200;

		/// <summary>
		/// Sanity points
		/// </summary>
		public int Sanity = DefaultSanity;

		/// <summary>
		/// Maximum sanity
		/// </summary>
		public int MaxSanity = DefaultSanity;

		/// <summary>
		/// Weapon energy
		/// </summary>
		public float Energy = 100;

		/// <summary>
		/// Each flag only decides whether Draw overlays the matching outfit texture.
		/// </summary>
		public bool UpdatePlow = false, UpdateHelmet = false, UpdateSolar = false;

		private Texture2D Plow, Helmet, Solar;
		#region Cursor angle
		/// <summary>
		/// Cursor angle relative to the player
		/// </summary>
		public float Angle;
		#endregion
		/// <summary>
		/// Weapons taken
		/// </summary>
		public List<Weapon> Weapons = new List<Weapon>();
		/// <summary>
		/// Weapon in hand
		/// </summary>
		public Weapon Weapon = DJ_Trash_Beater.Weapon.Bat;
		#endregion
		#region Graphics

		private SoundEffect ToBatChangeSound, ToGlovesChangeSound;

		private Image
			iMain,

			iBigWheel;
		/// <summary>
		/// Grows from the speed passed to Move and again from Velocity.X in Update, so it keeps
		/// turning while the clamp holds Position.X at the track edge.
		/// </summary>
		private float BigWheelRotation = 0;

		private Image iSmallWheel;
		/// <summary>
		/// Turns by actual displacement divided by 12, so it stops whenever the clamp holds the
		/// player still.
		/// </summary>
		private float SmallWheelRotation = 0;

		private Image iStrut,
			iHitHand;
		private float HitHandRotation = 0;

		private Image iControlHand;
		private float ControlHandRotation = 0;
		#endregion

		/// <summary>
		/// 0 => Following cursor
		/// 1 => Aiming with the keyboard
		/// 2 => Choosing the destination with the keyboard
		/// 3 => Choosing the destination with the numpad
		/// </summary>
		public byte ControlType = 0;

		/// <summary>
		/// Target angle (for the keyboard)
		/// </summary>
		public float TargetAngle = 0;

		/// <summary>
		/// Target
		/// </summary>
		public Vector2 Target;

		/// <summary>
		/// BangEmitter plays one of two effect animations at a hit point, BangEmitter2 shows the
		/// combo multiplier text, and SmokeParticleE is the dust that Move switches on and off.
		/// </summary>
		public ParticleEmitter BangEmitter;
		public ParticleEmitter BangEmitter2;
		public ParticleEmitter SmokeParticleE;

		/// <summary>
		/// Position before this frame's movement; the small wheel uses the difference.
		/// </summary>
		public Vector2 OldPosition;

		public int Scores = 0;
		public int LastScores = 0;
		public int Money = 0;
		public int SanityCounter = 0;
		/// <summary>
		/// Running remainder toward the next coin; AddScores wraps it into 0..49.
		/// </summary>
		private int MoneyCounter = 0;

		public bool InfiniteEnergy = false;
		public bool InfiniteSanity = false;

		public bool InfiniteGlovesPower = false;

		public bool IgnoreTrashes = false;

		/// <summary>
		/// Jump adds velocity only when this is set and the player was on the ground last frame.
		/// </summary>
		public bool AllowJump = false;

		/// <summary>
		/// bHit marks the striking part of a swing. Hitted is cleared when a swing starts and is
		/// read to stop further strikes. fHitting is the swing timer, counting down at 130 per
		/// second.
		/// </summary>
		private bool bHit = false;
		public bool Hitted = false;
		private float fHitting = 0;

		/// <summary>
		/// Cleared at the start of each Hit call; true only in frames where the secondary button is
		/// held with GrooveOMG.
		/// </summary>
		public bool HitSecondary = false;

		private float ComboTimer;
		public int Combo = 0, MaxCombo = 0;

		public Trash Trash;

		public Texture2D BatWeaponIcon, GlovesWeaponIcon;

		/// <summary>
		/// Button states from the previous Hit call, compared against the current ones to find
		/// press and release edges. bDisableDown swallows held buttons after a throw or drop until
		/// a button is released.
		/// </summary>
		private bool bButton1Down = false;
		private bool bButton2Down = false;
		private bool bDisableDown = false;
		/// <summary>
		/// True only in the frame the primary button goes from up to down.
		/// </summary>
		public bool B1Hit = false;

		#region Weapon
		/// <summary>
		/// How much trash slows the player down (0 with the plow)
		/// </summary>
		public static float TrashFriction = DefaultTrashFriction;

		/// <summary>
		/// Hit sector of the weapon
		/// </summary>
		public float Sector
		{
			get
			{
				// Angular width of the hit sector in radians; GrooveOMG's 2π covers every
				// direction.
				switch (Weapon)
				{
					case DJ_Trash_Beater.Weapon.Bat: return 0.2F;

					case DJ_Trash_Beater.Weapon.Blower: return 0.2F;

					case DJ_Trash_Beater.Weapon.GravityGun: return 0.2F;

					case DJ_Trash_Beater.Weapon.GrooveOMG: return (float)Math.PI * 2;

					case DJ_Trash_Beater.Weapon.TheHand: return 0.2F;

					default: return 0;
				}
			}
		}

		/// <summary>
		/// Minimum hit distance
		/// </summary>
		public int MinRange
		{
			get
			{
				// Bat hits between 70 and 140, TheHand between 60 and 80. MinRange is also how far
				// in front of TargetCenter a grabbed Trash is held.
				switch (Weapon)
				{
					case DJ_Trash_Beater.Weapon.Bat: return 70;

					case DJ_Trash_Beater.Weapon.Blower: return 130;

					case DJ_Trash_Beater.Weapon.GravityGun: return 140;

					case DJ_Trash_Beater.Weapon.GrooveOMG: return 0;

					case DJ_Trash_Beater.Weapon.TheHand: return 60;

					default: return 0;
				}
			}
		}

		/// <summary>
		/// Maximum hit distance
		/// </summary>
		public int MaxRange
		{
			get
			{
				switch (Weapon)
				{
					case DJ_Trash_Beater.Weapon.Bat: return 70 + 70;

					case DJ_Trash_Beater.Weapon.Blower: return 400;

					case DJ_Trash_Beater.Weapon.GravityGun: return 400;

					case DJ_Trash_Beater.Weapon.GrooveOMG: return 0;

					case DJ_Trash_Beater.Weapon.TheHand: return 20 + 60;

					default: return 0;
				}
			}
		}

		/// <summary>
		/// Hit power (speed the trash flies off at)
		/// </summary>
		public float HitPower
		{
			get
			{
				// Also the speed given to a held Trash when the primary button throws it, so a
				// weapon listed with 0 throws with no speed.
				switch (Weapon)
				{
					case DJ_Trash_Beater.Weapon.Bat: return 500;

					case DJ_Trash_Beater.Weapon.Blower: return 0;

					case DJ_Trash_Beater.Weapon.GravityGun: return 700;

					case DJ_Trash_Beater.Weapon.GrooveOMG: return 0;

					case DJ_Trash_Beater.Weapon.TheHand: return 500;

					default: return 0;
				}
			}
		}

		/// <summary>
		/// Pull towards the target
		/// </summary>
		public int ThrustPower
		{
			get
			{
				// The Blower's value is opposite in sign to those of the GravityGun and GrooveOMG;
				// the Bat and TheHand apply none.
				switch (Weapon)
				{
					case DJ_Trash_Beater.Weapon.Bat: return 0;

					case DJ_Trash_Beater.Weapon.Blower: return 3000;

					case DJ_Trash_Beater.Weapon.GravityGun: return -3000;

					case DJ_Trash_Beater.Weapon.GrooveOMG: return -3000;

					case DJ_Trash_Beater.Weapon.TheHand: return 0;

					default: return 0;
				}
			}
		}

		#region Geometry
		/// <summary>
		/// Section the cursor is in, or None if it is in none
		/// </summary>
		public TrashType AngleSection
		{
			get
			{
				// i takes the flag values 1, 2, 4, 8 and 16. The first section whose sector
				// contains Angle is returned, so a lower value wins where sectors overlap.
				for (int i = 1; i <= 16; i *= 2)
				{
					if (Func.InSector(Angle, SectionAngle((TrashType)i), SectionRange((TrashType)i)))
					{
						return (TrashType)i;
					}
				}
				return TrashType.None;
			}
		}
		#endregion

		public bool CanChangeWeapon { get { return !TheHandActivated; } }
		#endregion
		/// <summary>
		/// Sanity has run out
		/// </summary>
		public bool NoMorale
		{
			// Infinite sanity keeps this false even at zero.
			get { return Sanity <= 0 && !InfiniteSanity; }
		}

		#region TargetCenter
		/// <summary>
		/// Start of the aiming line
		/// </summary>
		public Vector2 TargetCenter
		{
			// Mirrors the X offset by Direction. At Position (0, -280), facing right gives about
			// (-15, -229) and facing left about (15, -229).
			get { return Position + new Vector2(v2TargetCenterPosition.X * Direction, v2TargetCenterPosition.Y); }
		}
		#endregion

		#region TheHandActivated
		public bool TheHandActivated
		{
			get { return TheHandActivation; }
		}
		#endregion

		#region sDirection
		/// <summary>
		/// Player direction as text
		/// </summary>
		public string sDirection
		{
			get
			{
				return Direction == 1 ? "Right" : "Left";
			}
			set
			{
				// Any text other than "Right" turns the player left.
				Direction = value == "Right" ? 1 : -1;
			}
		}
		#endregion

		/// <summary>
		/// Player direction
		/// <para>-1 - Left</para>
		/// <para> 1 - Right</para>
		/// </summary>
		public int Direction = 1;

		#region Animations

		public bool IsHitting
		{
			get
			{
				return bHit && !Hitted;
			}
		}
		#endregion

		/// <summary>
		/// Each emitter is attached to the particle control passed for it: bangs to
		/// particleControl2, combo text to particleControl, dust to backParticleControl.
		/// </summary>
		public Player(SpriteFont font, ParticleControl particleControl, ParticleControl particleControl2, ParticleControl backParticleControl)
		{
			#region Graphics

			#region Outfits
			Plow = TM.Load("player/plow");
			Helmet = TM.Load("player/helmet");
			Solar = TM.Load("player/solar");
			#endregion
			// load ourself
			iMain = new Image(TM.Load("Player/Main.png"));
			iMain.Origin = new Vector2(113 + 1, 165 + 1);
			// Wheels
			iBigWheel = new Image("S", TM.Load("Player/BigWheel_2.png"), 1, 0);
			// "S" is added first, Reset switches to "N" and ActivateSpeed switches back to "S".
			iBigWheel.AddAnimation("N", TM.Load("Player/BigWheel.png"), 1, 0);
			iBigWheel.Align = WELREVEL.Align.Center;

			iSmallWheel = new Image(TM.Load("Player/SmallWheel.png"));
			iSmallWheel.Align = WELREVEL.Align.Center;
			// Strut
			iStrut = new Image(TM.Load("Player/Strut.png"));
			iStrut.Align = WELREVEL.Align.TopRight;
			// HitHand
			iHitHand = new Image("H", TM.Load("Player/HitHand.png"), 1, 0);
			// Update shows "G" while TheHand is equipped and "H" otherwise.
			iHitHand.AddAnimation("G", "Player/HitHandGlove_", ".png", 1, 0, 3, 0.1F);
			iHitHand.CurrentAnimationName = "H";
			iHitHand.Origin = new Vector2(48 + 1, 160);
			// ControlHand
			iControlHand = new Image(TM.Load("Player/ControlHand.png"));
			iControlHand.Origin = new Vector2(10 + 1, 10 + 1);

			// player particles
			BangEmitter = new ParticleEmitter(particleControl2);
			BangEmitter2 = new ParticleEmitter(particleControl);
			// The text starts as "x0"; MakeBang rewrites it before each emit.
			BangEmitter2.AddParticle(new Particle(new TextImage("x0", font, Vector2.Zero, Color.White), new Vector2(0, 20), 1.3F));
			BangEmitter2.Particle.TextImage.UseShadow = true;
			BangEmitter2.Particle.TextImage.ShadowDistance = new Vector2(2, -2);
			SmokeParticleE = new ParticleEmitter(backParticleControl, new Image(TM.Load("World/smoke2.png"), 4, 0), 0.01F, new Vector2(0, 10), 8, 0, 0.8F, 20);
			SmokeParticleE.Particle.UseAlphaFade = true;
			SmokeParticleE.Particle.StartAlphaFade = 4;
			SmokeParticleE.Particle.AlphaFadeSpeed = 2;

			BangEmitter.AddParticle(new Particle(new Image("Player/Effect/Effect1_", ".png", 1, 0, 5, 0.1F), Vector2.Zero, Vector2.Zero, 0.5F, Vector2.Zero));
			BangEmitter.AddParticle(new Particle(new Image("Player/Effect/Effect2_", ".png", 1, 0, 5, 0.1F), Vector2.Zero, Vector2.Zero, 0.5F, Vector2.Zero));
			#endregion
			#region Weapons (more)

			ToBatChangeSound = SoundManager.Load("Choose_bat");
			ToGlovesChangeSound = SoundManager.Load("Choose_glove");

			BatWeaponIcon = TM.Load("Player/bat_ico");
			GlovesWeaponIcon = TM.Load("Player/gloves_ico");
			#endregion

			// Must come after the images exist, because Reset sets the hit hand and big wheel
			// animations.
			Reset();

			#region Input

			#region Controls
			// UpdateControls polls these names. Several bindings share one name, so any of them
			// triggers the event.
			Inputs.AddEvent("TargetLeft", Keys.Left, State.Down);
			Inputs.AddEvent("TargetLeft", Buttons.DPadLeft, State.Down);

			Inputs.AddEvent("TargetRight", Keys.Right, State.Down);
			Inputs.AddEvent("TargetRight", Buttons.DPadRight, State.Down);

			Inputs.AddEvent("TargetDown", Keys.S, State.Down);
			Inputs.AddEvent("TargetDown", Keys.Down, State.Down);
			Inputs.AddEvent("TargetDown", Buttons.DPadDown, State.Down);

			Inputs.AddEvent("TargetUp", Keys.W, State.Down);
			Inputs.AddEvent("TargetUp", Keys.Up, State.Down);
			Inputs.AddEvent("TargetUp", Buttons.DPadUp, State.Down);


			// The numpad keys map to screen corners: 1 and 7 set left-side sections, 9 and 3
			// right-side ones, as case 3 of UpdateControls assigns.
			Inputs.AddEvent("Section1", Keys.NumPad1, State.Down);
			Inputs.AddEvent("Section2", Keys.NumPad7, State.Down);
			Inputs.AddEvent("Section3", Keys.NumPad9, State.Down);
			Inputs.AddEvent("Section4", Keys.NumPad3, State.Down);

			Inputs.AddEvent("HitB1", MouseButton.Mouse1, State.Down);
			Inputs.AddEvent("HitB1", Buttons.RightTrigger, State.Down);
			Inputs.AddEvent("HitB1", Keys.Space, State.Down);

			Inputs.AddEvent("HitB2", MouseButton.Mouse2, State.Down);
			Inputs.AddEvent("HitB2", Buttons.LeftTrigger, State.Down);
			Inputs.AddEvent("HitB2", Keys.LeftControl, State.Down);
			Inputs.AddEvent("HitB2", Keys.LeftShift, State.Down);
			Inputs.AddEvent("HitB2", Keys.RightControl, State.Down);
			Inputs.AddEvent("HitB2", Keys.RightShift, State.Down);

			Inputs.AddEvent("MoveLeft", Keys.A, State.Down);
			Inputs.AddEvent("MoveRight", Keys.D, State.Down);

			Inputs.AddEvent("W_TheHand", Buttons.RightShoulder, State.WasUp);
			Inputs.AddEvent("W_Bat", Buttons.LeftShoulder, State.WasUp);

			// Scrolling one way selects TheHand and the other way the bat.
			Inputs.AddEvent("W_TheHand", MouseButton.Scroll, State.Up);
			Inputs.AddEvent("W_Bat", MouseButton.Scroll, State.Down);

			Inputs.AddEvent("W_Bat", MouseButton.Mouse4, State.WasUp);
			Inputs.AddEvent("W_TheHand", MouseButton.Mouse5, State.WasUp);

			Inputs.AddEvent("W_Bat", Keys.D1, State.WasDown);
			Inputs.AddEvent("W_TheHand", Keys.D2, State.WasDown);
			#endregion
			#endregion
		}

		#region Definitions
		#region Geometry
		/// <summary>
		/// Returns the cursor's normal angle for the given section
		/// </summary>
		/// <param name="trashType">Section: TrashType.Bio, TrashType.Glass, TrashType.Metal, TrashType.Problem, TrashType.Empty</param>
		/// <returns></returns>
		public float SectionAngle()
		{
			// Uses the section the cursor is in now, and returns 0 when that is None.
			return SectionAngle(AngleSection);
		}
		/// <summary>
		/// In radians: Bio 0.2, Problem about -0.847, Glass about -2.294, Metal about -3.342, Empty
		/// about -1.571. UpdateControls compares TargetAngle with these by exact equality, which
		/// only matches values assigned from this method.
		/// </summary>
		public static float SectionAngle(TrashType trashType)
		{
			switch (trashType)
			{
				case TrashType.Bio: return 0.2F;
				case TrashType.Problem: return 0.2F - (float)Math.PI / 3;
				case TrashType.Glass: return -0.2F - (float)Math.PI * 2 / 3;
				case TrashType.Metal: return -0.2F - (float)Math.PI;
				case TrashType.Empty: return -(float)Math.PI / 2;
				default: return 0;
			}
		}

		/// <summary>
		/// Returns the angular range of the given section
		/// </summary>
		/// <param name="trashType">Section: TrashType.Bio, TrashType.Glass, TrashType.Metal, TrashType.Problem, TrashType.Empty</param>
		/// <returns></returns>
		public float SectionRange()
		{
			return SectionRange(AngleSection);
		}
		/// <summary>
		/// The four trash sections are 1.05 rad wide, the Empty section 0.4 rad, and None 0.
		/// </summary>
		public static float SectionRange(TrashType trashType)
		{
			switch (trashType)
			{
				case TrashType.Bio:
				case TrashType.Problem:
				case TrashType.Metal:
				case TrashType.Glass: return 1.05F;
				case TrashType.Empty: return 0.4F;
				default: return 0;
			}
		}
		#endregion

		#region Graphics
		public void ActivateSpeed()
		{
			// Only Reset switches the big wheel back to "N".
			iBigWheel.CurrentAnimationName = "S";
		}
		#endregion
		#endregion

		/// <summary>
		/// Reset
		/// </summary>
		public void Reset()
		{
			// Returns the player to a fresh start: only the bat is owned, stats and infinite flags
			// go back to defaults, and outfits are removed. Direction, ControlType,
			// TheHandMaxEnergy and LastScores keep their values.
			Position = new Vector2(0, -280);
			Velocity = Vector2.Zero;
			Scores = 0;
			Money = 0;
			SanityCounter = 0;
			MoneyCounter = 0;
			Energy = 100;
			Trash = null;

			Weapons.Clear();
			Weapons.Add(DJ_Trash_Beater.Weapon.Bat);
			// Taken from the fresh list, so the equipped weapon is owned after Reset.
			Weapon = Weapons[0];

			bHit = false;
			Hitted = false;
			fHitting = 0;
			HitSecondary = false;

			Speed = DefaultSpeed;
			MaxSanity = DefaultSanity;
			Sanity = MaxSanity;
			MaxCombo = 0;
			ResetCombo();
			// TrashFriction is static, so this resets the value for every Player.
			TrashFriction = DefaultTrashFriction;

			InfiniteSanity = false;
			InfiniteEnergy = false;
			IgnoreTrashes = false;
			InfiniteGlovesPower = false;
			TheHandEnergy = 0;
			TheHandActivation = false;

			iHitHand.CurrentAnimationName = "H";
			iBigWheel.CurrentAnimationName = "N";

			UpdateHelmet = false;
			UpdatePlow = false;
			UpdateSolar = false;
		}

		#region Scores
		public void AddCombo()
		{
			// Each hit restores the full 3 s window; MaxCombo keeps the longest chain.
			ComboTimer = ComboTime;
			Combo++;
			MaxCombo = Math.Max(MaxCombo, Combo);
		}

		public void ResetCombo()
		{
			ComboTimer = 0;
			Combo = 0;
		}

		public void AddScores(int scores)
		{
			Scores += scores;

			// Negative scores never reduce the counter. The counter is wrapped into 0..49, and the
			// amount WrapValue returns through g is added to Money.
			MoneyCounter += Math.Max(scores, 0);
			int g;
			MoneyCounter = Func.WrapValue(MoneyCounter, 0, 50 - 1, out g);
			Money += g;
			Scores -= scores;
		}
		#endregion
		#endregion
		public void ChangeWeapon(Weapon weapon)
		{
			// Refused during the super grab, for the weapon already in hand, and for weapons not
			// in Weapons. A held Trash is dropped first so it does not stay pinned at the old
			// weapon's range.
			if (CanChangeWeapon)
			{
				if (this.Weapon != weapon)
				{
					if (Weapons.Contains(weapon))
					{
						ReleaseTrash();
						this.Weapon = weapon;
					}
				}
			}
		}

		/// <summary>
		/// Change weapon
		/// </summary>
		/// <param name="by">-1 => back, 1 => forward</param>
		public void ChangeWeapon(int by)
		{
			if (CanChangeWeapon)
			{
				if (Weapons.Count > 1)
				{
					if (by != 0)
					{
						ReleaseTrash();
						// Computes the enum's integer value plus by, wrapped by Func.WrapValue
						// between 1 and Weapons.Count, so it follows enum numbering rather than
						// the order of Weapons.
						this.Weapon = (Weapon)Func.WrapValue((int)this.Weapon + by, 1, Weapons.Count);
					}
				}
			}
		}

		public void ReleaseTrash()
		{
			if (Trash != null)
			{
				// Stops the trash where it was held before letting go.
				Trash.Velocity.X = 0;
				Trash.Velocity.Y = 0;
				Trash = null;
			}
		}

		/// <summary>
		/// Jump up
		/// </summary>
		/// <param name="power"></param>
		public void Jump(float power)
		{
			// power is added to Velocity.Y, and gravity in Update removes 1000 per second while in
			// the air.
			if (!bInAir)
				if (AllowJump)
					Velocity.Y += power;
		}

		/// <summary>
		/// Move
		/// </summary>
		/// <param name="speed"></param>
		public void Move(float speed)
		{
			Velocity.X += speed;
			BigWheelRotation += (speed) / 1200;

			#region TheHand
			if (!TheHandActivated)
				if (Weapon == DJ_Trash_Beater.Weapon.TheHand)
				{
					// Charge grows by |speed| / 10000 per call while TheHand is equipped and the
					// grab is idle. At speed 60 that is 0.006 per frame, so filling 10 from empty
					// takes about 1667 frames of driving.
					TheHandEnergy = Math.Min(TheHandEnergy + (Math.Abs(speed) / 10000), TheHandMaxEnergy);
				}
			#endregion
			#region Player dust
			// Zero input switches the dust off and skips the rest.
			if (speed == 0)
			{
				SmokeParticleE.Active = false;
				return;
			}
			SmokeParticleE.Active = true;
			// The dust points at 3π/4 when moving right and at π/4 when moving left.
			SmokeParticleE.Rotation = (float)(Math.PI / 2 + ((Math.PI / 4) * Math.Sign(speed)));
			#endregion
		}

		/// <summary>
		/// Makes a bang
		/// </summary>
		/// <param name="position"></param>
		public void MakeBang(Vector2 position)
		{
			BangEmitter.CreateParticle(position);
			// The multiplier text shows only from a combo of 2 upward.
			if (Combo > 1)
			{
				BangEmitter2.Particle.TextImage.Text = "x" + Combo;
				BangEmitter2.CreateParticle(position);
			}
		}

		/// <summary>
		/// Hit
		/// </summary>
		/// <param name="B1Down">Primary attack button</param>
		/// <param name="B2Down">Secondary attack button</param>
		public void Hit(bool B1Down, bool B2Down)
		{
			// Cleared on every call so the flags describe this frame only.
			HitSecondary = false;
			B1Hit = false;

			bool B2Hit = false;
			bool B1Up = false;
			bool B2Up = false;
			// Turns held states into press and release edges by comparing them with the state from
			// the last call.
			if (B1Down)
			{
				if (!bButton1Down)
				{
					bButton1Down = true;
					B1Hit = true;
				}
			}
			else if (bButton1Down)
			{
				bButton1Down = false;
				B1Up = true;
			}

			if (B2Down)
			{
				if (!bButton2Down)
				{
					bButton2Down = true;
					B2Hit = true;
				}
			}
			else if (bButton2Down)
			{
				bButton2Down = false;
				B2Up = true;
			}

			#region Throw the trash
			// While trash is held, a button press only throws or drops it, and no attack runs.
			// bDisableDown then ignores the still-held button until a release.
			if (Trash != null)
			{
				if (B2Hit)
				{
					fHitting = 0;
					ReleaseTrash();
					bDisableDown = true;
					return;
				}
				else if (B1Hit) // click
				{
					// release the trash
					Trash.Velocity = WELREVEL.Func.Vector(-Angle, HitPower);
					Trash = null;
					bDisableDown = true;
					return;
				}
				return;
			}
			else if (bDisableDown)
			{
				// Any release ends the lockout; until then a held button starts no attack.
				if (B1Up || B2Up)
				{
					bDisableDown = false;
				}
				return;
			}
			#endregion

			#region Primary attack
			// The primary attack takes precedence when both buttons are held, because the
			// secondary branch is an else.
			if (B1Down)
			{
				switch (Weapon)
				{
					case DJ_Trash_Beater.Weapon.Bat: // bat
						{
							// A swing starts only after the previous one has finished and while
							// energy is above zero. Each swing costs 5, so full energy gives 20
							// swings, and idle recovery of 10 per second restores one swing every
							// half second.
							if (fHitting == 0)
								if (Energy > 0)
								{
									if (!InfiniteEnergy)
										Energy -= 5;
									// 30 counting down at 130 per second lasts about 0.23 s.
									fHitting = 30;
									Hitted = false;
								}
						}
						break;

					case DJ_Trash_Beater.Weapon.Blower: // blower
						{
							// Refreshes a short timer and clears Hitted every held frame, so the
							// weapon acts continuously.
							fHitting = 1;
							Hitted = false;
						}
						break;

					case DJ_Trash_Beater.Weapon.GravityGun: // gravity gun
						{
							// The first frame starts the timer without clearing Hitted; each later
							// held frame clears it, so the gravity gun can strike again while the
							// button is held.
							if (fHitting == 0)
								fHitting = 5;
							else
							{
								fHitting = 5;
								Hitted = false;
							}
						}
						break;

					case DJ_Trash_Beater.Weapon.GrooveOMG:
						{
							fHitting = 1;
							Hitted = false;
						}
						break;

					case DJ_Trash_Beater.Weapon.TheHand:
						{
							// Same timer as the bat, but with no energy cost.
							if (fHitting == 0)
							{
								fHitting = 30;
								Hitted = false;
							}
						}
						break;

					case DJ_Trash_Beater.Weapon.VacuumCleaner:
						{
							if (fHitting == 0)
							{
								fHitting = 30;
								Hitted = false;
							}
						}
						break;
				}
			}
			#endregion

			#region Secondary attack
			else if (B2Down)
			{
				switch (Weapon)
				{
					case DJ_Trash_Beater.Weapon.GrooveOMG:
						{
							HitSecondary = true;
						}
						break;

					case DJ_Trash_Beater.Weapon.TheHand:
						{
							// Activate the super grab
							if (!TheHandActivation)
								if (TheHandEnergy >= TheHandMaxEnergy)
									TheHandActivation = true;
						}
						break;
				}
			}
			#endregion
		}

		/// <summary>
		/// Updates the input from all devices
		/// </summary>
		private void UpdateControls()
		{
			switch (ControlType)
			{
				case 0: // follows the cursor
					{
						// Target is the pointer's world position, so Update turns the player to
						// the cursor's side.
						Target = Inputs.PointerInWorld;
					}
					break;

				case 1: // aim with the keyboard
					{
						#region Direction
						// playerDirection
						if (Inputs.OnEvent("TargetLeft") || GamePadControl.CurrentState.ThumbSticks.Right.X < -0.4F)
						{
							Direction = -1;
						}
						else if (Inputs.OnEvent("TargetRight") || GamePadControl.CurrentState.ThumbSticks.Right.X > 0.4F)
						{
							Direction = 1;
						}

						// playerTarget
						TargetAngle = MathHelper.Clamp(TargetAngle + ((Inputs.OnEventInt("TargetUp") + (GamePadControl.CurrentState.ThumbSticks.Right.Y * 2) - Inputs.OnEventInt("TargetDown")) / 20), TargetAngleDownLimit, TargetAngleUpLimit);
						// Adding π when facing left negates the cosine, mirroring the aim to the
						// left at the same height.
						Target.X = TargetCenter.X + (float)Math.Cos(TargetAngle + (Direction == -1 ? Math.PI : 0)) * TargetDistance;
						Target.Y = TargetCenter.Y + (float)Math.Sin(TargetAngle) * TargetDistance;
						#endregion
					}
					break;

				case 2: // choose the destination with the keyboard
					{
						float ThumbX = GamePadControl.CurrentState.ThumbSticks.Right.X, ThumbY = GamePadControl.CurrentState.ThumbSticks.Right.Y;
						#region Direction
						// Turning around swaps to the mirrored section at the same height, Bio
						// with Metal and Problem with Glass.
						if (Inputs.OnEvent("TargetLeft") || ThumbX < 0)
						{
							Direction = -1;

							#region Switch to the section on the other side
							if (TargetAngle == SectionAngle(TrashType.Bio))
							{
								TargetAngle = SectionAngle(TrashType.Metal);
							}
							else if (TargetAngle == SectionAngle(TrashType.Problem))
							{
								TargetAngle = SectionAngle(TrashType.Glass);
							}
							#endregion
						}
						else if (Inputs.OnEvent("TargetRight") || ThumbX > 0)
						{
							Direction = 1;

							#region Switch to the section on the other side
							if (TargetAngle == SectionAngle(TrashType.Metal))
							{
								TargetAngle = SectionAngle(TrashType.Bio);
							}
							else if (TargetAngle == SectionAngle(TrashType.Glass))
							{
								TargetAngle = SectionAngle(TrashType.Problem);
							}
							#endregion
						}

						// playerTarget
						if (Inputs.OnEvent("TargetDown") || ThumbY < 0)
						{
							// Facing right, down selects Bio and up selects Problem; the next
							// block gives the left-side choices, Glass for up and Metal for down.
							if (Direction == 1)
							{
								TargetAngle = SectionAngle(TrashType.Bio);
							}
						}
						else if (Inputs.OnEvent("TargetUp") || ThumbY > 0)
						{
							if (Direction == 1)
							{
								TargetAngle = SectionAngle(TrashType.Problem);
							}
						}
						if (Inputs.OnEvent("TargetUp") || ThumbY > 0)
						{
							if (Direction == -1)
							{
								TargetAngle = SectionAngle(TrashType.Glass);
							}
						}
						else if (Inputs.OnEvent("TargetDown") || ThumbY < 0)
						{
							if (Direction == -1)
							{
								TargetAngle = SectionAngle(TrashType.Metal);
							}
						}
						#endregion
						// Target lies TargetDistance from TargetCenter along the chosen section
						// angle.
						Target = TargetCenter + Func.Vector(-TargetAngle, TargetDistance);
					}
					break;

				case 3: // choose the destination with the numpad
					{
						// Numpad choices set the direction and angle directly, then fall through
						// to case 2, which still applies arrow and stick input and computes
						// Target.
						if (Inputs.OnEvent("Section1")) { Direction = -1; TargetAngle = SectionAngle(TrashType.Metal); }
						else if (Inputs.OnEvent("Section2")) { Direction = -1; TargetAngle = SectionAngle(TrashType.Glass); }
						else if (Inputs.OnEvent("Section3")) { Direction = 1; TargetAngle = SectionAngle(TrashType.Problem); }
						else if (Inputs.OnEvent("Section4")) { Direction = 1; TargetAngle = SectionAngle(TrashType.Bio); }
					}
					goto case 2;
			}
			
			// Right minus left plus the left stick, scaled by Speed, so opposite keys cancel out.
			Move((Inputs.OnEventInt("MoveRight") - Inputs.OnEventInt("MoveLeft") + GamePadControl.CurrentState.ThumbSticks.Left.X) * Speed);
			// Called every frame, even with no button held, because Hit tracks press and release
			// edges.
			Hit(Inputs.OnEvent("HitB1"), Inputs.OnEvent("HitB2"));

			#region Weapon
			if (Inputs.OnEvent("W_Bat"))
			{
				if (Weapon != DJ_Trash_Beater.Weapon.Bat)
				{
					ChangeWeapon(DJ_Trash_Beater.Weapon.Bat);
					// Checked again because ChangeWeapon can refuse, for example when the bat is
					// not owned; the sound plays only after a real change.
					if (Weapon == DJ_Trash_Beater.Weapon.Bat)
						ToBatChangeSound.Play(SoundManager.Volume, 0, 0);
				}
			}
			if (Inputs.OnEvent("W_TheHand"))
			{
				if (Weapon != DJ_Trash_Beater.Weapon.TheHand)
				{
					if (Weapons.Contains(DJ_Trash_Beater.Weapon.TheHand))
					{
						ChangeWeapon(DJ_Trash_Beater.Weapon.TheHand);
						ToGlovesChangeSound.Play(SoundManager.Volume, 0, 0);
					}
				}
			}
			#endregion
		}

		/// <summary>
		/// Input runs first, so the velocity added by Move and any new swing take effect in this
		/// frame's physics.
		/// </summary>
		public void Update(WELREVEL.World world)
		{
			UpdateControls();

			// Highlighting stays off unless the super grab is running this frame.
			Trash.HighlightNearestTrash = false;
			if (Weapon == DJ_Trash_Beater.Weapon.TheHand)
			{
				iHitHand.CurrentAnimationName = "G";

				if (TheHandActivation)
				{
					Trash.HighlightNearestTrash = true;
					// Drains 2 per second, so a full charge of 10 lasts 5 s. Clamping at 0 lets
					// the exact comparison below end the grab.
					TheHandEnergy = Math.Max(0, TheHandEnergy - world.FrameTime * TheHandTime);
					if (TheHandEnergy == 0)
					{
						TheHandActivation = false;
					}
				}
				else
				{
					if (InfiniteGlovesPower)
					{
						// Refills only while the grab is idle, so an active grab still drains and
						// ends.
						TheHandEnergy = TheHandMaxEnergy;
					}
				}
			}
			else
			{
				iHitHand.CurrentAnimationName = "H";
			}

			if (InfiniteSanity)
			{
				Sanity = MaxSanity;
			}
			ComboTimer -= world.FrameTime;
			if (ComboTimer <= 0)
				ResetCombo();

			#region Direction
			// Recomputed from Target each frame, so the player always faces the side Target is on.
			if (Target.X < Position.X)
				Direction = -1;
			else
				Direction = 1;
			#endregion
			#region Gravity
			if (bInAir) Velocity.Y += -1000 * world.FrameTime;
			#endregion
			#region Movement
			OldPosition = Position;
			// Keeps the vehicle within ±305 on the track; Velocity.X itself is not reduced at the
			// edge.
			Position.X = Math.Min(Math.Max(Position.X + Velocity.X * world.FrameTime, -iXLimit + iWidth / 2), iXLimit - iWidth / 2);
			Position.Y += Velocity.Y * world.FrameTime;
			// Y = -280 is the ground: landing snaps to it, stops vertical motion and allows
			// jumping.
			if (Position.Y <= -280)
			{
				Position.Y = -280;
				Velocity.Y = 0;
				bInAir = false;
			}
			else
			{
				bInAir = true;
			}
			#endregion
			#region Wheels
			BigWheelRotation += Velocity.X / 1200;
			SmallWheelRotation += (Position.X - OldPosition.X) / 12;
			#endregion
			#region Air resistance
			Velocity.X *= fFriction;
			// Small residual speeds are zeroed so the vehicle comes fully to rest.
			if (Math.Abs(Velocity.X) < 1)
				Velocity.X = 0;
			#endregion
			#region Facing
			Angle = (float)Func.Angle(TargetCenter, Target);
			// The hand follows the aim only between swings; during a swing it turns 0.4 ×
			// Direction rad per frame instead.
			if (fHitting == 0)
			{
				// Adds a one-radian offset toward the facing side, plus π to flip the aim when
				// facing left.
				HitHandRotation = Angle + Direction + (float)(Direction == -1 ? Math.PI : 0);
			}
			#endregion
			#region Grabbed trash
			if (Trash != null)
			{
				// The held trash is placed MinRange along the aim every frame, so it moves with
				// the cursor. Dead trash is let go.
				Trash.Position = TargetCenter + Func.Vector(-Angle, MinRange);
				if (Trash.Dead)
				{
					Trash = null;
				}
			}
			#endregion
			#region Attack
			if (fHitting == 0)
			{
				bHit = false;
				Hitted = false;

				#region Weapon energy recovery
				// Recovers 10 per second, only while no swing runs, capped at 100.
				Energy = Math.Min(Energy + world.FrameTime * 10, 100);
				#endregion
			}
			else
			{
				#region Whether the hit strikes
				// For the bat, bHit lasts the whole swing until Hitted is set. Other weapons test
				// fHitting < 80, which every timer value set in Hit meets.
				if (Weapon == DJ_Trash_Beater.Weapon.Bat)
				{
					if (fHitting > 0 && !Hitted)
					{
						bHit = true;
					}
					else
					{
						bHit = false;
					}
				}
				else
				{
					if (fHitting < 80 && !Hitted)
					{
						bHit = true;
					}
					else
					{
						bHit = false;
					}
				}
				#endregion
				#region Weapon swing after the hit
				HitHandRotation += 0.4F * Direction;
				#endregion
				#region Hit timer update
				if (Weapon == DJ_Trash_Beater.Weapon.GravityGun)
				{
					// The gravity gun's timer counts down only at or below 5, the value Hit sets
					// for it.
					if (fHitting <= 5)
					{
						fHitting = Math.Max(fHitting - 130 * world.FrameTime, 0);
					}
				}
				else if (Weapon != DJ_Trash_Beater.Weapon.GravityGun)
				{
					fHitting = Math.Max(fHitting - 130 * world.FrameTime, 0);
				}
				#endregion
			}
			#endregion
			#region Trail

			#region Dust
			// The dust is emitted 32 units below Position.
			SmokeParticleE.Position = Position - new Vector2(0, 32);
			#endregion
			SmokeParticleE.Update(world);
			#endregion
			iHitHand.Update(world.FrameTime);
		}

		public void Draw(Camera sB)
		{
			#region Drawing
			// Parts are drawn back to front: hit hand, strut, body, outfits, control hand, then
			// both wheels. Facing left negates every X offset and flips each sprite horizontally.
			if (Direction == 1)
			{
				#region Animation
				iHitHand.Draw(sB, Position + new Vector2(HitHandX, HitHandY), Color.White, HitHandRotation, Scale);
				iStrut.Draw(sB, Position + new Vector2(StrutX, StrutY), Color.White, 0, Scale);
				iMain.Draw(sB, Position + new Vector2(MainX, MainY), Color.White, 0, Scale);

				#region Outfits
				if (UpdatePlow)
				{
					// Outfit offsets are relative to Position and mirrored in the left-facing
					// branch below.
					sB.Draw(Plow, this.Position + new Vector2(60F, -10), WELREVEL.Align.Center, null, Color.White, 0F, Scale,
						Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 0F);
				}
				if (UpdateHelmet)
				{
					sB.Draw(Helmet, this.Position + new Vector2(-30F, 80F), WELREVEL.Align.Center, null, Color.White, 0F, Scale,
						Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 0F);
				}
				if (UpdateSolar)
				{
					sB.Draw(Solar, this.Position + new Vector2(-70F, 75F), WELREVEL.Align.Center, null, Color.White, 0F, Scale,
						Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 0F);
				}
				#endregion

				iControlHand.Draw(sB, Position + new Vector2(ControlHandX, ControlHandY), Color.White, ControlHandRotation, Scale);
				iBigWheel.Draw(sB, Position + new Vector2(BigWheelX, BigWheelY), Color.White, BigWheelRotation, Scale);
				iSmallWheel.Draw(sB, Position + new Vector2(SmallWheelX, SmallWheelY), Color.White, SmallWheelRotation, Scale);
				#endregion
			}
			else
			{
				#region Animation
				iHitHand.Draw(sB, Position + new Vector2(-HitHandX, HitHandY), Color.White, HitHandRotation, Scale, SpriteEffects.FlipHorizontally);
				iStrut.Draw(sB, Position + new Vector2(-StrutX, StrutY), Color.White, 0, Scale, SpriteEffects.FlipHorizontally);
				iMain.Draw(sB, Position + new Vector2(-MainX, MainY), Color.White, 0, Scale, SpriteEffects.FlipHorizontally);

				#region Outfits
				if (UpdatePlow)
				{
					sB.Draw(Plow, this.Position + new Vector2(-60F, -10), WELREVEL.Align.Center, null, Color.White, 0F, Scale,
						Microsoft.Xna.Framework.Graphics.SpriteEffects.FlipHorizontally, 0F);
				}
				if (UpdateHelmet)
				{
					sB.Draw(Helmet, this.Position + new Vector2(30F, 80F), WELREVEL.Align.Center, null, Color.White, 0, Scale,
						Microsoft.Xna.Framework.Graphics.SpriteEffects.FlipHorizontally, 0);
				}
				if (UpdateSolar)
				{
					sB.Draw(Solar, this.Position + new Vector2(70F, 75F), WELREVEL.Align.Center, null, Color.White, 0F, Scale,
						Microsoft.Xna.Framework.Graphics.SpriteEffects.FlipHorizontally, 0f);
				}
				#endregion

				iControlHand.Draw(sB, Position + new Vector2(-ControlHandX, ControlHandY), Color.White, ControlHandRotation, Scale, SpriteEffects.FlipHorizontally);
				iBigWheel.Draw(sB, Position + new Vector2(-BigWheelX, BigWheelY), Color.White, BigWheelRotation, Scale, SpriteEffects.FlipHorizontally);
				iSmallWheel.Draw(sB, Position + new Vector2(-SmallWheelX, SmallWheelY), Color.White, SmallWheelRotation, Scale, SpriteEffects.FlipHorizontally);
				#endregion
			}
			#endregion
		}
	}
}
