using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Xml.XPath;
using SharpDX.Mathematics.Interop;

namespace Core
{
	partial class Bootstrap2
	{
		/// <summary>
		/// The licence features. Successor gives the feature number the licence carries for each
		/// (the value plus one), so the values must stay as they are.
		/// </summary>
		internal enum Stage
		{
			Activation = 0,
			Registration = 1,
			OnlineActivation = 2,
			Startup = 3,
			Initial = 4,
			Update = 5,
			Online = 6,
			Full = 7,
			NoExpiry = 8,
			Permanent = 9
		}
	
		private static object  instance;

		
		
		internal static int Successor( Bootstrap2.Stage   stage)
      {
	      // Cast to the enum's underlying value plus one; the result may lie past the last defined
	      // Stage, and nothing here checks the range.
	      return  ((int ) stage)+1;
      }
		
		
		
		
		
		public Bootstrap2()
		{
			InitializeCore();
		}
		
		
		
		
		static Bootstrap2()
		{
			// Runs once per AppDomain, before the first instance or static member use.
			InitializeRuntime();
		}

      internal static bool HasNoInstance()
		{
			return instance == null;
		}

      internal static Bootstrap2 GetInstance()
		{
			// Returns null when the slot is empty; a non-null object of another type throws
			// InvalidCastException.
			return (Bootstrap2) instance;
		}
		internal static void InitializeCore()
		{Bootstrap.InitGuard.EnsureInitialized();
		
		}
		internal static void InitializeRuntime()
		{Resources3.ResourceStrings.Initialize();
		
		}
		
	}
}
