using System.Windows.Forms;

class Module1
{
    /// <summary>
    /// Runs startup initialization by calling the resource strings initializer, nothing else.
    /// </summary>
    internal static void RunInitialization()
    {
        Resources3.ResourceStrings.Initialize();
    }
}
