/*
 * Keeps a list of short-lived sprites. Emit spawns a burst of particles that share one texture,
 * position and decay settings but get random angles. Update moves and ages each particle and drops
 * expired ones, and Draw renders the survivors. Begin must already have been called on the
 * SpriteBatch, because Draw makes no Begin or End call. Clear empties the list at once.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Tetrangle
{
    public class ParticleEmitter
    {
        protected List<Particle> _particles;
        /// <summary>
        /// One generator per emitter, reused for every angle and speed roll.
        /// </summary>
        private Random _rand;

        public ParticleEmitter()
        {
            _particles = new List<Particle>();
            _rand = new Random();
        }

        public void Clear()
        {
            _particles.Clear();
        }

        /// <summary>
        /// angleRange is in degrees; each particle gets a whole-number angle from 0 to angleRange -
        /// 1.
        /// </summary>
        public void Emit(ParticleType type, Texture2D tex, Vector2 pos, int angleRange, float scale,
                          float shrinkRate, float duration, float alphaDecrease, int amount, int maxSpeed, Color colour)
        {
            Particle newParticle;
            float angle = 0;
            Vector2 speed = Vector2.Zero;
            for (int i = 0; i < amount; i++)
            {
                angle = _rand.Next(0, angleRange);
                // Circle gives every particle the same speed, so the burst spreads evenly along
                // its angles. Random gives independent x and y speeds from -maxSpeed to maxSpeed -
                // 1. Any other type reuses the previous particle's speed, or zero for the first
                // particle.
                switch (type)
                {
                    case ParticleType.Circle:
                        speed = new Vector2(maxSpeed, maxSpeed);
                        break;
                    case ParticleType.Random:
                        speed = new Vector2(_rand.Next(-maxSpeed, maxSpeed), _rand.Next(-maxSpeed, maxSpeed));
                        break;
                    default:
                        break;
                }
                newParticle = new Particle(tex, pos, speed, angle, alphaDecrease, scale, shrinkRate, duration, colour);
                _particles.Add(newParticle);
            }
        }
        public void Update(float delta)
        {
            // Expired particles are collected first and removed afterwards, because removing from
            // _particles inside the foreach would throw.
            List<Particle> removeParticles = new List<Particle>();
            foreach (Particle particle in _particles)
            {
              
                particle.Update(delta);
                if (!particle._isActive)
                {
                   removeParticles.Add(particle); 
                }
            }
            // Remove particles that need to
            for (int i = 0; i < removeParticles.Count; i++)
            {
                _particles.Remove(removeParticles[i]);
            }
        }

        public void Draw(SpriteBatch sp)
        {
            foreach (Particle particle in _particles)
            {
                particle.Draw(sp);
            }
        }

        protected class Particle
        {
            public Texture2D _texture;
            public Vector2 _position;
            public Vector2 _velocity;
            public Vector2 _speed;
            public float _duration;
            public float _scale;
            public float _shrinkRate;
            public float _alphaDecrease;
            public float _alphaDecCounter;
            public bool _isActive;
            public Color _colour;
            private Particle() { }
            public Particle(Texture2D tex, Vector2 pos, Vector2 speed, float angle, float alphaDecrease,
                                        float scale, float shrinkRate, float duration, Color colour)
            {
                _texture = tex;
                _position = pos;
                _speed = speed;
                _scale = scale;
                _shrinkRate = shrinkRate;
                _isActive = true;
                _alphaDecrease = alphaDecrease;
                _alphaDecCounter = 0;
                _duration = duration;
                _colour = colour;
                angle = MathHelper.ToRadians(angle);
                // The multiply is per component, so speed (5, 5) at 90 degrees gives a velocity of
                // about (0, 5); with Random speeds the two components are scaled by different
                // amounts.
                _velocity = new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle)) * speed; 
            }

            public void Update(float delta)
            {
               
                // alphaDecrease accumulates on each call, and alpha drops by one whenever the
                // total reaches 1; for example, 0.25 lowers alpha one step every four updates.
                _alphaDecCounter += _alphaDecrease;
                if (_alphaDecCounter >= 1)
                {
                    _colour.A -= 1;
                    _alphaDecCounter -= 1;
                }
                // Position moves by delta-scaled velocity, but scale shrinks by a fixed amount per
                // call whatever delta is.
                _position += _velocity * delta;
                _scale -= _shrinkRate;
                _duration -= delta;
                // The particle ends when it has faded out, shrunk to zero, or its remaining
                // duration has fallen to delta or below.
                if (_colour.A <= 0 || _scale <= 0 || _duration <= delta)
                {
                    _isActive = false;
                    _position = new Vector2(-100, -100);
                }
            }

            public void Draw(SpriteBatch sp)
            {
                sp.Draw(_texture, _position, null, _colour,
                         0, Vector2.Zero, _scale, SpriteEffects.None, 0);

            }
        }

    }
}
