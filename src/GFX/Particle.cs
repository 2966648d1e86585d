/*
 * Simulates and draws one reusable particle. Spawn arms it with colour, position, direction,
 * lifespan and size. Update ages it on every call but moves it only once per 200 ms of game time,
 * reversing a direction component whenever a step takes it below 32 or above 1890 on that axis.
 * Draw renders it relative to a world view, turned to face its direction. Until Spawn runs,
 * lifespan is zero, so the first Update marks the particle dead.
 */
using System;
using Microsoft.Xna.Framework;
using Glare;

namespace GFX
{
    class Particle
    {
        Vector2 _position;
        Vector2 _direction;
        GlobalStructs.ParticleColour _colour;
        /// <summary>
        /// Remaining life, in the same units as the elapsedTime given to Update; it drops on every
        /// live call, not only on movement steps.
        /// </summary>
        double _lifespan;
        private bool _alive;
        private float _size;
        private float _sizeModifier;
        private double _lastTime;
        /// <summary>
        /// Game-time millisecond mark after which the next movement step may run.
        /// </summary>
        private double _timeToUpdate;

        public Particle()
        {
            
        }

        public void Update(int elapsedTime, GameTime lastTime)
        {
            // The death check runs before the decrement, so the particle survives the call that
            // takes lifespan to zero and dies on the next one; e.g. lifespan 16 with elapsed 16
            // reaches 0 now and is marked dead next call.
            if (_lifespan <= 0)
            {
                _alive = false;
            }
            _lastTime = lastTime.TotalGameTime.TotalMilliseconds;
            if (_alive)
            {
                _lifespan -= elapsedTime;
                // Position and size change by their full per-step amounts at most once every 200
                // ms, whatever the frame rate.
                if (lastTime.TotalGameTime.TotalMilliseconds > _timeToUpdate)
                {
                    _position += _direction;
                    _size += _sizeModifier;
                    _timeToUpdate = _lastTime + 200;
                    // Limits are tested after the move, so a particle can sit one step past a
                    // limit before turning; e.g. X=30 with direction X=-5 flips to +5 and reaches
                    // 35 on the next step.
                    if (_position.X < 32)
                    {
                        this._direction.X = -this._direction.X;
                    }
                    if (_position.Y < 32)
                    {
                        this._direction.Y = -this._direction.Y;
                    }
                    if (_position.X > 1890)
                    {
                        this._direction.X = -this._direction.X;
                    }
                    if (_position.Y > 1890)
                    {
                        this._direction.Y = -this._direction.Y;
                    }
                }
            }
        }

        public void Draw(Vector2 worldView)
        {
            // _alive is not checked here; each colour selects its own sprite id, and a colour with
            // no case draws nothing.
            switch (_colour)
            {
                case GlobalStructs.ParticleColour.BLUE:
                    Gfx.Instance.drawSprite(26, _position - worldView, new Point(0, 0), VectorToAngle(this._direction), new Vector2(0, 0), _size);
                    break;
                case GlobalStructs.ParticleColour.CYAN:
                    Gfx.Instance.drawSprite(32, _position - worldView, new Point(0, 0), VectorToAngle(this._direction), new Vector2(0, 0), _size);
                    break;
                case GlobalStructs.ParticleColour.GREEN:
                    Gfx.Instance.drawSprite(27, _position - worldView, new Point(0, 0), VectorToAngle(this._direction), new Vector2(0, 0), _size);
                    break;
                case GlobalStructs.ParticleColour.ORANGE:
                    Gfx.Instance.drawSprite(28, _position - worldView, new Point(0, 0), VectorToAngle(this._direction), new Vector2(0, 0), _size);
                    break;
                case GlobalStructs.ParticleColour.PINK:
                    Gfx.Instance.drawSprite(33, _position - worldView, new Point(0, 0), VectorToAngle(this._direction), new Vector2(0, 0), _size);
                    break;
                case GlobalStructs.ParticleColour.PURPLE:
                    Gfx.Instance.drawSprite(34, _position - worldView, new Point(0, 0), VectorToAngle(this._direction), new Vector2(0, 0), _size);
                    break;
                case GlobalStructs.ParticleColour.RED:
                    Gfx.Instance.drawSprite(29, _position - worldView, new Point(0, 0), VectorToAngle(this._direction), new Vector2(0, 0), _size);
                    break;
                case GlobalStructs.ParticleColour.WHITE:
                    Gfx.Instance.drawSprite(30, _position - worldView, new Point(0, 0), VectorToAngle(this._direction), new Vector2(0, 0), _size);
                    break;
                case GlobalStructs.ParticleColour.YELLOW:
                    Gfx.Instance.drawSprite(31, _position - worldView, new Point(0, 0), VectorToAngle(this._direction), new Vector2(0, 0), _size);
                    break;
            }
        }

        public void Spawn(GlobalStructs.ParticleColour colour, Vector2 position, Vector2 direction, int lifespan, float startSize, float sizeModifier, GameTime timeSpawned)
        {
            this._alive = true;
            this._lifespan = lifespan;
            this._position = position;
            this._direction = direction;
            this._colour = colour;
            this._size = startSize;
            this._sizeModifier = sizeModifier;
            // Starting the timer at spawn time lets the first movement step run on the first
            // Update with a later game time.
            _timeToUpdate = timeSpawned.TotalGameTime.TotalMilliseconds;
        }

        private float VectorToAngle(Vector2 vector)
        {
            // Atan2(y, x) gives radians from the positive X axis, from -pi to pi; a zero direction
            // gives 0.
            return (float)Math.Atan2(vector.Y, vector.X);
        }

        public bool IsAlive()
        {
            return _alive;
        }
    }
}
