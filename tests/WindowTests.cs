/*
 * Drives the form's window behaviour through the harness. These tests cover the update check
 * through a local proxy, the banner refresh cycle and its link check, the about dialog, dragging,
 * button images, the menu, closing, and skin images. Update tests point the default web proxy at a
 * one-shot loopback server and always restore the old proxy. Modal dialogs are closed by the
 * harness and returned, so tests assert on their count and their controls' texts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace MediaAnalyst.Tests
{
	public class WindowTests
	{
		/// <summary>
		/// Samples one pixel inside the image, away from any edge, to tell the solid test colours
		/// apart.
		/// </summary>
		static Color Pixel(Image image) { return ((Bitmap)image).GetPixel(2, 2); }

		/// <summary>Starts the form with the update host pointed at a server on 127.0.0.1 that answers once with the INI text (or not at all when it is null), and closes the dialogs that the update check opens.</summary>
		static List<Form> StartWithUpdateIni(string ini)
		{
			// Port 0 lets the system pick a free port, which is read back on the next line.
			TcpListener server = new TcpListener(IPAddress.Loopback, 0);
			server.Start();
			int port = ((IPEndPoint)server.LocalEndpoint).Port;
			// Stopping the listener at once leaves the port closed, so the update request fails
			// and no answer arrives.
			if (ini == null) { server.Stop(); }
			else
			{
				Task.Run(() =>
				{
					using (TcpClient client = server.AcceptTcpClient())
					{
						NetworkStream stream = client.GetStream();
						StreamReader reader = new StreamReader(stream);
						// Through a proxy the request line carries the absolute address, which
						// shows the form asked for the update INI.
						Assert.Equal("GET http://updates.example/software/mediaanalyst.ini HTTP/1.1", reader.ReadLine());
						// Skips the request headers up to the blank line that ends them.
						while (reader.ReadLine().Length > 0) { }
						byte[] body = Encoding.ASCII.GetBytes(ini);
						byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
						stream.Write(head, 0, head.Length); stream.Write(body, 0, body.Length);
					}
					server.Stop();
				});
			}
			IWebProxy proxy = WebRequest.DefaultWebProxy;
			// Every web request the form makes now goes to the loopback server above.
			WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
			try
			{
				using (FormMediaAnalyst form = Harness.NewForm())
				{
					return Harness.CloseDialogs(() =>
					{
						// Waits for the update worker to finish, then pumps half a second more so
						// any dialog it opens is shown and closed.
						Harness.Pump(() => !Harness.Get<BackgroundWorker>(form, "BackUpdate").IsBusy);
						Harness.Pump(() => false, 500);
					}, form);
				}
			}
			finally { WebRequest.DefaultWebProxy = proxy; }
		}

		[Fact]
		public void ANewerVersionOpensTheUpdateDialog()
		{
			// Only the mediaanalyst section's Version 1.2.0 counts; the other section's 9.0 is
			// ignored, as the dialog shows that section's Url.
			Form update = Assert.Single(StartWithUpdateIni("[other]\r\nVersion=9.0\r\n[mediaanalyst]\r\nVersion=1.2.0\r\nUrl=http://updates.example/mediaanalyst-setup.exe\r\n"));
			Assert.IsType<Update>(update);
			Assert.Equal("5star Media Analyst", update.Text);
			Assert.Contains("http://updates.example/mediaanalyst-setup.exe", update.Controls.Cast<Control>().Select(c => c.Text));
			Assert.Contains("A newer version of the program can be downloaded. Download it now?", update.Controls.Cast<Control>().Select(c => c.Text));
		}

		[Fact]
		public void AnEqualVersionOrNoAnswerOpensNothing()
		{
			// Version 1.0.0 equals the running version shown in the about test, so no dialog
			// opens.
			Assert.Empty(StartWithUpdateIni("[mediaanalyst]\r\nVersion=1.0.0\r\nUrl=http://updates.example/old.exe\r\n"));
			Assert.Empty(StartWithUpdateIni(null));
		}

		[Fact]
		public void TheBannerShowsAndIsFetchedAgainAfterItsDuration()
		{
			using (FormMediaAnalyst form = Harness.NewForm())
			{
				PictureBox banner = Harness.Get<PictureBox>(form, "BannerBox");
				Assert.True(Harness.Pump(() => banner.Image != null));
				Assert.Equal(new Size(396, 60), banner.Image.Size);
				Image first = banner.Image;
				EMBannerClass.CEMBanner service = Harness.Get<EMBannerClass.CEMBanner>(form, "Banner");
				// Starting at 1 gives one tick fewer than iEMBannerDuration; if it is 5, four
				// ticks leave the worker idle.
				for (int i = 1; i < service.iEMBannerDuration; i++) { Harness.Call(form, "BannerTimer_Tick", null, null); }
				Assert.False(Harness.Get<BackgroundWorker>(form, "BackWorker").IsBusy);
				// The final tick starts the fetch and stops the timer until the fetch ends.
				Harness.Call(form, "BannerTimer_Tick", null, null);
				Assert.False(Harness.Get<Timer>(form, "BannerTimer").Enabled);
				// While the worker fetches, the box never holds a disposed image.
				System.Threading.Thread.Sleep(500);
				Assert.Equal(396, banner.Image.Width);
				// The new fetch replaces the first image object with another.
				Assert.True(Harness.Pump(() => banner.Image != first && banner.Image != null));

				// A link that is not an absolute http or https link is not opened.
				string marker, script = Harness.MarkerScript("shop", out marker);
				// A local script path is not an absolute http or https link, so the click must not
				// run it.
				service.sEMBannerShopLink = script;
				Harness.Call(form, "BannerBox_Click", null, null);
				Assert.False(Harness.Pump(() => File.Exists(marker), 1000));
			}
		}

		[Fact]
		public void AboutShowsProductVersionAndCompany()
		{
			using (FormMediaAnalyst form = Harness.NewForm())
			{
				Form about = Assert.Single(Harness.CloseDialogs(() => Harness.Call(form, "aboutToolStripMenuItem_Click", null, null), form));
				// The about text joins product name, version and company with newlines.
				Assert.Contains("5star Media Analyst\n1.0.0.0\nRalbevel Media", about.Controls.Cast<Control>().Select(c => c.Text));
			}
		}

		[Fact]
		public void TheWindowButtonsDragAndMenuWork()
		{
			FormMediaAnalyst form = Harness.NewForm(null, "/tmp/last.avi");
			// Xvfb has no window manager to iconify a shown window, so this runs before Show.
			Harness.Call(form, "MinimizeBtn_Click", null, null);
			Assert.Equal(FormWindowState.Minimized, form.WindowState);
			form.WindowState = FormWindowState.Normal;
			form.Show();
			Point start = form.Location;
			// Down at (10, 10) then move to (30, 25) shifts the form by (20, 15).
			Harness.Call(form, "Form_MouseDown", null, new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0));
			Harness.Call(form, "Form_MouseMove", null, new MouseEventArgs(MouseButtons.Left, 0, 30, 25, 0));
			Assert.Equal(new Point(start.X + 20, start.Y + 15), form.Location);
			Harness.Call(form, "Form_MouseUp", null, new MouseEventArgs(MouseButtons.Left, 1, 30, 25, 0));
			// After mouse up, moving no longer drags the form.
			Harness.Call(form, "Form_MouseMove", null, new MouseEventArgs(MouseButtons.None, 0, 50, 50, 0));
			Assert.Equal(new Point(start.X + 20, start.Y + 15), form.Location);

			PictureBox close = Harness.Get<PictureBox>(form, "CloseBtn"), open = Harness.Get<PictureBox>(form, "OpenBtn");
			Harness.Call(form, "Close_MouseIn", null, null);
			Assert.Equal(Color.FromArgb(91, 134, 176), Pixel(close.Image));
			Harness.Call(form, "Close_MouseOut", null, null);
			Assert.Equal(Color.FromArgb(60, 90, 120), Pixel(close.Image));
			Harness.Call(form, "OpenBtn_MouseDown", null, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
			Assert.Equal(Color.FromArgb(42, 64, 85), Pixel(open.Image));

			PictureBox menuButton = Harness.Get<PictureBox>(form, "MenuBtn");
			ContextMenuStrip menu = Harness.Get<ContextMenuStrip>(form, "FormMenu");
			Harness.Call(form, "MenuBtn_MouseDown", null, new MouseEventArgs(MouseButtons.Left, 1, 5, 6, 0));
			Harness.Call(form, "MenuBtn_Click", null, null);
			Assert.True(menu.Visible);
			// The menu opens at the point recorded by MenuBtn_MouseDown, turned into screen
			// coordinates.
			Assert.Equal(menuButton.PointToScreen(new Point(5, 6)), menu.Location);
			menu.Close();

			Harness.Call(form, "Close_Click", null, null);
			Assert.True(form.IsDisposed);
			// Closing stores an empty File value in place of the path given at start.
			Assert.Equal("", Registry.CurrentUser.OpenSubKey(Harness.Key).GetValue("File"));
		}

		[Fact]
		public void ASkinFolderReplacesTheImages()
		{
			string app = Path.Combine(Path.GetTempPath(), "mediaanalyst-skin"), skin = Path.Combine(app, "skin");
			Directory.CreateDirectory(skin);
			string[] names = { "BackgroundImage", "CloseBtnN", "CloseBtnH", "MinimizeBtnN", "MinimizeBtnH", "MenuBtnN", "MenuBtnH" };
			for (int i = 0; i < names.Length; i++)
			{
				using (Bitmap b = new Bitmap(8, 8))
				{
					// Image i is filled with red 10 * i, so CloseBtnN at index 1 is 10 and
					// MinimizeBtnH at index 4 is 40.
					using (Graphics g = Graphics.FromImage(b)) { g.Clear(Color.FromArgb(10 * i, 100, 200)); }
					b.Save(Path.Combine(skin, names[i] + ".png"), ImageFormat.Png);
				}
			}
			using (FormMediaAnalyst form = Harness.NewForm())
			{
				// SkinComponents looks for the skin folder under sAppPath, so this points it at
				// the images just written.
				Harness.Set(form, "sAppPath", app);
				Harness.Call(form, "SkinComponents");
				Assert.Equal(Color.FromArgb(0, 100, 200), Pixel(form.BackgroundImage));
				Assert.Equal(Color.FromArgb(10, 100, 200), Pixel(Harness.Get<PictureBox>(form, "CloseBtn").Image));
				Harness.Call(form, "MinimizeBtn_MouseIn", null, null);
				Assert.Equal(Color.FromArgb(40, 100, 200), Pixel(Harness.Get<PictureBox>(form, "MinimizeBtn").Image));
				Harness.Call(form, "MenuBtn_MouseOut", null, null);
				// Mouse out shows the normal image MenuBtnN, index 5, so red is 50.
				Assert.Equal(Color.FromArgb(50, 100, 200), Pixel(Harness.Get<PictureBox>(form, "MenuBtn").Image));
			}
		}
	}
}
