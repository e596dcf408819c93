/*
 * Game objects placed in the world. Obj holds an image, position, rotation, scale and a Range
 * radius, and can move relative to its rotation or translate freely. PhysObj adds velocity and
 * spin. Its Update integrates gravity and air friction, pushes the object out of any wall closer
 * than Range, bounces it off the ground level, and then lets the base class advance the image.
 * Copy constructors back Clone in both classes.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using WELREVEL.Input;
using WELREVEL.Graphics;

namespace WELREVEL
{
    class Obj
    {
        //Graphic
        public Image Image;

        public Vector2 Position;

        public float Rotation;

        /// <summary>
        /// Radius used by PhysObj collisions: walls and the ground keep the centre about this far
        /// away.
        /// </summary>
        public float Range;

        public float Scale = 1;

        public Obj() { }

        public Obj(Texture2D texture,float range)
        {
            Image = new Image(texture);
            Image.Align = Align.Center;

            Range = range;
        }

        /// <summary>
        /// Makes a new object with the information of the parameter object.
        /// </summary>
        /// <param name="obj">Object to clone.</param>
        public Obj(Obj obj)
        {
            // The copy gets obj.Image.Clone() rather than the same reference; a missing image
            // stays null.
            if(obj.Image!=null)
            Image = obj.Image.Clone();

            Position = obj.Position;

            Rotation = obj.Rotation;

            Scale = obj.Scale;

            Range = obj.Range;
        }

        public float Distance(Obj obj)
        {
            return Func.Distance(Position,obj.Position);
        }

        /// <summary>
        /// Moves relative to the object's facing: the step length is v's length, its direction is
        /// Func.Angle(v) minus Rotation, and the sine part is subtracted from Y.
        /// </summary>
        public void Move(Vector2 v)
        {
            Position.X += (float)Math.Cos(Func.Angle(v) - Rotation) * v.Length();
            Position.Y -= (float)Math.Sin(Func.Angle(v) - Rotation) * v.Length();
        }

        public void Move(float x, float y)
        {
            Move(new Vector2(x,y));
        }

        /// <summary>
        /// Unlike Move, ignores Rotation.
        /// </summary>
        public void Translate(Vector2 v)
        {
            Position += v;
        }

        public void Translate(float x, float y)
        {
            Position += new Vector2(x, y);
        }

        public void Turn(float by)
        {
            Rotation += by;
        }

        /// <summary>
        /// Sets Rotation to the negated Func.Angle from Position to v.
        /// </summary>
        public void PointTo(Vector2 v)
        {
            Rotation = -(float)Func.Angle(Position, v);
        }


        /// <summary>
        /// Only advances the image by the frame time; PhysObj's physics lives in a separate
        /// overload.
        /// </summary>
        public virtual void Update(World world)
        {
            if (Image != null)
                Image.Update(world.FrameTime);
        }

        public virtual void Draw(Camera sB)
        {
            if (Image != null)
                Image.Draw(sB, Position, Color.White, Rotation, Scale);
        }

        public virtual Obj Clone()
        {
            return new Obj(this);
        }
    }

    class PhysObj : Obj
    {
        public Vector2 Velocity;

        public float RotVelocity;

        public float Mass = 1;

        /// <summary>
        /// 0 = no change velocity 1 = all velocity used. Unit is per second
        /// </summary>
        public float AirFriction = .1f;

        /// <summary>
        /// Fraction of sideways speed removed on each frame of wall or ground contact.
        /// </summary>
        public float Friction = .05f;

        /// <summary>
        /// Scale applied to the speed along the contact direction on a bounce: 0 stops the bounce,
        /// and 1 keeps the full speed.
        /// </summary>
        public float E = .1f;

        /// <summary>
        /// Rewritten by UpdateGroundCollision every frame.
        /// </summary>
        public bool CollideToGround;

        public PhysObj() { }

        public PhysObj(Texture2D texture, float range)
        {
            Image = new Image(texture);
            Image.Align = Align.Center;

            Range = range;
        }

        /// <summary>
        /// Makes a new object with the information of the parameter object.
        /// </summary>
        /// <param name="physObj">Object to clone.</param>
        public PhysObj(PhysObj physObj)
            : base(physObj)
        {
           

            Velocity = physObj.Velocity;
            RotVelocity = physObj.RotVelocity;

            Mass = physObj.Mass;

            AirFriction = physObj.AirFriction;
            Friction = physObj.Friction;

            E = physObj.E;
        }

        /// <summary>
        /// Runs movement, walls, ground and then the image update, in that order. This is an
        /// overload rather than an override of Obj.Update(World), so a call through an Obj
        /// reference skips the physics.
        /// </summary>
        public void Update(World world, WallCollection wallCollection)
        {
            UpdateMove(world);
            UpdateWallCollision(wallCollection);
            UpdateGroundCollision();

            base.Update(world);
        }

        protected virtual void UpdateMove(World world)
        {
            // Gravity is scaled by Mass as well as by frame time, and the velocity changes before
            // the position moves.
            Velocity.Y += World.Gravity * world.FrameTime*Mass;
            Position += Velocity * world.FrameTime;

            // Damps by (1 - AirFriction * dt): with 0.1 and a 1/60 s frame, the factor is about
            // 0.9983.
            Velocity *= (1 - AirFriction * world.FrameTime);

            Rotation += RotVelocity * world.FrameTime;

            // Spin is damped 30 times harder: 0.1 * (1/60) * 30 = 0.05, so each 60 Hz frame keeps
            // 95% of RotVelocity.
            RotVelocity *= (1 - AirFriction*world.FrameTime*30);
        }

        protected virtual void UpdateWallCollision(WallCollection wallCollection)
        {
            foreach(Wall wall in wallCollection.WallList)
            {
                Vector2 closestP = wall.ClosestPointLineSegment(Position);

                float distance = Func.Distance(Position, closestP);

                // The wall touches when its closest segment point lies within Range of the centre.
                if (distance < Range)
                {
                    double angle = Func.Angle(closestP, Position);

                    // Pushes the centre out along the line from the contact point until it is
                    // exactly Range away.
                    Position.X = closestP.X + (float)Math.Cos(angle) * Range;
                    Position.Y = closestP.Y - (float)Math.Sin(angle) * Range;

                    // The velocity is rotated by deltaAngle into a frame tied to the contact
                    // direction. Its X part is scaled by (1 - Friction) and its Y part by E, and
                    // it is then rotated back by deltaAngle with Y negated.
                    double deltaAngle = (MathHelper.PiOver2 - angle);
                    double newAngle = Func.Angle(Velocity);

                    float speed = Velocity.Length();

                    Velocity.X = (float)Math.Cos(newAngle+deltaAngle)*speed*(1-Friction);
                    Velocity.Y = (float)Math.Sin(newAngle + deltaAngle) * speed* E;

                    newAngle = Func.Angle(Velocity);

                    speed = Velocity.Length();

                    Velocity.X = (float)Math.Cos(newAngle - deltaAngle) * speed;
                    Velocity.Y = -(float)Math.Sin(newAngle - deltaAngle) * speed;
                }
            }
        }

        protected void UpdateGroundCollision()
        {
            // Contact happens when the bottom edge, Position.Y - Range, drops below GroundLevel.
            if(Position.Y-Range < World.GroundLevel)
            {
                // Places the bottom 0.01 below the ground so the next frame still sees contact.
                // GroundLevel 0 and Range 10 give Y 9.99 and a bottom of -0.01, which keeps
                // CollideToGround true while the object rests.
                Position.Y = World.GroundLevel + Range - .01f;

                // Vertical velocity reverses and is scaled by E, and horizontal speed loses the
                // Friction fraction.
                Velocity.Y *=-E;
                Velocity.X *=(1-Friction);

                CollideToGround = true;
            }
            else
            {
                CollideToGround = false;
            }
        }

        /// <summary>
        /// The new keyword hides Obj.Clone instead of overriding it, so Clone on an Obj-typed
        /// reference returns a plain Obj copy without the physics fields.
        /// </summary>
        public new PhysObj Clone()
        {
            return new PhysObj(this);
        }
    }
}
