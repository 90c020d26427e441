namespace Utilities
{
    /// <summary>
    /// The Windows versions that Utility.GetCurrentVersion tells apart; None for any other system.
    /// </summary>
    public enum WindowsVersion
    {
        None = 0,
        win95,
        win98,
        win98SE,
        me,
        nt3,
        nt4,
        win2000,
        winXP,
        vista,
        win7,
        win8,
        win8_1,
        win10
    }
}
