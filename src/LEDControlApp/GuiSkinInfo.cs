namespace LEDControlApp
{
	using System;
	using System.Management;
	using Microsoft.Win32;

	/// <summary>
	/// This class is used to retrieve the gui skin color and receive the change notification
	/// </summary>
	public class GuiSkinInfo : IDisposable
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

		// Name of register with gui skin color
		private const string REG_COLOR_NAME = "Color";

		// File name of xaml resource for blue-color skin
		private const string STR_FILE_NAME_BLUE_SKIN = @"BlueSkin.xaml";

		// File name of xaml resource for orange-color skin
		private const string STR_FILE_NAME_ORANGE_SKIN = @"OrangeSkin.xaml";

		// File name of xaml resource for green-color skin
		private const string STR_FILE_NAME_GREEN_SKIN = @"GreenSkin.xaml";

		// File name of xaml resource for red-color skin
		private const string STR_FILE_NAME_RED_SKIN = @"RedSkin.xaml";

		// Color name of resource for orange-color skin
		private const string STR_ORANGE_SKIN = @"OrangeSkin";

		// Color name of resource for blue-color skin
		private const string STR_BLUE_SKIN = @"BlueSkin";

		// Color name of resource for green-color skin
		private const string STR_GREEN_SKIN = @"GreenSkin";

		// Color name of resource for red-color skin
		private const string STR_RED_SKIN = @"RedSkin";

		// Name of register with motherboard type
		private const string REG_MOTHERBOARD_TYPE_NAME = "Type";

		//標準型主機板
		private const string STR_MOTHERBOARD_TYPE_STANDARD = "NRM";

		//超頻型主機板
		private const string STR_MOTHERBOARD_TYPE_OVERCLOCK = "OC";

		//電競型主機板
		private const string STR_MOTHERBOARD_TYPE_GAME = "GM";
		#endregion

		#region Declarations
		private ManagementEventWatcher m_themeWatcher;
		#endregion

		#region Events
		// Describe event sender and arguemtn
		public event EventHandler ThemeChanged;
		#endregion

		#region Member Functions
		/// <summary>
		/// The default constructor
		/// </summary>
		public GuiSkinInfo()
		{
		}

		/// <summary>
		/// The destructor, finalizer.
		/// </summary>
		~GuiSkinInfo()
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
				                           REG_WQL_HIV, REG_WQL_APP_CENTER_KEY, REG_COLOR_NAME);
			}
			else
			{
				pWqlSyntax = String.Format(@"SELECT * FROM RegistryValueChangeEvent WHERE Hive='{0}' AND KeyPath='{1}' AND ValueName='{2}'", 
				                           REG_WQL_HIV, REG_WQL_APP_CENTER_KEY_WOW64, REG_COLOR_NAME);
			}
		}

		/// <summary>
		/// Retrieve color of GUI skin
		/// </summary>
		/// <param name="pSkinColor">Color type of GUI skin</param>
		public void GetColor(out GuiSkinColor pSkinColor)
		{
			string sValue = string.Empty;
			int nValue = 0;
			pSkinColor = GuiSkinColor.Blue;
			try
			{
				using RegistryKey key32 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
				using RegistryKey value = key32.OpenSubKey(REG_APP_CENTER_KEY);
				if (value == null)
				{
					return;
				}

				sValue = value.GetValue(REG_COLOR_NAME).ToString();
				if (sValue.Length == 0)
					return;

				nValue = int.Parse(sValue);
				if (nValue > Convert.ToInt32(GuiSkinColor.NumberFields))
					return;

				pSkinColor = (GuiSkinColor)nValue;
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Retrieve file name of GUI resource as color was determined
		/// </summary>
		/// <param name="skinColor">Color type of GUI skin</param>
		/// <param name="pXmlFileName">File name of GVI resource with the color</param>
		public void GetFileName(GuiSkinColor skinColor, out string pXmlFileName)
		{
			pXmlFileName = STR_FILE_NAME_BLUE_SKIN;

			switch(skinColor)
			{
				case GuiSkinColor.Orange:
					pXmlFileName = STR_FILE_NAME_ORANGE_SKIN;
					break;
					
				case GuiSkinColor.Green:
					pXmlFileName = STR_FILE_NAME_GREEN_SKIN;
					break;
					
				case GuiSkinColor.Red:
					pXmlFileName = STR_FILE_NAME_RED_SKIN;
					break;
					
				case GuiSkinColor.Blue:
					pXmlFileName = STR_FILE_NAME_BLUE_SKIN;
					break;
					
				default:
					pXmlFileName = STR_FILE_NAME_BLUE_SKIN;
					break;
			}
		}

		/// <summary>
		/// Retrieve name of gui skin as color was determined
		/// </summary>
		/// <param name="skinColor">Color type of GUI skin</param>
		/// <param name="pColorName">Color name of gui skin</param>
		public void GetColorName(GuiSkinColor skinColor, out string pColorName)
		{
			switch (skinColor)
			{
				case GuiSkinColor.Green:
					pColorName = STR_GREEN_SKIN;
					break;
					
				case GuiSkinColor.Orange:
					pColorName = STR_ORANGE_SKIN;
					break;

				case GuiSkinColor.Red:
					pColorName = STR_RED_SKIN;
					break;
					
				case GuiSkinColor.Blue:
					pColorName = STR_BLUE_SKIN;
					break;
					
				default:
					pColorName = STR_BLUE_SKIN;
					break;
			}
		}

		/// <summary>
		/// Examine the setting of GUI skin color existing
		/// </summary>
		public bool IsRegisterKeyExist()
		{
			bool bResult = false;
			try
			{
				using RegistryKey key32 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
				using RegistryKey keyValue = key32.OpenSubKey(REG_APP_CENTER_KEY);
				if (keyValue == null)
				{
					return bResult;
				}

				int nValue = (int)keyValue.GetValue(REG_COLOR_NAME, 0);

				bResult = true;
			}
			catch (Exception)
			{
			}

			return bResult;
		}

		/// <summary>
		/// Retrieve the type of motherboard
		/// </summary>
		/// <param name="pMotherboardType"></param>
		public void GetMotherboardType(out MotherboardProductType pMotherboardType)
		{
			string value = string.Empty;
			pMotherboardType = MotherboardProductType.Standard;

			try
			{
				using RegistryKey key32 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
				using RegistryKey keyValue = key32.OpenSubKey(REG_APP_CENTER_KEY);
				if (keyValue == null)
				{
					return;
				}

				value = (string)keyValue.GetValue(REG_MOTHERBOARD_TYPE_NAME, STR_MOTHERBOARD_TYPE_STANDARD);
				if (string.Compare(value, STR_MOTHERBOARD_TYPE_OVERCLOCK, true) == 0)
				{
					pMotherboardType = MotherboardProductType.Overclock;
				}
				else if (string.Compare(value, STR_MOTHERBOARD_TYPE_GAME, true) == 0)
				{
					pMotherboardType = MotherboardProductType.Gaming;					
				}
				else
				{
					pMotherboardType = MotherboardProductType.Standard;					
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Start thread to detect the change of GUI skin color
		/// </summary>
		public void StartNotification()
		{
			bool bFlag = false;

			if (null != m_themeWatcher)
			{
				m_themeWatcher.Start();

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
				m_themeWatcher = new ManagementEventWatcher(query);

				// Set up the delegate that will handle the change event.
				// Start listening for events
				Console.WriteLine("Waiting for an event...");
				m_themeWatcher.EventArrived += new EventArrivedEventHandler(this.HandleThemeChangeEvent);
				m_themeWatcher.Start();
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
			if (m_themeWatcher != null)
			{
				m_themeWatcher.Stop();
			}
		}
		#endregion

		#region IDisposable Members
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				StopNotification();
				if (m_themeWatcher != null)
					m_themeWatcher.Dispose();
			}
		}
		#endregion
		
		#region Handling function
		/// <summary>
		/// Handling the event of gui skin color changing
		/// </summary>
		/// <param name="sender">Object of event provider</param>
		/// <param name="e">Arguments</param>
		private void HandleThemeChangeEvent(object sender, EventArrivedEventArgs e)
		{
			if (ThemeChanged == null)
				return;
			
			ThemeChanged(sender, e);
		}
		#endregion
	}
}
