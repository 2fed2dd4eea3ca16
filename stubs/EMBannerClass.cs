// Stand-in for the ad banner service EMBannerClass.CEMBanner (an ad service, not rebuilt): it
// answers with the blank placeholder banner.png that ships beside the program, a duration in
// seconds and a shop link on a reserved example domain.
using System;
using System.IO;

namespace EMBannerClass
{
	public class CEMBanner
	{
		public string sEMBannerImage = "";
		public int iEMBannerDuration;
		public string sEMBannerShopLink = "";
		string sCompany, sProduct, sProductID;
		int iLCID;

		public void Init(string sCompanyName, string sProductName, string sProductIdent, int iLanguage)
		{
			sCompany = sCompanyName; sProduct = sProductName; sProductID = sProductIdent; iLCID = iLanguage;
		}

		public void GetBannerInformation()
		{
			sEMBannerImage = Path.Combine(Path.GetDirectoryName(typeof(CEMBanner).Assembly.Location), "banner.png");
			iEMBannerDuration = 30;
			sEMBannerShopLink = "http://shop.example/?product=" + sProductID + "&lcid=" + iLCID;
		}
	}
}
