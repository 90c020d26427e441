/*
 * Carries a set of ChangeFlags bits as event data and gives handlers one method per bit to test
 * it. The static getters return single enum values. Because ChangeFlags is a [Flags] enum, one
 * instance can hold several bits at once, and several names can share one bit.
 */
namespace App.Events2 {
	using System;
	using Bootstrap;
	using Resources3;

	public class FlagEventArgs : EventArgs {
		private readonly ChangeFlags flags;

		public static ChangeFlags GetFlagTwo() {
			return ChangeFlags.Two;
		}

		public static ChangeFlags GetFlagFour() {
			return ChangeFlags.Four;
		}

		public static ChangeFlags GetFlagEight() {
			return ChangeFlags.Eight;
		}

		public static ChangeFlags GetFlagSixteen() {
			return ChangeFlags.Sixteen;
		}

		public static ChangeFlags GetFlagThirtyTwo() {
			return ChangeFlags.ThirtyTwo;
		}

		public static ChangeFlags GetFlagSixtyFour() {
			return ChangeFlags.SixtyFour;
		}

		public static ChangeFlags GetFlagOne() {
			return ChangeFlags.One;
		}

		public static ChangeFlags GetAllFlags() {
			return ChangeFlags.All;
		}

		/// <summary>
		/// Runs once, before any member of FlagEventArgs is first used, so
		/// ResourceStrings.Initialize has already run by then.
		/// </summary>
		static FlagEventArgs() {
			ResourceStrings.Initialize();
		}

		public FlagEventArgs(ChangeFlags flags) {
			InitGuard.EnsureInitialized();
			this.flags = flags;
		}

		public ChangeFlags GetFlags() {
			return this.flags;
		}

		/// <summary>
		/// Tests one bit. With flags = 9 (One | Eight), this and HasFlagEight return true and
		/// HasFlagTwo returns false.
		/// </summary>
		public bool HasFlagOne() {
			return (this.flags & ChangeFlags.One) != 0;
		}

		public bool HasFlagTwo() {
			return (this.flags & ChangeFlags.Two) != 0;
		}

		public bool HasFlagFour() {
			return (this.flags & ChangeFlags.Four) != 0;
		}

		public bool HasFlagEight() {
			return (this.flags & ChangeFlags.Eight) != 0;
		}

		public bool HasFlagSixteen() {
			return (this.flags & ChangeFlags.Sixteen) != 0;
		}

		public bool HasFlagThirtyTwo() {
			return (this.flags & ChangeFlags.ThirtyTwo) != 0;
		}

		public bool HasFlagSixtyFour() {
			return (this.flags & ChangeFlags.SixtyFour) != 0;
		}

		[Flags]
		public enum ChangeFlags {
			One = 1,
			Two = 2,
			Four = 4,
			Eight = 8,
			Sixteen = 16,
			ThirtyTwo = 32,
			SixtyFour = 64,
			/// <summary>
			/// Names under which callers raise a bare redraw (of the view or its layout) and a
			/// change of the background picture.
			/// </summary>
			Redraw = One,
			/// <summary>
			/// These aliases add no bits, so FlagOne, View and Layout all test true through
			/// HasFlagOne.
			/// </summary>
			FlagOne = One,
			View = One,
			Layout = One,
			Background = Eight,
			/// <summary>
			/// 65535 sets the low sixteen bits, so every HasFlag method returns true for All.
			/// </summary>
			All = 65535
		}
	}
}
