/*
 * Supplies the shared language helpers that derived classes build on: a fixed list of nineteen
 * three-letter language codes, a case-insensitive check of a code against that list, a mapping
 * from the current culture's LCID to one of those codes, and a path builder for per-language XML
 * files beside the executing assembly. ExamineLanguageSupport rebuilds the list through
 * RetrieveSupportLanguages on each call, so the check and the list cannot drift apart. Every code
 * RetrieveUserEnvironmentLanguage can return is in that list, so its result can go straight to the
 * check or to RetrieveLanguageFilePath.
 */
namespace LEDControlApp
{
	using System;
	using System.IO;
	using System.Reflection;
	using System.Collections.Generic;
	using System.Windows;
	using System.Windows.Controls;
	using System.Management;
	using System.Xml;

	/// <summary>
	/// This class is used to retrieve string for display according to selected language
	/// </summary>
	public class MultiLanguage
	{
		#region Constants
		/// <summary>
		/// Default folder, file name and fallback code that derived classes pass into
		/// RetrieveLanguageFilePath; for example Language, CHT and data.xml combine to &lt;assembly
		/// dir&gt;\Language\CHT\data.xml.
		/// </summary>
		protected const string STR_LANGUAGE_FOLDER_NAME = "Language";
		
		protected const string STR_LANGUAGE_FILE_NAME = "data.xml";

		protected const string STR_DEFAULT_LANGUAGE = "ENG";

		/// <summary>
		/// Codes longer than this are rejected by ExamineLanguageSupport before the list is
		/// searched.
		/// </summary>
		protected const int MAX_LANGUAGE_STRING_LENGTH = 3;

		// Three Letter Abbreviations
		private const string STR_LANGUAGE_ENGLISH = "ENG";

		private const string STR_LANGUAGE_SIMPLE_CHINESE = "CHS";

		private const string STR_LANGUAGE_TRADITIONAL_CHINESE = "CHT";

		private const string STR_LANGUAGE_GERMAN = "GER";

		private const string STR_LANGUAGE_JAPANESE = "JAP";

		private const string STR_LANGUAGE_KOREAN = "KOR";

		private const string STR_LANGUAGE_RUSSIAN= "RUS";

		private const string STR_LANGUAGE_SPANISH = "SPA";

		private const string STR_LANGUAGE_FRENCH = "FRA";

		private const string STR_LANGUAGE_SWEDISH = "SWE";

		private const string STR_LANGUAGE_ITALIAN = "ITA";

		private const string STR_LANGUAGE_PORTUGUESE = "POR";

		private const string STR_LANGUAGE_VIETNAMESE = "VIE";

		private const string STR_LANGUAGE_INDONESIAN = "IND";

		private const string STR_LANGUAGE_ARABIC = "ARA";

		private const string STR_LANGUAGE_TURKISH = "TUR";

		private const string STR_LANGUAGE_POLISH = "POL";

		private const string STR_LANGUAGE_THAI = "THA";

		private const string STR_LANGUAGE_PERSIAN = "PER";
		#endregion

		#region Protected member functions
		/// <summary>
		/// Examine whether the gui suppoert current language selected 
		/// </summary>
		/// <param name="language">Abbreviation of language</param>
		/// <returns>Support or unsupport</returns>
		protected bool ExamineLanguageSupport(string language)
		{
			bool bResult = false;
			List<string> languageList = new List<string>();

			// Empty or over-long input returns false without building the list; a null argument
			// throws NullReferenceException at this Length read.
			if (language.Length == 0)
				return bResult;

			if (language.Length > MAX_LANGUAGE_STRING_LENGTH)
				return bResult;

			// The list is rebuilt on every call, so this check always follows the current contents
			// of RetrieveSupportLanguages.
			this.RetrieveSupportLanguages(ref languageList);

			foreach (string val in languageList)
			{
				// The comparison ignores case, so "eng" or "Eng" both match "ENG".
				if (string.Compare(language, val, true) == 0)
				{
					bResult = true;
					break;
				}
			}

			return bResult;
		}

