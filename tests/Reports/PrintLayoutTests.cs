using System;
using System.Drawing;
using System.Linq;
using System.Drawing.Printing;
using System.Reflection;
using System.Windows.Forms;
using App.Printing;
using Host;
using kv;
using PrintLayout;
using Printing;
using Tests.Licensing;
using Xunit;
using Tests.Dialogs;
using Tests.Windows;

namespace Tests.Reports
{
	[Collection("Data root")]
	public class PrintLayoutTests
	{
		// The print layout window on the sample junction: the page it previews carries the frame,
		// the title block and the junction; the choices made in it are kept when it closes.
		[Fact]
		public void ThePreviewShowsTheFramedJunctionAndTheChosenPageSettingsAreKept()
		{
			Bitmap page = null;

			// File > print layout on the main window opens the layout window as a dialog.
			using (MainWindow main = new MainWindow())
			using (new ModalDialogs().On<PrintLayoutForm>(form =>
			{
				WindowTest.Field<RadioButton>(form, "rbPortrait").Checked = true;
				WindowTest.Field<RadioButton>(form, "rbCentreIncludingBackground").Checked = true;
				WindowTest.Field<ComboBox>(form, "cboPrintScale").SelectedIndex = 3;
				WindowTest.Call(form, "cboPrintScale_SelectionChangeCommitted", form, EventArgs.Empty);

				JunctionPrintDocument document = WindowTest.Field<JunctionPrintDocument>(form, "_drwDocument");
				PreviewPrintController preview = new PreviewPrintController();
				document.PrintController = preview;
				document.Print();
				page = new Bitmap(preview.GetPreviewPageInfo()[0].Image);
				form.Close();
			}))
			{
				main.Click("CheckRulesItem");
			}

			// The preview's pixels are hundredths of an inch: the frame's left side runs 10 mm, 39
			// pixels, in from the page edge. The junction's lanes and markers are the page's only
			// coloured pixels.
			int frame = 39;
			Assert.Contains(Enumerable.Range(frame - 2, 5), x => page.GetPixel(x, page.Height / 2).GetBrightness() < 0.3f);
			int coloured = 0;
			for (int x = 0; x < page.Width; x += 2)
				for (int y = 0; y < page.Height; y += 2)
					if (page.GetPixel(x, y).GetSaturation() > 0.5f)
						coloured++;
			Assert.True(coloured > 200);

			PrintLayoutSettings settings = AppSettingsStore.GetPrintSettings();
			Assert.False(settings.PaperOrientationIsLandscape);
			Assert.True(settings.IncludeBackgroundInAutoJunctionCentring);
			Assert.Equal(200, settings.PrintScaleDenominator);
		}
	}
}
