// Stand-in for the hidden type tokens of a build that no longer exists. A token whose type
// its calling line plainly names answers that type; any other token answers typeof(object).

using System;
using System.Collections.Generic;

namespace Metadata
{
	internal static class ModuleContext
	{
		private static readonly Dictionary<int, Type> types = new Dictionary<int, Type>
		{
		};

		public static RuntimeTypeHandle GetRuntimeTypeHandle(int token)
		{
			Type type;
			return types.TryGetValue(token, out type) ? type.TypeHandle : typeof(object).TypeHandle;
		}
	}
}
