/*
 * Checks that changing the codec and format FourCCs of an AVI rewrites exactly those two four-byte
 * fields on disk. The test works on a temporary copy, analyses it, sets the combos, and presses
 * the change button through the harness. It then analyses the copy again and reads the result from
 * the tree. Last, it compares the copy with the untouched original byte by byte.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace MediaAnalyst.Tests
{
	public class FourCCTests
	{
		[Fact]
		public void ChangeWritesBothFourCCsIntoTheAviAndNothingElse()
		{
			string original = Path.Combine(Harness.Data, "sample.avi");
			string copy = Path.Combine(Path.GetTempPath(), "fourcc.avi");
			// The copy takes every write, so the original stays intact as the baseline for the
			// byte comparison at the end.
			File.Copy(original, copy, true);
			using (FormMediaAnalyst form = Harness.NewForm())
			{
				form.Show();
				Harness.Set(form, "sInputFile", copy);
				Harness.Call(form, "AnalyzeFile");
				Harness.Get<ComboBox>(form, "CodecCombo").Text = "DIVX";
				// A combo with nothing selected leaves its FourCC in the file.
				Harness.Get<ComboBox>(form, "FormatCombo").SelectedIndex = -1;
				// Each change opens exactly one modal dialog, which the harness closes and counts.
				Assert.Single(Harness.CloseDialogs(() => Harness.Call(form, "ChangeBtn_Click", null, null), form));
				Harness.Call(form, "AnalyzeFile");
				Assert.Contains("Codec FourCC: DIVX", Harness.Nodes(form));
				// The format combo was cleared, so the XVID value analysed from the file is still
				// there.
				Assert.Contains("Format FourCC: XVID", Harness.Nodes(form));

				Harness.Get<ComboBox>(form, "FormatCombo").Text = "DX50";
				Assert.Single(Harness.CloseDialogs(() => Harness.Call(form, "ChangeBtn_Click", null, null), form));

				Harness.Call(form, "AnalyzeFile");
				Assert.Contains("Codec FourCC: DIVX", Harness.Nodes(form));
				Assert.Contains("Format FourCC: DX50", Harness.Nodes(form));
			}
			// This runs after the form is disposed, so nothing still holds the copy open.
			byte[] before = File.ReadAllBytes(original), after = File.ReadAllBytes(copy);
			Assert.Equal(before.Length, after.Length);
			// Only the video stream header's fccHandler and its BITMAPINFOHEADER's biCompression differ.
			Assert.Equal(new[] { 0x70, 0x71, 0x72, 0x73, 0xBC, 0xBD, 0xBE, 0xBF }, Enumerable.Range(0, before.Length).Where(i => before[i] != after[i]));
		}
	}
}
