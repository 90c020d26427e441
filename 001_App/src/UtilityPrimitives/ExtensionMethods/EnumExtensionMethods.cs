using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace UtilityPrimitives.ExtensionMethods
{
	public static class EnumExtensionMethods
	{
		/// <summary>
		/// Throws rather than returning false, so the bool result is always true.
		/// </summary>
		private static bool CheckIsEnum<T>()
		{
			if (!typeof (T).IsEnum)
				throw new ArgumentException("Argument " + typeof (T).FullName + " is not an Enum");
			return true;
		}

		/// <summary>
		/// Requires both an enum type and the [Flags] attribute; like CheckIsEnum it never returns
		/// false.
		/// </summary>
		private static bool CheckIsFlagsEnum<T>()
		{
			if (!typeof (T).IsEnum)
				throw new ArgumentException("Argument " + typeof (T).FullName + " is not an Enum");
			if (!Attribute.IsDefined(typeof (T), typeof (FlagsAttribute)))
				throw new ArgumentException("Argument " + typeof (T).FullName + " doesn't have the 'Flags' attribute");
			return true;
		}

		/// <summary>
		/// Indicates whether one or more bit fields are set in the current instance.
		/// </summary>
		/// <param name="enumValue">The enumerated value to check flags within.</param>
		/// <param name="flag">A bit field to test.</param>
		/// <returns>
		///   <code>true</code> if the bit field or bit fields that are set in the <paramref name="flag" /> parameter are set in
		///   the current instance when <paramref name="enumValue" /> has the [Flags] attribute; if not, indicates whether
		///   the <paramref name="enumValue" /> == <paramref name="flag" />.
		/// </returns>
		public static bool IsFlagSet<T>(this T enumValue, T flag) where T : struct, Enum, IConvertible
		{
			// Values go through Int64 so one mask test serves every underlying type;
			// Convert.ToInt64 throws OverflowException for a ulong value above long.MaxValue.
			long value = Convert.ToInt64(enumValue);
			long checkFlag = Convert.ToInt64(flag);
			// A zero flag always passes, since (value & 0) == 0, so a member worth 0 reads as set
			// in every value.
			return (value & checkFlag) == checkFlag;
		}

		/// <summary>
		/// Extracts all flags of the enum instance where the <see cref="Enum.HasFlag" /> method would return <code>true</code> -
		/// if the enum wouldn't be flagged.
		/// If <paramref name="enumValue" /> has the "flags" attribute, it returns all enumerated values that are set in
		/// <paramref name="enumValue" />.
		/// However, if <paramref name="enumValue" /> specifies a single named value with zero or more flags set, and the
		/// value doesn't have the "flags" attribute, it will return exact match - the enumerated value of
		/// <paramref name="enumValue" />.
		/// </summary>
		/// <typeparam name="T">The enumerated type of <paramref name="enumValue" />.</typeparam>
		/// <param name="enumValue">The enumerated value to get flags from.</param>
		/// <remarks>
		/// This is to complete the implementation of <see cref="Enum.HasFlag" /> that does not return a collection of
		/// flags when T is unflagged.
		/// </remarks>
		public static IEnumerable<T> GetFlagsWhichAreSet<T>(this T enumValue) where T : struct, Enum, IConvertible
		{
			// Every declared member is tested, composites included, so a value holding 1 and 2
			// also yields a member declared as 3, and any member worth 0 is always yielded.
			foreach (T flag in Enum.GetValues(typeof (T)).Cast<T>())
				if (enumValue.IsFlagSet(flag))
					yield return flag;
		}

		/// <summary>
		/// Sets the specified flags
		/// </summary>
		/// <param name="enumValue">The enum value.</param>
		/// <param name="flags">The flags that will be enabled.</param>
		/// <param name="setFlagsToOn">
		/// Indicates whether supplied flags should be toggled ON or OFF.
		/// </param>
		/// <returns>
		/// An updated enumerated value.
		/// </returns>
		/// <remarks>
		/// Not extremely well tested as of yet.
		/// </remarks>
		public static T SetFlags<T>(this T enumValue, T flags, bool setFlagsToOn) where T : struct, Enum, IConvertible
		{
			long value = Convert.ToInt64(enumValue);
			long checkFlag = Convert.ToInt64(flags);
			// Clearing uses AND with the complement, so bits in flags that were already off stay
			// off; setting twice is harmless.
			if (setFlagsToOn)
				value |= checkFlag;
			else
				value &= ~checkFlag;
			// Enum.ToObject keeps bits with no named member, so the result may hold undefined
			// flags.
			return (T) Enum.ToObject(typeof (T), value);
		}

		/// <summary>
		/// Sets flags of the specified types to on.
		/// </summary>
		/// <param name="enumValue">The enum value.</param>
		/// <param name="flags">The flags to enable.</param>
		/// <returns>
		/// An updated enumerated value.
		/// </returns>
		/// <remarks>
		/// Not extremely well tested as of yet.
		/// </remarks>
		public static T SetFlags<T>(this T enumValue, T flags) where T : struct, Enum, IConvertible
			=> SetFlags(enumValue, flags, true);

		/// <summary>
		/// Clears flags of the specified types to off.
		/// </summary>
		/// <param name="enumValue">The enum value.</param>
		/// <param name="flags">The flags to disable.</param>
		/// <returns>
		/// An updated enumerated value.
		/// </returns>
		/// <remarks>
		/// Not extremely well tested as of yet.
		/// </remarks>
		public static T ClearFlags<T>(this T enumValue, T flags) where T : struct, Enum, IConvertible
			=> SetFlags(enumValue, flags, false);

		/// <summary>
		/// Toggles the specified flags.
		/// </summary>
		/// <param name="enumValue">The enum value.</param>
		/// <param name="flags">The flags.</param>
		/// <returns>An updated enumerated value.</returns>
		public static T ToggleFlags<T>(this T enumValue, T flags) where T : struct, Enum, IConvertible
		{
			long value = Convert.ToInt64(enumValue);
			long checkFlag = Convert.ToInt64(flags);
			// XOR flips each bit in flags independently, so toggling the same flags twice gives
			// back the original value.
			value ^= checkFlag;
			return (T) Enum.ToObject(typeof (T), value);
		}

		/// <summary>
		/// Combines a collection of enum values to return a single enum value containing the combined values (as a flags
		/// enum).
		/// </summary>
		/// <param name="flags">The flags.</param>
		/// <returns>An enum value where the <paramref name="flags" /> argument contain the combined flags.</returns>
		public static T CombineFlags<T>(this IEnumerable<T> flags) where T : struct, Enum, IConvertible
		{
			// Starting from zero means an empty sequence yields the enum value 0, whether or not a
			// member is named for it.
			long outputValue = 0;
			foreach (T nextFlag in flags)
			{
				long flag = Convert.ToInt64(nextFlag);
				outputValue |= flag;
			}

			return (T) Enum.ToObject(typeof (T), outputValue);
		}

		/// <summary>
		/// Gets the description specified by an enumeration's <see cref="DescriptionAttribute" />.
		/// </summary>
		/// <param name="enumValue">The enumerated value.</param>
		/// <returns>A <see cref="string" /> containing the value of the description.</returns>
		public static string GetDescription<T>(this T enumValue) where T : struct, Enum, IConvertible
		{
			// Enum.GetName returns null for a value with no single named member, such as a
			// combination of flags, so those get null rather than a description.
			string name = Enum.GetName(typeof (T), enumValue);
			if (name != null)
			{
				FieldInfo field = typeof (T).GetField(name);
				if (field != null)
					if (Attribute.GetCustomAttribute(field, typeof (DescriptionAttribute)) is DescriptionAttribute attr)
						return attr.Description;
			}

			// Null also comes back for a named member that has no DescriptionAttribute.
			return null;
		}
	}
}
