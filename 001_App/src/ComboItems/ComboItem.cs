/*
 * Immutable value-and-label pair for drop-down lists; ToString returns the label, so text display
 * shows the label.
 */
namespace ComboItems
{
	public class ComboItem<T0>
	{
		private readonly string itemDisplayName;
		private readonly T0 itemValue;

		public ComboItem(T0 value, string displayName)
		{
			itemDisplayName = displayName;
			itemValue = value;
		}

		public T0 ItemValue
		{
			get { return itemValue; }
		}
		public string ItemDisplayName
		{
			get { return itemDisplayName; }
		}
		public override string ToString()
		{
			return itemDisplayName;
		}
	}
}
