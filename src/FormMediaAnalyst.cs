/*
 * Shows a borderless window that inspects one media file at a time and lists what it finds in a
 * tree. A file path comes from the open dialog, a drag and drop onto the tree, or the "File" value
 * that an earlier run saved under HKCU\SOFTWARE\<company>\<product>; AnalyzeFile then queries a
 * licensed in-process COM object and adds a node for each value it reports. The same registry key
 * holds the "LCID" value, and the constructor must apply it to the thread cultures before
 * InitializeComponent so the localized resources match it. Choosing a language writes the LCID,
 * saves the current path and restarts the application, which reopens that file on Load. Two
 * BackgroundWorkers run the update check and fetch banner data, while a one-second timer decides
 * when the next banner is fetched. For AVI files whose FourCC is in a fixed list, the codec and
 * format codes can be rewritten in the file.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using System.Threading;
using System.Globalization;
using System.Diagnostics;
using System.Runtime.InteropServices;
using LibMediaReveal;
using Microsoft.Win32;
using System.IO;


namespace MediaAnalyst
{
	public class FormMediaAnalyst : Form
	{
		/// <summary>
		/// Counts BannerTimer ticks since the current banner was shown; each tick is one second,
		/// and BannerTimer_Tick compares the count with the banner's duration.
		/// </summary>
		private int iTimerTicks = 0;
		private EMUpdateClass.CEMUpdate EmUpdate;
		private EMBannerClass.CEMBanner Banner;
		/// <summary>
		/// Analysis object created in the constructor with a license key. AnalyzeFile opens files
		/// through it, and ChangeBtn_Click casts it to the AVI file interface.
		/// </summary>
		private LibMediaReveal.IMediaReveal iiMediaReveal;

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.PictureBox BannerBox;
		private System.Windows.Forms.PictureBox CloseBtn;
		private System.Windows.Forms.PictureBox LineOpen;
		private System.Windows.Forms.PictureBox LineChange;
		private System.Windows.Forms.TreeView FileTree;
		private System.Windows.Forms.PictureBox OpenBtn;
		private System.Windows.Forms.PictureBox ChangeBtn;
		private System.Windows.Forms.OpenFileDialog OpenFileDlg;
		private System.Windows.Forms.ImageList FileTreeImages;
		private System.Windows.Forms.ComboBox CodecCombo;
		private System.Windows.Forms.ComboBox FormatCombo;
		private System.Windows.Forms.Label Title;
		private System.Windows.Forms.Label CodecLabel;
		private System.Windows.Forms.Label FormatLabel;
		private System.Windows.Forms.Label OpenLabel;
		private System.Windows.Forms.Label FourCCLabel;
		private System.Windows.Forms.PictureBox MinimizeBtn;
		private System.Windows.Forms.ToolTip ToolTips;
		private System.Windows.Forms.ContextMenuStrip FormMenu;
		private System.Windows.Forms.ToolStripMenuItem playFileToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem FormMenuLanguage;
		private System.Windows.Forms.ToolStripMenuItem englishToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem germanToolStripMenuItem;
		private System.ComponentModel.BackgroundWorker BackWorker;
		private System.Windows.Forms.Timer BannerTimer;
		private System.ComponentModel.BackgroundWorker BackUpdate;
		private System.Windows.Forms.PictureBox MenuBtn;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;

		/// <summary>
		/// With PreserveSig false, a failing HRESULT is raised as an exception and the requested
		/// interface comes back as the return value.
		/// </summary>
		[DllImport("ole32.dll", EntryPoint = "CoGetClassObject", ExactSpelling = true, CharSet = CharSet.Unicode, PreserveSig = false)]
		[return: MarshalAs(UnmanagedType.Interface)]
		private static extern object CoGetClassObject([In, MarshalAs(UnmanagedType.LPStruct)] Guid rclsid, CLSCTX dwClsContext, IntPtr pServerInfo, [In, MarshalAs(UnmanagedType.LPStruct)] Guid riid);

		/// <summary>
		/// Class context flags for CoGetClassObject; the constructor passes only
		/// CLSCTX_INPROC_SERVER, so the class must be served from a DLL in this process.
		/// </summary>
		[Flags]
		private enum CLSCTX : uint
		{
			CLSCTX_INPROC_SERVER = 0x1,
			CLSCTX_INPROC_HANDLER = 0x2,
			CLSCTX_LOCAL_SERVER = 0x4,
			CLSCTX_INPROC_SERVER16 = 0x8,
			CLSCTX_REMOTE_SERVER = 0x10,
			CLSCTX_INPROC_HANDLER16 = 0x20,
			CLSCTX_RESERVED1 = 0x40,
			CLSCTX_RESERVED2 = 0x80,
			CLSCTX_RESERVED3 = 0x100,
			CLSCTX_RESERVED4 = 0x200,
			CLSCTX_NO_CODE_DOWNLOAD = 0x400,
			CLSCTX_RESERVED5 = 0x800,
			CLSCTX_NO_CUSTOM_MARSHAL = 0x1000,
			CLSCTX_ENABLE_CODE_DOWNLOAD = 0x2000,
			CLSCTX_NO_FAILURE_LOG = 0x4000,
			CLSCTX_DISABLE_AAA = 0x8000,
			CLSCTX_ENABLE_AAA = 0x10000,
			CLSCTX_FROM_DEFAULT_CONTEXT = 0x20000,
			CLSCTX_INPROC = CLSCTX_INPROC_SERVER | CLSCTX_INPROC_HANDLER,
			CLSCTX_SERVER = CLSCTX_INPROC_SERVER | CLSCTX_LOCAL_SERVER | CLSCTX_REMOTE_SERVER,
			CLSCTX_ALL = CLSCTX_SERVER | CLSCTX_INPROC_HANDLER
		}

		/// <summary>
		/// COM calls go by vtable slot after IUnknown, so the member order here must stay as
		/// declared: IClassFactory's CreateInstance and LockServer come first, then the
		/// IClassFactory2 methods.
		/// </summary>
		[ComImport]
		[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
		[Guid("B196B28F-BAB4-101A-B69C-00AA00341D07")]
		private interface IClassFactory2
		{
			[return: MarshalAs(UnmanagedType.Interface)]
			object CreateInstance([In, MarshalAs(UnmanagedType.Interface)] object unused, [In, MarshalAs(UnmanagedType.LPStruct)] Guid iid);
			void LockServer(int fLock);
			IntPtr GetLicInfo();
			[return: MarshalAs(UnmanagedType.BStr)]
			string RequestLicKey([In, MarshalAs(UnmanagedType.U4)] int reserved);
			[return: MarshalAs(UnmanagedType.Interface)]
			object CreateInstanceLic([In, MarshalAs(UnmanagedType.Interface)] object pUnkOuter, [In, MarshalAs(UnmanagedType.Interface)] object pUnkReserved, [In, MarshalAs(UnmanagedType.LPStruct)] Guid iid, [In, MarshalAs(UnmanagedType.BStr)] string bstrKey);
		}

		/// <summary>
		/// Full path of the file shown in the tree. It is set by the open dialog, a drop or the
		/// saved registry value, and is read by AnalyzeFile, the play item and RestartApplication.
		/// </summary>
		string sInputFile;
		/// <summary>
		/// Set only by SkinComponents, and only after all of its images loaded; the hover handlers
		/// use it to choose between skin files and built-in resources.
		/// </summary>
		bool bSkinMode;
		/// <summary>
		/// sCompany and sProduct build the registry path SOFTWARE\&lt;company&gt;\&lt;product&gt;
		/// under HKCU that holds "LCID" and "File"; they are also handed to the update and banner
		/// objects.
		/// </summary>
		string sCompany = "Ralbevel Media";
		string sProduct = "5star Media Analyst";
		string sProductID = "1";
		/// <summary>
		/// Stays "1033" when the registry key has no LCID value; otherwise the constructor replaces
		/// it with the stored text.
		/// </summary>
		string sProductLCID = "1033";
		string sUpdateIni = "http://updates.example/software/mediaanalyst.ini";
		string sUpdateID = "mediaanalyst";
		string sAppPath;
		/// <summary>
		/// Serves both as the open dialog filter and as the text that Box_DragEnter searches for a
		/// dropped file's extension.
		/// </summary>
		string sFileFilter = "*.asf;*.avi;*.divx;*.mpg;*.mpeg;*.m1v;*.m2v;*.ts;*.mp4;*.m4a;*.m4p;*.mkv;*.mka;*.wmv;*.3gp;*.3g2;*.avs;*.mp3;*.ogg;*.wav;*.wma";
		/// <summary>
		/// Membership in this list is tested with string.Contains on the upper-cased FourCC, and it
		/// only decides whether the combos are shown; the combos get their entries from separate
		/// Add calls.
		/// </summary>
		string sFourCCs = "HDX4, XVID, DIVX, DX50, DIV4, DIV3, MP43, MP42, MP41, MP4V, MP4S";
		/// <summary>
		/// Looks up WinFormStrings entries in the current UI culture, which the constructor sets
		/// from the stored LCID before any string is read.
		/// </summary>
		ResourceManager resources = new ResourceManager("MediaAnalyst.WinFormStrings", typeof(FormMediaAnalyst).Assembly);

		public FormMediaAnalyst()
		{
			// Blocks the constructor for the splash's three seconds before any other setup runs.
			DoSplash();

			// sAppPath is the executable's folder without a trailing separator; the skin paths
			// below append @"/skin" to it.
			string sPath = Application.ExecutablePath; int j = sPath.LastIndexOf(Path.DirectorySeparatorChar); sAppPath = sPath.Remove(j);
			// When the key is missing it is created with the current culture's LCID, so the first
			// start uses the system language. If the key exists but has no LCID value, GetValue
			// returns null, ToString throws, and the catch keeps the default "1033".
			RegistryKey keyHKCU = Registry.CurrentUser;
			string sKey = "SOFTWARE\\" + sCompany + "\\" + sProduct;
			RegistryKey keyOpen = keyHKCU.OpenSubKey(sKey);
			if (keyOpen == null) { int iLCID = System.Threading.Thread.CurrentThread.CurrentCulture.LCID; keyOpen = keyHKCU.CreateSubKey(sKey); keyOpen.SetValue("LCID", iLCID.ToString()); };
			try { sProductLCID = keyOpen.GetValue("LCID").ToString(); }catch (Exception) {};

			// The stored text is parsed as a base-10 integer; text that isn't a number throws here
			// and the form is never built.
			Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(Convert.ToInt32(sProductLCID, 10));
			Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(Convert.ToInt32(sProductLCID, 10));
			// Must follow the two culture assignments, because ApplyResources inside reads the
			// localized layout and texts for the current UI culture.
			InitializeComponent();

			EmUpdate = new EMUpdateClass.CEMUpdate();
			EmUpdate.Init(sCompany, sProduct, sUpdateIni, sUpdateID);
			// The update check starts here, so its dialog can appear in
			// BackUpdate_RunWorkerCompleted as soon as the check ends.
			BackUpdate.RunWorkerAsync();

			// Only 1031 checks the German item; any other stored LCID, including the first-run
			// system value, checks English.
			if (sProductLCID != "1031") { englishToolStripMenuItem.Checked = true; germanToolStripMenuItem.Checked = false; } else { englishToolStripMenuItem.Checked = false; germanToolStripMenuItem.Checked = true; }

			SkinComponents(); 
			// The top-left pixel's color is made transparent in a copy of the background. Together
			// with the Magenta TransparencyKey, this lets a skin image whose corner uses another
			// color still give the window its shape.
			Bitmap bmp = new Bitmap(this.BackgroundImage); bmp.MakeTransparent(bmp.GetPixel(0, 0)); this.BackgroundImage = bmp;
			OpenFileDlg.Filter = "(" + sFileFilter + ")|" + sFileFilter;

			// The codec and format controls stay hidden until AnalyzeFile finds a supported AVI
			// FourCC.
			CodecLabel.Hide(); CodecCombo.Hide(); FormatLabel.Hide(); FormatCombo.Hide();
			ChangeBtn.Enabled = false;

			// Gets the class factory of the analysis COM class as IClassFactory2. The `as` cast
			// yields null if that interface isn't supported.
			IClassFactory2 cf2 = CoGetClassObject(typeof(LibMediaReveal.CMediaRevealImplClass).GUID, CLSCTX.CLSCTX_INPROC_SERVER, new IntPtr(), typeof(IClassFactory2).GUID) as IClassFactory2;
			string sLicKey = cf2.RequestLicKey(0);
			string sMsg = "{00000000-0000-0000-0000-000000000000}_LICENSE_KEY_PLACEHOLDER_";
			int iMsgLen = sMsg.Length;
			int iLicLen = sLicKey.Length;
			// Interleaves sMsg with the factory's license key: each character of sMsg is followed
			// by the next key character, and the key index wraps to 0 at its end. For example, a
			// message "ABC" with key "xy" gives "AxByCx". An empty key makes Substring throw on
			// the first pass.
			string sMediaRevealKey = ""; int n = 0;
			for (int i = 0; i < iMsgLen; i++)
			{
				sMediaRevealKey += sMsg.Substring(i, 1);
				if (n >= iLicLen) { n = 0; }
				sMediaRevealKey += sLicKey.Substring(n, 1); n++;
			}
			// The instance is created with the combined key; the result is cast to IMediaReveal.
			iiMediaReveal = cf2.CreateInstanceLic(null, null, typeof(LibMediaReveal.IMediaReveal).GUID, sMediaRevealKey) as IMediaReveal;

			// The banner uses the same LCID as the UI, and ShowBanner starts the first fetch on
			// BackWorker.
			Banner = new EMBannerClass.CEMBanner();
			Banner.Init(sCompany, sProduct, sProductID, Convert.ToInt32(sProductLCID, 10));
			ShowBanner();
		}

		/// <summary>
		/// Disposes the designer's components container, which holds the image list, tool tips,
		/// context menu and timer.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Reopens the file saved by RestartApplication. If the key or the "File" value is missing,
		/// the exception is swallowed and sTempFile stays empty, so nothing is analyzed.
		/// </summary>
		void FormMediaAnalyst_Load(object sender, EventArgs e)
		{
			RegistryKey keyHKCU = Registry.CurrentUser;
			string sKey = "SOFTWARE\\" + sCompany + "\\" + sProduct;
			RegistryKey keyOpen = keyHKCU.OpenSubKey(sKey);
			string sTempFile = "";
			try { sTempFile = keyOpen.GetValue("File").ToString(); }
			catch
			{
			}
			if (sTempFile.Length > 0)
			{
				sInputFile = sTempFile;
				AnalyzeFile();
			}
		}

		/// <summary>
		/// Thread.Sleep blocks the calling thread, here the UI thread during construction, for 3000
		/// ms before the splash closes.
		/// </summary>
		void DoSplash()
		{
			Splash s = new Splash();
			s.Show();
			System.Threading.Thread.Sleep(3000);
			s.Close();
		}

		void aboutToolStripMenuItem_Click(object sender, EventArgs e)
		{
			About a = new About();
			a.ShowDialog();
		}

		/// <summary>
		/// Drag state for the borderless window: moving is true while the left button is held, and
		/// loc is the press point in form coordinates.
		/// </summary>
		private bool moving = false;
		private Point loc;
		private void Form_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == System.Windows.Forms.MouseButtons.Left)
			{
				moving = true;
				loc = new Point(e.X, e.Y);
			}
		}
		private void Form_MouseMove(object sender, MouseEventArgs e)
		{
			if (moving)
			{
				// The form moves by the pointer's distance from the press point. For example, with
				// loc (10, 5) and the pointer at (14, 5), the form moves 4 pixels right, which
				// puts the pointer back at (10, 5) relative to the form.
				this.Location = new Point(this.Location.X + e.X - loc.X, this.Location.Y + e.Y - loc.Y);
			}
		}
		private void Form_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == System.Windows.Forms.MouseButtons.Left)
			{
				moving = false;
			}
		}

		/// <summary>
		/// Skin mode applies only when a "skin" folder sits next to the executable. From then on,
		/// the hover handlers load their images from that folder, so every named PNG must exist
		/// there; each disposes the image that it replaces.
		/// </summary>
		void SkinComponents()
		{
			// The paths use "/" after sAppPath; Windows file APIs accept it as a separator.
			DirectoryInfo diSkin = new DirectoryInfo(sAppPath + @"/skin");
			if (diSkin.Exists)
			{
				// Image.FromFile throws if a file is missing, and the exception leaves the
				// constructor, so a skin folder must contain all four normal-state images.
				this.BackgroundImage = Image.FromFile(sAppPath + @"/skin/BackgroundImage.png");

				CloseBtn.Image = Image.FromFile(sAppPath + @"/skin/CloseBtnN.png");
				MinimizeBtn.Image = Image.FromFile(sAppPath + @"/skin/MinimizeBtnN.png");
				MenuBtn.Image = Image.FromFile(sAppPath + @"/skin/MenuBtnN.png");

				bSkinMode=true;
		}	}

		void Box_DragDrop(object sender, DragEventArgs de)
		{
			// Only the first file of a multi-file drop is analyzed.
			if (de.Data.GetDataPresent(DataFormats.FileDrop))
			{
				string[] Files = (string[])de.Data.GetData(DataFormats.FileDrop);
				sInputFile = Files[0];
				AnalyzeFile();
		}	}

		void Box_DragEnter(object sender, DragEventArgs de)
		{
			if (de.Data.GetDataPresent(DataFormats.FileDrop))
			{
				string[] Files = (string[])de.Data.GetData(DataFormats.FileDrop);
				string sFile = Files[0];
				// The extension is the text after the last dot, lower-cased and searched for in
				// sFileFilter. A name without a dot keeps its whole text. If the extension isn't
				// found, Effect keeps its default and the drop is refused.
				int iPoint = sFile.LastIndexOf(".");
				sFile = sFile.Remove(0, iPoint+1);
				if (sFileFilter.Contains(sFile.ToLower()))
				{
					de.Effect = DragDropEffects.Copy;
		}	}	}

		/// <summary>
		/// Clears the saved "File" value before closing, so the next normal start opens no file.
		/// </summary>
		void Close_Click(object sender, EventArgs e)
		{
			RegistryKey keyHKCU = Registry.CurrentUser;
			string sKey = "SOFTWARE\\" + sCompany + "\\" + sProduct;
			RegistryKey keyOpen = keyHKCU.CreateSubKey(sKey);
			keyOpen.SetValue("File", "");
			Close();
		}

		void Close_MouseIn(object sender, EventArgs e)
		{
			// Without a skin, the built-in hover and normal images are swapped and nothing is
			// disposed here.
			if (bSkinMode) { Image imgOld = CloseBtn.Image; CloseBtn.Image = Image.FromFile(sAppPath + @"/skin/CloseBtnH.png"); imgOld.Dispose(); }
			else { CloseBtn.Image = MediaAnalyst.Properties.Resources.BtnCloseH; }
		}
		void Close_MouseOut(object sender, EventArgs e)
		{
			if (bSkinMode) { Image imgOld = CloseBtn.Image; CloseBtn.Image = Image.FromFile(sAppPath + @"/skin/CloseBtnN.png"); imgOld.Dispose(); }
			else { CloseBtn.Image = MediaAnalyst.Properties.Resources.BtnCloseN; }
		}

		/// <summary>
		/// A cancelled dialog leaves sInputFile and the tree unchanged.
		/// </summary>
		void OpenBtn_Click(object sender, EventArgs e)
		{
			if (OpenFileDlg.ShowDialog() == DialogResult.OK)
			{
				sInputFile = OpenFileDlg.FileName;
				AnalyzeFile();
		}	}

		/// <summary>
		/// The Open button has no skin branch: its normal, hover and pressed images always come
		/// from the built-in resources.
		/// </summary>
		void OpenBtn_MouseIn(object sender, EventArgs e)
		{
			OpenBtn.Image = MediaAnalyst.Properties.Resources.BtnOpenH;
		}
		void OpenBtn_MouseOut(object sender, EventArgs e)
		{
			OpenBtn.Image = MediaAnalyst.Properties.Resources.BtnOpenN;
		}
		void OpenBtn_MouseDown(object sender, MouseEventArgs e)
		{
			OpenBtn.Image = MediaAnalyst.Properties.Resources.BtnOpenP;
		}
		void OpenBtn_MouseUp(object sender, MouseEventArgs e)
		{
			// Restores the normal image even while the pointer stays over the button.
			OpenBtn.Image = MediaAnalyst.Properties.Resources.BtnOpenN;
		}

		void MinimizeBtn_Click(object sender, EventArgs e)
		{
			WindowState = FormWindowState.Minimized;
		}
		void MinimizeBtn_MouseIn(object sender, EventArgs e)
		{
			if (bSkinMode) { Image imgOld = MinimizeBtn.Image; MinimizeBtn.Image = Image.FromFile(sAppPath + @"/skin/MinimizeBtnH.png"); imgOld.Dispose(); }
			else { MinimizeBtn.Image = MediaAnalyst.Properties.Resources.BtnMinH; }
		}
		void MinimizeBtn_MouseOut(object sender, EventArgs e)
		{
			if (bSkinMode) { Image imgOld = MinimizeBtn.Image; MinimizeBtn.Image = Image.FromFile(sAppPath + @"/skin/MinimizeBtnN.png"); imgOld.Dispose(); }
			else { MinimizeBtn.Image = MediaAnalyst.Properties.Resources.BtnMinN; }
		}

		/// <summary>
		/// Each FourCC text is turned into its little-endian 32-bit value. The four characters are
		/// taken in reverse order, and each is written as two hex digits. For example, "XVID" gives
		/// "44495658", which is 0x44495658. A shorter text is padded with zero characters, so an
		/// empty combo gives 0, which leaves that code in the file as it is.
		/// </summary>
		void ChangeBtn_Click(object sender, EventArgs e)
		{
			// The warning is shown before any value is written, and the change goes ahead whatever
			// button closes it.
			MessageBox.Show(resources.GetString("TXT_FOURCC_WARNING"));
			// A cast of a COM object is a QueryInterface call; if the object doesn't offer the AVI
			// interface, this throws InvalidCastException.
			LibMediaReveal.IMediaRevealAVIFile iiAVIFile = (IMediaRevealAVIFile)iiMediaReveal;
			UInt32 fccFormat = 0;
			UInt32 fccCodec = 0;

			// PadRight leaves longer text untouched, and only indexes 0 to 3 are read, so
			// characters after the fourth are ignored.
			string sFormatFourCC = FormatCombo.Text.PadRight(4, '\0');
			string sCodecFourCC = CodecCombo.Text.PadRight(4, '\0');

			string sFormatHex = "";
			// A character below 0x10, such as the padding zero, gives a single hex digit. Padding
			// only ever lands in the leading positions, so the value still parses. For example,
			// "MP4" gives "0" + "34" + "50" + "4D", which is 0x0034504D.
			sFormatHex += Convert.ToString(sFormatFourCC[3], 16).ToUpper();
			sFormatHex += Convert.ToString(sFormatFourCC[2], 16).ToUpper();
			sFormatHex += Convert.ToString(sFormatFourCC[1], 16).ToUpper();
			sFormatHex += Convert.ToString(sFormatFourCC[0], 16).ToUpper();
			fccFormat = Convert.ToUInt32(sFormatHex, 16);

			string sCodecHex = "";
			sCodecHex += Convert.ToString(sCodecFourCC[3], 16).ToUpper();
			sCodecHex += Convert.ToString(sCodecFourCC[2], 16).ToUpper();
			sCodecHex += Convert.ToString(sCodecFourCC[1], 16).ToUpper();
			sCodecHex += Convert.ToString(sCodecFourCC[0], 16).ToUpper();
			fccCodec = Convert.ToUInt32(sCodecHex, 16);

			// Nothing is written when both combos are empty.
			if (fccCodec != 0 || fccFormat != 0)
			{
				iiAVIFile.SetFourCC(0,0,ref fccCodec,ref fccFormat);
			}
		}
		void ChangeBtn_MouseIn(object sender, EventArgs e)
		{
			ChangeBtn.Image = MediaAnalyst.Properties.Resources.BtnChangeH;
		}
		void ChangeBtn_MouseOut(object sender, EventArgs e)
		{
			ChangeBtn.Image = MediaAnalyst.Properties.Resources.BtnChangeN;
		}
		void ChangeBtn_MouseDown(object sender, MouseEventArgs e)
		{
			// The pressed look is the normal image turned by 180 degrees. RotateFlip changes the
			// image object that was just assigned.
			ChangeBtn.Image = MediaAnalyst.Properties.Resources.BtnChangeN;
			ChangeBtn.Image.RotateFlip(RotateFlipType.Rotate180FlipNone);
		}
		void ChangeBtn_MouseUp(object sender, MouseEventArgs e)
		{
			ChangeBtn.Image = MediaAnalyst.Properties.Resources.BtnChangeN;
		}

		void MenuBtn_MouseIn(object sender, EventArgs e)
		{
			if (bSkinMode) { Image imgOld = MenuBtn.Image; MenuBtn.Image = Image.FromFile(sAppPath + @"/skin/MenuBtnH.png"); imgOld.Dispose(); }
			else { MenuBtn.Image = MediaAnalyst.Properties.Resources.BtnMenuH; }
		}
		void MenuBtn_MouseOut(object sender, EventArgs e)
		{
			if (bSkinMode) { Image imgOld = MenuBtn.Image; MenuBtn.Image = Image.FromFile(sAppPath + @"/skin/MenuBtnN.png"); imgOld.Dispose(); }
			else { MenuBtn.Image = MediaAnalyst.Properties.Resources.BtnMenuN; }
		}

		/// <summary>
		/// Screen point of the last press on MenuBtn. MouseDown fires before Click, so
		/// MenuBtn_Click opens the menu where the button was pressed.
		/// </summary>
		Point menuLoc;
		void MenuBtn_MouseDown(object sender, MouseEventArgs e)
		{
			menuLoc = MenuBtn.PointToScreen(e.Location);
		}
		void MenuBtn_Click(object sender, EventArgs e)
		{
			FormMenu.Show(menuLoc);
		}

		/// <summary>
		/// Starts a process with the file path as its name. Any failure, including when no file has
		/// been loaded, is swallowed.
		/// </summary>
		void playFileToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Process Play = new Process();
			Play.StartInfo.FileName = sInputFile;
			try
			{
				Play.Start();
			}
			catch
			{
		}	}

		/// <summary>
		/// Saves the current path, or an empty value when there is none, so the restarted instance
		/// reopens the same file in FormMediaAnalyst_Load; Application.Restart then ends this
		/// instance.
		/// </summary>
		void RestartApplication()
		{
			if (!string.IsNullOrEmpty(sInputFile))
				{
				RegistryKey keyHKCU = Registry.CurrentUser;
				string sKey = "SOFTWARE\\" + sCompany + "\\" + sProduct;
				RegistryKey keyOpen = keyHKCU.CreateSubKey(sKey);
				keyOpen.SetValue("File", sInputFile);
				}
			else
				{
				RegistryKey keyHKCU = Registry.CurrentUser;
				string sKey = "SOFTWARE\\" + sCompany + "\\" + sProduct;
				RegistryKey keyOpen = keyHKCU.CreateSubKey(sKey);
				keyOpen.SetValue("File", "");
				}
			Application.Restart();
		}
		
		/// <summary>
		/// The new LCID is written before RestartApplication, and it only takes effect when the
		/// restarted constructor reads it. The items use CheckOnClick, so both check states are set
		/// explicitly to keep exactly one item checked.
		/// </summary>
		void englishToolStripMenuItem_Click(object sender, EventArgs e)
		{
			RegistryKey keyHKCU = Registry.CurrentUser;
			string sKey = "SOFTWARE\\" + sCompany + "\\" + sProduct;
			int iLCID = 1033;
			RegistryKey keyOpen = keyHKCU.CreateSubKey(sKey);
			keyOpen.SetValue("LCID", iLCID.ToString());

			englishToolStripMenuItem.Checked = true;
			germanToolStripMenuItem.Checked = false;

			RestartApplication();
		}

		void germanToolStripMenuItem_Click(object sender, EventArgs e)
		{
			RegistryKey keyHKCU = Registry.CurrentUser;
			string sKey = "SOFTWARE\\" + sCompany + "\\" + sProduct;
			int iLCID = 1031;
			RegistryKey keyOpen = keyHKCU.CreateSubKey(sKey);
			keyOpen.SetValue("LCID", iLCID.ToString());

			englishToolStripMenuItem.Checked = false;
			germanToolStripMenuItem.Checked = true;

			RestartApplication();
		}

		/// <summary>
		/// RunWorkerAsync throws if the worker is still busy. BannerTimer_Tick stops the timer
		/// before calling here, so a new fetch starts only after the previous one has completed.
		/// </summary>
		void ShowBanner()
		{
			BackWorker.RunWorkerAsync();
		}

		/// <summary>
		/// This runs on a worker thread. The old banner image is taken off the box and disposed on
		/// the UI thread, so no paint uses it, and the new one is assigned in RunWorkerCompleted.
		/// Each failure is swallowed so the banner cycle cannot bring down the form.
		/// </summary>
		void BackWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			// Invoke runs the delegate on the UI thread and waits for it. On the first cycle the
			// box has no image yet, so Dispose on null throws; the exception returns through
			// Invoke and is caught here.
			try { BannerBox.Invoke((MethodInvoker)delegate { Image imgOld = BannerBox.Image; BannerBox.Image = null; imgOld.Dispose(); }); }
			catch { }
			try { Banner.GetBannerInformation(); }
			catch { }
		}
		/// <summary>
		/// Runs on the UI thread. The new image is loaded from the path the banner object filled
		/// in. The timer is restarted only for a positive duration, so a zero or negative duration
		/// ends the rotation.
		/// </summary>
		void BackWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			try { BannerBox.Image = Image.FromFile(Banner.sEMBannerImage); } catch { }
			try { if (Banner.iEMBannerDuration > 0) { iTimerTicks = 0; BannerTimer.Start(); } } catch { }
		}

		void BannerTimer_Tick(object sender, EventArgs e)
		{
			// With the 1000 ms interval, a duration of 30 gives about 30 seconds before the next
			// banner is fetched.
			iTimerTicks++;
			if (iTimerTicks >= Banner.iEMBannerDuration)
			{
				BannerTimer.Stop();
				ShowBanner();
			}
		}
		void BannerBox_Click(object sender, EventArgs e)
		{
			Uri shopUri;
			// Only an absolute link with an http or https scheme is opened; any other value
			// returns without starting a process.
			if (!Uri.TryCreate(Banner.sEMBannerShopLink, UriKind.Absolute, out shopUri)) { return; }
			if (shopUri.Scheme != Uri.UriSchemeHttp && shopUri.Scheme != Uri.UriSchemeHttps) { return; }
			Process Shop = new Process();
			Shop.StartInfo.FileName = shopUri.AbsoluteUri;
			try { Shop.Start(); } catch { }
		}

		void BackUpdate_DoWork(object sender, DoWorkEventArgs e)
		{
			// Runs on a worker thread; its result is read in BackUpdate_RunWorkerCompleted through
			// bNewVersionFound and sUpdateUrl.
			EmUpdate.UpdateCheck();
		}

		void BackUpdate_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// Clears the drag flag before the modal update dialog can open, so mouse moves after
			// the dialog closes don't keep moving the window.
			moving = false;
			if (EmUpdate.bNewVersionFound)
			{
				Update U = new Update();
				U.UpTitle = sProduct;
				U.UpText = resources.GetString("TXT_UP_UPDATE");
				U.UpLink = EmUpdate.sUpdateUrl;
				U.UpBtnYes = resources.GetString("TXT_MR_YES");
				U.UpBtnNo = resources.GetString("TXT_MR_NO");
				U.UpdateLoad();
				U.ShowDialog();
			}
		}

		/// <summary>
		/// Rebuilds the tree for sInputFile: a root node "file", a "general" node, property lines
		/// under it, a "comment" node and one node per video and audio stream. Most reads are
		/// wrapped so that a failing call just leaves its value at the preset, and a line is added
		/// only for a positive or non-empty value. Calls outside try blocks, such as GetComment or
		/// GetTitleStreamsInfo, let their exceptions reach the handler that called AnalyzeFile.
		/// </summary>
		void AnalyzeFile()
		{
			FileTree.ImageList = FileTreeImages;
			// Nodes added without their own index, such as the property lines, use index 34 of the
			// image list.
			FileTree.ImageIndex = 34; FileTree.SelectedImageIndex = 34;
			FileTree.Nodes.Clear();
			CodecLabel.Hide(); CodecCombo.Hide(); FormatLabel.Hide(); FormatCombo.Hide();
			// Hidden and disabled again for each file, so controls from a previous AVI never apply
			// to the new one.
			ChangeBtn.Enabled = false;

			// The shown name is the text after the last separator; with none, the index is -1 and
			// the whole string is kept.
			int iIndex = sInputFile.LastIndexOf(Path.DirectorySeparatorChar); string sShortFile = sInputFile.Remove(0, iIndex + 1);
			FileTree.Nodes.Add("file", sShortFile); FileTree.Nodes["file"].ImageIndex = 0; FileTree.Nodes["file"].SelectedImageIndex = 0;

            try
            {
                // If Open fails, the tree shows only the localized error line and analysis stops;
                // the combos stay hidden.
                iiMediaReveal.Open(sInputFile, 0, 0);
                FileTree.Nodes["file"].Nodes.Add("general", resources.GetString("TXT_MR_FILEINFO"));
                FileTree.Nodes["file"].Nodes["general"].ImageIndex = 1; FileTree.Nodes["file"].Nodes["general"].SelectedImageIndex = 1;
            }
            catch
            {
                FileTree.Nodes["file"].Nodes.Add("general", resources.GetString("TXT_MR_FILEERROR"));
                FileTree.Nodes["file"].Nodes["general"].ImageIndex = 1; FileTree.Nodes["file"].Nodes["general"].SelectedImageIndex = 1;
                return;
            }


            LibMediaReveal.EMR_FILE_FORMAT eFileFormat = LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_UNKNOWN;
			// A failed call keeps the UNKNOWN preset. The chain below maps each known value to a
			// fixed label, and any other value gets the localized "unknown" text.
			try { iiMediaReveal.GetFormatType(out eFileFormat); } catch { }

			string sFileFormat = "";
			if (eFileFormat == LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_UNKNOWN)
			{ sFileFormat = resources.GetString("TXT_MR_UNKNOWN"); }
			else if (eFileFormat == LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_AVI)
			{ sFileFormat = "Video"; }
			else if (eFileFormat == LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_AVI_SUB)
			{ sFileFormat = "AVI"; }
			else if (eFileFormat == LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_AVI_DV_TY1)
			{ sFileFormat = "DV Type-1"; }
			else if (eFileFormat == LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_AVI_DV_TY2)
			{ sFileFormat = "DV Type-2"; }
			else if (eFileFormat == LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_DIVX)
			{ sFileFormat = "DivX AVI"; }
			else if (eFileFormat == LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_MPEG)
			{ sFileFormat = "MPEG"; }
			else if (eFileFormat == LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_MPEG_1)
			{ sFileFormat = "MPEG-1"; }
			else if (eFileFormat == LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_MPEG_VCD)
			{ sFileFormat = "VCD"; }
			else if (eFileFormat == LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_MPEG_2)
			{ sFileFormat = "MPEG-2"; }
			else if (eFileFormat == LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_MPEG_SVCD)
			{ sFileFormat = "SVCD"; }
			else if (eFileFormat == LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_MPEG_M1V)
			{ sFileFormat = "MPEG-M1V"; }
			else if (eFileFormat == LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_MPEG_M2V)
			{ sFileFormat = "MPEG-M2V"; }
			else if (eFileFormat == LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_MPEG_VOB)
			{ sFileFormat = "VOB"; }
			else if (eFileFormat == LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_MP4)
			{ sFileFormat = "MP4"; }
			else if (eFileFormat == LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_MP4_M4V)
			{ sFileFormat = "Nero Digital"; }
			else if (eFileFormat == LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_MP4_3GP)
			{ sFileFormat = "3GP"; }
			else if (eFileFormat == LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_MP4_3GP2)
			{ sFileFormat = "3G2"; }
			else if (eFileFormat == LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_MP4_PSP)
			{ sFileFormat = "PSP"; }
			else if (eFileFormat == LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_WMV)
			{ sFileFormat = "WMV"; }
			else if (eFileFormat == LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_ASF)
			{ sFileFormat = "ASF"; }
			else if (eFileFormat == LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_ASF_NDS)
			{ sFileFormat = "Nintendo DS"; }
			else if (eFileFormat == LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_OGG)
			{ sFileFormat = "Ogg"; }
			else if (eFileFormat == LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_MATROSKA)
			{ sFileFormat = "Matroska"; }
			else if (eFileFormat == LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_CSS)
			{ sFileFormat = "DVD"; }
			else if (eFileFormat == LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_CSS2)
			{ sFileFormat = "MVR"; }
			else if (eFileFormat == LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_CSS3)
			{ sFileFormat = "DVD+"; }
			else if (eFileFormat == LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_QT)
			{ sFileFormat = "QuickTime"; }
			else if (eFileFormat == LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_QT_MOV)
			{ sFileFormat = "MOV"; }
			else if (eFileFormat == LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_RAM)
			{ sFileFormat = "Real Media"; }
			else if (eFileFormat == LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_AUDIO)
			{ sFileFormat = "AUDIO"; }
			else if (eFileFormat == LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_AUDIO_WAVE)
			{ sFileFormat = "Wave"; }
			else if (eFileFormat == LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_AUDIO_MPEG_3)
			{ sFileFormat = "MP3"; }
			else if (eFileFormat == LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_AUDIO_MPEG_A)
			{ sFileFormat = "MPA"; }
			else if (eFileFormat == LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_AUDIO_MPEG_1A)
			{ sFileFormat = "MPEG-M1A"; }
			else if (eFileFormat == LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_AUDIO_MPEG_2A)
			{ sFileFormat = "MPEG-M2A"; }
			else if (eFileFormat == LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_AUDIO_MATROSKA)
			{ sFileFormat = "Matroska Audio"; }
			else if (eFileFormat == LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_AUDIO_RPM)
			{ sFileFormat = "Real Media Audio"; }
			else if (eFileFormat == LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_AUDIO_AIFF)
			{ sFileFormat = "AIFF"; }
			else if (eFileFormat == LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_AUDIO_AIFC)
			{ sFileFormat = "AIFC"; }
			else if (eFileFormat == LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_AUDIO_AU)
			{ sFileFormat = "AU"; }
			else if (eFileFormat == LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_AUDIO_IFF)
			{ sFileFormat = "IFF"; }
			else if (eFileFormat == LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_AUDIO_PAF)
			{ sFileFormat = "PAF"; }
			else if (eFileFormat == LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_AUDIO_SD2)
			{ sFileFormat = "SD2"; }
			else if (eFileFormat == LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_AUDIO_SF)
			{ sFileFormat = "SF"; }
			else if (eFileFormat == LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_AUDIO_VOC)
			{ sFileFormat = "VOC"; }
			else if (eFileFormat == LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_AUDIO_V64)
			{ sFileFormat = "V64"; }
			else if (eFileFormat == LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_AUDIO_MAT)
			{ sFileFormat = "MAT"; }
			else if (eFileFormat == LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_AUDIO_PVF)
			{ sFileFormat = "PVF"; }
			else if (eFileFormat == LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_AUDIO_XI)
			{ sFileFormat = "XI"; }
			else if (eFileFormat == LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_AUDIO_HTK)
			{ sFileFormat = "HTK"; }
			else if (eFileFormat == LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_AUDIO_SDS)
			{ sFileFormat = "SDS"; }
			else if (eFileFormat == LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_AUDIO_AVR)
			{ sFileFormat = "AVR"; }
			else if (eFileFormat == LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_AUDIO_AC3)
			{ sFileFormat = "AC3"; }
			else if (eFileFormat == LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_AUDIO_DTS)
			{ sFileFormat = "DTS"; }
			else if (eFileFormat == LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_AUDIO_AAC)
			{ sFileFormat = "AAC"; }
			else if (eFileFormat == LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_AUDIO_APE)
			{ sFileFormat = "APE"; }
			else if (eFileFormat == LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_AUDIO_MAC)
			{ sFileFormat = "MAC"; }
			else if (eFileFormat == LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_AUDIO_FLAC)
			{ sFileFormat = "FLAC"; }
			else if (eFileFormat == LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_AUDIO_CDXA)
			{ sFileFormat = "CDXA"; }
			else if (eFileFormat == LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_AUDIO_CDDA)
			{ sFileFormat = "Audio CD"; }
			else if (eFileFormat == LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_AUDIO_M4P_DRM)
			{ sFileFormat = "M4P DRM"; }
			else if (eFileFormat == LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_AUDIO_M4P)
			{ sFileFormat = "M4P"; }
			else if (eFileFormat == LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_AUDIO_OGG)
			{ sFileFormat = "Ogg Audio"; }
			else if (eFileFormat == LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_SUB)
			{ sFileFormat = "Subtitle"; }
			else if (eFileFormat == LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_DIV)
			{ sFileFormat = "diverse"; }
			else if (eFileFormat == LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_DIV_IFO)
			{ sFileFormat = "DVD IFO"; }
			else if (eFileFormat == LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_CONT_MATROSKA)
			{ sFileFormat = "Matroska"; }
			else if (eFileFormat == LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_CONT_RM)
			{ sFileFormat = "Real Media"; }
			else { sFileFormat = resources.GetString("TXT_MR_UNKNOWN"); };
			// The format line is left out only for UNKNOWN; an unmapped value still shows the
			// localized "unknown" text.
			if (eFileFormat != LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_UNKNOWN)
				{ FileTree.Nodes["file"].Nodes["general"].Nodes.Add(resources.GetString("TXT_MR_FILEFORMAT") + ": " + sFileFormat); };
            
			UInt64 iFileSize = 0;
			try { iiMediaReveal.GetSize(out iFileSize); } catch { }
			// Bytes are divided by 1024 twice and shown with two decimals. For example, 157286400
			// bytes gives "150.00 MB".
			double dFileSizeInMB = (double)iFileSize / 1024.0f / 1024.0f;
			string sFileSizeInMB = string.Format("{0:F2}", dFileSizeInMB);
			if (iFileSize > 0)
			{ FileTree.Nodes["file"].Nodes["general"].Nodes.Add(resources.GetString("TXT_MR_SIZE") + ": " + sFileSizeInMB + " MB"); };

			Int64 iDuration = 0;
			try { iiMediaReveal.GetDuration(out iDuration); } catch { }
			// The duration is divided by 10,000,000, so it is read in 100-nanosecond units. For
			// example, 54,650,000,000 gives 5465 s, which is 91 min 5 s and then 1 h 31 min, shown
			// as "01 : 31 : 05". Under one second the value becomes 0 and no line is added.
			iDuration = iDuration / 10000000;
			int iSec = (int)iDuration;
			int iMin = iSec / 60;
			iSec = iSec % 60;
			int iHour = iMin / 60;
			iMin = iMin % 60;
			string sHour = string.Format("{0:D2}", iHour);
			string sMinute = string.Format("{0:D2}", iMin);
			string sSecond = string.Format("{0:D2}", iSec);
			string sDuration = sHour + " : " + sMinute + " : " + sSecond;
			if (iDuration > 0)
				{ FileTree.Nodes["file"].Nodes["general"].Nodes.Add(resources.GetString("TXT_MR_DURATION") + ": " + sDuration); };


			UInt32 iBitrate = 0;
			try { iiMediaReveal.GetAverageBitrate(out iBitrate); } catch { }
			// The file bitrate is divided by 1024, while stream bitrates below use 1000. For
			// example, 1,536,000 gives 1500 kBit/s; any value under 1024 becomes 0 and gets no
			// line.
			iBitrate = iBitrate / 1024;
			if (iBitrate > 0)
				{ FileTree.Nodes["file"].Nodes["general"].Nodes.Add(resources.GetString("TXT_MR_BITRATE") + ": " + iBitrate + " kBit/s"); };

			LibMediaReveal.EMR_DRM_STATUS eDRMFormat = LibMediaReveal.EMR_DRM_STATUS.EMR_DRM_STATUS_NONE;
			try { iiMediaReveal.GetDRMStatus(out eDRMFormat); } catch { }
			string sDRMFormat = "";
			// No protection maps to the localized "no", and an unlisted status maps to the
			// localized "unknown".
			if (eDRMFormat == LibMediaReveal.EMR_DRM_STATUS.EMR_DRM_STATUS_NONE)
			{ sDRMFormat = resources.GetString("TXT_MR_NO"); }
			else if (eDRMFormat == LibMediaReveal.EMR_DRM_STATUS.EMR_DRM_STATUS_ITUNES_ENCRYPTED)
			{ sDRMFormat = "iTunes protected"; }
			else if (eDRMFormat == LibMediaReveal.EMR_DRM_STATUS.EMR_DRM_STATUS_ITUNES_FREE)
			{ sDRMFormat = "iTunes free"; }
			else if (eDRMFormat == LibMediaReveal.EMR_DRM_STATUS.EMR_DRM_STATUS_WMA9_ENCRYPTED)
			{ sDRMFormat = "Windows Media 9 protected"; }
			else if (eDRMFormat == LibMediaReveal.EMR_DRM_STATUS.EMR_DRM_STATUS_WMA9_FREE)
			{ sDRMFormat = "Windows Media 9 free"; }
			else if (eDRMFormat == LibMediaReveal.EMR_DRM_STATUS.EMR_DRM_STATUS_WMA10_ENCRYPTED)
			{ sDRMFormat = "Windows Media 10 protected"; }
			else if (eDRMFormat == LibMediaReveal.EMR_DRM_STATUS.EMR_DRM_STATUS_WMA10_FREE)
			{ sDRMFormat = "Windows Media 10 free"; }
			else if (eDRMFormat == LibMediaReveal.EMR_DRM_STATUS.EMR_DRM_STATUS_DIVX_ENCRYPTED)
			{ sDRMFormat = "DivX6 protected"; }
			else if (eDRMFormat == LibMediaReveal.EMR_DRM_STATUS.EMR_DRM_STATUS_DIVX_FREE)
			{ sDRMFormat = "DivX6 free"; }
			else if (eDRMFormat == LibMediaReveal.EMR_DRM_STATUS.EMR_DRM_STATUS_FILTER_ENCRYPTED)
			{ sDRMFormat = "css protected"; }
			else if (eDRMFormat == LibMediaReveal.EMR_DRM_STATUS.EMR_DRM_STATUS_FILTER_FREE)
			{ sDRMFormat = "css free"; }
			else if (eDRMFormat == LibMediaReveal.EMR_DRM_STATUS.EMR_DRM_STATUS_FILTER_REGION)
			{ sDRMFormat = "css wrong region"; }
			else { sDRMFormat = resources.GetString("TXT_MR_UNKNOWN"); };
			if (eDRMFormat >= 0)
			{ FileTree.Nodes["file"].Nodes["general"].Nodes.Add(resources.GetString("TXT_MR_DRM") + ": " + sDRMFormat); };

			// A null description, including after a failed call, adds no line.
			string sShortDescription = null;
			try { iiMediaReveal.GetShortDescription(out sShortDescription); } catch { }
			if (sShortDescription != null)
			{ FileTree.Nodes["file"].Nodes["general"].Nodes.Add(resources.GetString("TXT_MR_DESCRIPTION") + ": " + sShortDescription); };

			LibMediaReveal.IMediaRevealComment iiComment;
			iiMediaReveal.GetComment(out iiComment);
			UInt32 iCommentCount = 0;
			try { iiComment.GetCommentsCount(out iCommentCount); }
			catch { }
			// The "comment" key is created only when there is at least one comment, and the loop
			// below only reaches that key in that case.
			if (iCommentCount > 0)
			{ FileTree.Nodes["file"].Nodes["general"].Nodes.Add("comment", resources.GetString("TXT_MR_COMMENTS")); };

			UInt32 iCommentIndex = 0;
			while (iCommentIndex < iCommentCount)
			{
				// The counter is raised before use, so GetComment receives the 0-based index
				// iCommentIndex - 1. Empty or failed entries are skipped without leaving a gap.
				iCommentIndex++;

				string sCommentTag = null;
				string sCommentText = null;
				LibMediaReveal.EMR_TAG_NAME eTagName = 0;
				try { sCommentText = iiComment.GetComment(iCommentIndex - 1, out sCommentTag, out eTagName); }
				catch { }
				if (!String.IsNullOrEmpty(sCommentText))
				{ FileTree.Nodes["file"].Nodes["general"].Nodes["comment"].Nodes.Add(sCommentTag + ": " + sCommentText); };
			}


			UInt32 iTitleCount = 0;
			// The number of titles is read, but only title 0's streams are listed.
			iiMediaReveal.GetNumberOfTitles(out iTitleCount);
			LibMediaReveal.IMediaRevealStreamsInfo iiMediaStreamsInfo;
			iiMediaReveal.GetTitleStreamsInfo(0, out iiMediaStreamsInfo);

			UInt32 iVideoStreamCount = 0;
			try { iiMediaStreamsInfo.GetNumberOfVideoStreams(out iVideoStreamCount); }
			catch { }
			UInt32 iVideoStreamIndex = 0;
			while (iVideoStreamIndex < iVideoStreamCount)
			{
				// Stream numbers are 1-based and are appended only when there are several streams.
				// For example, two streams give the keys "Video 1" and "Video 2", and a single
				// stream gives just "Video"; every line of that stream is added by the same key.
				iVideoStreamIndex++;
				string sVideoStreamIndex = "";
				if (iVideoStreamCount>1)
					{ sVideoStreamIndex = " " + iVideoStreamIndex; };
				FileTree.Nodes["file"].Nodes["general"].Nodes.Add("Video" + sVideoStreamIndex, resources.GetString("TXT_MR_VIDEOSTREAM") + sVideoStreamIndex);
				FileTree.Nodes["file"].Nodes["general"].Nodes["Video" + sVideoStreamIndex].ImageIndex = 2;
				FileTree.Nodes["file"].Nodes["general"].Nodes["Video" + sVideoStreamIndex].SelectedImageIndex = 2;

				LibMediaReveal.IMediaRevealVideoStreamDescription iiMediaVideoStreamDescription;
				iiMediaStreamsInfo.GetVideoStreamInfo(iVideoStreamIndex - 1, out iiMediaVideoStreamDescription);
				int iWidth = 0;
				int iHeight = 0;
				try { iiMediaVideoStreamDescription.GetFrameSize(out iWidth, out iHeight); }
				catch { }
				if (iWidth > 0 && iHeight > 0)
					{ FileTree.Nodes["file"].Nodes["general"].Nodes["Video" + sVideoStreamIndex].Nodes.Add(resources.GetString("TXT_MR_DIMENSION") + ": " + iWidth + "x" + iHeight); };

				double dVideoFramerate = 0;
				try { iiMediaVideoStreamDescription.GetFramerate(out dVideoFramerate); }
				catch { }
				string sVideoFramerate = string.Format("{0:F2}", dVideoFramerate);
				if (dVideoFramerate > 0)
					{ FileTree.Nodes["file"].Nodes["general"].Nodes["Video" + sVideoStreamIndex].Nodes.Add(resources.GetString("TXT_MR_FRAMERATE") + ": " + sVideoFramerate); };

				UInt32 iVideoBitrate = 0;
				try { iiMediaVideoStreamDescription.GetBitrate(out iVideoBitrate); }
				catch { }
				LibMediaReveal.EMR_BITRATE_CONTROL_MODE eBitrateMode = 0;
				string sBitrateMode = "";
				try 
				{ 
					iiMediaVideoStreamDescription.GetBitrateControlMode(out eBitrateMode);
					// The suffix stays empty for any mode other than CBR or VBR, or when the call
					// fails.
					if (eBitrateMode == LibMediaReveal.EMR_BITRATE_CONTROL_MODE.EMR_BitrateControlMode_CBR) { sBitrateMode = " CBR"; } 
					if (eBitrateMode == LibMediaReveal.EMR_BITRATE_CONTROL_MODE.EMR_BitrateControlMode_VBR) { sBitrateMode = " VBR"; }
				}
				catch { }
				// Divided by 1000, so for example 1,200,000 shows as "1200 kBit/s VBR"; a zero
				// rate adds no line even when a mode was read.
				UInt32 iVideoBitrateInKBit = iVideoBitrate / 1000;
				if (iVideoBitrate > 0)
					{ FileTree.Nodes["file"].Nodes["general"].Nodes["Video" + sVideoStreamIndex].Nodes.Add(resources.GetString("TXT_MR_BITRATE") + ": " + iVideoBitrateInKBit + " kBit/s" + sBitrateMode); };

				UInt32 iVideoFrames = 0;
				try { iiMediaVideoStreamDescription.GetNumberOfFrames(out iVideoFrames); }
				catch { }
				if (iVideoFrames > 0)
					{ FileTree.Nodes["file"].Nodes["general"].Nodes["Video" + sVideoStreamIndex].Nodes.Add(resources.GetString("TXT_MR_FRAMECOUNT") + ": " + iVideoFrames); };

				string sVideoHandlerDesc = "";
				try { iiMediaVideoStreamDescription.GetHandlerFourCCDescription(out sVideoHandlerDesc); }
				catch { }
				if (sVideoHandlerDesc.Length > 0)
					{ FileTree.Nodes["file"].Nodes["general"].Nodes["Video" + sVideoStreamIndex].Nodes.Add(resources.GetString("TXT_MR_HANDLERDESCRIPTION") + ": " + sVideoHandlerDesc); };

				string sVideoHandlerFourCC = "";
				try { iiMediaVideoStreamDescription.GetHandlerFourCCName(out sVideoHandlerFourCC); }
				catch { }
				if (sVideoHandlerFourCC.Length > 0)
				{ 
					FileTree.Nodes["file"].Nodes["general"].Nodes["Video" + sVideoStreamIndex].Nodes.Add(resources.GetString("TXT_MR_CODECFOURCC") + ": " + sVideoHandlerFourCC); 
                    // The codec controls are shown only when the handler FourCC appears in
                    // sFourCCs and the file format is exactly the AVI value. With several streams,
                    // the clear here means the combo reflects the last stream that reported a
                    // handler FourCC.
                    CodecCombo.Items.Clear();
					if (sFourCCs.Contains(sVideoHandlerFourCC.ToUpper()) && eFileFormat == LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_AVI)
					{
						 CodecLabel.Show(); CodecCombo.Show(); ChangeBtn.Enabled = true;
						 CodecCombo.Items.Add("HDX4"); 
						 CodecCombo.Items.Add("XVID");
						 CodecCombo.Items.Add("DIVX");
						 CodecCombo.Items.Add("DX50");
						 CodecCombo.Items.Add("DIV4");
						 CodecCombo.Items.Add("DIV3");
						 CodecCombo.Items.Add("MP43");
						 CodecCombo.Items.Add("MP42");
						 CodecCombo.Items.Add("MP41");
						 CodecCombo.Items.Add("MP4V");
						 CodecCombo.Items.Add("MP4S");
						 // FindString does a case-insensitive prefix search; with no match it
						 // returns -1 and nothing is selected, so ChangeBtn_Click reads whatever
						 // text the combo holds.
						 CodecCombo.SelectedIndex = CodecCombo.FindString(sVideoHandlerFourCC); 
				}	};

				string sVideoDecoderDesc = "";
				try { iiMediaVideoStreamDescription.GetDecoderFourCCDescription(out sVideoDecoderDesc); }
				catch { }
				if (sVideoDecoderDesc.Length > 0)
					{ FileTree.Nodes["file"].Nodes["general"].Nodes["Video" + sVideoStreamIndex].Nodes.Add(resources.GetString("TXT_MR_DECODERDESCRIPTION") + ": " + sVideoDecoderDesc); };

				string sVideoDecoderFourCC = "";
				try { iiMediaVideoStreamDescription.GetDecoderFourCCName(out sVideoDecoderFourCC); }
				catch { }
				if (sVideoDecoderFourCC.Length > 0)
				{
					FileTree.Nodes["file"].Nodes["general"].Nodes["Video" + sVideoStreamIndex].Nodes.Add(resources.GetString("TXT_MR_FORMATFOURCC") + ": " + sVideoDecoderFourCC);
					FormatCombo.Items.Clear();
					// Same rule as for the codec combo, but based on the decoder FourCC and the
					// format controls.
					if (sFourCCs.Contains(sVideoDecoderFourCC.ToUpper()) && eFileFormat == LibMediaReveal.EMR_FILE_FORMAT.EMR_FILE_FORMAT_AVI)
					{ 
						FormatLabel.Show(); FormatCombo.Show(); ChangeBtn.Enabled = true;
						 FormatCombo.Items.Add("HDX4"); 
						 FormatCombo.Items.Add("XVID");
						 FormatCombo.Items.Add("DIVX");
						 FormatCombo.Items.Add("DX50");
						 FormatCombo.Items.Add("DIV4");
						 FormatCombo.Items.Add("DIV3");
						 FormatCombo.Items.Add("MP43");
						 FormatCombo.Items.Add("MP42");
						 FormatCombo.Items.Add("MP41");
						 FormatCombo.Items.Add("MP4V");
						 FormatCombo.Items.Add("MP4S");
						 FormatCombo.SelectedIndex = FormatCombo.FindString(sVideoDecoderFourCC);
				}	};

				// Unlike the other values, the interlacing line is always added: "yes" for a
				// positive result and "no" for zero or a failed call.
				UInt32 iVideoInterlaced = 0;
				try { iiMediaVideoStreamDescription.GetInterlacing(out iVideoInterlaced); }
				catch { }
				if (iVideoInterlaced > 0)
					{ FileTree.Nodes["file"].Nodes["general"].Nodes["Video" + sVideoStreamIndex].Nodes.Add(resources.GetString("TXT_MR_INTERLACED") + ": " + resources.GetString("TXT_MR_YES")); }
				else
					{ FileTree.Nodes["file"].Nodes["general"].Nodes["Video" + sVideoStreamIndex].Nodes.Add(resources.GetString("TXT_MR_INTERLACED") + ": " + resources.GetString("TXT_MR_NO")); };	

				UInt32 iVideoMpegLevel = 0;
				try { iiMediaVideoStreamDescription.GetMpegLevel(out iVideoMpegLevel); }
				catch { }
				// The MPEG level and profile are shown as plain numbers, each only when positive.
				if (iVideoMpegLevel > 0)
					{ FileTree.Nodes["file"].Nodes["general"].Nodes["Video" + sVideoStreamIndex].Nodes.Add("MPEG-" + iVideoMpegLevel); };

				UInt32 iVideoMpegProfile = 0;
				try { iiMediaVideoStreamDescription.GetMpegProfile(out iVideoMpegProfile); }
				catch { }
				if (iVideoMpegProfile > 0)
					{ FileTree.Nodes["file"].Nodes["general"].Nodes["Video" + sVideoStreamIndex].Nodes.Add("MPEG Profile: " + iVideoMpegProfile); };

				UInt32 iVideoParW = 0;
				UInt32 iVideoParH = 0;
				try { iiMediaVideoStreamDescription.GetPictureAspectRatio(out iVideoParW, out iVideoParH); }
				catch { }
				if (iVideoParW > 0 && iVideoParH > 0)
					{ FileTree.Nodes["file"].Nodes["general"].Nodes["Video" + sVideoStreamIndex].Nodes.Add(resources.GetString("TXT_MR_PICTURERATIO") + ": " + iVideoParW + ":" + iVideoParH); };

				// Both parts are reset before the pixel ratio is read, so a failing call can't
				// show the picture ratio a second time as the pixel ratio.
				iVideoParW = 0;
				iVideoParH = 0;
				try { iiMediaVideoStreamDescription.GetPixelAspectRatio(out iVideoParW, out iVideoParH); }
				catch { }
				if (iVideoParW > 0 && iVideoParH > 0)
					{ FileTree.Nodes["file"].Nodes["general"].Nodes["Video" + sVideoStreamIndex].Nodes.Add(resources.GetString("TXT_MR_PIXELRATIO") + ": " + iVideoParW + ":" + iVideoParH); };

				UInt32 iVideoCompatibilityFlags = 0;
				try { iiMediaVideoStreamDescription.GetDecoderCompatibilityFlags(out iVideoCompatibilityFlags); }
				catch { }
			}


			// The audio streams follow the same pattern as the video ones: 1-based numbers, a
			// suffix only when there are several, keys "Audio" or "Audio n", and image index 3.
			UInt32 iAudioStreamCount = 0; iiMediaStreamsInfo.GetNumberOfAudioStreams(out iAudioStreamCount);
			UInt32 iAudioStreamIndex = 0;
			while (iAudioStreamIndex < iAudioStreamCount)
			{
				iAudioStreamIndex++;
				string sAudioStreamIndex = "";
				if (iAudioStreamCount > 1)
					{ sAudioStreamIndex = " " + iAudioStreamIndex; };
				FileTree.Nodes["file"].Nodes["general"].Nodes.Add("Audio" + sAudioStreamIndex, resources.GetString("TXT_MR_AUDIOSTREAM") + sAudioStreamIndex);
				FileTree.Nodes["file"].Nodes["general"].Nodes["Audio" + sAudioStreamIndex].ImageIndex = 3;
				FileTree.Nodes["file"].Nodes["general"].Nodes["Audio" + sAudioStreamIndex].SelectedImageIndex = 3;

				LibMediaReveal.IMediaRevealAudioStreamDescription iiMediaAudioStreamDescription;
				iiMediaStreamsInfo.GetAudioStreamsInfo(iAudioStreamIndex - 1, out iiMediaAudioStreamDescription);
				// If GetAudioFormat throws, eAudioFormat keeps this preset. Unless the preset equals
				// one of the listed values, sFormat stays empty and no format node is added.
				LibMediaReveal.EMR_DVD_AUDIO_FORMAT eAudioFormat = (LibMediaReveal.EMR_DVD_AUDIO_FORMAT)9;
				try { iiMediaAudioStreamDescription.GetAudioFormat(out eAudioFormat); }
				catch { }
				string sFormat = "";
				// Only the listed values set sFormat; UNKNOWN gives the localized "unknown" text,
				// and any other value leaves sFormat empty so no format line is added.
				if (eAudioFormat == LibMediaReveal.EMR_DVD_AUDIO_FORMAT.EMR_DVD_AUDIO_FORMAT_AC3)
					{ sFormat = "AC3"; }
				else if (eAudioFormat == LibMediaReveal.EMR_DVD_AUDIO_FORMAT.EMR_DVD_AUDIO_FORMAT_MPEG_1)
					{ sFormat = "MPEG-1"; }
				else if (eAudioFormat == LibMediaReveal.EMR_DVD_AUDIO_FORMAT.EMR_DVD_AUDIO_FORMAT_MPEG_1_DRC)
					{ sFormat = "MPEG-1 DRC"; }
				else if (eAudioFormat == LibMediaReveal.EMR_DVD_AUDIO_FORMAT.EMR_DVD_AUDIO_FORMAT_MPEG_2)
					{ sFormat = "MPEG-2"; }
				else if (eAudioFormat == LibMediaReveal.EMR_DVD_AUDIO_FORMAT.EMR_DVD_AUDIO_FORMAT_MPEG_2_DRC)
					{ sFormat = "MPEG-2 DRC"; }
				else if (eAudioFormat == LibMediaReveal.EMR_DVD_AUDIO_FORMAT.EMR_DVD_AUDIO_FORMAT_LPCM)
					{ sFormat = "LPCM"; }
				else if (eAudioFormat == LibMediaReveal.EMR_DVD_AUDIO_FORMAT.EMR_DVD_AUDIO_FORMAT_DTS)
					{ sFormat = "DTS"; }
				else if (eAudioFormat == LibMediaReveal.EMR_DVD_AUDIO_FORMAT.EMR_DVD_AUDIO_FORMAT_SDDS)
					{ sFormat = "SDDS"; }
				else if (eAudioFormat == LibMediaReveal.EMR_DVD_AUDIO_FORMAT.EMR_DVD_AUDIO_FORMAT_UNKNOWN)
					{ sFormat = resources.GetString("TXT_MR_UNKNOWN"); };
				if (sFormat.Length > 0)
					{ FileTree.Nodes["file"].Nodes["general"].Nodes["Audio" + sAudioStreamIndex].Nodes.Add(resources.GetString("TXT_MR_FORMAT") + ": " + sFormat); };

				string sAudioCodecDesc = "";
				try { iiMediaAudioStreamDescription.GetFormatDescription(out sAudioCodecDesc); }
				catch { }
				if (sAudioCodecDesc.Length > 0)
					{ FileTree.Nodes["file"].Nodes["general"].Nodes["Audio" + sAudioStreamIndex].Nodes.Add(resources.GetString("TXT_MR_CODECDESCRIPTION") + ": " + sAudioCodecDesc); };

				string sAudioCodecName = "";
				try { iiMediaAudioStreamDescription.GetFormatName(out sAudioCodecName); }
				catch { }
				if (sAudioCodecName.Length > 0)
					{ FileTree.Nodes["file"].Nodes["general"].Nodes["Audio" + sAudioStreamIndex].Nodes.Add(resources.GetString("TXT_MR_CODEC") + ": " + sAudioCodecName); };

				string sAudioLanguageName = "";
				try { iiMediaAudioStreamDescription.GetLanguageName(out sAudioLanguageName); }
				catch { }
				if (sAudioLanguageName.Length > 0)
					{ FileTree.Nodes["file"].Nodes["general"].Nodes["Audio" + sAudioStreamIndex].Nodes.Add(resources.GetString("TXT_MR_LANGUAGE") + ": " + sAudioLanguageName); };

				UInt32 iAudioBitrate = 0;
				try { iiMediaAudioStreamDescription.GetBitrate(out iAudioBitrate); }
				catch { }
				// Kilobits are counted in steps of 1000, and the line below depends on the raw
				// rate, not on this quotient.
				UInt32 iAudioBitrateInKBit = iAudioBitrate / 1000;

				LibMediaReveal.EMR_BITRATE_CONTROL_MODE eAudioBitrateMode = 0;
				try { iiMediaAudioStreamDescription.GetBitrateControlMode(out eAudioBitrateMode); }
				catch { }
				string sAudioBitrateMode="";
				// The CBR or VBR suffix is appended to the bitrate line; any other mode, or a
				// failed read that keeps the preset 0, adds no suffix unless 0 is CBR or VBR.
				if (eAudioBitrateMode==LibMediaReveal.EMR_BITRATE_CONTROL_MODE.EMR_BitrateControlMode_CBR)
					{ sAudioBitrateMode = " CBR"; }
				else if (eAudioBitrateMode==LibMediaReveal.EMR_BITRATE_CONTROL_MODE.EMR_BitrateControlMode_VBR)
					{ sAudioBitrateMode = " VBR"; };
				if (iAudioBitrate > 0)
					{ FileTree.Nodes["file"].Nodes["general"].Nodes["Audio" + sAudioStreamIndex].Nodes.Add(resources.GetString("TXT_MR_BITRATE") + ": " + iAudioBitrateInKBit + " kBit/s" + sAudioBitrateMode); };

				UInt32 iChannels = 0;
				try { iiMediaAudioStreamDescription.GetNumberOfChannels(out iChannels); }
				catch { }
				if (iChannels > 0)
					{ FileTree.Nodes["file"].Nodes["general"].Nodes["Audio" + sAudioStreamIndex].Nodes.Add(resources.GetString("TXT_MR_CHANNELS") + ": " + iChannels); };

				UInt32 iSampleRate = 0;
				try { iiMediaAudioStreamDescription.GetSamplesPerSec(out iSampleRate); }
				catch { }
				if (iSampleRate > 0)
					{ FileTree.Nodes["file"].Nodes["general"].Nodes["Audio" + sAudioStreamIndex].Nodes.Add(resources.GetString("TXT_MR_SAMPLERATE") + ": " + iSampleRate + " Hz"); };

				UInt32 iAudioBitsPerSample = 0;
				try { iiMediaAudioStreamDescription.GetBitsPerSample(out iAudioBitsPerSample); }
				catch { }
				if (iAudioBitsPerSample > 0)
					{ FileTree.Nodes["file"].Nodes["general"].Nodes["Audio" + sAudioStreamIndex].Nodes.Add(resources.GetString("TXT_MR_BITSPERSAMPLE") + ": " + iAudioBitsPerSample); };
			}	

			UInt32 iSubpicStreamCount = 0; iiMediaStreamsInfo.GetNumberOfSubpictureStreams(out iSubpicStreamCount);
			UInt32 iSubpicStreamIndex = 0;
			while (iSubpicStreamIndex < iSubpicStreamCount)
			{
				iSubpicStreamIndex++;
			}

			UInt32 iChaptersCount = 0; iiMediaStreamsInfo.GetNumberOfChapters(out iChaptersCount);
			while (iSubpicStreamIndex < iSubpicStreamCount)
			{
				iSubpicStreamIndex++;
			}

			// Expands the file and general nodes so the values are visible at once. A failed
			// lookup only skips the remaining expansion.
			try
			{
				FileTree.Nodes["file"].Expand();
				FileTree.Nodes["file"].Nodes["general"].Expand();
				FileTree.Nodes["file"].Nodes["general"].Nodes[resources.GetString("TXT_MR_FILEINFO")].Expand();
			}
			catch { }

		}

		/// <summary>
		/// Builds the controls and applies localized sizes, positions and texts from the form
		/// resources for the current UI culture, then wires every event handler used above. Magenta
		/// is both the back color and the TransparencyKey, so Magenta areas are see-through. With
		/// no border, the window is moved only by the mouse handlers. The banner timer interval of
		/// 1000 ms is what lets BannerTimer_Tick count seconds.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager formResources = new System.ComponentModel.ComponentResourceManager(typeof(FormMediaAnalyst));
			this.BannerBox = new System.Windows.Forms.PictureBox();
			this.CloseBtn = new System.Windows.Forms.PictureBox();
			this.LineOpen = new System.Windows.Forms.PictureBox();
			this.LineChange = new System.Windows.Forms.PictureBox();
			this.FileTree = new System.Windows.Forms.TreeView();
			this.OpenBtn = new System.Windows.Forms.PictureBox();
			this.ChangeBtn = new System.Windows.Forms.PictureBox();
			this.OpenFileDlg = new System.Windows.Forms.OpenFileDialog();
			this.FileTreeImages = new System.Windows.Forms.ImageList(this.components);
			this.CodecCombo = new System.Windows.Forms.ComboBox();
			this.FormatCombo = new System.Windows.Forms.ComboBox();
			this.Title = new System.Windows.Forms.Label();
			this.CodecLabel = new System.Windows.Forms.Label();
			this.FormatLabel = new System.Windows.Forms.Label();
			this.OpenLabel = new System.Windows.Forms.Label();
			this.FourCCLabel = new System.Windows.Forms.Label();
			this.MinimizeBtn = new System.Windows.Forms.PictureBox();
			this.ToolTips = new System.Windows.Forms.ToolTip(this.components);
			this.MenuBtn = new System.Windows.Forms.PictureBox();
			this.FormMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.playFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.FormMenuLanguage = new System.Windows.Forms.ToolStripMenuItem();
			this.englishToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.germanToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.BackWorker = new System.ComponentModel.BackgroundWorker();
			this.BannerTimer = new System.Windows.Forms.Timer(this.components);
			this.BackUpdate = new System.ComponentModel.BackgroundWorker();
			((System.ComponentModel.ISupportInitialize)(this.BannerBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.CloseBtn)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.LineOpen)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.LineChange)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.OpenBtn)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ChangeBtn)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.MinimizeBtn)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.MenuBtn)).BeginInit();
			this.FormMenu.SuspendLayout();
			this.SuspendLayout();

			this.BannerBox.BackColor = System.Drawing.Color.White;
			this.BannerBox.Cursor = System.Windows.Forms.Cursors.Hand;
			formResources.ApplyResources(this.BannerBox, "BannerBox");
			this.BannerBox.Name = "BannerBox";
			this.BannerBox.TabStop = false;
			this.ToolTips.SetToolTip(this.BannerBox, formResources.GetString("BannerBox.ToolTip"));
			this.BannerBox.Click += new System.EventHandler(this.BannerBox_Click);

			this.CloseBtn.BackColor = System.Drawing.Color.Transparent;
			this.CloseBtn.Image = MediaAnalyst.Properties.Resources.BtnCloseN;
			formResources.ApplyResources(this.CloseBtn, "CloseBtn");
			this.CloseBtn.Name = "CloseBtn";
			this.CloseBtn.TabStop = false;
			this.CloseBtn.MouseLeave += new System.EventHandler(this.Close_MouseOut);
			this.CloseBtn.Click += new System.EventHandler(this.Close_Click);
			this.CloseBtn.MouseEnter += new System.EventHandler(this.Close_MouseIn);

			this.LineOpen.BackColor = System.Drawing.Color.Transparent;
			this.LineOpen.Image = MediaAnalyst.Properties.Resources.Line;
			formResources.ApplyResources(this.LineOpen, "LineOpen");
			this.LineOpen.Name = "LineOpen";
			this.LineOpen.TabStop = false;

			this.LineChange.BackColor = System.Drawing.Color.Transparent;
			this.LineChange.Image = MediaAnalyst.Properties.Resources.Line;
			formResources.ApplyResources(this.LineChange, "LineChange");
			this.LineChange.Name = "LineChange";
			this.LineChange.TabStop = false;

			this.FileTree.AllowDrop = true;
			formResources.ApplyResources(this.FileTree, "FileTree");
			this.FileTree.Name = "FileTree";
			this.FileTree.DragDrop += new System.Windows.Forms.DragEventHandler(this.Box_DragDrop);
			this.FileTree.DragEnter += new System.Windows.Forms.DragEventHandler(this.Box_DragEnter);

			this.OpenBtn.BackColor = System.Drawing.Color.Transparent;
			this.OpenBtn.Image = MediaAnalyst.Properties.Resources.BtnOpenN;
			formResources.ApplyResources(this.OpenBtn, "OpenBtn");
			this.OpenBtn.Name = "OpenBtn";
			this.OpenBtn.TabStop = false;
			this.ToolTips.SetToolTip(this.OpenBtn, formResources.GetString("OpenBtn.ToolTip"));
			this.OpenBtn.MouseLeave += new System.EventHandler(this.OpenBtn_MouseOut);
			this.OpenBtn.Click += new System.EventHandler(this.OpenBtn_Click);
			this.OpenBtn.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OpenBtn_MouseDown);
			this.OpenBtn.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OpenBtn_MouseUp);
			this.OpenBtn.MouseEnter += new System.EventHandler(this.OpenBtn_MouseIn);

			this.ChangeBtn.BackColor = System.Drawing.Color.Transparent;
			this.ChangeBtn.Image = MediaAnalyst.Properties.Resources.BtnChangeN;
			formResources.ApplyResources(this.ChangeBtn, "ChangeBtn");
			this.ChangeBtn.Name = "ChangeBtn";
			this.ChangeBtn.TabStop = false;
			this.ToolTips.SetToolTip(this.ChangeBtn, formResources.GetString("ChangeBtn.ToolTip"));
			this.ChangeBtn.MouseLeave += new System.EventHandler(this.ChangeBtn_MouseOut);
			this.ChangeBtn.Click += new System.EventHandler(this.ChangeBtn_Click);
			this.ChangeBtn.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ChangeBtn_MouseDown);
			this.ChangeBtn.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ChangeBtn_MouseUp);
			this.ChangeBtn.MouseEnter += new System.EventHandler(this.ChangeBtn_MouseIn);

			this.FileTreeImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(formResources.GetObject("FileTreeImages.ImageStream")));
			this.FileTreeImages.TransparentColor = System.Drawing.Color.Transparent;
			this.FileTreeImages.Images.SetKeyName(0, "folder.ico");
			this.FileTreeImages.Images.SetKeyName(1, "file.ico");
			this.FileTreeImages.Images.SetKeyName(2, "video.ico");
			this.FileTreeImages.Images.SetKeyName(3, "audio.ico");

			this.CodecCombo.FormattingEnabled = true;
			formResources.ApplyResources(this.CodecCombo, "CodecCombo");
			this.CodecCombo.Name = "CodecCombo";

			this.FormatCombo.FormattingEnabled = true;
			formResources.ApplyResources(this.FormatCombo, "FormatCombo");
			this.FormatCombo.Name = "FormatCombo";

			formResources.ApplyResources(this.Title, "Title");
			this.Title.BackColor = System.Drawing.Color.Transparent;
			this.Title.ForeColor = System.Drawing.Color.White;
			this.Title.Name = "Title";

			formResources.ApplyResources(this.CodecLabel, "CodecLabel");
			this.CodecLabel.BackColor = System.Drawing.Color.Transparent;
			this.CodecLabel.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
			this.CodecLabel.Name = "CodecLabel";

			formResources.ApplyResources(this.FormatLabel, "FormatLabel");
			this.FormatLabel.BackColor = System.Drawing.Color.Transparent;
			this.FormatLabel.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
			this.FormatLabel.Name = "FormatLabel";

			formResources.ApplyResources(this.OpenLabel, "OpenLabel");
			this.OpenLabel.BackColor = System.Drawing.Color.Transparent;
			this.OpenLabel.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
			this.OpenLabel.Name = "OpenLabel";

			formResources.ApplyResources(this.FourCCLabel, "FourCCLabel");
			this.FourCCLabel.BackColor = System.Drawing.Color.Transparent;
			this.FourCCLabel.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
			this.FourCCLabel.Name = "FourCCLabel";

			this.MinimizeBtn.BackColor = System.Drawing.Color.Transparent;
			this.MinimizeBtn.BackgroundImage = MediaAnalyst.Properties.Resources.BtnMinN;
			formResources.ApplyResources(this.MinimizeBtn, "MinimizeBtn");
			this.MinimizeBtn.Name = "MinimizeBtn";
			this.MinimizeBtn.TabStop = false;
			this.MinimizeBtn.MouseLeave += new System.EventHandler(this.MinimizeBtn_MouseOut);
			this.MinimizeBtn.Click += new System.EventHandler(this.MinimizeBtn_Click);
			this.MinimizeBtn.MouseEnter += new System.EventHandler(this.MinimizeBtn_MouseIn);

			formResources.ApplyResources(this.ToolTips, "ToolTips");

			this.MenuBtn.BackColor = System.Drawing.Color.Transparent;
			this.MenuBtn.Image = MediaAnalyst.Properties.Resources.BtnMenuN;
			formResources.ApplyResources(this.MenuBtn, "MenuBtn");
			this.MenuBtn.Name = "MenuBtn";
			this.MenuBtn.TabStop = false;
			this.ToolTips.SetToolTip(this.MenuBtn, formResources.GetString("MenuBtn.ToolTip"));
			this.MenuBtn.MouseLeave += new System.EventHandler(this.MenuBtn_MouseOut);
			this.MenuBtn.Click += new System.EventHandler(this.MenuBtn_Click);
			this.MenuBtn.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MenuBtn_MouseDown);
			this.MenuBtn.MouseEnter += new System.EventHandler(this.MenuBtn_MouseIn);

			this.FormMenu.BackColor = System.Drawing.Color.White;
			this.FormMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.playFileToolStripMenuItem,
				this.FormMenuLanguage,
				this.toolStripSeparator1,
				this.aboutToolStripMenuItem});
			this.FormMenu.Name = "FormMenu";
			formResources.ApplyResources(this.FormMenu, "FormMenu");

			this.playFileToolStripMenuItem.Name = "playFileToolStripMenuItem";
			formResources.ApplyResources(this.playFileToolStripMenuItem, "playFileToolStripMenuItem");
			this.playFileToolStripMenuItem.Click += new System.EventHandler(this.playFileToolStripMenuItem_Click);

			this.FormMenuLanguage.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.englishToolStripMenuItem,
				this.germanToolStripMenuItem});
			this.FormMenuLanguage.Name = "FormMenuLanguage";
			formResources.ApplyResources(this.FormMenuLanguage, "FormMenuLanguage");

			this.englishToolStripMenuItem.CheckOnClick = true;
			this.englishToolStripMenuItem.Name = "englishToolStripMenuItem";
			formResources.ApplyResources(this.englishToolStripMenuItem, "englishToolStripMenuItem");
			this.englishToolStripMenuItem.Click += new System.EventHandler(this.englishToolStripMenuItem_Click);

			this.germanToolStripMenuItem.CheckOnClick = true;
			this.germanToolStripMenuItem.Name = "germanToolStripMenuItem";
			formResources.ApplyResources(this.germanToolStripMenuItem, "germanToolStripMenuItem");
			this.germanToolStripMenuItem.Click += new System.EventHandler(this.germanToolStripMenuItem_Click);

			this.toolStripSeparator1.Name = "toolStripSeparator1";
			formResources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");

			this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
			formResources.ApplyResources(this.aboutToolStripMenuItem, "aboutToolStripMenuItem");
			this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);

			this.BackWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.BackWorker_DoWork);
			this.BackWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.BackWorker_RunWorkerCompleted);

			this.BannerTimer.Interval = 1000;
			this.BannerTimer.Tick += new System.EventHandler(this.BannerTimer_Tick);

			this.BackUpdate.DoWork += new System.ComponentModel.DoWorkEventHandler(this.BackUpdate_DoWork);
			this.BackUpdate.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.BackUpdate_RunWorkerCompleted);

			formResources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Magenta;
			this.BackgroundImage = MediaAnalyst.Properties.Resources.BackgroundImage;
			this.Controls.Add(this.MenuBtn);
			this.Controls.Add(this.MinimizeBtn);
			this.Controls.Add(this.FormatLabel);
			this.Controls.Add(this.FourCCLabel);
			this.Controls.Add(this.CodecLabel);
			this.Controls.Add(this.OpenLabel);
			this.Controls.Add(this.Title);
			this.Controls.Add(this.FormatCombo);
			this.Controls.Add(this.CodecCombo);
			this.Controls.Add(this.ChangeBtn);
			this.Controls.Add(this.OpenBtn);
			this.Controls.Add(this.FileTree);
			this.Controls.Add(this.LineChange);
			this.Controls.Add(this.LineOpen);
			this.Controls.Add(this.CloseBtn);
			this.Controls.Add(this.BannerBox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.Name = "FormMediaAnalyst";
			this.TransparencyKey = System.Drawing.Color.Magenta;
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Form_MouseUp);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Form_MouseMove);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Form_MouseDown);
			this.Load += new System.EventHandler(this.FormMediaAnalyst_Load);
			((System.ComponentModel.ISupportInitialize)(this.BannerBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.CloseBtn)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.LineOpen)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.LineChange)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.OpenBtn)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ChangeBtn)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.MinimizeBtn)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.MenuBtn)).EndInit();
			this.FormMenu.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

	}
}
