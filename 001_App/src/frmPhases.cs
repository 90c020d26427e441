/*
 * Lists the controller's traffic signal phases and lets the user add phases of four types, edit
 * the selected one in a dialog, or delete it. Every change follows the same path: change the phase
 * collection, set oCurrentPhase, record an undo checkpoint, then raise DataRoot.UpdateData, and
 * UpdateData rebuilds the list when the change counts as a controller change. oCurrentPhase is the
 * state the handlers share: selection events set it, add and delete handlers move it, RefreshList
 * reselects it, and the idle handler uses it to enable buttons. Handlers subscribed in the
 * constructor are removed again in FormClosing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

public partial class frmPhases : PinnableForm
{
	/// <summary>
	/// Phase the Edit and Delete buttons act on; null when no row is selected.
	/// </summary>
	SignalPhase oCurrentPhase;
	public frmPhases()
	{
		InitializeComponent();

		// Idle runs whenever the message queue empties, so the Edit and Delete buttons keep up
		// with oCurrentPhase without each handler setting them.
		Application.Idle += new EventHandler(Application_Idle);
		DataHub.AddUpdateHandler(new EventHandler<DataUpdateEventArgs>(UpdateData));
	}

	public DataHub DataRoot => AppState.DataRoot;

	public override string FormName => "PhasesForm";

	#region Event Handlers
	/// <summary>
	/// Occurs when the master data root object is updated.
	/// </summary>
	public void UpdateData(object sender, DataUpdateEventArgs e)
	{
		// Other update kinds are ignored, so the list is only rebuilt when the controller data
		// changes.
		if (e.IsControllerChanged())
		{
			RefreshList();
		}
	}

	private void frmPhases_Load(object sender, EventArgs e)
	{
		RefreshList();
	}

	private void RefreshList()
	{
		lvwPhases.Enabled = true;
		lvwPhases.Items.Clear();
		// Stays -1 when oCurrentPhase is null or no longer in the collection, and then no row is
		// selected after the rebuild.
		int iSelectedIndex = -1;

		int iCount = 1;
		foreach (SignalPhase oPhase in AppState.DataRoot.Controller.Phases)
		{
			ListViewItem lvi = new ListViewItem();
			lvi.Tag = oPhase;
			lvi.Text = oPhase.PhaseLetter;
			lvi.SubItems.Add(oPhase.PhaseTypeToString());

			// The Lanes column joins the ring phase names with commas: names "1" and "3" give
			// "1,3", and no ring phases give an empty cell.
			IEnumerable<INamedItem> vRings = oPhase.GetRingPhases();
			var vRingNames = vRings.Select(item => item.GetName());
			string strRingNames = string.Join(",", vRingNames);
			lvi.SubItems.Add(strRingNames);

			lvwPhases.Items.Add(lvi);
			if (oPhase == oCurrentPhase)
			{
				// iCount starts at 1, so a match on the third phase gives row index 2.
				iSelectedIndex = iCount - 1;
			}
			iCount++;
		}
		// Select the edited phase
		if (iSelectedIndex > -1)
		{
			lvwPhases.SelectedIndices.Add(iSelectedIndex);
			lvwPhases.Items[iSelectedIndex].Focused = true;
			lvwPhases.Focus();
			lvwPhases.EnsureVisible(iSelectedIndex);
		}
	}

	private void cmdAdd3AspectPhase_Click(object sender, EventArgs e)
	{
		// Each Add handler works this way; this one keeps whatever PhaseType AddPhase gives the
		// new phase.
		int iNextPhaseNumber = DataRoot.Controller.Phases.GetNextPhaseNumber();
		SignalPhase oPhase = DataRoot.Controller.Phases.AddPhase(iNextPhaseNumber);
		// Set before UpdateData so that a list rebuild selects and scrolls to the new phase.
		oCurrentPhase = oPhase;
		AppState.GetUndoManager().CreateUndoCheckpoint("Add new 3 Aspect Phase " + oPhase.PhaseLetter);
		DataRoot.UpdateData(this, new DataUpdateEventArgs(DataUpdateEventArgs.DataChangeKind.PhasesChanged));
	}

	private void cmdAddFilterPhase_Click(object sender, EventArgs e)
	{
		int iNextPhaseNumber = DataRoot.Controller.Phases.GetNextPhaseNumber();
		SignalPhase oPhase = DataRoot.Controller.Phases.AddPhase(iNextPhaseNumber);
		oPhase.PhaseType = SignalPhase.ePhaseType.FilterArrow;
		oCurrentPhase = oPhase;
		AppState.GetUndoManager().CreateUndoCheckpoint("Add new Filter Phase " + oPhase.PhaseLetter);
		DataRoot.UpdateData(this, new DataUpdateEventArgs(DataUpdateEventArgs.DataChangeKind.PhasesChanged));
	}

	private void cmdAddIndicativeArrowPhase_Click(object sender, EventArgs e)
	{
		int iNextPhaseNumber = DataRoot.Controller.Phases.GetNextPhaseNumber();
		SignalPhase oPhase = DataRoot.Controller.Phases.AddPhase(iNextPhaseNumber);
		oPhase.PhaseType = SignalPhase.ePhaseType.IndicativeArrow;
		oCurrentPhase = oPhase;
		AppState.GetUndoManager().CreateUndoCheckpoint("Add new Indicative Arrow Phase " + oPhase.PhaseLetter);
		DataRoot.UpdateData(this, new DataUpdateEventArgs(DataUpdateEventArgs.DataChangeKind.PhasesChanged));
	}

	private void cmdAddPedestrianPhase_Click(object sender, EventArgs e)
	{
		int iNextPhaseNumber = DataRoot.Controller.Phases.GetNextPhaseNumber();
		SignalPhase oPhase = DataRoot.Controller.Phases.AddPhase(iNextPhaseNumber);
		oPhase.PhaseType = SignalPhase.ePhaseType.Pedestrian;
		oCurrentPhase = oPhase;
		AppState.GetUndoManager().CreateUndoCheckpoint("Add new Pedestrian Phase " + oPhase.PhaseLetter);
		DataRoot.UpdateData(this, new DataUpdateEventArgs(DataUpdateEventArgs.DataChangeKind.PhasesChanged));
	}

	private void cmdPhaseEdit_Click(object sender, EventArgs e)
	{
		if (oCurrentPhase != null)
		{
			EditPhase();
		}
	}

	private void EditPhase()
	{
		// Nothing changes on Cancel, or on OK when neither the index nor the type differs from the
		// phase.
		var frm = new frmPhaseEdit(oCurrentPhase);
		DialogResult dr = frm.ShowDialog(this);
		if (dr == DialogResult.OK)
		{
			// Make changes to rings
			if (frm.GetPhaseIndex() != oCurrentPhase.GetIndex() || frm.GetPhaseType() != oCurrentPhase.PhaseType)
			{
				if (frm.GetPhaseIndex() != oCurrentPhase.GetIndex())
					DataRoot.Controller.Phases.RenumberPhase(oCurrentPhase, frm.GetPhaseIndex());

				if (frm.GetPhaseType() != oCurrentPhase.PhaseType)
					oCurrentPhase.PhaseType = frm.GetPhaseType();

				AppState.GetUndoManager().CreateUndoCheckpoint("Edit Traffic Signal Phase " + oCurrentPhase.PhaseLetter);
				DataRoot.UpdateData(this, new DataUpdateEventArgs(DataUpdateEventArgs.PlanChangedKind()));
			}
		}
	}

	private void cmdDeletePhase_Click(object sender, EventArgs e)
	{
		if (oCurrentPhase != null)
		{
			// Conflict overrides and notes that refer to the phase are cleared from the plan
			// before the phase itself is removed.
			DataRoot.GetPlan().PhaseConflictOverrides.RemoveAllWithPhase(oCurrentPhase);
			DataRoot.GetPlan().PhaseConflictNotes.RemoveAllWithPhase(oCurrentPhase);

			// Read before RemovePhase, while the phase is still in the collection; it also labels
			// the undo step.
			int iOldIndex = oCurrentPhase.GetIndex();

			DataRoot.Controller.Phases.RemovePhase(oCurrentPhase);

			// The phase now at the old index becomes current; past the end, the new last phase
			// does, or null once no phases remain.
			if (iOldIndex <= DataRoot.Controller.Phases.GetPhaseCount())
				oCurrentPhase = DataRoot.Controller.Phases.GetItemAt(iOldIndex);
			else
				// Deleting the last phase, so select the NEW last phase.
				oCurrentPhase = DataRoot.Controller.Phases.LastOrDefault();

			AppState.GetUndoManager().CreateUndoCheckpoint($"Delete Traffic Signal Phase {iOldIndex}");
			DataRoot.UpdateData(this, new DataUpdateEventArgs(DataUpdateEventArgs.PlanChangedKind() | DataUpdateEventArgs.RingsChangedKind()));
		}
	}

	private void lvwPhases_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
	{
		if (!e.IsSelected)
		{
			oCurrentPhase = null;
		}
		else
		{
			oCurrentPhase = (SignalPhase)(e.Item.Tag);
		}
	}

	private void lvwPhases_MouseDoubleClick(object sender, MouseEventArgs e)
	{
		if (oCurrentPhase != null)
		{
			EditPhase();
		}
	}

	private void cmdClose_Click(object sender, EventArgs e)
	{
		this.Close();
	}

	private void Application_Idle(object sender, EventArgs e)
	{
		cmdDeletePhase.Enabled = (oCurrentPhase != null);
		cmdPhaseEdit.Enabled = (oCurrentPhase != null);
	}

	private void frmPhases_FormClosing(object sender, FormClosingEventArgs e)
	{
		// Ensure that any control which has not been validated will validate
		if (!this.Validate())
		{
			// allow the form to close even if validation fails
			e.Cancel = false;
		}

		// A new delegate for the same method and instance compares equal, so this removes the Idle
		// handler added in the constructor.
		Application.Idle -= new EventHandler(Application_Idle);
		DataHub.RemoveUpdateHandler(new EventHandler<DataUpdateEventArgs>(UpdateData));
	}
	#endregion
}
