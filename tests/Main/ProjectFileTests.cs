using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using App.Editor2;
using Geometry5;
using Host;
using Ionic.Zip;
using kv;
using Microsoft.Win32;
using Tests.Licensing;
using Tests.Windows;
using quickGreen.JunctionModelGeometry.TrafficGeometry;
using Xunit;
using ResourceText = Resources3.ResourceStrings;

namespace Tests.Main
{
	[Collection("Data root")]
	public class ProjectFileTests
	{
		[Fact]
		public void ANewProjectIsSavedOpenedAndKeptInTheRecentListAfterExit()
		{
			GraphicsSystem.ResetGraphicsSystem(GraphicsSystem.eVALTENOGraphicsDrawingMethod.GDI);
			string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			string path = Path.Combine(folder, "junction.xml");
			var paths = new Queue<string>();
			var messages = new List<string>();
			using (MainWindow.KeepSettings())
			using (var dialogs = new ModalDialogs().FileNames(paths).Messages(DialogResult.No, messages))
			{
				// The program's start without a file named on the command line.
				AppSettingsStore.SetCurrentLabel(null);
				var form = MainWindow.Start(dialogs);

				// File > New project: an empty junction in the geometry window.
				MainWindow.Click(form, "EditMenuItem");
				Assert.NotNull(form.GetViewService());
				Assert.Equal(0, MainWindow.Lanes());
				AppSettingsStore.DataRoot.JunctionGeometry.Lanes.InsertLane(1, new PointD(5, 10), new PointD(25, 10), 3);

				// File > Save project as: the zipped project under the name given.
				paths.Enqueue(path);
				MainWindow.Click(form, "SaveMenuItem");
				Assert.True(ZipFile.IsZipFile(path));
				Assert.Equal(path, AppSettingsStore.GetCurrentLabel());

				// File > Save project: the same file again, no dialog.
				AppSettingsStore.DataRoot.JunctionGeometry.Lanes.InsertLane(2, new PointD(5, 20), new PointD(25, 20), 3);
				MainWindow.Click(form, "FileMenuItem2");
				Assert.Empty(paths);

				// File > New project, then File > Open project: both lanes are back.
				MainWindow.Click(form, "EditMenuItem");
				Assert.Equal(0, MainWindow.Lanes());
				paths.Enqueue(path);
				MainWindow.Click(form, "ViewMenuItem");
				Assert.Equal(2, MainWindow.Lanes());

				// File > Close: the file goes to the top of the recent list, whose entry opens it.
				MainWindow.Click(form, "ShowLabelsItem");
				var recent = WindowTest.Field<ToolStripMenuItem>(form, "ToolsMenuItem");
				Assert.Contains(path, recent.DropDownItems[0].Text);
				MainWindow.Click(form, "EditMenuItem");
				recent.DropDownItems[0].PerformClick();
				Assert.Equal(2, MainWindow.Lanes());
				Assert.Equal(path, AppSettingsStore.GetCurrentLabel());

				// File > Exit: the window closes and the recent list is in the registry.
				MainWindow.Exit(form);
				using (RegistryKey key = Registry.CurrentUser.OpenSubKey(ResourceText.GetString(10278)))
				{
					Assert.Equal(path, ((string[])key.GetValue(string.Empty))[0]);
				}
			}
			Assert.Empty(messages);
			Directory.Delete(folder, true);
		}

		[Fact]
		public void TheRecentListMovesOrDropsTheEntryThatWasClicked()
		{
			GraphicsSystem.ResetGraphicsSystem(GraphicsSystem.eVALTENOGraphicsDrawingMethod.GDI);
			string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			string a = Path.Combine(folder, "a.xml"), b = Path.Combine(folder, "b.xml");
			var paths = new Queue<string>();
			var messages = new List<string>();
			using (MainWindow.KeepSettings())
			using (var dialogs = new ModalDialogs().FileNames(paths).Messages(DialogResult.OK, messages))
			{
				AppSettingsStore.SetCurrentLabel(null);
				var form = MainWindow.Start(dialogs);
				var recent = WindowTest.Field<ToolStripMenuItem>(form, "ToolsMenuItem");
				Func<List<string>> entries = () => recent.DropDownItems.Cast<ToolStripItem>().Select(item => item.Text.Substring(item.Text.IndexOf(' ') + 1)).ToList();

				// Project A with one lane, project B with two, each saved as; File > New closes B.
				foreach (string path in new[] { a, b })
				{
					MainWindow.Click(form, "EditMenuItem");
					for (int lane = 1; lane <= (path == a ? 1 : 2); lane++)
						AppSettingsStore.DataRoot.JunctionGeometry.Lanes.InsertLane(lane, new PointD(5, 10 * lane), new PointD(25, 10 * lane), 3);
					paths.Enqueue(path);
					MainWindow.Click(form, "SaveMenuItem");
				}
				MainWindow.Click(form, "EditMenuItem");
				Assert.Equal(new[] { b, a }, entries().Take(2));

				// File > Open A, then B's entry: B opens and stands at the top, A below it.
				paths.Enqueue(a);
				MainWindow.Click(form, "ViewMenuItem");
				recent.DropDownItems[0].PerformClick();
				Assert.Equal(2, MainWindow.Lanes());
				Assert.Equal(new[] { b, a }, entries().Take(2));

				// File > Open A, B's file deleted, then B's entry: B leaves the list, A stays.
				paths.Enqueue(a);
				MainWindow.Click(form, "ViewMenuItem");
				File.Delete(b);
				recent.DropDownItems[0].PerformClick();
				Assert.Single(messages);
				Assert.Equal(a, entries()[0]);
				Assert.DoesNotContain(b, entries());

				MainWindow.Exit(form);
			}
			Directory.Delete(folder, true);
		}

