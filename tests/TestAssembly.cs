using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;

// The tests drive Windows Forms, which runs one message loop at a time: no two test classes
// run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// An error raised in the message loop, or in work posted to it, fails the running test
	/// instead of leaving a modal dialog that no one answers (Mono's error dialog, or the dialog
	/// whose answer failed): it is kept, the open modal dialogs are closed so that the test goes
	/// on, and Check throws it.
	/// </summary>
	internal static class LoopErrors
	{
		private static readonly List<Exception> Raised = new List<Exception>();

		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void Catch()
		{
			Application.ThreadException += (sender, e) => Raise(e.Exception);
		}

		internal static void Raise(Exception error)
		{
			Raised.Add(error);
			foreach (Form form in Application.OpenForms.Cast<Form>().Where(form => form.Modal).ToList())
			{
				form.Close();
			}
		}

		/// <summary>
		/// Runs the action once the control is idle. Mono keeps an error of work posted with
		/// BeginInvoke to itself; this raises it.
		/// </summary>
		internal static void Later(Control control, Action action)
		{
			control.BeginInvoke((Action)(() =>
			{
				try
				{
					action();
				}
				catch (Exception error)
				{
					Raise(error);
				}
			}));
		}

		internal static void Check()
		{
			if (Raised.Count > 0)
			{
				var errors = new AggregateException(Raised);
				Raised.Clear();
				throw errors;
			}
		}
	}
}

namespace System.Runtime.CompilerServices
{
	[AttributeUsage(AttributeTargets.Method)]
	internal sealed class ModuleInitializerAttribute : Attribute
	{
	}
}
