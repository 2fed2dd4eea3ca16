/*
 * Offers an update in a fixed-border dialog. The caller assigns the public Up fields and must then
 * call UpdateLoad: the constructor sets only layout, and UpdateLoad copies the fields into the
 * caption, labels and button texts once. Yes passes UpLink to Process.Start and closes the dialog;
 * No, or Escape through CancelButton, ends it with Cancel.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace MediaAnalyst
{
	/// <summary>Offers a newer version: Yes starts UpLink the way the main form starts files.</summary>
	public class Update : Form
	{
		public string UpTitle, UpText, UpLink, UpBtnYes, UpBtnNo;
		Label text = new Label();
		LinkLabel link = new LinkLabel();
		Button yes = new Button();
		Button no = new Button();

		public Update()
		{
			text.Location = new Point(12, 12); text.Size = new Size(336, 40);
			link.Location = new Point(12, 56); link.Size = new Size(336, 20);
			yes.Location = new Point(192, 88); no.Location = new Point(273, 88);
			yes.Click += new EventHandler(Yes_Click);
			no.DialogResult = DialogResult.Cancel;
			Controls.AddRange(new Control[] { text, link, yes, no });
			CancelButton = no;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false; MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(360, 123);
		}

		public void UpdateLoad()
		{
			Text = UpTitle; text.Text = UpText; link.Text = UpLink;
			yes.Text = UpBtnYes; no.Text = UpBtnNo;
		}

		void Yes_Click(object sender, EventArgs e)
		{
			Process Download = new Process();
			Download.StartInfo.FileName = UpLink;
			// A failure to start the link is swallowed, and the dialog closes either way.
			try { Download.Start(); } catch { }
			Close();
		}
	}
}
