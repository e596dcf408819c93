/*
 * Directions, then colours renumbered from 1, so Blue equals Left and Green equals Down.
 */
namespace WELREVEL
{
    enum Direction
    {
        None,
        Left,
        Right,
        Up,
        Down,
        Blue = 1,
        Red,
        Yellow,
        Green
    }
}
