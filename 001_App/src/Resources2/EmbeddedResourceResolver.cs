using System;
using System.IO;
using System.Reflection;

namespace Resources2
{
	/// <summary>
	/// Lets the runtime find an assembly that is bundled in this program as an embedded resource
	/// named after the assembly's file, when it is not found beside the program.
	/// </summary>
	internal static class EmbeddedResourceResolver
	{
		private static bool registered;

		internal static void EnsureRegistered()
		{
			if (registered)
			{
				return;
			}
			registered = true;
			AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(ResolveAssembly);
		}

		private static Assembly ResolveAssembly(object sender, ResolveEventArgs args)
		{
			string fileName = new AssemblyName(args.Name).Name + ".dll";
			Assembly host = typeof(EmbeddedResourceResolver).Assembly;
			foreach (string resourceName in host.GetManifestResourceNames())
			{
				if (!resourceName.EndsWith(fileName, StringComparison.OrdinalIgnoreCase))
				{
					continue;
				}
				using (Stream stream = host.GetManifestResourceStream(resourceName))
				{
					byte[] data = new byte[stream.Length];
					stream.Read(data, 0, data.Length);
					return Assembly.Load(data);
				}
			}
			return null;
		}
	}
}
