/*
 * xUnit tests that drive FormMediaAnalyst through Harness, naming its private members as strings.
 * A test stores a path in sInputFile, calls AnalyzeFile, and then compares the node texts that
 * Harness.Nodes lists, in order, with an expected list. The tests cover AVI and MP3 samples from
 * Harness.Data, a file that is not media, an engine whose first comment read fails, drag-and-drop
 * filtering by extension, and playing the input file through the shell.
 */
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Xunit;

namespace MediaAnalyst.Tests
{
	public class AnalysisTests
	{
		/// <summary>
		/// Imitates opening a file: the path goes into the form's sInputFile first, and then the
		/// parameterless AnalyzeFile runs, so every test analyses through the same private entry
		/// point.
		/// </summary>
		static void Analyze(FormMediaAnalyst form, string file)
		{
			Harness.Set(form, "sInputFile", file);
			Harness.Call(form, "AnalyzeFile");
		}

		[Fact]
		public void AnalyzeFileShowsTheAviStreamsAndTheMp3Tags()
		{
			using (FormMediaAnalyst form = Harness.NewForm())
			{
				// Shown because a control's Visible reads true only when the control and all of
				// its parents are visible; without this, the check on CodecCombo would fail.
				form.Show();
				Analyze(form, Path.Combine(Harness.Data, "sample.avi"));
				// Some values follow from the engine class. WAVE format tag 0x0050 at 16000 Hz is
				// below 32000, so it maps to MPEG-2. For 64x48 the gcd is 16, which gives 4:3. For
				// the MP3, MPEG version 2.5 is not Version1, so it is MPEG-2. Its stream bitrate,
				// 24 × 1000, is CBR because there is no Xing or VBRI header.
				Assert.Equal(new[] {
					"sample.avi", "File information", "File format: Video", "Size: 0.02 MB", "Duration: 00 : 00 : 01", "Bitrate: 100 kBit/s",
					"Copy protection: No", "Description: XviD Video; Microsoft MPEG Audio",
					"Video stream", "Frame size: 64x48", "Frame rate: 10.00", "Frame count: 15", "Codec description: XviD Video", "Codec FourCC: XVID",
					"Format description: XviD Video", "Format FourCC: XVID", "Interlaced: No", "Picture aspect ratio: 4:3",
					"Audio stream", "Format: MPEG-2", "Codec description: Microsoft MPEG Audio", "Codec: 0x0050", "Bitrate: 32 kBit/s",
					"Channels: 1", "Sample rate: 16000 Hz" }, Harness.Nodes(form));
				// With a video stream, the FourCC controls appear, FormatCombo holds the decoder
				// FourCC read from the stream, and the change button is enabled.
				Assert.True(Harness.Get<ComboBox>(form, "CodecCombo").Visible);
				Assert.Equal("XVID", Harness.Get<ComboBox>(form, "FormatCombo").Text);
				Assert.True(Harness.Get<PictureBox>(form, "ChangeBtn").Enabled);

				// A file without a video stream hides the FourCC controls again.
				Analyze(form, Path.Combine(Harness.Data, "sample.mp3"));
				Assert.Equal(new[] {
					"sample.mp3", "File information", "File format: MP3", "Size: 0.00 MB", "Duration: 00 : 00 : 01", "Bitrate: 23 kBit/s",
					"Copy protection: No", "Description: MPEG Version 2.5 Audio, Layer 3",
					"Comments", "Title: Test Tone", "Artist: Sample Artist", "Album: Sample Album", "Year: 2024", "Genre: Ambient", "Track: 3",
					"Audio stream", "Format: MPEG-2", "Codec description: MPEG Version 2.5 Audio, Layer 3", "Codec: MP3", "Bitrate: 24 kBit/s CBR",
					"Channels: 1", "Sample rate: 8000 Hz" }, Harness.Nodes(form));
				Assert.False(Harness.Get<ComboBox>(form, "CodecCombo").Visible);
				Assert.False(Harness.Get<PictureBox>(form, "ChangeBtn").Enabled);
			}
		}

