// Stand-in for the hidden type tokens of a build that no longer exists. A token whose type
// its calling line plainly names answers that type; any other token answers typeof(object).

using System;
using System.Collections.Generic;

namespace Metadata
{
	internal static class ModuleContext
	{
		private static readonly Dictionary<int, Type> types = new Dictionary<int, Type>
		{
			{ 33554453, typeof(Dialogs.InputDialog) }, // InputDialog loads its own resources
			{ 33554622, typeof(App.JunctionGeometry.JunctionGeometryForm) }, // JunctionGeometryForm loads its own resources
			{ 33554903, typeof(Dialogs.Message.MessageForm) }, // MessageForm loads its own resources
			{ 33554912, typeof(LicenseDialogs.LicenseForm) }, // LicenseForm loads its own resources
			{ 33554943, typeof(TaldeTo.Properties.Resources) }, // the resources' assembly
			{ 33554651, typeof(TrafficSignal.Phases.PhaseEditorForm) }, // PhaseEditorForm loads its own resources
			{ 33554485, typeof(SettingsEditor.SettingsForm) }, // SettingsForm loads its own resources
			{ 33554492, typeof(ProjectEditing.ProjectEditForm) }, // ProjectEditForm loads its own resources
			{ 33554488, typeof(quickGreen.SettingsAndDefaults.eAdvancedCycleStopLineUsagePolicy) }, // ProjectReader casts its Enum.Parse to it
			{ 33554572, typeof(PedestrianCrossings.PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod) }, // ProjectReader casts its Enum.Parse to it
			{ 33554581, typeof(quickGreen.JunctionModelGeometry.TrafficGeometry.eTurningMovementIntergreenAdjustmentPolicy) }, // ProjectReader casts its Enum.Parse to it
			{ 33554657, typeof(Conflicts.OverrideModel.PhaseConflictOverride.OverrideStatus) }, // ProjectReader casts its Enum.Parse to it
		};

		public static RuntimeTypeHandle GetRuntimeTypeHandle(int token)
		{
			Type type;
			return types.TryGetValue(token, out type) ? type.TypeHandle : typeof(object).TypeHandle;
		}
	}
}
