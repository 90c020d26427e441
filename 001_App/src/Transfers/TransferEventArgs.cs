/*
 * Holds event data for a transfer: a source grid cell, a final flag, a count and a limit. All four
 * are readonly and set once in the constructor, so a handler cannot change them.
 */
using System;
using System.Runtime.CompilerServices;
using ResourceStrings = Resources3.ResourceStrings;

namespace Transfers
{
	public class TransferEventArgs : EventArgs
	{
		private readonly App.Grid.GridCell source;

		private readonly bool isFinal;

		private readonly int count;

		private readonly int limit;

		private static object instance;

		/// <summary>
		/// Parameter c becomes count and e becomes limit; the constructor does not check count
		/// against limit.
		/// </summary>
		public TransferEventArgs(App.Grid.GridCell a, bool b, int c, int e)
		{
			EnsureLoaded();
			source = a;
			isFinal = b;
			count = c;
			limit = e;
		}

		[CompilerGenerated]
		public App.Grid.GridCell Source()
		{
			return source;
		}

		[CompilerGenerated]
		public bool IsFinal()
		{
			return isFinal;
		}

		[CompilerGenerated]
		public int Count()
		{
			return count;
		}

		[CompilerGenerated]
		public int Limit()
		{
			return limit;
		}

		static TransferEventArgs()
		{
			ResourceStrings.xhr();
		}

		internal static void EnsureLoaded()
		{
			Bootstrap.InitGuard.EnsureInitialized();
		}

		internal static bool IsInstanceNull()
		{
			return instance == null;
		}

		internal static TransferEventArgs GetInstance()
		{
			return (TransferEventArgs)instance;
		}
	}
}
