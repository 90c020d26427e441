using System;
using System.Collections.Generic;
using System.Linq;
using App.Registry;
using Host;
using kv;
using Xunit;

namespace Tests.Model
{
	public class ExampleJunctionTests
	{
		/// <summary>
		/// xunit builds a new instance for each theory case, so the renderer is reset before every
		/// builder runs.
		/// </summary>
		public ExampleJunctionTests()
		{
			// The program picks its renderer at start; background pictures are drawn through it.
			GraphicsSystem.ResetGraphicsSystem(GraphicsSystem.eVALTENOGraphicsDrawingMethod.GDI);
		}

		// The builders behind the developer menu's example junctions, with whether each loads a
		// background picture.
		public static IEnumerable<object[]> Builders()
		{
			// Only this builder loads no background picture.
			yield return new object[] { (Action<object>)App.JunctionLayout.JunctionLayoutBuilder.BuildJunction, false };
			yield return new object[] { (Action<object>)JunctionImport3.JunctionImporter.ApplyJunctionModel, true };
			yield return new object[] { (Action<object>)JunctionImport.JunctionImporter.BuildJunction, true };
			yield return new object[] { (Action<object>)JunctionSetup3.JunctionBuilder.ConfigureJunction, true };
			yield return new object[] { (Action<object>)JunctionEditor.JunctionSetup3.ConfigureJunction, true };
			yield return new object[] { (Action<object>)JunctionSetup.JunctionBuilder.BuildJunctionLayout, true };
			yield return new object[] { (Action<object>)JunctionSetup2.JunctionImporter.BuildJunction, true };
			yield return new object[] { (Action<object>)Junctions.JunctionBuilder.PopulateJunction, true };
			yield return new object[] { (Action<object>)App.Junctions.JunctionBuilder.BuildJunction, true };
			yield return new object[] { (Action<object>)JunctionTemplates.TemplateBuilder.BuildJunctionTemplate, true };
			yield return new object[] { (Action<object>)JunctionImport2.ProjectBuilder.PopulateJunction, true };
			yield return new object[] { (Action<object>)Archive.JunctionBuilder.BuildJunction, true };
		}

		[Theory]
		[MemberData(nameof(Builders))]
		public void EachExampleBuildsACompleteJunction(Action<object> build, bool hasPicture)
		{
			// A fresh data root for each case, so one builder's lanes and phases cannot count
			// toward another's.
			AppSettingsStore.CreateDataRoot();
			var junction = AppSettingsStore.DataRoot;

			// The builder fills the data root it is given.
			build(junction);

			var geometry = junction.JunctionGeometry;
			Assert.NotEmpty(geometry.Lanes);
			Assert.NotEmpty(geometry.PedCrossings);
			Assert.NotEmpty(junction.Controller.Phases);
			// A diagram that is null or has no content counts as no picture.
			Assert.Equal(hasPicture, junction.GetDiagram() != null && junction.GetDiagram().HasContent());
			var turns = ((ConnectionRegistry)geometry.GetApproaches()).ToList();
			Assert.NotEmpty(turns);
			// Every turn runs from the end of its upstream lane to the start of its downstream lane.
			foreach (var turn in turns)
			{
				var curve = turn.GetTurnGeometry();
				// Points are compared exactly, with no tolerance, so each turn must share its
				// lanes' end points exactly.
				Assert.Equal(turn.GetFromLane().GetEnd(), curve.GetPoint(0));
				Assert.Equal(turn.GetToLane().GetStart(), curve.GetPoint(curve.GetLastIndex()));
				Assert.True(curve.GetTotalLength() > 0);
			}
		}
	}
}
