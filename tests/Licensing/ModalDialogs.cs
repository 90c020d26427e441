using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Tests.Licensing
{
	/// <summary>
	/// Answers the modal dialogs a licence job opens: while it is in use, each open form of a
	/// registered type is handed to its handler once it is shown, on the UI thread, and the handler
	/// reads it and closes it. Forms seen are kept in order by type name.
	/// </summary>
	internal sealed class ModalDialogs : IDisposable
	{
		private readonly Dictionary<Type, Action<Form>> handlers = new Dictionary<Type, Action<Form>>();
		private readonly HashSet<Form> handled = new HashSet<Form>();
		private readonly Timer timer = new Timer { Interval = 100 };

		internal List<string> Seen { get; } = new List<string>();

		internal ModalDialogs()
		{
			// The dialogs' background work reports back through this thread's context, which the
			// forms made from here on must not replace.
			WindowsFormsSynchronizationContext.AutoInstall = false;
			System.Threading.SynchronizationContext.SetSynchronizationContext(new ThisThreadContext());
			this.timer.Tick += (s, e) =>
			{
				foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
				{
					Action<Form> handler;
					if (form.Visible && !this.handled.Contains(form) && this.handlers.TryGetValue(form.GetType(), out handler))
					{
						this.handled.Add(form);
						// A dialog shown again (a file dialog keeps its form) is answered again.
						form.VisibleChanged += (sender, args) => this.handled.Remove(form);
						this.Seen.Add(form.GetType().FullName);
						handler(form);
					}
				}
			};
			this.timer.Start();
		}

		internal ModalDialogs On<T>(Action<T> handler) where T : Form
		{
			return this.On(typeof(T), form => handler((T)form));
		}

		/// <summary>For a form type the test can't name, such as the message box's.</summary>
		internal ModalDialogs On(Type type, Action<Form> handler)
		{
			this.handlers[type] = handler;
			return this;
		}

		/// <summary>Finds a control of the form by its field name.</summary>
		internal static T Field<T>(Form form, string name)
		{
			return (T)form.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(form);
		}

		/// <summary>
		/// Clicks a button of the form, as the user would, once the form is idle; then closes the
		/// form when asked.
		/// </summary>
		internal static void Click(Form form, string name, bool thenClose = false)
		{
			LoopErrors.Later(form, () =>
			{
				typeof(Button).GetMethod("OnClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(Field<Button>(form, name), new object[] { EventArgs.Empty });
				if (thenClose)
				{
					form.Close();
				}
			});
		}

		/// <summary>
		/// Posts to the thread that made it. Mono's Windows Forms context posts to the thread that
		/// first used Windows Forms in the process, which under the test runner need not be the
		/// thread that shows these dialogs.
		/// </summary>
		internal sealed class ThisThreadContext : System.Threading.SynchronizationContext
		{
			private readonly Control marshal = new Control();

			internal ThisThreadContext()
			{
				IntPtr handle = this.marshal.Handle;
			}

			public override void Post(System.Threading.SendOrPostCallback d, object state)
			{
				LoopErrors.Later(this.marshal, () => d(state));
			}

			public override void Send(System.Threading.SendOrPostCallback d, object state)
			{
				this.marshal.Invoke(d, state);
			}
		}

		public void Dispose()
		{
			this.timer.Dispose();
			LoopErrors.Check();
		}
	}
}
