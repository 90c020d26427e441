/*
 * Wraps one mutable float zoom value. It is set in the constructor and read or replaced through
 * the overloaded Value methods.
 */
using System.Runtime.CompilerServices;
using ResourceStrings = Resources3.ResourceStrings;

namespace Zooming
{
	internal class ZoomLevel
	{
		private float zoom;

		internal static object Instance;

		[CompilerGenerated]
		public float Value()
		{
			return zoom;
		}

		[CompilerGenerated]
		public void Value(float a)
		{
			zoom = a;
		}

		public ZoomLevel(float a)
		{
			EnsureLoaded();
			zoom = a;
		}

		static ZoomLevel()
		{
			Initialize();
		}

		internal static void EnsureLoaded()
		{
			Bootstrap.InitGuard.EnsureInitialized();
		}

		internal static bool IsInstanceNull()
		{
			return Instance == null;
		}

		internal static ZoomLevel GetInstance()
		{
			return (ZoomLevel)Instance;
		}

		internal static void Initialize()
		{
			ResourceStrings.xhr();
		}
	}
}
