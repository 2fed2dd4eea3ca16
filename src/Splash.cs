using System;
using System.Drawing;
using System.Windows.Forms;

namespace MediaAnalyst
{
	/// <summary>
	/// The product name on a borderless window. The form shows it and then sleeps without
	/// pumping messages, so it paints itself as soon as it is shown.
	/// </summary>
	public class Splash : Form
	{
		bool painted;

		public Splash()
		{
			Font = new Font(FontFamily.GenericSansSerif, 16f, FontStyle.Bold);
			BackColor = Color.FromArgb(43, 58, 74);
			FormBorderStyle = FormBorderStyle.None;
			StartPosition = FormStartPosition.CenterScreen;
			ShowInTaskbar = false;
			ClientSize = new Size(360, 120);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			painted = true;
			TextRenderer.DrawText(e.Graphics, About.Product, Font, ClientRectangle, Color.White, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
		}

		/// <summary>
		/// The window is mapped and painted through X events that arrive a moment after it is
		/// shown, so they are handled here before the caller sleeps.
		/// </summary>
		public new void Show()
		{
			base.Show();
			DateTime end = DateTime.Now.AddSeconds(2);
			while (!painted && DateTime.Now < end) { Application.DoEvents(); System.Threading.Thread.Sleep(10); }
		}
	}
}
