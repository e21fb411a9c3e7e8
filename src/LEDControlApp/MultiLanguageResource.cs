namespace LEDControlApp
{
	using System;
	using System.IO;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Data;
	using System.Xml;

	/// <summary>
	/// This class is used to retrieve string for display according to selected language
	/// </summary>
	public class MultiLanguageResource : MultiLanguage
	{
        #region Constants
        private const string STR_NODE_ROOT_NAME = "Multilanguage";

        private const string STR_MESSAGE_TYPE_GENERAL = "Message";

        private const string STR_MESSAGE_TYPE_ERROR = "ErrorMessage";

        private const string STR_MESSAGE_TYPE_MISCELLANY = "Miscellany";

        private const string STR_LANGUAGE_RESOURCE_NAME = "_xmlLanguage";
        #endregion

        #region Declarations
        FrameworkElement m_userControl;
        #endregion

        #region Properties
        public string FileName { get; set; } // Name of language data file

        public string FolderName { get; set; } // Name of language folder

        public string RootElementName { get; set; } // Name of language root element

        public string XmlDataProviderResourceKey { get; set; } // Name of xml data provider
        #endregion

        #region Member Functions
        /// <summary>
        /// Older version of constructor
        /// </summary>
        /// <param name="currentWindow">Window or customer control that use this instance</param>
        public MultiLanguageResource(FrameworkElement currentWindow) : base()
        {

            InitData(currentWindow, STR_NODE_ROOT_NAME, STR_LANGUAGE_RESOURCE_NAME, 
                    STR_LANGUAGE_FOLDER_NAME, STR_LANGUAGE_FILE_NAME);
        }

        /// <summary>
        /// General constructor
        /// </summary>
        /// <param name="currentWindow">Window or customer control that use this instance</param>
        /// <param name="rootElementName">Name of language root element</param>
        public MultiLanguageResource(FrameworkElement currentWindow, string rootElementName)
            : base()
        {
            InitData(currentWindow, rootElementName, STR_LANGUAGE_RESOURCE_NAME, 
                    STR_LANGUAGE_FOLDER_NAME, STR_LANGUAGE_FILE_NAME);
        }

        /// <summary>
        /// General constructor
        /// </summary>
        /// <param name="currentWindow">Window or customer control that use this instance</param>
        /// <param name="rootElementName">Name of language root element</param>
        /// <param name="xmlDataProviderResourceKey">Name of xml data provider</param>
        public MultiLanguageResource(FrameworkElement currentWindow, string rootElementName, string xmlDataProviderResourceKey)
            : base()
        {
            InitData(currentWindow, rootElementName, xmlDataProviderResourceKey, 
                    STR_LANGUAGE_FOLDER_NAME, STR_LANGUAGE_FILE_NAME);
        }

        /// <summary>
        /// General constructor
        /// </summary>
        /// <param name="currentWindow">Window or customer control that use this instance</param>
        /// <param name="rootElementName">Name of language root element</param>
        public MultiLanguageResource(FrameworkElement currentWindow, string rootElementName, 
                            string xmlDataProviderResourceKey, string languageFolderName, string languageFileName)
            : base()
        {
            InitData(currentWindow, rootElementName, xmlDataProviderResourceKey, languageFolderName, languageFileName);
        }

        /// <summary>
        /// Retrieved string for display accoring to language type
        /// </summary>
        /// <param name="pDisplayText">String for display</param>
        public void GetString(MessageType messageType, string textNodeName, out string pDisplayText)
        {
            string typeNodeName = string.Empty;
            pDisplayText = textNodeName;
            
            if (m_userControl == null)
            {
                return;
            }
            
            if (RootElementName.Length == 0)
                return;

            if (textNodeName.Length == 0)
                return;
            
            switch (messageType)
            {
            	case MessageType.Notifications: //一般文字訊息
                    typeNodeName = STR_MESSAGE_TYPE_GENERAL;
                    break;
                
                case MessageType.Errors: //錯誤
                    typeNodeName = STR_MESSAGE_TYPE_ERROR;
                    break;
                
                case MessageType.Miscellany: //雜項應用程式訊息
                    typeNodeName = STR_MESSAGE_TYPE_MISCELLANY;
                    break;
                
                default:
                    pDisplayText = textNodeName;
                    return;
            }

            if (typeNodeName.Length == 0)
                return;

            this.RetrieveStringFromResource(RootElementName, typeNodeName, textNodeName, out pDisplayText);           
        }

        /// <summary>
        /// Retrieved string for display accoring to language type
        /// </summary>
        /// <param name="messageType">Type of message for display</param>
        /// <param name="textNodeName">Name of node for inspect string</param>
        /// <param name="defaultDisplayText">Default string for display</param>
        /// <param name="pDisplayText">String for display</param>
        public void GetString(MessageType messageType, string textNodeName, string defaultDisplayText, out string pDisplayText)
        {
            // Retrieve string from language file
            this.GetString(messageType, textNodeName, out pDisplayText);

            // Examine need to use default string
            if (defaultDisplayText == null || defaultDisplayText.Length == 0)
                return;

            // Examine existing of string in language file
            if (pDisplayText != textNodeName)
                return;

            pDisplayText = defaultDisplayText;
        }
        
        /// <summary>
        /// Retrieved string for display accoring to language type
        /// </summary>
        /// <param name="textNodePath">Path of node for inspect string</param>
        /// <param name="pDisplayText">String for display</param>
        public void GetString(string textNodePath, out string pDisplayText)
        {
            string rootNodeName = string.Empty;
            string typeNodeName = string.Empty;
            string[] subString = null;
            
            typeNodeName = string.Empty;
            pDisplayText = typeNodeName;

            if (m_userControl == null)
            {
                return;
            }
            
            if (RootElementName.Length == 0)
                return;

            if (textNodePath.Length == 0)
                return;

            subString = textNodePath.Split('/');
            if (subString.Count() < 2)
                return;
           
            rootNodeName = subString[0];
            for (int index = 1; index < subString.Count(); ++index)
            {
                if (index == 1)
                {
                    typeNodeName = subString[index];
                }
                else
                {
                    typeNodeName += "/" + subString[index];
                }
            }
            
            this.RetrieveStringFromResource(RootElementName, rootNodeName, typeNodeName, out pDisplayText);
        }

        /// <summary>
        /// Retrieved string for display accoring to language type
        /// </summary>
        /// <param name="textNodePath">Path of node for inspect string</param>
        /// <param name="defaultDisplayText">Default string for display</param>
        /// <param name="pDisplayText">String for display</param>
        public void GetString(string textNodePath, string defaultDisplayText, out string pDisplayText)
        {
            // Retrieve string from language file
            this.GetString(textNodePath, out pDisplayText);

            // Examine need to use default string
            if (defaultDisplayText == null || defaultDisplayText.Length == 0)
                return;

            // Examine existing of string in language file
            if (textNodePath.IndexOf(pDisplayText) == -1)
                return;

            pDisplayText = defaultDisplayText;
        }

        /// <summary>
        /// Load language resource and set up the xml file path for retrieving resource
        /// </summary>
        /// <param name="culture">Language type</param>
        /// <param name="bAsynchronous">Asynchronous for execute</param>
        public void LoadResource(string culture, bool bAsynchronous)
        {
            string pFilePath = string.Empty;

            if (m_userControl == null)
            {
                return;
            }
            
            if (XmlDataProviderResourceKey.Length == 0)
                return;
            
            if (FileName.Length == 0)
                return;

            if (FolderName.Length == 0)
                return;

            if (!base.ExamineLanguageSupport(culture))
                return;
            
            this.RetrieveLanguageFilePath(FolderName, culture, FileName, out pFilePath);

			if (string.IsNullOrEmpty(pFilePath) || !File.Exists(pFilePath))
            {				
				culture = STR_DEFAULT_LANGUAGE;			
            	this.RetrieveLanguageFilePath(FolderName, culture, FileName, out pFilePath);
            }			

            XmlDataProvider dataProvider = m_userControl.FindResource(XmlDataProviderResourceKey) as XmlDataProvider;
            dataProvider.IsInitialLoadEnabled = true;
            dataProvider.IsAsynchronous = bAsynchronous;
            dataProvider.Source = new Uri(pFilePath, UriKind.RelativeOrAbsolute);
        }

        /// <summary>
        /// Examine existing of language resource
        /// </summary>
        /// <param name="culture">Language type</param>
        /// <returns></returns>
        public bool IsResourceFileExist(string culture)
        {
            bool bResult = false;
            string pFilePath = string.Empty;

            if (m_userControl == null)
            {
                return bResult;
            }

            if (XmlDataProviderResourceKey.Length == 0)
                return bResult;

            if (FileName.Length == 0)
                return bResult;

            if (FolderName.Length == 0)
                return bResult;

            if (!base.ExamineLanguageSupport(culture))
                return bResult;
            
            this.RetrieveLanguageFilePath(FolderName, culture, FileName, out pFilePath);
            bResult = File.Exists(pFilePath);

            return bResult;
        }

        /// <summary>
        /// Retrieve XmlDataProvider from Resource dictionary
        /// </summary>
        /// <returns>XmlDataProvider object</returns>
        public XmlDataProvider FindXmlDataProvider()
        {
            XmlDataProvider result = null;

            if (m_userControl == null)
            {
                return result;
            }

            if (XmlDataProviderResourceKey.Length == 0)
                return result;

            result = m_userControl.FindResource(XmlDataProviderResourceKey) as XmlDataProvider;

            return result;
        }
        #endregion

        #region Non-Interface functions
        /// <summary>
        /// Initial member data
        /// </summary>
        private void InitData(FrameworkElement currentWindow, string rootElementName, string xmlDataProviderResourceKey,
								string languageFolderName, string languageFileName)
        {
            m_userControl = null;
            m_userControl = currentWindow; // Reference to the user control or window in which this class is being used
            RootElementName = rootElementName;
            XmlDataProviderResourceKey = xmlDataProviderResourceKey;
            FolderName = languageFolderName;
            FileName = languageFileName;
        }

        /// <summary>
        /// Retrieve string from resource and algorithm assuming one type name and one text name
        /// </summary>
        /// <param name="rootNodeName">Root node name</param>
        /// <param name="typeNodeName">Type node name</param>
        /// <param name="textNodeName">Text node name</param>
        /// <param name="pDisplayText">String for display</param>
        private void RetrieveStringFromResource(string rootNodeName, string typeNodeName, string textNodeName, out string pDisplayText)
        {
            string xPath = string.Empty;

            // Set the default string for return string
            pDisplayText = textNodeName;

            if (rootNodeName.Length == 0)
                return;

            if (typeNodeName.Length == 0)
                return;

            if (textNodeName.Length == 0)
                return;

            if (XmlDataProviderResourceKey.Length == 0)
                return;
            
            try
            {
                XmlDataProvider dataProvider = m_userControl.FindResource(XmlDataProviderResourceKey) as XmlDataProvider;
                if (dataProvider.Document == null)
                {
                    pDisplayText = textNodeName;
                    return;
                }
                
                XmlDocument xmlDoc = dataProvider.Document as XmlDocument;
                xPath = String.Format("{0}/{1}/{2}", rootNodeName, typeNodeName, textNodeName);
                pDisplayText = xmlDoc.SelectSingleNode(xPath).InnerText;
                if (pDisplayText.Length == 0)
                {
                    pDisplayText = textNodeName;
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion
	}
}
