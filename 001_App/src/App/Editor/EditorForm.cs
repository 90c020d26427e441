using System;
using System.Windows.Forms;
using App.Events2;
using Host;
using MdiPinning;
using Resources3;
using Timeline;
using TrafficSignals.Conflicts;
using UndoCheckpoints;

namespace App.Editor
{
	/// <summary>
	/// The undo history window: lists the project's undo checkpoints and reverts the project to
	/// the one clicked.
	/// </summary>
	public class EditorForm : PinnableMdiForm
	{
		private readonly UndoManager undoManager;

		private readonly TimelineView timelineView;

		public EditorForm(UndoManager manager)
		{
			undoManager = manager;
			timelineView = new TimelineView();
			timelineView.Dock = DockStyle.Fill;
			timelineView.AddActivatedHandler(OnCheckpointActivated);
			Controls.Add(timelineView);
			timelineView.LoadDocument(undoManager);
			ConflictAnalyzer.AddResultsChangedHandler(UpdateData);
		}

		public override string FormName
		{
			get { return ResourceStrings.xhw(6934); }
		}

		/// <summary>
		/// Every change takes a checkpoint and then tells the views, so the list is read again.
		/// </summary>
		private void UpdateData(object sender, FlagEventArgs e)
		{
			timelineView.LoadDocument(undoManager);
		}

		private void OnCheckpointActivated(object sender, EventArgs e)
		{
			AppSettingsStore.DataRoot.UpdateData(this, new FlagEventArgs((FlagEventArgs.ChangeFlags)65535));
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				ConflictAnalyzer.RemoveResultsChangedHandler(UpdateData);
			}
			base.Dispose(disposing);
		}
	}
}
