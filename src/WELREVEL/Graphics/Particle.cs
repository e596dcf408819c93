/*
 * Simulates sprites or text that drift under gravity and friction and can fade out. Each Particle
 * moves itself on every update. When its lifetime is positive, it counts that down and fades its
 * alpha and scale; a lifetime of -10 marks a particle that never expires. ParticleEmitter keeps
 * template particles and, on a timer, clones a random one, gives it a launch velocity and
 * position, and hands it to its ParticleControl. ParticleControl owns the live particles, updates
 * them, drops expired ones and draws them in a chosen order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace WELREVEL.Graphics
{
    class Particle : Obj
    {
        public Vector2 Velocity;
        public float LifeTime;
        public Vector2 Gravity;
        public float Friction;
        public TextImage TextImage;
        float fAlphaFade;
        public float AlphaFadeSpeed = .1f;
        public bool UseAlphaFade = false;
        public float StartAlphaFade;
        float fScaleFade = 0;
        public float ScaleFadeSpeed = .1f;
        public bool UseScaleFade = false;
        public float StartScaleFade;
        public float AutoRotate = 0;
        public float AutoRotateDispersion = 0;
        Random Rand = new Random();

        /// <summary>
        /// Image particles go in the base Image, while text particles leave Image null and keep the
        /// TextImage; Update and Draw check them in that order. Either kind is centered.
        /// </summary>
        public Particle(ImageBase image, Vector2 gravity, float lifetime)
        {
            if (image is Image)
            {
                Image = (Image)image;
                Image.Align = Align.Center;
            }
            else if (image is TextImage)
            {
                Image = null;
                TextImage = (TextImage)image;
                TextImage.Align = Align.Center;
            }
            Gravity = gravity;
            // A zero or negative lifetime becomes the -10 sentinel, so Update stops aging it and
            // ParticleControl never removes it.
            LifeTime = lifetime > 0 ? lifetime : -10;
            // Fade thresholds start at the full lifetime, so an enabled fade begins on the first
            // update; lowering StartAlphaFade or StartScaleFade delays it.
            StartAlphaFade = lifetime;
            StartScaleFade = lifetime;
        }
        public Particle(ImageBase image, Vector2 position, Vector2 gravity, float lifetime, float angle, float speed) : this(image, gravity, lifetime)
        {
            Position = position;
            StartAlphaFade = lifetime;
            StartScaleFade = lifetime;
            // The angle is in radians; angle 0 and speed 5 give velocity (5, 0).
            Velocity.X = (float)Math.Cos(angle) * speed;
            Velocity.Y = (float)Math.Sin(angle) * speed;
        }
        public Particle(ImageBase image, Vector2 position, Vector2 gravity, float lifetime, Vector2 velocity) : this(image, gravity, lifetime)
        {
            Position = position;
            StartAlphaFade = lifetime;
            StartScaleFade = lifetime;
            Velocity = velocity;
        }
        /// <summary>
        /// Copies the fade progress too, and clones the TextImage so that fading one particle's
        /// text alpha leaves the template's untouched.
        /// </summary>
        Particle(Particle particle, float alphafade, float scalefade) : base(particle)
        {
            if (particle.TextImage != null)
                TextImage = particle.TextImage.Clone();
            Gravity = particle.Gravity;
            Friction = particle.Friction;
            LifeTime = particle.LifeTime;
            Velocity = particle.Velocity;
            StartAlphaFade = particle.StartAlphaFade;
            fAlphaFade = alphafade;
            AlphaFadeSpeed = particle.AlphaFadeSpeed;
            UseAlphaFade = particle.UseAlphaFade;
            StartScaleFade = particle.StartScaleFade;
            fScaleFade = scalefade;
            ScaleFadeSpeed = particle.ScaleFadeSpeed;
            UseScaleFade = particle.UseScaleFade;
            AutoRotate = particle.AutoRotate;
            AutoRotateDispersion = particle.AutoRotateDispersion;
        }
        public override void Update(World World)
        {
            // Gravity is added to velocity, friction then scales it down, and only then does
            // position move; with Friction 0.5 and FrameTime 0.1, velocity is multiplied by 0.95.
            Velocity += Gravity * World.FrameTime;
            Velocity *= 1.0f - Friction * World.FrameTime;
            Position += Velocity * World.FrameTime;
            // Rotation changes each update by AutoRotate plus a random offset between minus and
            // plus AutoRotateDispersion, not scaled by frame time.
            Rotation += AutoRotate + (AutoRotateDispersion - (float)Rand.NextDouble() * (AutoRotateDispersion * 2));
            if (LifeTime != -10)
            {
                // Clamped at 0 so that ParticleControl's LifeTime <= 0 check removes the particle.
                LifeTime = Math.Max(LifeTime - World.FrameTime, 0);
                if (LifeTime <= StartAlphaFade && UseAlphaFade)
                {
                    // fAlphaFade climbs toward 1 at AlphaFadeSpeed per second; with speed 0.5, one
                    // second gives 0.5 and alpha 255 - 127.5, cast to 127.
                    fAlphaFade = Math.Min(fAlphaFade + AlphaFadeSpeed * World.FrameTime, 1);
                    if (Image != null)
                        Image.Color.A = (byte)(255 - (fAlphaFade * 255));
                    else if (TextImage != null)
                        TextImage.Color.A = (byte)(255 - (fAlphaFade * 255));
                }
                if (LifeTime <= StartScaleFade && UseScaleFade)
                {
                    fScaleFade = Math.Min(fScaleFade + ScaleFadeSpeed * World.FrameTime, 1);
                    // Overwrites Scale, which ends at 0 once fScaleFade reaches 1.
                    Scale = 1 - fScaleFade;
                }
            }
            base.Update(World);
        }
        public override void Draw(Camera sB)
        {
            if (Image != null)
                base.Draw(sB);
            else if (TextImage != null)
            {
                // TextImage.Draw reads its own Position field, so that field is synced here before
                // drawing.
                TextImage.Position = Position;
                TextImage.Draw(sB, Position, Color.White, Rotation, Scale, SpriteEffects.None, 0);
            }
        }
        public Particle Clone()
        {
            return new Particle(this, fAlphaFade, fScaleFade);
        }
    }

    class ParticleEmitter : Obj
    {
        ParticleControl pControl;
        /// <summary>
        /// Picks a random template; NextDouble stays below 1, so the index stays under Count, but
        /// the list needs at least one particle.
        /// </summary>
        public Particle Particle { get { return Particles[(int)(Rand.NextDouble() * Particles.Count)]; } }
        public List<Particle> Particles = new List<Particle>();
        public bool Active = true;
        public float Interval = 1;
        float fTimer = 0;
        public float CreateAngle = 0;
        public float CreateDispersion = 0;
        public float CreateSpeed = 0;
        Random Rand = new Random();

        public ParticleEmitter(ParticleControl pc)
        {
            pControl = pc;
        }
        public ParticleEmitter(ParticleControl pc, Image image, float interval,
            Vector2 gravity, float lifetime, float createangle, float createdispersion, float createspeed) : this(pc)
        {
            // The template starts at zero position and velocity; CreateParticle sets both on every
            // clone.
            AddParticle(new Particle(image, Vector2.Zero, gravity, lifetime, 0, 0));
            Interval = interval;
            CreateAngle = createangle;
            CreateDispersion = createdispersion;
            CreateSpeed = createspeed;
        }
        public ParticleEmitter(ParticleControl pc, Texture2D texture, float interval,
            Vector2 gravity, float lifetime, float createangle, float createdispersion, float createspeed) : this(pc)
        {
            AddParticle(new Particle(new Image(texture), Vector2.Zero, gravity, lifetime, 0, 0));
            Interval = interval;
            CreateAngle = createangle;
            CreateDispersion = createdispersion;
            CreateSpeed = createspeed;
        }

        public ParticleEmitter(ParticleEmitter pEmitter, ParticleControl particleControl, float timer) : base(pEmitter)
        {
            pControl = particleControl;
            foreach (var item in pEmitter.Particles)
                Particles.Add(item.Clone());
            Active = pEmitter.Active;
            Interval = pEmitter.Interval;
            fTimer = timer;
            CreateAngle = pEmitter.CreateAngle;
            CreateDispersion = pEmitter.CreateDispersion;
            CreateSpeed = pEmitter.CreateSpeed;
        }

        public void AddParticle(Particle particle) { Particles.Add(particle); }
        public void CreateParticle() { CreateParticle(Position); }
        public void CreateParticle(Vector2 position)
        {
            Particle particle = this.Particle.Clone();
            // The launch direction is Rotation plus CreateAngle plus a random offset within plus
            // or minus CreateDispersion, passed with CreateSpeed to Func.Vector.
            particle.Velocity = Func.Vector(Rotation + CreateAngle + (CreateDispersion - (float)Rand.NextDouble() * (CreateDispersion * 2)), CreateSpeed);
            particle.Position = position;
            pControl.AddParticle(particle);
        }

        public override void Update(World World)
        {
            if (Active)
            {
                fTimer += World.FrameTime;
                // The timer resets to 0 and drops any overshoot, so at most one particle comes per
                // update; with Interval 1 and FrameTime 0.4 it emits on the third update.
                if (fTimer > Interval)
                {
                    fTimer = 0;
                    CreateParticle();
                }
            }
        }

        public ParticleEmitter Clone()
        {
            // The clone keeps the same ParticleControl and the current timer.
            return new ParticleEmitter(this, pControl, fTimer);
        }
    }

    class ParticleControl
    {
        List<Particle> pList = new List<Particle>();
        public bool DrawOrderNewToOld = true;

        public void AddParticle(Particle Particle) { pList.Add(Particle); }
        public void Clear() { pList.Clear(); }
        public void Update(World World)
        {
            int i = 0;
            // i counts removals, so p - i is the current index; if the first of three particles
            // expires, the next pass reads index 0 again, which is now the former second item.
            for (int p = 0; p - i < pList.Count; p++)
            {
                pList[p - i].Update(World);
                // Skips the -10 sentinel, so only particles created with a positive lifetime
                // expire.
                if (pList[p - i].LifeTime <= 0 && pList[p - i].LifeTime > -10)
                {
                    pList.Remove(pList[p - i]);
                    i++;
                }
            }
        }
        public void Draw(Camera sB)
        {
            // New to old walks from the end of the list, so the oldest particles are drawn last.
            if (DrawOrderNewToOld)
                for (int p = pList.Count - 1; p >= 0; p--)
                    pList[p].Draw(sB);
            else
                for (int p = 0; p < pList.Count; p++)
                    pList[p].Draw(sB);
        }
    }
}
