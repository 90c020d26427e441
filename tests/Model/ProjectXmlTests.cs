using System.Linq;
using System.Xml.Linq;
using App.ProjectImport;
using Host;
using JunctionXml;
using kv;
using PhasePairs;
using Xunit;

namespace Tests.Model
{
	public class ProjectXmlTests
	{
		[Fact]
		public void AJunctionWrittenAndReadBackIsTheSameJunction()
		{
			GraphicsSystem.ResetGraphicsSystem(GraphicsSystem.eVALTENOGraphicsDrawingMethod.GDI);
			AppSettingsStore.CreateDataRoot();
			var original = AppSettingsStore.DataRoot;
			// This example holds phase conflict overrides as well as lanes, crossings and turns.
			JunctionSetup.JunctionBuilder.BuildJunctionLayout(original);
			var phases = original.Controller.Phases.ToList();
			// Needs at least two phases, which this example provides.
			original.GetResultsView().PhaseConflictNotes.SetNote(new PhasePair(phases[0], phases[1]), "note");
			original.AuditLogRecords.NewTrack(1, "id", "user", "text");
			XElement written = JunctionXmlWriter.BuildJunctionElement(original, true);

			// A fresh data root, so nothing read can come from the original junction.
			AppSettingsStore.CreateDataRoot();
			var read = AppSettingsStore.DataRoot;
			ProjectReader.ReadProjectHeader(read, written);

			Assert.Equal(original.JunctionGeometry.Lanes.Count(), read.JunctionGeometry.Lanes.Count());
			Assert.Equal(original.JunctionGeometry.PedCrossings.GetCrossingCount(), read.JunctionGeometry.PedCrossings.GetCrossingCount());
			Assert.Equal(original.JunctionGeometry.GetApproaches().ConnectionCount(), read.JunctionGeometry.GetApproaches().ConnectionCount());
			Assert.Equal(phases.Count, read.Controller.Phases.GetCount());
			// Only the presence of conflict overrides is checked, not how many there are.
			Assert.NotEqual(0, read.GetResultsView().PhaseConflictOverrides.GetCount());
			Assert.Equal("note", read.GetResultsView().PhaseConflictNotes.Single().GetText());
			Assert.Equal("text", read.AuditLogRecords.Single().Signal);
			Assert.True(read.GetDiagram().HasContent());
			// Everything read is written out again unchanged.
			Assert.True(XNode.DeepEquals(written, JunctionXmlWriter.BuildJunctionElement(read, true)));
		}
	}
}
