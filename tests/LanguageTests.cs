/*
 * Checks that a registry LCID of 1031 gives the form German menus, labels and analysis texts, and
 * that a saved file path is analysed when the form loads.
 */
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace MediaAnalyst.Tests
{
	public class LanguageTests
	{
		[Fact]
		public void GermanInTheRegistryGivesGermanTexts()
		{
			using (FormMediaAnalyst form = Harness.NewForm("1031"))
			{
				Assert.True(Harness.Get<ToolStripMenuItem>(form, "germanToolStripMenuItem").Checked);
				Assert.False(Harness.Get<ToolStripMenuItem>(form, "englishToolStripMenuItem").Checked);
				Assert.Equal("Datei abspielen", Harness.Get<ToolStripMenuItem>(form, "playFileToolStripMenuItem").Text);
				Assert.Equal("Mediendatei öffnen oder in die Liste ziehen", Harness.Get<Label>(form, "OpenLabel").Text);
				Harness.Set(form, "sInputFile", Path.Combine(Harness.Data, "sample.mp3"));
				Harness.Call(form, "AnalyzeFile");
				// Analysis nodes follow the registry language too, not just the controls.
				Assert.Contains("Dateiinformationen", Harness.Nodes(form));
				Assert.Contains("Kopierschutz: Nein", Harness.Nodes(form));
			}
		}

		[Fact]
		public void LoadAnalysesTheSavedFile()
		{
			using (FormMediaAnalyst form = Harness.NewForm("1033", Path.Combine(Harness.Data, "sample.avi")))
			{
				form.Show();
				// The first node is the file name without its directory.
				Assert.Equal("sample.avi", Harness.Nodes(form)[0]);
				Assert.Contains("Codec FourCC: XVID", Harness.Nodes(form));
			}
		}
	}
}
