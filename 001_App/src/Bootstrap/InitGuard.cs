// Stand-in for a one-time initialisation call that the build tooling left in the code.
// It has no logic of the program's own; calling it does nothing.

namespace Bootstrap
{
	internal static class InitGuard
	{
		public static void EnsureInitialized()
		{
		}
	}
}
