using ComboItems;

namespace UtilityPrimitives
{
	public static class GeneralUIUtilities
	{
		/// <summary>
		/// The main program's combo entry (value and display name), under the name this program
		/// uses for it.
		/// </summary>
		public class ComboBoxItem<T> : ComboItem<T>
		{
			public ComboBoxItem(T value, string displayName) : base(value, displayName)
			{
			}
		}
	}
}
