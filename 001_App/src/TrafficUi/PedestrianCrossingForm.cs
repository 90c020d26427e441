/*
 * Shows and edits the data of one pedestrian crossing, taken from the single selected gesture in
 * the shared ConflictAnalyzer. Each editable control follows the same path: Validating checks the
 * text or selection and cancels with an ErrorProvider message, then Validated compares the value
 * with the model and returns if nothing changed. Otherwise it writes the model, creates an undo
 * checkpoint and calls DataRoot.UpdateData with this form as sender. Outside changes arrive
 * through UpdateData, which reloads the drop-downs named by the flags and refills or clears the
 * boxes. While it does this, the modifyingData field makes the validation handlers ignore the
 * changes the form makes itself.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using App.Events2;
using App.Input.Composite;
using Host;
using MdiPinning;
using PedestrianCrossings;
using Signals3;
using TrafficSignals.Conflicts;

namespace TrafficUi
{
	public partial class PedestrianCrossingForm : PinnableMdiForm
	{
		/// <summary>
		/// The crossing being edited, or null when the selection holds no single crossing. Every
		/// handler that writes to the model checks it first.
		/// </summary>
		PedCrossing PedCrossing;
		/// <summary>
		/// True only while UpdateData refills the controls. Handlers that test it return at once,
		/// so programmatic changes never reach the model or the undo history.
		/// </summary>
		private bool modifyingData;

		#region Constructors and destructors.

		/// <summary>
		/// The results-changed handler added here is removed in PedestrianCrossingForm_FormClosing.
		/// </summary>
		public PedestrianCrossingForm()
		{
			InitializeComponent();

			ConflictAnalyzer.AddResultsChangedHandler(new EventHandler<FlagEventArgs>(UpdateData));

			// Set up all the comboboxes.
			this.comboPedCrossing.SelectedIndexChanged += comboPedCrossing_SelectedIndexChanged;
			// A selection change calls Validate at once, so a choice from the list is checked and
			// committed without waiting for focus to leave the combo.
			this.comboPhase.SelectedIndexChanged += comboPhase_SelectedIndexChanged;
			cbTrafficToPedConflictDistanceMeasurementMethod.SelectedIndexChanged += ComboChanged;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#endregion

		/// <summary>
		/// The cast throws InvalidCastException if AppSettingsStore.DataRoot holds any other type.
		/// </summary>
		public ConflictAnalyzer DataRoot
		{
			get { return (ConflictAnalyzer)AppSettingsStore.DataRoot; }
		}

		public override string FormName
		{
			get { return Resources3.ResourceStrings.xhw(54552); }
		}

		#region Separated event handlers.

		private void PedestrianCrossingForm_Load(object sender, EventArgs e)
		{
			// With EnableAllowFocusChange, focus can still leave a control whose Validating
			// handler cancelled. The error icon stays beside it and the model is left unchanged.
			this.AutoValidate = AutoValidate.EnableAllowFocusChange;

			// Should use the latest item in the collection.
			CompositeGesture item = DataRoot.SelectedItems.GetSingle<CompositeGesture>();
			// A null item, or a null node along the chain, leaves the form with no crossing, and
			// the boxes are then cleared.
			PedCrossing = item != null ? item.CurrentNode()?.GetOwner() : null;

			// RepopData runs before the lists are filled, so the two drop-downs get their
			// selection again when they are rebuilt. The method combo gets its selection again
			// after its enum data source is bound.
			RepopData();
			RepopPedCrossings();
			RepoPedPhase();
			PopulatePedCrossingProperties();
		}

		private void PedestrianCrossingForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Validate runs any pending validation, so the focused control's Validated handler can
			// commit its value before the form closes.
			if (!this.Validate())
			{
				e.Cancel = false;
			}

			// A new delegate for the same method and target is equal to the one added in the
			// constructor, so this removes that registration.
			ConflictAnalyzer.RemoveResultsChangedHandler(new EventHandler<FlagEventArgs>(UpdateData));
		}

		#endregion

		#region Implementation of DataForm.

		/// <summary>
		/// Receives change notifications with flags. A flag-four change rebuilds the crossing list
		/// and a flag-sixteen change rebuilds the phase list. The selected crossing is then looked
		/// up again, because the selection itself may have changed.
		/// </summary>
		public void UpdateData(object sender, FlagEventArgs e)
		{
			// Let one change really just do the one selection change, otherwise it could be expensive when multiple
			// items are being altered at once.
			if (sender == this)
				return;

			PedCrossing = DataRoot.SelectedItems.GetSingle<CompositeGesture>()?.CurrentNode()?.GetOwner();

			modifyingData = true;

			if (e.HasFlagFour())
				RepopPedCrossings();

			if (e.HasFlagSixteen())
				RepoPedPhase();

			if (PedCrossing != null)
			{
				// Changes made here enable and reset the values in the boxes
				RepopData();
			}
			else
			{
				// No ped crossings are selected, changes made here clear and disable the boxes
				ClearData();
			}

			modifyingData = false;
		}

		/// <summary>
		/// Writes the model values into every box and enables them. Numbers use "0.0", so a walk
		/// speed of 1.2 shows as "1.2" and a distance of 12 as "12.0". The clearance time is shown
		/// as a plain integer.
		/// </summary>
		private void RepopData()
		{
			if (PedCrossing != null)
			{
				// set the values and enable the boxes
				comboPedCrossing.SelectedItem = PedCrossing;
				comboPedCrossing.Enabled = true;
				comboPhase.SelectedItem = PedCrossing.ControllingPhase;
				comboPhase.Enabled = true;
				cmdClearPhase.Enabled = true;
				checkConflictDistance.Checked = PedCrossing.IsDistanceComputed();
				checkConflictDistance.Enabled = true;
				TB_ConflictDistance.Text = PedCrossing.GetConflictDistance().ToString("0.0");
				// When the distance is computed, the box is read-only and only shows the model
				// value.
				TB_ConflictDistance.ReadOnly = PedCrossing.IsDistanceComputed();
				TB_ConflictDistance.Enabled = true;
				TB_WalkSpeed.Text = PedCrossing.PedCrossingWalkSpeed.ToString("0.0");
				TB_WalkSpeed.Enabled = true;
				TB_ClearanceTime.Text = PedCrossing.PedToTrafficAdditionalPedClearanceTime.ToString();
				TB_ClearanceTime.Enabled = true;
				cbTrafficToPedConflictDistanceMeasurementMethod.SelectedItem = PedCrossing.TrafficToPedConflictDistanceMeasurementMethod;
				cbTrafficToPedConflictDistanceMeasurementMethod.Enabled = true;
			}
			else
			{
				ClearData();
			}
		}

		/// <summary>
		/// Both SelectedIndex and Text are reset, so no stale text stays in the combos.
		/// </summary>
		private void ClearData()
		{
			// The no selection case where the boxes are cleared and disabled.
			comboPedCrossing.SelectedIndex = -1;
			comboPedCrossing.Text = "";
			comboPedCrossing.Enabled = false;
			comboPhase.SelectedIndex = -1;
			comboPhase.Text = "";
			comboPhase.Enabled = false;
			cmdClearPhase.Enabled = false;
			checkConflictDistance.Checked = false;
			checkConflictDistance.Enabled = false;
			TB_ConflictDistance.Text = "";
			TB_ConflictDistance.Enabled = false;
			TB_WalkSpeed.Text = "";
			TB_WalkSpeed.Enabled = false;
			TB_ClearanceTime.Text = "";
			TB_ClearanceTime.Enabled = false;
			cbTrafficToPedConflictDistanceMeasurementMethod.SelectedItem = null;
			cbTrafficToPedConflictDistanceMeasurementMethod.Enabled = false;
		}

		/// <summary>
		/// Items are the crossing objects themselves, shown through their PedCrossingNum. If the
		/// current crossing is not in the junction's list, nothing is selected and the text is
		/// blanked.
		/// </summary>
		private void RepopPedCrossings()
		{
			// Reload the drop down for ped crossing selection
			comboPedCrossing.Items.Clear();
			comboPedCrossing.DisplayMember = "PedCrossingNum";

			int selectedIndex = -1;

			foreach (PedCrossing crossing in DataRoot.JunctionGeometry.PedCrossings)
			{
				int selectionindex = comboPedCrossing.Items.Add(crossing);
				if (crossing == PedCrossing)
					selectedIndex = selectionindex;
			}

			comboPedCrossing.SelectedIndex = selectedIndex;
			if (selectedIndex == -1)
				comboPedCrossing.Text = "";
		}

		private void PopulatePedCrossingProperties()
		{
			// Binds every value of the enum as the list, then selects the crossing's method. With
			// no crossing, ClearData disables the combo.
			cbTrafficToPedConflictDistanceMeasurementMethod.DataSource = Enum.GetValues(typeof(PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod));
			cbTrafficToPedConflictDistanceMeasurementMethod.SelectedItem = PedCrossing?.TrafficToPedConflictDistanceMeasurementMethod;

			if (PedCrossing == null)
				ClearData();
		}

		/// <summary>
		/// Lists only pedestrian-type phases of the controller and selects the crossing's
		/// controlling phase. The index stays -1 when there is no crossing or no phase assigned.
		/// </summary>
		private void RepoPedPhase()
		{
			//Changes made here reload the drop down for ped phase selection

			comboPhase.Items.Clear();
			comboPhase.DisplayMember = "PhaseLetter";

			int selectedIndex = -1;

			foreach (SignalPhase p in DataRoot.Controller.Phases)
			{
				if (p.PhaseType != SignalPhase.ePhaseType.Pedestrian)
					continue;

				int selectionindex = comboPhase.Items.Add(p);
				if (p == PedCrossing?.ControllingPhase)
					selectedIndex = selectionindex;
			}

			comboPhase.SelectedIndex = selectedIndex;
			if (selectedIndex == -1)
				comboPhase.Text = "";
		}

		/// <summary>
		/// A selected item or empty text passes. Typed text passes only if it names an existing
		/// phase of pedestrian type. Any other text shows the error and cancels.
		/// </summary>
		private void comboPhase_Validating(object sender, CancelEventArgs e)
		{
			SignalPhase ph;

			if (modifyingData)
				return;

			if (PedCrossing == null)
				return;

			if (comboPhase.SelectedIndex != -1)
			{
				errorProvider.SetError((Control)comboPhase, "");
			}
			else if (comboPhase.Text.Trim().Length == 0)
			{
				// There is nothing entered so this is OK;
				errorProvider.SetError((Control)comboPhase, "");
			}
			// Now we test for the unique entry selected from the drop-down.
			else if (DataRoot.Controller.Phases.TryGetStopByKey(comboPhase.Text, out ph)
				&& ph.PhaseType == SignalPhase.ePhaseType.Pedestrian)
			{
				errorProvider.SetError((Control)comboPhase, "");
			}
			else
			{
				errorProvider.SetError((Control)comboPhase, Strings.AllStrings.PedCrossing_ControllingPhase_Error);
				e.Cancel = true;
			}
		}

		/// <summary>
		/// The undo text shows "Unassigned" for a null phase, so clearing phase B records a change
		/// from B to Unassigned. Both flags are raised because the phase list and the crossing data
		/// are both affected.
		/// </summary>
		private void comboPhase_Validated(object sender, EventArgs e)
		{
			if (modifyingData == true)
			{
				return;
			}

			if (PedCrossing == null)
			{
				return;
			}

			SignalPhase oldPhase = PedCrossing.ControllingPhase;
			SignalPhase newPhase = comboPhase.SelectedItem as SignalPhase;

			if (PedCrossing.ControllingPhase == newPhase)
			{
				return;
			}

			// Only generate undo checkpoints and UpdateData events when the phase controlling this
			// crossing changes.
			PedCrossing.SetControllingPhase(newPhase);
			AppSettingsStore.GetViewSettings().CreateUndoCheckpoint(string.Format(Strings.AllStrings.CrossingPhaseChanged_Format, PedCrossing.PedCrossingNum, oldPhase?.PhaseLetter ?? "Unassigned", newPhase?.PhaseLetter ?? "Unassigned"));
			DataRoot.UpdateData(this, new FlagEventArgs(FlagEventArgs.GetFlagSixteen() | FlagEventArgs.GetFlagFour()));
		}

		/// <summary>
		/// Return moves focus forward in tab order, which makes the combo run its validation just
		/// as Tab would.
		/// </summary>
		private void comboPhase_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
				SelectNextControl(comboPhase, true, true, true, true);
		}

		/// <summary>
		/// Taking focus on wheel use means a selection changed by the wheel goes through this
		/// combo's Validating and Validated handlers when focus leaves.
		/// </summary>
		private void comboPhase_MouseWheel(object sender, MouseEventArgs e)
		{
			comboPhase.Focus();
		}

		private void comboPhase_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.Validate();
		}

		/// <summary>
		/// Focusing the combo before Validate makes it the control that is validated, so the
		/// cleared selection is committed as no controlling phase.
		/// </summary>
		private void cmdClearPhase_Click(object sender, EventArgs e)
		{
			comboPhase.SelectedIndex = -1;
			comboPhase.Focus();
			this.Validate();
		}

		/// <summary>
		/// A number passes when it lies from 1 to the crossing count. With 4 crossings, 1 to 4 pass
		/// and anything else shows the error.
		/// </summary>
		private void comboPedCrossing_Validating(object sender, CancelEventArgs e)
		{
			if (modifyingData)
				return;

			if (PedCrossing == null)
				return;

			int number = ((PedCrossing)comboPedCrossing.SelectedItem).PedCrossingNum;

			if (number > 0 && number <= DataRoot.JunctionGeometry.PedCrossings.GetCrossingCount())
			{
				errorProvider.SetError((Control)comboPedCrossing, "");
			}
			else
			{
				errorProvider.SetError((Control)comboPedCrossing, Strings.AllStrings.PedCrossing_Number_Error);
				e.Cancel = true;
			}
		}

		/// <summary>
		/// A changed number moves the current crossing: crossing 3 set to 1 calls InsertAt with
		/// position 1. Both lists are then rebuilt from the model so the numbers shown match, and
		/// the undo text records 3 and 1.
		/// </summary>
		private void comboPedCrossing_Validated(object sender, EventArgs e)
		{
			if (modifyingData)
				return;

			if (PedCrossing == null)
				return;

			int currviewindex = PedCrossing.PedCrossingNum;
			int thisviewindex;

			// This determines if the number selected in the drop down is
			// different to the one of the current crossing
			if (comboPedCrossing.SelectedItem == null)
				thisviewindex = -1;
			else
				thisviewindex = ((PedCrossing)comboPedCrossing.SelectedItem).PedCrossingNum;

			if (thisviewindex == currviewindex)
				return;

			PedCrossing.GetCrossings().InsertAt(PedCrossing, thisviewindex);
			RepopPedCrossings();
			RepopData();

			// Records the ped crossing renumbering in the undo
			AppSettingsStore.GetViewSettings().CreateUndoCheckpoint(string.Format(Strings.AllStrings.PedCrossing_Renumbered_Format, currviewindex, thisviewindex));
			DataRoot.UpdateData(this, new FlagEventArgs(FlagEventArgs.GetFlagSixteen() | FlagEventArgs.GetFlagFour()));
		}

		private void comboPedCrossing_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
				SelectNextControl(comboPedCrossing, true, true, true, true);
		}

		private void comboPedCrossing_MouseWheel(object sender, MouseEventArgs e)
		{
			comboPedCrossing.Focus();
		}

		private void comboPedCrossing_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.Validate();
		}

		/// <summary>
		/// Accepts numbers from 1 to 50 inclusive: "0.5" and "51" get the range error, and "abc"
		/// gets the format error. Parsing follows the current culture.
		/// </summary>
		private void TB_ConflictDistance_Validating(object sender, CancelEventArgs e)
		{
			double distance;

			if (modifyingData)
				return;

			if (PedCrossing == null)
				return;

			if (double.TryParse(TB_ConflictDistance.Text, out distance))
			{
				if (distance < 1 || distance > 50)
				{
					errorProvider.SetError((Control)TB_ConflictDistance, Strings.AllStrings.ConflictDistance_Error);
					e.Cancel = true;
				}
				else
					errorProvider.SetError((Control)TB_ConflictDistance, "");
			}
			else
			{
				errorProvider.SetError((Control)TB_ConflictDistance, Strings.AllStrings.ConflictDistance_Format_Error);
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Compares with the stored distance, not the displayed one. When the box is read-only the
		/// distance is computed, so nothing is written even if the shown text differs.
		/// </summary>
		private void TB_ConflictDistance_Validated(object sender, EventArgs e)
		{
			if (modifyingData)
				return;

			if (PedCrossing == null)
				return;

			double existingDistance = PedCrossing.GetCachedDistance();
			double distance = Convert.ToDouble(TB_ConflictDistance.Text);

			if (distance == existingDistance)
				return;

			if (TB_ConflictDistance.ReadOnly)
				return;

			PedCrossing.SetCachedDistance(distance);
			AppSettingsStore.GetViewSettings().CreateUndoCheckpoint(string.Format(Strings.AllStrings.ConflictDistance_Changed_Format, PedCrossing.PedCrossingNum, existingDistance, distance));
			DataRoot.UpdateData(this, new FlagEventArgs(FlagEventArgs.GetFlagFour()));
			// Refilling puts the value back in "0.0" form, so an entry of 12 reads "12.0".
			RepopData();
		}

		private void TB_ConflictDistance_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
				SelectNextControl(TB_ConflictDistance, true, true, true, true);
		}

		/// <summary>
		/// Selecting all text on entry means typing replaces the whole value.
		/// </summary>
		private void TB_ConflictDistance_Enter(object sender, EventArgs e)
		{
			TB_ConflictDistance.SelectAll();
		}

		/// <summary>
		/// RepopData sets Checked to match the model, so this handler returns on its equality test
		/// during refreshes, even though it does not test modifyingData. Checked means the distance
		/// is computed, and RepopData then makes the box read-only.
		/// </summary>
		private void checkConflictDistance_CheckedChanged(object sender, EventArgs e)
		{
			if (PedCrossing == null)
				return;

			bool existingState = PedCrossing.IsDistanceComputed();
			bool newState = checkConflictDistance.Checked;

			if (newState == existingState)
				return;

			// Fixing a computed distance whose stored value is below 0.1 stores the computed distance
			// first, so the fixed distance starts from a usable value rather than about zero.
			if (PedCrossing.IsDistanceComputed() && !checkConflictDistance.Checked)
			{
				if (PedCrossing.GetCachedDistance() < 0.1)
					PedCrossing.SetCachedDistance(PedCrossing.GetConflictDistance());
			}

			// The flag is written after the stored value so the model never holds "fixed" with an
			// unset distance.
			PedCrossing.SetDistanceComputed(checkConflictDistance.Checked);
			AppSettingsStore.GetViewSettings().CreateUndoCheckpoint(string.Format(Strings.AllStrings.ConflictDistance_Override_Format, PedCrossing.PedCrossingNum, existingState, newState));
			DataRoot.UpdateData(this, new FlagEventArgs(FlagEventArgs.GetFlagFour()));
			RepopData();
		}

		/// <summary>
		/// Accepts speeds from 0.1 to 10 inclusive. "0.05" is out of range, "1.2" passes, and
		/// non-numeric text gets the format error.
		/// </summary>
		private void TB_WalkSpeed_Validating(object sender, CancelEventArgs e)
		{
			double speed;

			if (modifyingData)
				return;

			if (PedCrossing == null)
				return;

			if (double.TryParse(TB_WalkSpeed.Text, out speed))
			{
				if (speed < 0.1 || speed > 10)
				{
					errorProvider.SetError((Control)TB_WalkSpeed, Strings.AllStrings.WalkSpeed_Error);
					e.Cancel = true;
				}
				else
					errorProvider.SetError((Control)TB_WalkSpeed, "");
			}
			else
			{
				errorProvider.SetError((Control)TB_WalkSpeed, Strings.AllStrings.WalkSpeed_Format_Error);
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Validating has already accepted the text, so the conversion here uses the same culture
		/// and yields the checked value.
		/// </summary>
		private void TB_WalkSpeed_Validated(object sender, EventArgs e)
		{
			if (modifyingData)
				return;

			if (PedCrossing == null)
				return;

			double existingSpeed = PedCrossing.PedCrossingWalkSpeed;
			double speed = Convert.ToDouble(TB_WalkSpeed.Text);

			if (speed == existingSpeed)
				return;

			PedCrossing.PedCrossingWalkSpeed = speed;
			AppSettingsStore.GetViewSettings().CreateUndoCheckpoint(string.Format(Strings.AllStrings.WalkSpeed_Changed_Format, PedCrossing.PedCrossingNum, existingSpeed, speed));
			DataRoot.UpdateData(this, new FlagEventArgs(FlagEventArgs.GetFlagFour()));
			RepopData();
		}

		private void TB_WalkSpeed_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
				SelectNextControl(TB_WalkSpeed, true, true, true, true);
		}

		private void TB_WalkSpeed_Enter(object sender, EventArgs e)
		{
			TB_WalkSpeed.SelectAll();
		}

		/// <summary>
		/// "2.5" fails the integer parse and gets the format error. "11" and "-1" fail the range
		/// from 0 to 10.
		/// </summary>
		private void TB_ClearanceTime_Validating(object sender, CancelEventArgs e)
		{
			int time;

			if (modifyingData)
				return;

			if (PedCrossing == null)
				return;

			// Need to check this is an integer as the value is stored as a whole number.
			if (Int32.TryParse(TB_ClearanceTime.Text, out time))
			{
				if (time < 0 || time > 10)
				{
					errorProvider.SetError((Control)TB_ClearanceTime, Strings.AllStrings.ClearanceTime_Error);
					e.Cancel = true;
				}
				else
					errorProvider.SetError((Control)TB_ClearanceTime, "");
			}
			else
			{
				errorProvider.SetError((Control)TB_ClearanceTime, Strings.AllStrings.ClearanceTime_Format_Error);
				e.Cancel = true;
			}
		}

		/// <summary>
		/// An unchanged value, for example 3 entered over 3, returns early, so no undo checkpoint
		/// is created and no update is raised.
		/// </summary>
		private void TB_ClearanceTime_Validated(object sender, EventArgs e)
		{
			if (modifyingData)
				return;

			if (PedCrossing == null)
				return;

			int existingTime = PedCrossing.PedToTrafficAdditionalPedClearanceTime;
			int time = Convert.ToInt32(TB_ClearanceTime.Text);

			if (time == existingTime)
				return;

			PedCrossing.PedToTrafficAdditionalPedClearanceTime = time;
			AppSettingsStore.GetViewSettings().CreateUndoCheckpoint(string.Format(Strings.AllStrings.ClearanceTime_Changed_Format, PedCrossing.PedCrossingNum, existingTime, time));
			DataRoot.UpdateData(this, new FlagEventArgs(FlagEventArgs.GetFlagFour()));
			RepopData();
		}

		private void TB_ClearanceTime_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
				SelectNextControl(TB_ClearanceTime, true, true, true, true);
		}

		private void TB_ClearanceTime_Enter(object sender, EventArgs e)
		{
			TB_ClearanceTime.SelectAll();
		}

		private void CBPedMethod_Validating(object sender, CancelEventArgs e)
		{
			if (PedCrossing == null)
				return;

			int selectedIndex = cbTrafficToPedConflictDistanceMeasurementMethod.SelectedIndex;
		}

		/// <summary>
		/// Runs on Validated. With no selection it falls back to ToCentreLine, so an empty combo
		/// still compares against, and may store, that method.
		/// </summary>
		private void CBPedMethod_OnLostFocus(object sender, EventArgs e)
		{
			if (modifyingData)
				return;

			if (PedCrossing != null)
			{
				PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod ExistingMethod;
				PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod EditMethod;

				ExistingMethod = PedCrossing.TrafficToPedConflictDistanceMeasurementMethod;
				EditMethod = PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod.ToCentreLine;

				if (cbTrafficToPedConflictDistanceMeasurementMethod.SelectedItem != null)
					EditMethod = (PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod)cbTrafficToPedConflictDistanceMeasurementMethod.SelectedItem;

				if (ExistingMethod != EditMethod)
				{
					PedCrossing.TrafficToPedConflictDistanceMeasurementMethod = EditMethod;
					// The undo text holds the crossing number and the old and new enum values.
					AppSettingsStore.GetViewSettings().CreateUndoCheckpoint(string.Format(Strings.AllStrings.CheckData_Trafic2Ped_Request_Format, PedCrossing.PedCrossingNum, ExistingMethod, EditMethod));
					DataRoot.UpdateData(this, new FlagEventArgs(FlagEventArgs.GetFlagFour()));
				}
			}
		}

		private void CBPedMethod_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
				SelectNextControl(cbTrafficToPedConflictDistanceMeasurementMethod, true, true, true, true);
		}

		private void CBPedMethod_MouseWheel(object sender, MouseEventArgs e)
		{
			cbTrafficToPedConflictDistanceMeasurementMethod.Focus();
		}

		/// <summary>
		/// Closing raises FormClosing, which runs validation and removes the results-changed
		/// handler.
		/// </summary>
		private void cmdClose_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		#endregion

		/// <summary>
		/// Wired to the method combo in the constructor, so a new method is validated and committed
		/// as soon as it is selected.
		/// </summary>
		private void ComboChanged(object sender, EventArgs e)
		{
			this.Validate();
		}
	}
}
