/*
 * Tags game objects as either a player or a point.
 */
namespace Tetrangle
{
    enum ObjectType
    {
        Player,
        Point
    }
}