		[Fact]
		public void AFileThatIsNotMediaShowsTheErrorNodeAndAnUnreadableCommentIsLeftOut()
		{
			string file = Path.Combine(Path.GetTempPath(), "notmedia.mp3");
			File.WriteAllText(file, "This is text, not MPEG audio.");
			using (FormMediaAnalyst form = Harness.NewForm())
			{
				Analyze(form, file);
				// Only the file name and the error node remain; no partial file information is
				// listed.
				Assert.Equal(new[] { "notmedia.mp3", "The file could not be read" }, Harness.Nodes(form));

				// A comment that the engine fails to read is left out; the rest is still shown.
				Harness.Set(form, "iiMediaReveal", new EngineFailingOnTheFirstComment());
				Analyze(form, Path.Combine(Harness.Data, "sample.mp3"));
				Assert.DoesNotContain("Title: Test Tone", Harness.Nodes(form));
				Assert.Contains("Artist: Sample Artist", Harness.Nodes(form));
				Assert.Contains("Sample rate: 8000 Hz", Harness.Nodes(form));
			}
		}

		/// <summary>
		/// Listing IMediaRevealComment again re-maps that interface to this class's new GetComment.
		/// The engine hands out itself as the comment object, so callers that use the interface get
		/// the failing version; without the re-listing, the base method would still answer.
		/// </summary>
		class EngineFailingOnTheFirstComment : LibMediaReveal.CMediaRevealImplClass, LibMediaReveal.IMediaRevealComment
		{
			public new string GetComment(uint iIndex, out string sTagName, out LibMediaReveal.EMR_TAG_NAME eTagName)
			{
				// Index 0 is the first tag that Open added, which is Title for sample.mp3, because
				// Title is added first whenever it is set.
				if (iIndex == 0) { throw new COMException("The tag could not be read.", unchecked((int)0x80004005)); }
				return base.GetComment(iIndex, out sTagName, out eTagName);
			}
		}

		[Fact]
		public void OnlyAFileWithAListedExtensionCanBeDroppedAndIsAnalysed()
		{
			using (FormMediaAnalyst form = Harness.NewForm())
			{
				// An unlisted extension alone leaves the effect at None, so nothing can be
				// dropped.
				DragEventArgs unlisted = new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { "/tmp/notes.txt" }), 0, 0, 0, DragDropEffects.All, DragDropEffects.None);
				Harness.Call(form, "Box_DragEnter", null, unlisted);
				Assert.Equal(DragDropEffects.None, unlisted.Effect);

				string avi = Path.Combine(Harness.Data, "sample.avi");
				// A drop that holds a listed file together with an unlisted one is still accepted
				// with Copy, and the AVI is the file that gets analysed.
				DragEventArgs listed = new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { avi, "/tmp/notes.txt" }), 0, 0, 0, DragDropEffects.All, DragDropEffects.None);
				Harness.Call(form, "Box_DragEnter", null, listed);
				Assert.Equal(DragDropEffects.Copy, listed.Effect);
				Harness.Call(form, "Box_DragDrop", null, listed);
				Assert.Equal("sample.avi", Harness.Get<TreeView>(form, "FileTree").Nodes["file"].Text);
				Assert.Contains("Codec FourCC: XVID", Harness.Nodes(form));
			}
		}

		[Fact]
		public void PlayFileHandsTheFileToTheShell()
		{
			// The script path serves as the input file. Handing it to the shell should create the
			// marker file, which Pump polls for until it appears or gives up.
			string marker, script = Harness.MarkerScript("play", out marker);
			using (FormMediaAnalyst form = Harness.NewForm())
			{
				// Without a file yet, the failure is ignored.
				Harness.Call(form, "playFileToolStripMenuItem_Click", null, null);
				Harness.Set(form, "sInputFile", script);
				Harness.Call(form, "playFileToolStripMenuItem_Click", null, null);
				Assert.True(Harness.Pump(() => File.Exists(marker)));
			}
		}
	}
}
