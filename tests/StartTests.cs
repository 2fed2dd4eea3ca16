/*
 * Checks the form's default state right after Show: the engine is present, English is checked, the
 * FourCC editors are hidden, change is disabled and the tree shows.
 */
using System.Windows.Forms;
using Xunit;

namespace MediaAnalyst.Tests
{
	public class StartTests
	{
		[Fact]
		public void StartBuildsTheWindowAndGetsTheEngineThroughTheHandshake()
		{
			using (FormMediaAnalyst form = Harness.NewForm())
			{
				form.Show();
				Assert.NotNull(Harness.Get<LibMediaReveal.IMediaReveal>(form, "iiMediaReveal"));
				Assert.True(Harness.Get<ToolStripMenuItem>(form, "englishToolStripMenuItem").Checked);
				Assert.False(Harness.Get<ToolStripMenuItem>(form, "germanToolStripMenuItem").Checked);
				// With no file analysed, both combos stay hidden and change stays disabled.
				Assert.False(Harness.Get<ComboBox>(form, "CodecCombo").Visible);
				Assert.False(Harness.Get<ComboBox>(form, "FormatCombo").Visible);
				Assert.False(Harness.Get<PictureBox>(form, "ChangeBtn").Enabled);
				Assert.True(Harness.Get<TreeView>(form, "FileTree").Visible);
			}
		}
	}
}
