/*
 * Lists hit-test outcomes: no hit, or a hit at start, end or middle.
 */
namespace Hits
{
    public enum HitResult
    {
        NoHit,
        Start,
        End,
        Middle
    }
}
