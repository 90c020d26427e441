using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Resources;
using ResourceStrings = Resources3.ResourceStrings;

namespace TaldeTo.Properties
{
	[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
	[DebuggerNonUserCode]
	internal class Resources
	{
		private static ResourceManager resourceMan;

		private static CultureInfo resourceCulture;

		internal static Resources Instance;

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static ResourceManager ResourceManager
		{
			get
			{
				if (resourceMan == null)
				{
					resourceMan = new ResourceManager("TaldeTo.Properties.Resources", GetTypeOf(Metadata.ModuleContext.GetRuntimeTypeHandle(33554943)).Assembly);
				}
				return resourceMan;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static CultureInfo Culture
		{
			get
			{
				return resourceCulture;
			}
			set
			{
				resourceCulture = value;
			}
		}

		internal static Bitmap green_tick => (Bitmap)GetObject2(GetResourceManager(), ResourceStrings.xhw(235126), resourceCulture);

		internal static byte[] LogicNP_CryptoLicensing => (byte[])GetObject2(GetResourceManager(), LoadString(235150), resourceCulture);

		internal static Bitmap pencil => (Bitmap)GetObject2(GetResourceManager(), LoadString(235200), resourceCulture);

		internal Resources()
		{
			EnsureLoaded();
		}

		static Resources()
		{
			Initialize();
			InitializeLicensing();
		}

		internal static void EnsureLoaded()
		{
			Bootstrap.InitGuard.EnsureInitialized();
		}

		internal static bool IsInstanceNull()
		{
			return Instance == null;
		}

		internal static Resources GetInstance()
		{
			return Instance;
		}

		internal static Type GetTypeOf(RuntimeTypeHandle a)
		{
			return Type.GetTypeFromHandle(a);
		}

		internal static object GetResourceManager()
		{
			return ResourceManager;
		}

		internal static object GetObject2(object a, object b, object c)
		{
			return ((ResourceManager)a).GetObject((string)b, (CultureInfo)c);
		}

		internal static object LoadString(int a)
		{
			return ResourceStrings.xhw(a);
		}

		internal static void Initialize()
		{
			ResourceStrings.xhr();
		}

		internal static void InitializeLicensing()
		{
			Resources2.EmbeddedResourceResolver.EnsureRegistered();
		}
	}
}
