/*
 * Enumerates five sound cues: shape completion, line crossing, game end, block landing and
 * power-up.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;

namespace Tetrangle
{
    enum SoundState
    {
         CompleteShape,
         CrossLine,
         GameEnd,
         BlockLanding,
         PowerUp
    };
}