		private static XElement Named(int id, params object[] content)
		{
			return new XElement(ResourceText.GetString(id), content);
		}

		/// <summary>
		/// A project of an older format as the upgrade reads it: the junction's settings under
		/// their old names (the pedestrian clearance time and the turn policy), the blocks the
		/// upgrade renames and renumbers left empty, the main window's layout under its old name. Format 1 carries its version; format 0,
		/// the oldest, carries none and a count that the first step of the upgrade takes out.
		/// </summary>
		private static XElement OlderProject(string version)
		{
			var settings = Named(47562, Named(48938, "7"), Named(49174, eTurningMovementIntergreenAdjustmentPolicy.AlwaysApplyIntergreenAdjustment.ToString()));
			if (version == null)
			{
				settings.Add(Named(47598, "3"));
			}
			return Named(55450, Named(55484, version == null ? null : Named(55012, version)),
				Named(51534, settings, Named(52866), Named(48338), Named(53544, Named(50764), Named(48474), Named(48830)), Named(50584)),
				Named(49570, Named(49598), Named(54642)));
		}

		[Fact]
		public void PlainXmlOpensAndOlderFormatsAreUpgradedOnOpening()
		{
			GraphicsSystem.ResetGraphicsSystem(GraphicsSystem.eVALTENOGraphicsDrawingMethod.GDI);
			MainWindow.ShowDeveloperMenu();
			string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			string plain = Path.Combine(folder, "plain.xml");
			string second = Path.Combine(folder, "second.xml");
			string first = Path.Combine(folder, "first.xml");
			OlderProject("1.1.15.0").Save(second);
			OlderProject(null).Save(first);
			var paths = new Queue<string>();
			var messages = new List<string>();
			using (MainWindow.KeepSettings())
			using (var dialogs = new ModalDialogs().FileNames(paths).Messages(DialogResult.OK, messages))
			{
				AppSettingsStore.SetCurrentLabel(null);
				var form = MainWindow.Start(dialogs);
				AppSettingsStore.DataRoot.JunctionGeometry.Lanes.InsertLane(1, new PointD(5, 10), new PointD(25, 10), 3);

				// Developer > save as plain XML, then File > New and File > Open of that file.
				paths.Enqueue(plain);
				MainWindow.Developer(form, 7).PerformClick();
				Assert.False(ZipFile.IsZipFile(plain));
				MainWindow.Click(form, "EditMenuItem");
				paths.Enqueue(plain);
				MainWindow.Click(form, "ViewMenuItem");
				Assert.Equal(1, MainWindow.Lanes());
				Assert.Empty(messages);

				// Each older file opens with a word that it was converted, its settings read under
				// today's names.
				foreach (string path in new[] { second, first })
				{
					MainWindow.Click(form, "EditMenuItem");
					paths.Enqueue(path);
					MainWindow.Click(form, "ViewMenuItem");
					Assert.Equal(path, AppSettingsStore.GetCurrentLabel());
					Assert.Equal(7, AppSettingsStore.DataRoot.JunctionSettings.DefaultPedToTrafficAdditionalPedClearanceTimeForNewPedCrossings);
					Assert.Equal(eTurningMovementIntergreenAdjustmentPolicy.AlwaysApplyIntergreenAdjustment, AppSettingsStore.DataRoot.JunctionSettings.DefaultTurningMovementIntergreenAdjustmentPolicyForNewTurnPaths);
				}
				MainWindow.Exit(form);
			}

			Assert.Equal(2, messages.Count);
			Assert.StartsWith(ResourceText.GetString(12316), messages[0]);
			Assert.StartsWith(ResourceText.GetString(11146), messages[1]);
			Directory.Delete(folder, true);
		}
	}
}
