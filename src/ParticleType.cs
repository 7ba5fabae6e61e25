/*
 * Names two particle kinds as enum values: Circle and Random.
 */
using System;

namespace Tetrangle
{
    public enum ParticleType
    {
        Circle,
        Random
    }
}
