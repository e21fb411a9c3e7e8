/*
 * Hosts the main window of an LED settings tool. At startup it reads a group number from
 * EasySmartFanComWrapper and, on some branches, the board model from BdrStructure, then picks
 * Init, Init_NoRearPanel or a set of radio buttons that are all disabled. Each radio handler
 * stores the chosen mode in a field and writes it at once through the shared LEDCtrlConfig, so
 * changes are written without the Apply button, which the constructor hides. InitGuiResource then
 * applies the skin colour and language. The GuiSkinInfo and MultiLanguagePath managers it creates
 * raise events that re-skin or re-translate the window until Closing disposes them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media.Imaging;
using MahApps.Metro;
using MahApps.Metro.Controls;
using Microsoft.Shell;
using System.Windows.Controls;
using Norrano.EasyFunctions;
using System.Windows.Threading;
using System.Management;

namespace LEDControlApp
{
    /// <summary>
    /// Audio LED modes take the default values 0 to 3, and Init and Init_NoRearPanel map each value
    /// read from LEDCtrlConfig to its radio button.
    /// </summary>
    public enum AudioLedMode
    {
        LedOff,
        LedOn,
        LedBreath,
        LedTempo
    };
    /// <summary>
    /// The rear panel LED has only two states, and a board without rear panel control is forced to
    /// LedOff with both radios disabled.
    /// </summary>
    public enum RearPanelLedMode
    {
        LedOff,
        LedOn
    };
    /// <summary>
    /// Colours are mapped to MahApps accent names and image folders, and NumberFields is Red + 1,
    /// i.e. 4, the count of colours rather than a colour.
    /// </summary>
    public enum GuiSkinColor
    {
        Blue = 0,
        Orange,
        Green,
        Red,
        NumberFields = Red + 1,
    }
    public enum MessageType
    {
        /// <summary>
        /// 提示訊息
        /// </summary>
        Notifications = 0,
        /// <summary>
        /// 錯誤訊息
        /// </summary>
        Errors = 1,
        /// <summary>
        /// 其他訊息
        /// </summary>
        Miscellany = 2
    }
    public enum MotherboardProductType
    {
        /// <summary>
        /// Standard
        /// </summary>
        Standard = 0,
        /// <summary>
        /// Gaming
        /// </summary>
        Gaming = 1,
        /// <summary>
        /// Overclock
        /// </summary>
        Overclock = 2,
		/// <summary>
		/// Overclock + 1, i.e. 3, the number of product types listed above it.
		/// </summary>
		NumberFields = Overclock + 1,
    }

    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : MetroWindow
    {
        /// <summary>
        /// Compared case-insensitively with the model read from BdrStructure, and a match takes the
        /// no-rear-panel path whatever the masked group number is.
        /// </summary>
        private const string STR_MODEL_G1_SNIPER_6 = "G1.Sniper B6";
        /// <summary>
        /// Shared by Init, Init_NoRearPanel and every radio and Apply handler to read and write the
        /// LED modes.
        /// </summary>
        private LEDCtrlConfig m_ledCtrlConfig;
        /// <summary>
        /// Holds the last chosen modes, and buttonApply_Click writes these two fields out again.
        /// </summary>
        private AudioLedMode m_currentAudioLedMode = AudioLedMode.LedOn;
        private RearPanelLedMode m_currentRearPanelLedMode = RearPanelLedMode.LedOn;

        /// <summary>
        /// Created once in InitLanguageResource and disposed in MainWindow_Closing, so it stays
        /// null until InitGuiResource has run.
        /// </summary>
        private MultiLanguagePath m_cultureMgr;
        /// <summary>
        /// The colour currently applied, which HandleThemeColorChanged compares against to skip
        /// repeating an identical re-skin.
        /// </summary>
        public GuiSkinColor ThemeColor { get; set; }
        private GuiSkinInfo m_themeMgr;

        private BdrStructure m_BdrStructure;
        private string stModel;
        private string stBiosVersion;


        /// <summary>
        /// Set to 1 only on the no-rear-panel paths, and while it is 1 the audio handlers keep the
        /// rear panel radios disabled.
        /// </summary>
        private ushort LedStatus;//0=可控制燈; 1=無燈

        public MainWindow()
        {
            EasySmartFanComWrapper easySmartFanCom;
            UInt32 uiGroupNumber;

            InitializeComponent();

            easySmartFanCom = null;
            uiGroupNumber = 0;

            // Applies an initial dark theme, and InitGuiResource at the end replaces the accent
            // with the colour read from GuiSkinInfo.
            MahApps.Metro.ThemeManager.ChangeTheme(Application.Current, MahApps.Metro.ThemeManager.DefaultAccents[2], MahApps.Metro.Theme.Dark);
            //< Ctrl >for InitialLedCtrl

            m_ledCtrlConfig = new LEDCtrlConfig();

            // Settings still reach LEDCtrlConfig while this is hidden, since each Checked handler
            // writes its mode immediately.
            buttonApply.Visibility = Visibility.Hidden;
            // Hooked here so the theme and language managers are disposed when the window closes.
            this.Closing += MainWindow_Closing;

            easySmartFanCom = new EasySmartFanComWrapper();
            if (easySmartFanCom == null)
            {
                uiGroupNumber = 0XA003;
            }
            else
            {
                // If the call leaves uiGroupNumber untouched it keeps its initial 0, which masks
                // to 0 below and, unless the model matches, disables all LED radios.
                easySmartFanCom.GetGroupNumber(ref uiGroupNumber);
            }

            // Only this exact value skips the model check and gives both audio and rear panel
            // control.
            if (uiGroupNumber == 0XA003)
            {
                Init();
            }
            else
            {
                m_BdrStructure = new BdrStructure();
                // Fills stModel and stBiosVersion by reference, and only stModel is read here.
                m_BdrStructure.GetMotherboardInfo(ref stModel, ref stBiosVersion);
                if (stModel != null && stModel != "")
                {
                    if (string.Compare(stModel, STR_MODEL_G1_SNIPER_6, true) == 0)
                    {
                        LedStatus = 1;
                        Init_NoRearPanel();
                    }
                    else
                    {
                        // Keeps bits 4 to 7 only: 0x1234 & 0x00F0 = 0x0030, which calls Init,
                        // while 0x1225 gives 0x0020 and the no-rear-panel path.
                        uiGroupNumber = uiGroupNumber & 0x00F0;
                        if (uiGroupNumber == 0x0020)
                        {
                            LedStatus = 1;
                            Init_NoRearPanel();
                        }
                        else if (uiGroupNumber == 0x0030)
                        {
                            Init();
                        }
                        else
                        {
                            // Any other masked value leaves both groups checked Off and disabled,
                            // so the user can change nothing.
                            radioAudioLedModeOff.IsChecked = true;
                            radioRearPanelLedModeOff.IsChecked = true;
                            radioAudioLedModeOff.IsEnabled = false;
                            radioAudioLedModeOn.IsEnabled = false;
                            radioAudioLedModeBreath.IsEnabled = false;
                            radioAudioLedModeTempo.IsEnabled = false;
                            radioRearPanelLedModeOff.IsEnabled = false;
                            radioRearPanelLedModeOn.IsEnabled = false;
                        }
                    }
                }
                else
                {
                    // Same group-number decision as above, used when no model string came back.
                    uiGroupNumber = uiGroupNumber & 0x00F0;
                    if (uiGroupNumber == 0x0020)
                    {
                        LedStatus = 1;
                        Init_NoRearPanel();
                    }
                    else if (uiGroupNumber == 0x0030)
                    {
                        Init();
                    }
                    else
                    {
                        radioAudioLedModeOff.IsChecked = true;
                        radioRearPanelLedModeOff.IsChecked = true;
                        radioAudioLedModeOff.IsEnabled = false;
                        radioAudioLedModeOn.IsEnabled = false;
                        radioAudioLedModeBreath.IsEnabled = false;
                        radioAudioLedModeTempo.IsEnabled = false;
                        radioRearPanelLedModeOff.IsEnabled = false;
                        radioRearPanelLedModeOn.IsEnabled = false;
                    }
                }
            }

            // Runs on every path, including the fully disabled one, so skin and language always
            // load.
            InitGuiResource();
        }

        /// <summary>
        /// Reads both saved modes, checks the matching radio buttons, keeps the modes in the fields
        /// and writes each one back through LEDCtrlConfig, with LedOn as the starting value passed
        /// by reference.
        /// </summary>
        private void Init()
        {
            AudioLedMode sLedMode = AudioLedMode.LedOn;
            RearPanelLedMode sRearPanelLedMode = RearPanelLedMode.LedOn;
            m_ledCtrlConfig.ReadAudioLedMode(ref sLedMode);
            // A value outside the four members checks no radio but is still stored and written
            // back.
            switch (sLedMode)
            {
                case AudioLedMode.LedOff:
                    radioAudioLedModeOff.IsChecked = true;
                    break;
                case AudioLedMode.LedOn:
                    radioAudioLedModeOn.IsChecked = true;
                    break;
                case AudioLedMode.LedBreath:
                    radioAudioLedModeBreath.IsChecked = true;
                    break;
                case AudioLedMode.LedTempo:
                    radioAudioLedModeTempo.IsChecked = true;
                    break;
            }
            m_currentAudioLedMode = sLedMode;
            m_ledCtrlConfig.WriteAudioLedMode(m_currentAudioLedMode);

            m_ledCtrlConfig.ReadRearPanelLedMode(ref sRearPanelLedMode);
            switch (sRearPanelLedMode)
            {
                case RearPanelLedMode.LedOff:
                    radioRearPanelLedModeOff.IsChecked = true;
                    break;
                case RearPanelLedMode.LedOn:
                    radioRearPanelLedModeOn.IsChecked = true;
                    break;
            }
            m_currentRearPanelLedMode = sRearPanelLedMode;
            m_ledCtrlConfig.WriteRearPanelLedMode(m_currentRearPanelLedMode);
        }
        /// <summary>
        /// Handles audio the same way as Init but never reads the rear panel mode; it checks Off,
        /// disables both rear panel radios, and leaves m_currentRearPanelLedMode at its initial
        /// value.
        /// </summary>
        private void Init_NoRearPanel()
        {
            AudioLedMode sLedMode = AudioLedMode.LedOn;
            m_ledCtrlConfig.ReadAudioLedMode(ref sLedMode);
            switch (sLedMode)
            {
                case AudioLedMode.LedOff:
                    radioAudioLedModeOff.IsChecked = true;
                    break;
                case AudioLedMode.LedOn:
                    radioAudioLedModeOn.IsChecked = true;
                    break;
                case AudioLedMode.LedBreath:
                    radioAudioLedModeBreath.IsChecked = true;
                    break;
                case AudioLedMode.LedTempo:
                    radioAudioLedModeTempo.IsChecked = true;
                    break;
            }
            m_currentAudioLedMode = sLedMode;
            m_ledCtrlConfig.WriteAudioLedMode(m_currentAudioLedMode);

            radioRearPanelLedModeOff.IsChecked = true;
            radioRearPanelLedModeOff.IsEnabled = false;
            radioRearPanelLedModeOn.IsEnabled = false;
        }
        /// <summary>
        /// Together with the On, Tempo and Breath handlers, which re-enable the rear panel radios
        /// unless LedStatus is 1, this makes rear panel control available only while the audio LED
        /// is not off.
        /// </summary>
        private void radioAudioLedModeOff_Checked(object sender, RoutedEventArgs e)
        {
            m_currentAudioLedMode = AudioLedMode.LedOff;
            // if Audio is off, also disable the rear panel led control
            radioRearPanelLedModeOff.IsEnabled = false;
            radioRearPanelLedModeOn.IsEnabled = false;
            m_ledCtrlConfig.WriteAudioLedMode(m_currentAudioLedMode);
        }

        private void radioAudioLedModeOn_Checked(object sender, RoutedEventArgs e)
        {
            m_currentAudioLedMode = AudioLedMode.LedOn;
            // LedStatus 1 marks a board routed through Init_NoRearPanel, so its rear panel radios
            // stay disabled even when the audio LED comes back on.
            if (LedStatus != 1)
            {
                radioRearPanelLedModeOff.IsEnabled = true;
                radioRearPanelLedModeOn.IsEnabled = true;
            }
            m_ledCtrlConfig.WriteAudioLedMode(m_currentAudioLedMode);
        }

        private void radioAudioLedModeTempo_Checked(object sender, RoutedEventArgs e)
        {
            m_currentAudioLedMode = AudioLedMode.LedTempo;
            if (LedStatus != 1)
            {
                radioRearPanelLedModeOff.IsEnabled = true;
                radioRearPanelLedModeOn.IsEnabled = true;
            }
            m_ledCtrlConfig.WriteAudioLedMode(m_currentAudioLedMode);
        }

        private void radioAudioLedModeBreath_Checked(object sender, RoutedEventArgs e)
        {
            m_currentAudioLedMode = AudioLedMode.LedBreath;
            if (LedStatus != 1)
            {
                radioRearPanelLedModeOff.IsEnabled = true;
                radioRearPanelLedModeOn.IsEnabled = true;
            }
            m_ledCtrlConfig.WriteAudioLedMode(m_currentAudioLedMode);
        }

        /// <summary>
        /// Writes immediately, so buttonApply_Click would only repeat the same write.
        /// </summary>
        private void radioRearPanelLedModeOff_Checked(object sender, RoutedEventArgs e)
        {
            m_currentRearPanelLedMode = RearPanelLedMode.LedOff;
            m_ledCtrlConfig.WriteRearPanelLedMode(m_currentRearPanelLedMode);
        }

        private void radioRearPanelLedModeOn_Checked(object sender, RoutedEventArgs e)
        {
            m_currentRearPanelLedMode = RearPanelLedMode.LedOn;
            m_ledCtrlConfig.WriteRearPanelLedMode(m_currentRearPanelLedMode);
        }

        private void buttonApply_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            m_currentRearPanelLedMode = RearPanelLedMode.LedOn;
        }

        /// <summary>
        /// Rewrites both stored modes and confirms with a message box, although the constructor
        /// hides this button.
        /// </summary>
        private void buttonApply_Click(object sender, RoutedEventArgs e)
        {
            m_ledCtrlConfig.WriteAudioLedMode(m_currentAudioLedMode);
            m_ledCtrlConfig.WriteRearPanelLedMode(m_currentRearPanelLedMode);
            System.Windows.MessageBox.Show("Setting completed.");
        }

        /// <summary>
        /// Each manager exists only once InitGuiResource has created it, hence the null checks.
        /// </summary>
        private void MainWindow_Closing(object sender, CancelEventArgs e)
        {
            if (m_cultureMgr != null)
            {
                m_cultureMgr.Dispose();
            }
            if (m_themeMgr != null)
            {
                m_themeMgr.Dispose();
            }
        }

        // for < multi language >

        private void InitGuiResource()
        {
            // The colour is read once and used for the icon, header logo and accent, and the
            // language text is loaded afterwards.
            GuiSkinColor skinColor = GuiSkinColor.Blue;

            InitSkinResource(out skinColor);

            ChangeWindowIcon(skinColor);

            ChangeHeaderLogoImage(skinColor);

            ChangeSkin(skinColor);

            InitLanguageResource();
        }

        /// <summary>
        /// Creates and subscribes the manager only on the first call, and falls back to Blue, set
        /// before the try, if creating it or reading the colour throws, since the exception is
        /// swallowed.
        /// </summary>
        private void InitSkinResource(out GuiSkinColor pThemeColor)
        {
            pThemeColor = GuiSkinColor.Blue;

            try
            {
                if (m_themeMgr == null)
                {
                    m_themeMgr = new GuiSkinInfo();
                    m_themeMgr.ThemeChanged += HandleThemeColorChanged;
                    m_themeMgr.StartNotification();
                }
                m_themeMgr.GetColor(out pThemeColor);
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Resets the accent and window icon to Blue but leaves the header logo unchanged.
        /// </summary>
        private void ChangeSkin()
        {
            ChangeSkin(GuiSkinColor.Blue);
            ChangeWindowIcon(GuiSkinColor.Blue);
        }

        /// <summary>
        /// Maps the colour to an accent name, finds that accent case-insensitively in
        /// ThemeManager.Accents and applies it with the BaseDark app theme, and values outside the
        /// four colours, such as NumberFields, map to Blue.
        /// </summary>
        private void ChangeSkin(GuiSkinColor themeColor)
        {
            string strAccentColor;
            switch (themeColor)
            {
                case GuiSkinColor.Green:
                    strAccentColor = "Green";
                    break;
                case GuiSkinColor.Orange:
                    strAccentColor = "Orange";
                    break;
                case GuiSkinColor.Red:
                    strAccentColor = "Red";
                    break;
                case GuiSkinColor.Blue:
                default:
                    strAccentColor = "Blue";
                    break;
            }
            // Stays null if no accent with that name is registered.
            Accent tmpAccent = null;
            foreach (Accent accent in MahApps.Metro.ThemeManager.Accents)
            {
                if (string.Compare(accent.Name, strAccentColor, true) == 0)
                {
                    tmpAccent = accent;
                    break;
                }
            }
            //< based on window tool >
            {
                AppTheme tmpAppTheme = MahApps.Metro.ThemeManager.GetAppTheme("BaseDark");
                MahApps.Metro.ThemeManager.ChangeAppStyle(Application.Current, tmpAccent, tmpAppTheme);
                // Recorded so HandleThemeColorChanged can tell a real change from a repeat.
                ThemeColor = themeColor;
            }
        }

        private void ChangeWindowIcon(GuiSkinColor themeColor)
        {
            Uri iconUri;
            string sRelative;
            switch (themeColor)
            {
                case GuiSkinColor.Blue:
                case GuiSkinColor.Orange:
                case GuiSkinColor.Green:
				case GuiSkinColor.Red:
					// Formatting the enum inserts its name, so Orange selects the Images/Orange
					// folder and each colour needs its own folder holding WindowIcon.ico.
					sRelative = string.Format("pack://application:,,,/LEDControlApp;component/Images/{0}/WindowIcon.ico", themeColor);
					iconUri = new Uri(sRelative, UriKind.RelativeOrAbsolute);                    
					break;
                // Reached for NumberFields or any cast integer outside 0 to 3.
                default:
                    iconUri = new Uri("pack://application:,,,/LEDControlApp;component/Images/Blue/WindowIcon.ico", UriKind.RelativeOrAbsolute);
                    break;
            }
            Icon = BitmapFrame.Create(iconUri);
        }

        private void ChangeHeaderLogoImage(GuiSkinColor themeColor)
        {
            Uri headerUri;
            string sRelative;
            switch (themeColor)
            {
                case GuiSkinColor.Blue:
                case GuiSkinColor.Orange:
                case GuiSkinColor.Green:
				case GuiSkinColor.Red:
					// Same name-based folder choice as ChangeWindowIcon, here for header_logo.jpg.
					sRelative = string.Format("pack://application:,,,/LEDControlApp;component/Images/{0}/header_logo.jpg", themeColor);
					headerUri = new Uri(sRelative, UriKind.RelativeOrAbsolute);
                    break;
                default:
                    headerUri = new Uri("pack://application:,,,/LEDControlApp;component/Images/Blue/header_logo.jpg", UriKind.RelativeOrAbsolute);
                    break;
            }
            headerLogoImage.Source = BitmapFrame.Create(headerUri);
        }

        /// <summary>
        /// Lets Dispatcher.Invoke call the three single-argument skin methods with one argument
        /// array.
        /// </summary>
        private delegate void OnChangeToolChainSkin(GuiSkinColor newThemeColor);
        /// <summary>
        /// Raised by GuiSkinInfo after StartNotification; it re-reads the colour and, only if it
        /// differs from ThemeColor, reapplies accent, icon and logo, swallowing any exception so
        /// the current skin stays.
        /// </summary>
        private void HandleThemeColorChanged(object sender, EventArgs e)
        {
            GuiSkinColor newThemeColor;
            try
            {
                m_themeMgr.GetColor(out newThemeColor);

                if (ThemeColor == newThemeColor)
                {
                    return;
                }

                ThemeColor = newThemeColor;

                // Invoke runs each step synchronously on the window's dispatcher thread, which
                // owns these properties, and the three calls finish in order.
                Dispatcher.Invoke(new OnChangeToolChainSkin(ChangeSkin), new object[] { newThemeColor });

                Dispatcher.Invoke(new OnChangeToolChainSkin(ChangeWindowIcon), new object[] { newThemeColor });

                Dispatcher.Invoke(new OnChangeToolChainSkin(ChangeHeaderLogoImage), new object[] { newThemeColor });
            }
            catch (Exception)
            {
            }
        }

        //-- Multi-Language part start -- ////////////////////////////////////////////////////////////////////////////////
        private void InitLanguageResource()
        {
            // The guard means the manager and its event subscription are created only once, even
            // if this runs again.
            if (m_cultureMgr == null)
            {
                m_cultureMgr = new MultiLanguagePath();
                m_cultureMgr.MultiLanguageChanged += HandleMultiLanguageChanged;
                m_cultureMgr.StartNotification();
            }

            LoadLanguageResource();
        }


        // [List of XMLFiles by LEDControlApp]
        //  Data-ID ...NA
        //  XML-File  0=>LED.xml
        private void LoadLanguageResource()
        {
            // A fresh MultiLanguagePath reads the current language, and the matching text is
            // loaded from LED.xml into this window.
            string strLanguage = string.Empty;
            MultiLanguagePath cultureMgr = new MultiLanguagePath();
            MultiLanguageResource languageResource = new MultiLanguageResource(this, "Multilanguage", "_xmlLanguage", "Language", "LED.xml");

            cultureMgr.GetLanguage(out strLanguage);
            languageResource.LoadResource(strLanguage, true);
        }

        private void HandleMultiLanguageChanged(object sender, EventArgs e)
        {
            try
            {
                // BeginInvoke queues the work on the application dispatcher without waiting, and
                // the text is reloaded before the flow direction is updated, both on the UI
                // thread.
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                {
                    LoadLanguageResource();
                    HandleLanguageChangedForFlowDirection();
                }));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Reads the language from m_cultureMgr, which exists once InitLanguageResource has run,
        /// and ignores a null or empty result.
        /// </summary>
        private void HandleLanguageChangedForFlowDirection()
        {
            string strOri;
            m_cultureMgr.GetLanguage(out strOri);
            if (string.IsNullOrEmpty(strOri))
            {
                return;
            }
            HandleLanguageChangedForFlowDirection(strOri);              
        }

        /// <summary>
        /// Only a supported language changes the layout, and an empty or unsupported code leaves
        /// FlowDirection as it is.
        /// </summary>
        private void HandleLanguageChangedForFlowDirection(string languageAbbreviation)
        {
            MultiLanguagePath _cultureMgr;
            FlowDirection sFlowDirection = FlowDirection.LeftToRight;

            if (string.IsNullOrEmpty(languageAbbreviation))
            {
                return;
            }

            _cultureMgr = new MultiLanguagePath();
            if (!_cultureMgr.IsSupport(languageAbbreviation))
            {
                return;
            }

            sFlowDirection = (_cultureMgr.IsFlowDirectionRightToLeft(languageAbbreviation) ? FlowDirection.RightToLeft : FlowDirection.LeftToRight);

            if (this.FlowDirection != sFlowDirection)
            {
                this.FlowDirection = sFlowDirection;
            }
        }


        //-- Multi-Language part end -- ////////////////////////////////////////////////////////////////////////////////
    }

}
