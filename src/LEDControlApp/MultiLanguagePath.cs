namespace LEDControlApp
{
	using System;
	using System.Collections.Generic;
	using System.Windows;
	using System.Windows.Controls;
	using System.Management;
	using Microsoft.Win32;

	/// <summary>
	/// This class is used to retrieve language and receive the change notification of language
	/// </summary>
	public class MultiLanguagePath : MultiLanguage, IDisposable
	{
		#region Constants
		// Label for registry of app center
		private const string REG_APP_CENTER_KEY = @"SOFTWARE\GIGABYTE\AppCenter";

		// Label for hive of WQL synatax
		private const string REG_WQL_HIV = @"HKEY_LOCAL_MACHINE";

		// Label for path of AppCenter registry in WQL synatax
		private const string REG_WQL_APP_CENTER_KEY = @"SOFTWARE\\GIGABYTE\\AppCenter";

		// Label for path of AppCenter registry in WOW64 and WQL synatax
		private const string REG_WQL_APP_CENTER_KEY_WOW64 = @"SOFTWARE\\Wow6432Node\\GIGABYTE\\AppCenter";

		// Name of register with gui language
		private const string REG_LANGUAGE_NAME = "Lang";
		#endregion

		#region Declarations
		private ManagementEventWatcher m_multiLanguageWatcher;
		#endregion

		#region Events
		// Describe event sender and arguemtn
		public event EventHandler MultiLanguageChanged;
		#endregion

		#region Member Functions
		/// <summary>
		/// Default constructor
		/// </summary>
		public MultiLanguagePath() : base()
		{
		}

		/// <summary>
		/// Destructor, Finalizer
		/// </summary>
		~MultiLanguagePath()
		{
			this.Dispose(false);
		}

		/// <summary>
		/// Retrieve WQL format for registry changed notify
		/// </summary>
		/// <param name="pWqlSyntax">Output string of WQL format</param>
		public void GetWqlSyntaxForRegisterKeyPath(out string pWqlSyntax)
		{
			
			if (Environment.Is64BitOperatingSystem == false)
			{
				pWqlSyntax = String.Format(@"SELECT * FROM RegistryValueChangeEvent WHERE Hive='{0}' AND KeyPath='{1}' AND ValueName='{2}'", 
				                           REG_WQL_HIV, REG_WQL_APP_CENTER_KEY, REG_LANGUAGE_NAME);
			}
			else
			{
				pWqlSyntax = String.Format(@"SELECT * FROM RegistryValueChangeEvent WHERE Hive='{0}' AND KeyPath='{1}' AND ValueName='{2}'", 
				                           REG_WQL_HIV, REG_WQL_APP_CENTER_KEY_WOW64, REG_LANGUAGE_NAME);
			}
		}

		/// <summary>
		/// Retrieve list of language that is supported
		/// </summary>
		/// <param name="pLanguageList">List of supported language</param>
		public void GetSupportLanguages(ref List<string> pLanguageList)
		{
			this.RetrieveSupportLanguages(ref pLanguageList);
		}

		/// <summary>
		/// Retrieve language of gui
		/// </summary>
		/// <param name="pLanguage">Language type</param>
		public void GetLanguage(out string pLanguage)
		{
			this.RetrieveLanguage(out pLanguage);
		}

		/// <summary>
		/// Examine direction of displaying text in language
		/// </summary>
		/// <param name="languageAbbreviation">Abbreviation of language</param>
		/// <returns>Direction of displaying text in language</returns>
		public bool IsFlowDirectionRightToLeft(string languageAbbreviation)
		{
			bool bResult = false;
			
			if (string.IsNullOrEmpty(languageAbbreviation))
				return bResult;

			if ((string.Compare(languageAbbreviation, "ara", true ) == 0) ||
			    (string.Compare(languageAbbreviation, "per", true ) == 0))
			{
				bResult = true;
			}

            return bResult;
		}

		/// <summary>
		/// Examine the setting of gui language existing
		/// </summary>
		public bool IsRegisterKeyExist()
		{
			bool bResult = false;
			string value = string.Empty;
			try
			{
				using RegistryKey key32 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
				using RegistryKey keyValue = key32.OpenSubKey(REG_APP_CENTER_KEY);
				if (keyValue == null)
				{
					return bResult;
				}

				value = (string)keyValue.GetValue(REG_LANGUAGE_NAME);

				bResult = (value.Length > 0) ? true : false;
			}
			catch (Exception)
			{
			}

			return bResult;
		}

		/// <summary>
		/// Examine whether the gui suppoert current language selected 
		/// </summary>
		/// <param name="languageAbbreviation">Abbreviation of language</param>
		/// <returns>Support or unsupport</returns>
		public bool IsSupport(string languageAbbreviation)
		{
			return (base.ExamineLanguageSupport(languageAbbreviation));
		}

		/// <summary>
		/// Start thread to detect the change of language
		/// </summary>
		public void StartNotification()
		{
			bool bFlag = false;

			if (null != m_multiLanguageWatcher)
			{
				m_multiLanguageWatcher.Start();

				return;
			}

			try
			{
				string sWqlSyntax = string.Empty;
				
				bFlag = IsRegisterKeyExist();
				if (!bFlag)
					return;
				
				this.GetWqlSyntaxForRegisterKeyPath(out sWqlSyntax);				
				WqlEventQuery query = new WqlEventQuery(sWqlSyntax);
				m_multiLanguageWatcher = new ManagementEventWatcher(query);

				// Set up the delegate that will handle the change event.
				// Start listening for events
				Console.WriteLine("Waiting for an event...");
				m_multiLanguageWatcher.EventArrived += new EventArrivedEventHandler(this.HandleMultiLanguageChangeEvent);
				m_multiLanguageWatcher.Start();
			}
			catch (ManagementException)
			{
			}
			
			return;
		}

		/// <summary>
		/// Stop the thread with detecting
		/// </summary>
		public void StopNotification()
		{
			if (m_multiLanguageWatcher != null)
			{
				m_multiLanguageWatcher.Stop();
			}
		}
		#endregion

		#region IDisposable Members
		/// <summary>
		/// Stop thread of change notification and clear
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
		
		/// <summary>
		/// Stop thread of change notification and clear
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				StopNotification();
				if (m_multiLanguageWatcher != null)
					m_multiLanguageWatcher.Dispose();
			}
		}
		#endregion

		#region Non-Interface functions
		/// <summary>
		/// Retrieve language of gui 
		/// </summary>
		/// <param name="pLanguage">Language type</param>
		private void RetrieveLanguage(out string pLanguage)
		{
			string value = string.Empty;
			pLanguage = STR_DEFAULT_LANGUAGE;

			try
			{
				using RegistryKey key32 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
				using RegistryKey keyValue = key32.OpenSubKey(REG_APP_CENTER_KEY);
				if (keyValue == null)
				{
					return;
				}
				
				value = (string)keyValue.GetValue(REG_LANGUAGE_NAME);

				// Keep the default language if registry value is unsupported
				if (!base.ExamineLanguageSupport(value))
				{
					return;
				}

				pLanguage = value;
			}
			catch (Exception)
			{
			}
			finally
			{				
				if (string.IsNullOrEmpty(value))
				{
					base.RetrieveUserEnvironmentLanguage(out value);
					if (!base.ExamineLanguageSupport(value))
					{
						value = STR_DEFAULT_LANGUAGE;
					}

					pLanguage = value;
				}
			}
		}
		#endregion

		#region Handling function
		/// <summary>
		/// Handling the event of language changing
		/// </summary>
		/// <param name="sender">Object of event provider</param>
		/// <param name="e">Arguments</param>
		private void HandleMultiLanguageChangeEvent(object sender, EventArrivedEventArgs e)
		{
			if (MultiLanguageChanged == null)
				return;
			
			MultiLanguageChanged(sender, e);
		}
		#endregion
	}
}
