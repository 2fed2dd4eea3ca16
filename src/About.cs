/*
 * Shows the product name, assembly version and company in a small fixed-border dialog, each read
 * from the assembly that contains About. OK is both the accept button and a DialogResult.OK
 * button, so Enter or a click ends ShowDialog.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace MediaAnalyst
{
	/// <summary>Product, version and company, read from the program's assembly.</summary>
	public class About : Form
	{
		static readonly Assembly program = typeof(About).Assembly;
		/// <summary>
		/// Computed once when the type initialises, and Splash draws it too. Without an
		/// AssemblyProductAttribute the lookup yields null and type initialisation throws.
		/// </summary>
		public static readonly string Product = program.GetCustomAttribute<AssemblyProductAttribute>().Product;

		public About()
		{
			Label info = new Label();
			info.Text = Product + "\n" + program.GetName().Version + "\n" + program.GetCustomAttribute<AssemblyCompanyAttribute>().Company;
			info.Location = new Point(12, 12);
			info.Size = new Size(276, 60);
			Button ok = new Button();
			ok.Text = "OK";
			ok.Location = new Point(213, 80);
			ok.DialogResult = DialogResult.OK;
			Controls.Add(info);
			Controls.Add(ok);
			AcceptButton = ok;
			Text = Product;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false; MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(300, 115);
		}
	}
}