		/// <summary>
		/// Retrieve xml file path of language
		/// </summary>
		/// <param name="rootFolderName">Root folder name</param>
		/// <param name="culture">Abbreviation of language</param>
		/// <param name="xmlFileName">Name of xml file</param>
		/// <param name="pFilePath">Xml file path of language</param>
		protected void RetrieveLanguageFilePath(string rootFolderName, string culture, string xmlFileName, out string pFilePath)
		{
			string directoryPath = string.Empty;
			string assemblyPath = string.Empty;
			string xmlFilePath = string.Empty;

			pFilePath = string.Empty;
			// If any part is empty, pFilePath stays empty, which LoadResource tests with
			// IsNullOrEmpty before falling back to the default language.
			if (rootFolderName.Length == 0)
				return;

			if (culture.Length == 0)
				return;

			if (xmlFileName.Length == 0)
				return;
			
			// The path is anchored at the directory of the executing assembly's file, not the
			// working directory; e.g. <dir>, Language, CHT and data.xml give
			// <dir>\Language\CHT\data.xml.
			assemblyPath = Assembly.GetExecutingAssembly().Location;
			directoryPath = Path.GetDirectoryName(assemblyPath);
			xmlFilePath = Path.Combine(directoryPath, rootFolderName);
			xmlFilePath = Path.Combine(xmlFilePath, culture);
			pFilePath = Path.Combine(xmlFilePath, xmlFileName);
		}

		/// <summary>
		/// Retrieve list of supported languages
		/// </summary>
		/// <param name="pLanguageList">List of supported languages</param>
		protected void RetrieveSupportLanguages(ref List<string> pLanguageList)
		{
			// The caller's list is cleared and refilled in place, so repeated calls never leave
			// duplicate codes.
			if (pLanguageList.Count > 0)
			{
				pLanguageList.Clear();
			}

			pLanguageList.Add(STR_LANGUAGE_ENGLISH);
			pLanguageList.Add(STR_LANGUAGE_SIMPLE_CHINESE);
			pLanguageList.Add(STR_LANGUAGE_TRADITIONAL_CHINESE);
			pLanguageList.Add(STR_LANGUAGE_GERMAN);
			pLanguageList.Add(STR_LANGUAGE_JAPANESE);
			pLanguageList.Add(STR_LANGUAGE_KOREAN);
			pLanguageList.Add(STR_LANGUAGE_RUSSIAN);
			pLanguageList.Add(STR_LANGUAGE_SPANISH);
			pLanguageList.Add(STR_LANGUAGE_FRENCH);
			pLanguageList.Add(STR_LANGUAGE_SWEDISH);
			pLanguageList.Add(STR_LANGUAGE_ITALIAN);
			pLanguageList.Add(STR_LANGUAGE_PORTUGUESE);
			pLanguageList.Add(STR_LANGUAGE_VIETNAMESE);
			pLanguageList.Add(STR_LANGUAGE_INDONESIAN);
			pLanguageList.Add(STR_LANGUAGE_ARABIC);
			pLanguageList.Add(STR_LANGUAGE_TURKISH);
			pLanguageList.Add(STR_LANGUAGE_POLISH);
			pLanguageList.Add(STR_LANGUAGE_THAI);
			pLanguageList.Add(STR_LANGUAGE_PERSIAN);
			// Sorting uses the default string comparer, so the result is ordered by code (ARA
			// first), not by the order added above.
			pLanguageList.Sort();
		}

		/// <summary>
		/// Retrieve language of user enviorenment
		/// </summary>
		/// <param name="culture">Abbreviation of language</param>
		protected void RetrieveUserEnvironmentLanguage(out string culture)
		{
			string value = string.Empty;
			
			// Maps the current culture's LCID to a code; e.g. 1041 gives JAP and 3082 gives SPA,
			// while any LCID not listed falls through to ENG.
			int language = System.Globalization.CultureInfo.CurrentCulture.LCID;
			switch(language)
            {
				case 1028:
				case 31748:
					value = STR_LANGUAGE_TRADITIONAL_CHINESE;
					break;

				case 4:
				case 2052:
				case 4100:
					value = STR_LANGUAGE_SIMPLE_CHINESE;
					break;

				case 7:
				case 1031:
				case 2055:
				case 3079:
				case 4103:
				case 5127:
					value = STR_LANGUAGE_GERMAN;
					break;

				case 10:
				case 2058:
				case 3082:
				case 4106:
				case 5130:
				case 6154:
				case 7178:
				case 8202:
				case 9226:
				case 10250:
				case 11274:
				case 12298:
				case 13322:
				case 14346:
				case 15370:
				case 16394:
				case 17418:
				case 18442:
				case 19466:
				case 20490:
					value = STR_LANGUAGE_SPANISH;
					break;

				case 18:
				case 1042:
					value = STR_LANGUAGE_KOREAN;
					break;

				case 17:
				case 1041:
					value = STR_LANGUAGE_JAPANESE;
					break;

				case 25:
				case 1049:
					value = STR_LANGUAGE_RUSSIAN;
					break;

				default:
					value = STR_LANGUAGE_ENGLISH;
					break;
					
			}

			culture = value;
		}
		#endregion
	}
}
