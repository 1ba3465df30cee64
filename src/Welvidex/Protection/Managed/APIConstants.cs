/*
 * Declares enumerations for license modes, interface languages and logged product-data actions; no
 * member has an explicit value, so each equals its zero-based position.
 */
namespace Welvidex.Protection.Managed
{
	/// <summary>
	/// eNoLic is 0 and eHomeUse is 7, the same positions as the LicenseModeCs members.
	/// </summary>
	public enum LicenseMode
	{
		eNoLic,
		eDemo,
		eEval,
		eEducation,
		eCommercial,
		eReseller,
		eInternal ,
		eHomeUse
	}

	/// <summary>
	/// Inserting a member shifts every later value, and the trailing end mark with them.
	/// </summary>
	public enum LanguageCode
	{
		eEnglishInternational,// = 00
		eFrancais,// = 01
		eRomanian,// = 02
		eDeutsch,// = 03
		ePolish,// = 04
		eCesky,// = 05
		eNederlands,// = 06
		eRussian,// = 07
		eSpanish,// = 08
		eEnglish,// = 09
		eUSEnglish,// = 10
		eHungarian,// = 11	// hungarian
		eChinese,// = 12 // Simplified Chinese
		eTraditionalChinese,// = 13
		eJapanese,// = 14
		eGreek,// = 15
		eUSFrench,// = 16
		eItalian,// = 17
		eSouthAfrica,// = 18
		ePortuguese,// = 19
		eIndian,// = 20
		eSpanishAmericas,// = 21

		// the language codes range I am interested in is within 0 and these marks
		eLanguageEndMark// = 22,

	}

	public enum LogActionCode
	{
		ProductsXmlCreatedFromLocalSource,
		ProductsXmlUpdatedFromLocalSource,
		ProductsXmlUpdatedFromOnlineSource,
		OnlineProductsXmlDownloaded,
		UsingTestProductsXml,
		SkippedDownloadingProductsXML,
		WEB_INFORMATIONS_CHECKED,
	}
}
