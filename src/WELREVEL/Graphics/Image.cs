/*
 * Plays sprite animations cut from textures and draws the current frame. An Image keeps named
 * Animation objects in a dictionary plus a current name. Every AddAnimation overload slices a
 * texture into Frame rectangles, stores the result and makes it current, and many reuse the
 * texture of the animation whose key enumerates last. Update advances the current Animation by
 * scaled seconds, and that Animation may rewrite the image's current name and Play flag through
 * ref parameters when it runs past either end. Draw sends the current frame's texture and
 * rectangle to the screen, with offsets applied and an origin adjusted for the combined flip.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace WELREVEL.Graphics
{
    class Image : ImageBase
    {
        /// <summary>
        /// Tint for every draw; Draw combines it with the color passed in through Func.MixColors.
        /// </summary>
        public Color Color = Color.White;
        /// <summary>
        /// XORed with the current animation's Flip and the per-draw effect, so two sources asking
        /// for the same flip cancel each other.
        /// </summary>
        public SpriteEffects Flip;
        public Align Align;
        public Vector2 Origin = new Vector2(0);
        /// <summary>
        /// Multiplies the seconds given to Update; a negative value drives fTimer down, so frames
        /// step backward and PrevAnimation is followed.
        /// </summary>
        public float Speed = 1;
        /// <summary>
        /// Update advances frames only while this is true; Animation.Update clears it when playback
        /// runs off an end whose Next or Prev link is null.
        /// </summary>
        public bool Play = true;
        /// <summary>
        /// When false, FinalOrigin ignores flips and uses Origin and Align as they are.
        /// </summary>
        public bool FlipAll = true;
        /// <summary>
        /// Applied at draw time: added to position, multiplied into scale and added to rotation.
        /// </summary>
        public Vector2 OffsetPosition = Vector2.Zero;
        public float OffsetScale = 1;
        public float OffsetRotation = 0;

        public const string DefaultAnimation = "_Default_";

        /// <summary>
        /// These pass-throughs act on whatever CurrentAnimation resolves to. A Frame set past the
        /// end is pulled back to the last frame by Update and Draw.
        /// </summary>
        public int Frame { get { return CurrentAnimation.Frame; } set { CurrentAnimation.Frame = value; } }
        public int Frames { get { return CurrentAnimation.Frames; } }
        public float Duration { get { return CurrentAnimation.Duration; } }
        public float PlayPosition { get { return CurrentAnimation.PlayPosition; } }
        /// <summary>
        /// An animation loops when its NextAnimation is its own name. Setting false stores null, so
        /// at the end Update stops playback on frame 0 instead of wrapping.
        /// </summary>
        public bool Loop { get { return CurrentAnimation.NextAnimation == CurrentAnimationName; } set { CurrentAnimation.NextAnimation = value ? CurrentAnimationName : null; } }

        public Dictionary<string, Animation> Animations = new Dictionary<string, Animation>();
        public string CurrentAnimationName = DefaultAnimation;
        public Animation CurrentAnimation
        {
            get
            {
                // An empty or unknown name is replaced by DefaultAnimation, and the name field
                // itself is rewritten, so later reads stay on the default.
                if (CurrentAnimationName == "" || !Animations.ContainsKey(CurrentAnimationName))
                    CurrentAnimationName = DefaultAnimation;
                return Animations[CurrentAnimationName];
            }
        }

        /// <summary>
        /// Width and Height are the current frame's rectangle size, while TWidth and THeight are
        /// the whole texture's size.
        /// </summary>
        public Rectangle CurrentRectangle { get { return CurrentAnimation.CurrentFrame.Rectangle; } }
        public Texture2D Texture { get { return CurrentAnimation.CurrentFrame.Texture; } }
        public int TWidth { get { return Texture.Width; } }
        public int THeight { get { return Texture.Height; } }
        public int Width { get { return CurrentRectangle.Width; } }
        public int Height { get { return CurrentRectangle.Height; } }

        /// <summary>
        /// Integer division: a 33 by 20 frame gives (16, 10).
        /// </summary>
        public Vector2 Center { get { return new Vector2(Width / 2, Height / 2); } }
        /// <summary>
        /// Uses the dictionary indexer directly, so an unknown name throws instead of falling back
        /// to the default.
        /// </summary>
        public Animation this[string name] { get { return Animations[name]; } }

        public Image(Texture2D texture)
        {
            // The whole texture becomes one frame with frame time 0, and Animation.Update never
            // advances a frame whose time is 0.
            AddAnimation(DefaultAnimation, texture, 1, 0);
        }

        /// <summary>
        /// Loads numbered files: name, then the number zero-padded to d digits, then endName. With
        /// d 3 and start 7 the file is name + "007" + endName. d must be at least the digit count
        /// of end, or the padding count goes negative. Later frames take the first texture's size
        /// and the same frameTime.
        /// </summary>
        public Image(string name, string endName, int d, int start, int end, float frameTime)
        {
            AddAnimation(DefaultAnimation, TM.Load(name + new string('0', d - start.ToString().Length) + start + endName), 1, frameTime);
            for (int i = start + 1; i <= end; i++)
            {
                Animations[DefaultAnimation].FrameList.Add(new Frame(TM.Load(name + new string('0', d - i.ToString().Length) + i + endName), 0, 0, Animations[DefaultAnimation].FrameList[0].Texture.Width, Animations[DefaultAnimation].FrameList[0].Texture.Height, frameTime));
            }
        }

        /// <summary>
        /// Splits a horizontal strip into frames equal-width frames. A 256-wide texture with 4
        /// frames gives 64-pixel frames.
        /// </summary>
        public Image(Texture2D texture, int frames, float frameTime)
        {
            AddAnimation(DefaultAnimation, texture, frames, frameTime);
        }

        public Image(string name, Texture2D texture, int frames, float frameTime)
        {
            // Unlike the other constructors, the first animation is stored under name rather than
            // DefaultAnimation.
            AddAnimation(name, texture, frames, frameTime);
        }

        /// <summary>
        /// Copies all settings and clones each Animation, so frame index and timer are independent
        /// of the source; the cloned frames still point at the same textures.
        /// </summary>
        private Image(Image image)
        {
            Color = image.Color;
            Flip = image.Flip;
            Align = image.Align;
            Origin = image.Origin;
            Speed = image.Speed;
            Play = image.Play;
            FlipAll = image.FlipAll;
            OffsetScale = image.OffsetScale;
            OffsetPosition = image.OffsetPosition;
            OffsetRotation = image.OffsetRotation;

            foreach (KeyValuePair<string, Animation> animation in image.Animations)
                Animations.Add(animation.Key, animation.Value.Clone());
            CurrentAnimationName = image.CurrentAnimationName;
        }

        /// <summary>
        /// Same numbered-file loading as the constructor above, stored under name and made current;
        /// it adds to the dictionary, so a name already present throws.
        /// </summary>
        public void AddAnimation(string name, string fileName, string endName, int d, int start, int end, float frameTime)
        {
            AddAnimation(name, TM.Load(fileName + new string('0', d - start.ToString().Length) + start + endName), 1, frameTime);
            for (int i = start + 1; i <= end; i++)
            {
                Animations[name].FrameList.Add(new Frame(TM.Load(fileName + new string('0', d - i.ToString().Length) + i + endName), 0, 0, Animations[name].FrameList[0].Texture.Width, Animations[name].FrameList[0].Texture.Height, frameTime));
            }
        }

        public void AddAnimation(string name, Texture2D texture, int frames, float frameTime)
        {
            // Zero is turned into 1 to avoid dividing by zero; Math.Abs lets a negative count give
            // the same frame width.
            frames = (frames == 0 ? 1 : frames);

            int w = texture.Width / Math.Abs(frames);
            int h = texture.Height;
            // Passing name as both next and previous makes the new animation loop on itself in
            // either direction.
            Animation anim = new Animation(texture, frames, 1, 0, 0, w, h, frameTime, name, name);

            Animations.Add(name, anim);
            // Each AddAnimation leaves the newly added animation current, starting at frame 0.
            CurrentAnimationName = name;
        }

        public void AddAnimation(string name, int frames, int frame, int rows, int row, float frametime)
        {
            AddAnimation(name, frames, frame, rows, row, frametime, name);
        }

        /// <summary>
        /// frame is the first column to use. With 8 columns and 2 rows on a 256 by 128 texture,
        /// frame 2 and row 1 give w 32 and h 64, and 6 frames starting at (64, 64).
        /// </summary>
        public void AddAnimation(string name, int frames, int frame, int rows, int row, float frametime, string nextanimation)
        {
            frames = (frames == 0 ? 1 : frames);
            rows = (rows == 0 ? 1 : rows);

            // Takes the texture from the animation whose key enumerates last, so at least one
            // animation must already exist or the index becomes -1.
            string[] AnimationKeys = new string[Animations.Count];
            Animations.Keys.CopyTo(AnimationKeys, 0);
            Texture2D texture = Animations[AnimationKeys[Animations.Count - 1]].CurrentFrame.Texture;

            int w = texture.Width / Math.Abs(frames);
            int h = texture.Height / Math.Abs(rows);
            Animation anim = new Animation(texture, frames - frame, 1, frame * w, row * h, w, h, frametime, nextanimation, name);

            Animations.Add(name, anim);
            CurrentAnimationName = name;
        }

        /// <summary>
        /// Cuts a full grid; the Animation constructor walks rows outer and columns inner, so 4
        /// frames by 2 rows gives 8 frames in reading order.
        /// </summary>
        public void AddAnimation(string name, Texture2D texture, int frames, int rows, float frameTime)
        {
            frames = (frames == 0 ? 1 : frames);
            rows = (rows == 0 ? 1 : rows);

            int w = texture.Width / Math.Abs(frames);
            int h = texture.Height / Math.Abs(rows);
            Animation anim = new Animation(texture, frames, rows, 0, 0, w, h, frameTime, name, name);

            Animations.Add(name, anim);
            CurrentAnimationName = name;
        }
        /// <summary>
        /// Borrows the texture shown by the named animation's current frame.
        /// </summary>
        public void AddAnimation(string name, string textureSource, int frames, int rows, float frameTime)
        {
            Texture2D texture = Animations[textureSource].CurrentFrame.Texture;
            AddAnimation(name, texture, frames, rows, frameTime);
        }

        public void AddAnimation(string name, int frames, int rows, float frameTime)
        {
            string[] AnimationKeys = new string[Animations.Count];
            Animations.Keys.CopyTo(AnimationKeys, 0);
            Texture2D texture = Animations[AnimationKeys[Animations.Count - 1]].CurrentFrame.Texture;

            AddAnimation(name, texture, frames, rows, frameTime);
        }

        /// <summary>
        /// Uses one row of a multi-row sheet. With frames -4 and rows 2 on a 128 by 64 texture, w
        /// and h are 32, frames sit at y 32 and x 0 to 96, and the list is then reversed so they
        /// play right to left.
        /// </summary>
        public void AddAnimation(string name, Texture2D texture, int frames, int rows, int row, float frameTime)
        {
            frames = (frames == 0 ? 1 : frames);
            rows = (rows == 0 ? 1 : rows);

            int w = texture.Width / Math.Abs(frames);
            int h = texture.Height / Math.Abs(rows);
            Animation anim = new Animation(texture, frames, 1, 0, row * h, w, h, frameTime, name, name);
            if (frames < 0) anim.Reverse();

            Animations.Add(name, anim);
            CurrentAnimationName = name;
        }
        public void AddAnimation(string name, string textureSource, int frames, int rows, int row, float frameTime)
        {
            Texture2D texture = Animations[textureSource].CurrentFrame.Texture;
            AddAnimation(name, texture, frames, rows, row, frameTime);
        }

        public void AddAnimation(string name, int frames, int rows, int row, float frameTime)
        {
            string[] AnimationKeys = new string[Animations.Count];
            Animations.Keys.CopyTo(AnimationKeys, 0);
            Texture2D texture = Animations[AnimationKeys[Animations.Count - 1]].CurrentFrame.Texture;

            AddAnimation(name, texture, frames, rows, row, frameTime);
        }

        /// <summary>
        /// Frames have the given size and sit side by side from (x, y); no division happens here,
        /// so frames is not guarded against zero.
        /// </summary>
        public void AddAnimation(string name, int x, int y, int width, int height, int frames, float frametime, string nextanimation)
        {
            string[] AnimationKeys = new string[Animations.Count];
            Animations.Keys.CopyTo(AnimationKeys, 0);
            Texture2D texture = Animations[AnimationKeys[Animations.Count - 1]].CurrentFrame.Texture;

            Animation anim = new Animation(texture, frames, 1, x, y, width, height, frametime, nextanimation, name);

            Animations.Add(name, anim);
            CurrentAnimationName = name;
        }

        /// <summary>
        /// Like the strip constructor, but on the texture of the animation whose key enumerates
        /// last, with an explicit next animation, and with a negative count reversing frame order.
        /// </summary>
        public void AddAnimation(string name, int frames, float frametime, string nextanimation)
        {
            frames = (frames == 0 ? 1 : frames);
            string[] AnimationKeys = new string[Animations.Count];
            Animations.Keys.CopyTo(AnimationKeys, 0);
            Texture2D texture = Animations[AnimationKeys[Animations.Count - 1]].CurrentFrame.Texture;

            int w = texture.Width / Math.Abs(frames);
            int h = texture.Height;
            Animation anim = new Animation(texture, frames, 1, 0, 0, w, h, frametime, nextanimation, name);
            if (frames < 0) anim.Reverse();

            Animations.Add(name, anim);
            CurrentAnimationName = name;
        }

        /// <summary>
        /// Single-row cut as above, on the last-enumerated animation's texture, with next set
        /// explicitly and previous set to name.
        /// </summary>
        public void AddAnimation(string name, int frames, int rows, int row, float frametime, string nextanimation)
        {
            frames = (frames == 0 ? 1 : frames);
            rows = (rows == 0 ? 1 : rows);

            string[] AnimationKeys = new string[Animations.Count];
            Animations.Keys.CopyTo(AnimationKeys, 0);
            Texture2D texture = Animations[AnimationKeys[Animations.Count - 1]].CurrentFrame.Texture;

            int w = texture.Width / Math.Abs(frames);
            int h = texture.Height / Math.Abs(rows);
            Animation anim = new Animation(texture, frames, 1, 0, row * h, w, h, frametime, nextanimation, name);
            if (frames < 0) anim.Reverse();

            Animations.Add(name, anim);
            CurrentAnimationName = name;
        }

        public void AddAnimation(string name, int frames, float frametime) { AddAnimation(name, frames, frametime, name); }
        public void AddAnimation(string name, int x, int y, int width, int height, int frames, float frametime) { AddAnimation(name, x, y, width, height, frames, frametime, name); }

        public bool ContainsAnimation(string name)
        {
            return Animations.ContainsKey(name);
        }

        /// <summary>
        /// Links all animations into a ring in key enumeration order, overwriting existing links
        /// including loops. With keys A, B, C: A goes next to B, B to C, C back to A, and previous
        /// runs the other way. With two keys each points to the other both ways; with one or none
        /// nothing changes.
        /// </summary>
        public void ConnectAnimations()
        {
            if (Animations.Count > 1)
            {
                string[] AnimationKeys = new string[Animations.Count];
                Animations.Keys.CopyTo(AnimationKeys, 0);

                for (int i = 0; i < Animations.Count; i++)
                {
                    if (i == 0)
                    {
                        Animations[AnimationKeys[i]].NextAnimation = AnimationKeys[1];
                        Animations[AnimationKeys[i]].PrevAnimation = AnimationKeys[Animations.Count - 1];
                    }
                    else if (i == Animations.Count - 1)
                    {
                        Animations[AnimationKeys[i]].NextAnimation = AnimationKeys[0];
                        Animations[AnimationKeys[i]].PrevAnimation = AnimationKeys[Animations.Count - 2];
                    }
                    else
                    {
                        Animations[AnimationKeys[i]].NextAnimation = AnimationKeys[i + 1];
                        Animations[AnimationKeys[i]].PrevAnimation = AnimationKeys[i - 1];
                    }
                }
            }
        }

        public void SetAnimation(string name)
        {
            // Only a real change resets, so calling this every tick with the same name keeps
            // playback going. Reset acts only when the animation's StartFrame is in range, and
            // StartFrame defaults to -1.
            if (name != CurrentAnimationName)
            {
                CurrentAnimationName = name;
                CurrentAnimation.Reset();
            }
        }

        public void Update(float totalSeconds)
        {
            // Guards against a Frame set past the end before CurrentFrame indexes the list.
            if (Frame >= Frames)
                Frame = Frames - 1;
            
            if (Play)
                CurrentAnimation.Update(totalSeconds * Speed, ref CurrentAnimationName, ref Play);
        }

        Vector2 FinalOrigin(SpriteEffects sE)
        {
            // All three flip sources are XORed, matching the effect Draw passes to the screen, so
            // the origin mirrors exactly when the sprite does.
            SpriteEffects sEffect = Flip ^ CurrentAnimation.Flip ^ sE;
            if (sEffect == 0 || !FlipAll)
                return Func.Alignment(Origin, new Rectangle(0, 0, Width, Height), Align);
            else
            {
                Vector2 newOrigin = Origin;
                Align newAlign = Align;
                // The swap tables pair None with TopRight and BottomLeft, the places a top-left
                // alignment takes under each flip. Center, and the values missing from a table,
                // are unchanged. With both flips, BottomLeft goes to BottomRight and then to
                // TopRight, and an origin (10, 5) becomes (-10, -5).
                if ((sEffect & SpriteEffects.FlipHorizontally) != 0)
                {
                    newOrigin.X = -newOrigin.X;
                    switch (newAlign)
                    {
                        case Align.None: newAlign = Align.TopRight; break;
                        case Align.Left: newAlign = Align.Right; break;
                        case Align.BottomLeft: newAlign = Align.BottomRight; break;
                        case Align.TopRight: newAlign = Align.None; break;
                        case Align.Right: newAlign = Align.Left; break;
                        case Align.BottomRight: newAlign = Align.BottomLeft; break;
                    }
                }
                if ((sEffect & SpriteEffects.FlipVertically) != 0)
                {
                    newOrigin.Y = -newOrigin.Y;
                    switch (newAlign)
                    {
                        case Align.BottomLeft: newAlign = Align.None; break;
                        case Align.Bottom: newAlign = Align.Top; break;
                        case Align.BottomRight: newAlign = Align.TopRight; break;
                        case Align.None: newAlign = Align.BottomLeft; break;
                        case Align.Top: newAlign = Align.Bottom; break;
                        case Align.TopRight: newAlign = Align.BottomRight; break;
                    }
                }
                return Func.Alignment(newOrigin, new Rectangle(0, 0, Width, Height), newAlign);
            }
        }

        /// <summary>
        /// These overloads fill in a white tint, no rotation, scale 1, no effect and depth 0.
        /// </summary>
        public void Draw(Screen screen, Vector2 position)
        {
            Draw(screen, position, Color.White, 0, 1, SpriteEffects.None, 0);
        }
        public void Draw(Screen screen, Vector2 position, float rotation)
        {
            Draw(screen, position, Color.White, rotation, 1, SpriteEffects.None, 0);
        }
        public void Draw(Screen screen, Vector2 position, float rotation, float scale)
        {
            Draw(screen, position, Color.White, rotation, scale, SpriteEffects.None, 0);
        }
        public void Draw(Screen screen, Vector2 position, Color color, float rotation, float scale)
        {
            Draw(screen, position, color, rotation, scale, SpriteEffects.None, 0);
        }
        public void Draw(Screen screen, Vector2 position, Color color, float rotation, float scale, SpriteEffects effect)
        {
            Draw(screen, position, color, rotation, scale, effect, 0);
        }

        public void Draw(Screen screen, Vector2 position, Color color, float rotation, float scale, SpriteEffects effect, float depht)
        {
            if (Frame >= Frames)
                Frame = Frames - 1;

            // Example: position (100, 50) with OffsetPosition (4, 0), scale 2 with OffsetScale 0.5
            // draws at (104, 50) at scale 1.
            screen.Draw(Texture, position + OffsetPosition, CurrentRectangle, Func.MixColors(Color, color), rotation + OffsetRotation, FinalOrigin(effect), scale * OffsetScale,
                Flip ^ CurrentAnimation.Flip ^ effect, depht);
        }

        public Image Clone()
        {
            // Deep copy of animations and frames; textures are shared references.
            return new Image(this);
        }
    }

    /// <summary>
    /// A list of frames plus playback state: the frame index, the time spent in that frame, and the
    /// names to hand over to at either end.
    /// </summary>
    class Animation
    {
        public int Frame;
        /// <summary>
        /// Seconds already spent in the current frame; it stays below that frame's time after each
        /// Update.
        /// </summary>
        private float fTimer;

        public int Frames { get { return FrameList.Count; } }
        public Frame CurrentFrame { get { return FrameList[Frame]; } }
        public float Duration
        {
            get
            {
                float time = 0;
                foreach (Frame frame in FrameList)
                    time += frame.FrameTime;
                return time;
            }
            set
            {
                // Spreads a total evenly: a duration of 1 over 4 frames sets each frame to 0.25.
                float time = value / FrameList.Count;
                foreach (Frame frame in FrameList)
                    frame.FrameTime = time;
            }
        }

        public float PlayPosition
        {
            get
            {
                float ended = 0;
                // Adds the times of all frames before the current one, then the time spent inside
                // it. At frame 2 with 0.1-second frames and fTimer 0.05 the result is 0.25.
                for (int i = 1; i <= Frame; i++)
                    ended += FrameList[i - 1].FrameTime;
                return ended + fTimer;
            }
        }
        public SpriteEffects Flip;
        /// <summary>
        /// Frame that Reset and a forward hand-over jump to; -1 or any value outside the frame
        /// range leaves them at their default behavior.
        /// </summary>
        public int StartFrame = -1;
        public int EndFrame = -1;
        public List<Frame> FrameList = new List<Frame>();
        public string NextAnimation = "";
        public string PrevAnimation = "";

        public Animation(Texture2D texture, int frames, int rows, int x, int y, int width, int height, float frameTime, string next, string prev)
        {
            // Rows outer and columns inner give row-major order; absolute values make negative
            // counts cut the same grid. Every frame shares the texture and frameTime.
            for (int i = 0; i < Math.Abs(rows); i++)
                for (int j = 0; j < Math.Abs(frames); j++)
                {
                    Frame frame = new Frame(texture, x + j * width, y + i * height, width, height, frameTime);
                    FrameList.Add(frame);
                }

            NextAnimation = next;
            PrevAnimation = prev;
        }

        private Animation(Animation animation, float timer)
        {
            Frame = animation.Frame;
            StartFrame = animation.StartFrame;
            EndFrame = animation.EndFrame;
            // The timer is passed in separately so the clone resumes at the same point inside the
            // current frame.
            fTimer = timer;
            Flip = animation.Flip;


            foreach (Frame frame in animation.FrameList)
                FrameList.Add(frame.Clone());

            NextAnimation = animation.NextAnimation;
            PrevAnimation = animation.PrevAnimation;
        }

        public void Reset()
        {
            if (StartFrame >= 0 && StartFrame < Frames)
            {
                fTimer = 0;
                Frame = StartFrame;
            }
        }

        public void Reverse()
        {
            FrameList.Reverse();
        }

        public void Update(float speed, ref string currentName, ref bool play)
        {
            // A frame with time 0 or less is never left, which keeps single still frames static.
            if (CurrentFrame.FrameTime > 0)
            {
                fTimer += speed;
                int d = 0;
                // Whole frame times are consumed, all measured by the frame current at entry. With
                // 0.1-second frames, fTimer 0.05 and speed 0.27, the timer reaches 0.32, d becomes
                // 3 and fTimer 0.02.
                while (fTimer >= CurrentFrame.FrameTime)
                {
                    d++;
                    fTimer -= CurrentFrame.FrameTime;
                }
                while (fTimer < 0)
                {
                    d--;
                    fTimer += CurrentFrame.FrameTime;
                }
                Frame += d;
                // Past the end: a null next stops playback at frame 0; a different name hands over
                // the image's current name and rewinds this animation to 0 or StartFrame; its own
                // name wraps, so with 4 frames frame 5 becomes 1.
                while (Frame >= Frames)
                {
                    if (NextAnimation == null)
                    {
                        fTimer = 0;
                        Frame = 0;
                        play = false;
                        break;
                    }
                    else if (NextAnimation != currentName)
                    {
                        // Only this animation's frame is rewound; the next animation keeps
                        // whatever Frame and timer it last had.
                        currentName = NextAnimation;
                        Frame = 0;

                        if (StartFrame >= 0 && StartFrame < Frames)
                        {
                            fTimer = 0;
                            Frame = StartFrame;
                        }
                        break;
                    }
                    else
                        Frame -= Frames;
                }
                // Mirrors the forward case using PrevAnimation, but a hand-over always rewinds to
                // frame 0 and ignores StartFrame.
                while (Frame < 0)
                    if (PrevAnimation == null)
                    {
                        fTimer = 0;
                        Frame = 0;
                        play = false;
                        break;
                    }
                    else if (PrevAnimation != currentName)
                    {
                        currentName = PrevAnimation;
                        fTimer = 0;
                        Frame = 0;
                        break;
                    }
                    else
                        Frame += Frames;
            }
        }

        public Animation Clone()
        {
            return new Animation(this, fTimer);
        }
    }

    /// <summary>
    /// One source rectangle in a texture plus how long it is shown.
    /// </summary>
    class Frame
    {
        public Texture2D Texture;
        public Rectangle Rectangle;
        public float FrameTime;

        public Frame(Texture2D texture, int x, int y, int width, int height, float frameTime)
        {
            Texture = texture;
            Rectangle = new Rectangle(x, y, width, height);
            FrameTime = frameTime;
        }

        public Frame Clone()
        {
            // The copy keeps the same texture reference with a new rectangle and time, so changing
            // FrameTime on a clone leaves the source untouched.
            return new Frame(Texture, Rectangle.X, Rectangle.Y, Rectangle.Width, Rectangle.Height, FrameTime);
        }
    }
}
