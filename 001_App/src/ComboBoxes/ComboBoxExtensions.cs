/*
 * Three extension methods search a WinForms drop-down's Items for the ComboItem whose ItemValue
 * equals a given value. They differ only in the control type the receiver is cast to.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ComboBoxes
{
    public static class ComboBoxExtensions
	{
		public static ComboItems.ComboItem<T0> FindGridColumnItem<T0>(this object obj, T0 value)
		{
			// A receiver of another control type throws InvalidCastException. Items that are not
			// ComboItem<T0>, including other type arguments, are skipped. The first match wins,
			// and null means no match.
			foreach (var item in ((DataGridViewComboBoxColumn)obj).Items)
			{
				var typed = item as ComboItems.ComboItem<T0>;
				if (typed != null
					&& EqualityComparer<T0>.Default.Equals(typed.ItemValue, value))
				{
					return typed;
				}
			}
			return null;
		}
		public static ComboItems.ComboItem<T0> FindToolStripItem<T0>(this object obj, T0 value)
		{
			foreach (var item in ((ToolStripComboBox)obj).Items)
			{
				var typed = item as ComboItems.ComboItem<T0>;
				if (typed != null
					&& EqualityComparer<T0>.Default.Equals(typed.ItemValue, value))
				{
					return typed;
				}
			}
			return null;
		}
		public static ComboItems.ComboItem<T0> FindComboBoxItem<T0>(this object obj, T0 value)
		{
			foreach (var item in ((ComboBox)obj).Items)
			{
				var typed = item as ComboItems.ComboItem<T0>;
				if (typed != null
					&& EqualityComparer<T0>.Default.Equals(typed.ItemValue, value))
				{
					return typed;
				}
			}
			return null;
		}
    }

}
