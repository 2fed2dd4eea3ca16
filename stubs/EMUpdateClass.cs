// Stand-in for the update client EMUpdateClass.CEMUpdate (outside code that can't be had): it
// downloads the INI file over HTTP and compares its version with the running program's.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;

namespace EMUpdateClass
{
	public class CEMUpdate
	{
		public bool bNewVersionFound;
		public string sUpdateUrl = "";
		string sCompany, sProduct, sIniUrl, sUpdateID;

		public void Init(string sCompanyName, string sProductName, string sUpdateIni, string sUpdateSection)
		{
			sCompany = sCompanyName; sProduct = sProductName; sIniUrl = sUpdateIni; sUpdateID = sUpdateSection;
		}

		/// <summary>
		/// Reads the keys Version and Url of the section named by the update ID. The running
		/// program is the loaded assembly whose product is the one given to Init.
		/// </summary>
		public bool UpdateCheck()
		{
			bNewVersionFound = false;
			string sIni;
			try { using (WebClient wc = new WebClient()) { sIni = wc.DownloadString(sIniUrl); } }
			catch (WebException) { return false; }
			string sSection = "", sVersion = null, sUrl = null;
			foreach (string sRaw in sIni.Split('\n'))
			{
				string sLine = sRaw.Trim();
				if (sLine.StartsWith("[") && sLine.EndsWith("]")) { sSection = sLine.Substring(1, sLine.Length - 2); continue; }
				int iEq = sLine.IndexOf('=');
				if (iEq < 0 || !sSection.Equals(sUpdateID, StringComparison.OrdinalIgnoreCase)) { continue; }
				string sName = sLine.Substring(0, iEq).Trim(), sValue = sLine.Substring(iEq + 1).Trim();
				if (sName.Equals("Version", StringComparison.OrdinalIgnoreCase)) { sVersion = sValue; }
				if (sName.Equals("Url", StringComparison.OrdinalIgnoreCase)) { sUrl = sValue; }
			}
			Version running = AppDomain.CurrentDomain.GetAssemblies()
				.First(a => a.GetCustomAttributes<AssemblyProductAttribute>().Any(p => p.Product == sProduct)).GetName().Version;
			if (sVersion != null && new Version(sVersion) > running)
			{
				bNewVersionFound = true;
				sUpdateUrl = sUrl ?? "";
			}
			return bNewVersionFound;
		}
	}
}
