// Stand-in for a one-time start-up hook left by the build tooling; there is nothing to set up.

namespace az
{
	internal static class Bootstrapper
	{
		public static void Run()
		{
		}
	}
}
