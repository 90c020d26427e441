namespace Infrastructure
{
    /// <summary>
    /// Common base of the small records a gesture holds (mode, offset, stage, frame, turn segment
    /// and target); it carries no state of its own.
    /// </summary>
    public abstract class SingletonBase
    {
    }
}
