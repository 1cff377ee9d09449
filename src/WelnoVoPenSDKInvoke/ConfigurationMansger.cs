/*
 * Keeps the paired-pen list and the BLE flag in an XML file under the roaming application-data
 * folder, creating the file with defaults when it is missing. InitConfigureData,
 * WriteConfigureData and ResetBoundPen each reload the file into the shared static XmlDocument and
 * work on the BoundPen children of root; the last two save as soon as they change a slot.
 * EnabledBLE reads and writes through a separate XDocument load instead. Addresses are stored as
 * decimal text, and a slot holding 0 counts as free.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;

namespace WelnoVoPenSDKInvoke
{
    /// <summary>
    /// XMLファイル操作機能
    /// </summary>
    public static class ConfigurationMansger
    {
        private static string ConfigureFilePath
        {
            get
            {
                // Each access checks for the folder, creates it if missing, and then appends the
                // file name.
                string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\WelnovoPen\\");
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                path += "configuration.xml";
                return path;
            }
        }
        /// <summary>
        /// configuration.xmlファイル操作管理    
        /// </summary>
        private static XmlDocument xmlDoc = new XmlDocument();
        /// <summary>
        /// ファイルルートフォルダのノード
        /// </summary>
        private static XmlNode RootNode = null;
        /// <summary>
        /// ルートフォルダのノード
        /// </summary>
        private static readonly string RootNodeName = "root";
        /// <summary>
        /// 子フォルダのノード
        /// </summary>
        private static readonly string ChildNodeName = "BoundPen";
        /// <summary>
        /// ブルートゥースアドレスノード
        /// </summary>
        private static readonly string BluetoothAddressNodeName = "BluetoothAddress";
        /// <summary>
        /// ユーザーIDノード
        /// </summary>
        private static readonly string UserIDNodeName = "UserID";
        /// <summary>
        /// BLEノードが接続されております
        /// </summary>
        private static readonly string EnabledBLENodeName = "enabledBLE";
        /// <summary>
        /// BLEが有効になっているかどうか
        /// </summary>
        public static bool EnabledBLE
        {
            get
            {
                string text = ReadValue(EnabledBLENodeName);
                // This is an exact, case-sensitive match with "True", the text the setter writes;
                // a missing node reads as an empty string and gives false.
                if (text == bool.TrueString)
                {
                    return true;
                }
                else
                    return false;
            }
            set
            {
                WriteValue(EnabledBLENodeName, value.ToString());
            }
        }
        /// <summary>
        /// コンピュータ上でのconfigureの内容を読み込みにファイル
        /// </summary>
        private static void LoadConfigurationFile()
        {
            if (!File.Exists(ConfigureFilePath))
            {
                CreateFile();
            }
            // Loading replaces whatever CreateFile left in xmlDoc with the saved file. RootNode
            // stays null if the file has no root element, and callers then return without doing
            // any work.
            xmlDoc.Load(ConfigureFilePath);
            RootNode = xmlDoc.SelectSingleNode(RootNodeName);
        }
        /// <summary>
        /// ユーザーフォルダの生成やその他のnodeの作成
        /// </summary>
        private static void CreateFile()
        {
            XmlNode xmldecl;
            XmlElement xmlelem;
            xmldecl = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", "");
            xmlDoc.AppendChild(xmldecl);

            XmlNode root = xmlDoc.CreateElement(RootNodeName);
            xmlDoc.AppendChild(root);

            XmlElement isEnabled = xmlDoc.CreateElement(EnabledBLENodeName);
            isEnabled.InnerText = bool.FalseString;
            root.AppendChild(isEnabled);

            // Three BoundPen slots, each with address 0 and an empty UserID, set how many pens the
            // file can hold.
            for (int i = 0; i < 3; i++)
            {
                xmldecl = xmlDoc.CreateNode(XmlNodeType.Element, ChildNodeName, null);
                root.AppendChild(xmldecl);

                xmlelem = xmlDoc.CreateElement(BluetoothAddressNodeName);
                xmlelem.InnerText = 0 + "";
                xmldecl.AppendChild(xmlelem);

                xmlelem = xmlDoc.CreateElement(UserIDNodeName);
                xmlelem.InnerText = "";
                xmldecl.AppendChild(xmlelem);
            }
            xmlDoc.Save(ConfigureFilePath);
        }
        /// <summary>
        /// スキズペンの現在の保存と入力した構成の初期化
        /// </summary>
        public static void InitConfigureData()
        {
            LoadConfigurationFile();
            XmlElement xmlRoot = RootNode as XmlElement;
            if (xmlRoot == null)
            {
                return;
            }
            XmlNodeList childNodeList = xmlRoot.GetElementsByTagName(ChildNodeName);
            foreach (XmlElement childNode in childNodeList)
            {
                // UInt64.Parse throws on text that is not a decimal number, such as an empty
                // address. Slots holding 0 are skipped, so only filled slots reach
                // WelnovoPenBoundDictonary.
                UInt64 btAddress = UInt64.Parse(childNode.GetElementsByTagName(BluetoothAddressNodeName)[0].InnerText);
                string userID = childNode.GetElementsByTagName(UserIDNodeName)[0].InnerText;
                if (btAddress != 0)
                {
                    WelnovoPenBoundDictonary.Add(btAddress, userID);
                }
            }
        }

        /// <summary>
        /// スキズペンの構成は、現在の周辺機器のデータです
        /// </summary>
        /// <param name="bluetothAddress"></param>
        /// <param name="userID"></param>
        public static void WriteConfigureData(string bluetothAddress, string userID)
        {
            LoadConfigurationFile();
            XmlElement xmlRoot = RootNode as XmlElement;
            if (xmlRoot == null)
            {
                return;
            }
            XmlNodeList childNodeList = xmlRoot.GetElementsByTagName(ChildNodeName);
            // The address goes into the first slot whose address is 0, and the file is saved. An
            // address already present is not searched for, so writing it twice fills two slots;
            // with all three slots taken, nothing is written.
            for (int i = 0; i < childNodeList.Count; i++)
            {
                XmlElement childNode = childNodeList[i] as XmlElement;
                UInt64 dbbtAddress = UInt64.Parse(childNode.GetElementsByTagName(BluetoothAddressNodeName)[0].InnerText);
                if (dbbtAddress == 0)
                {
                    // The address is stored as given, so it must be decimal text for the parse in
                    // InitConfigureData to succeed later.
                    childNode.GetElementsByTagName(BluetoothAddressNodeName)[0].InnerText = bluetothAddress;
                    childNode.GetElementsByTagName(UserIDNodeName)[0].InnerText = userID;
                    xmlDoc.Save(ConfigureFilePath);
                    break;
                }
            }
        }
        /// <summary>
        /// スキズペンにユーザー名、ユーザーIDを削除する現在のすべてのユーザーが、
        /// </summary>
        /// <param name="bluetothAddress"></param>
        public static void ResetBoundPen(string bluetothAddress)
        {
            LoadConfigurationFile();
            XmlElement xmlRoot = RootNode as XmlElement;
            if (xmlRoot == null)
            {
                return;
            }
            XmlNodeList childNodeList = xmlRoot.GetElementsByTagName(ChildNodeName);
            for (int i = 0; i < childNodeList.Count; i++)
            {
                XmlElement childNode = childNodeList[i] as XmlElement;
                string dbbtAddress = childNode.GetElementsByTagName(BluetoothAddressNodeName)[0].InnerText;
                // This is a plain string comparison, so the text must match the stored digits
                // exactly; only the first matching slot is reset to 0 with an empty UserID.
                if (dbbtAddress == bluetothAddress)
                {
                    childNode.GetElementsByTagName(BluetoothAddressNodeName)[0].InnerText = "0";
                    childNode.GetElementsByTagName(UserIDNodeName)[0].InnerText = "";
                    xmlDoc.Save(ConfigureFilePath);
                    break;
                }
            }
        }
        private static string ReadValue(string key)
        {
            if (!File.Exists(ConfigureFilePath))
            {
                // A missing file is created through InitConfigureData; a fresh file has only zero
                // slots, so no pens are added.
                InitConfigureData();
            }
            string ret = "";
            XDocument xDoc = XDocument.Load(ConfigureFilePath);
            // Returns the value of the first element named key anywhere below the root, or an
            // empty string when none exists.
            foreach (XElement xEle in xDoc.Root.Descendants(key))
            {
                ret = xEle.Value.ToString();
                return ret;
            }
            return ret;
        }

        private static void WriteValue(string key, string value)
        {
            if (!File.Exists(ConfigureFilePath))
            {
                InitConfigureData();
            }
            XDocument doc = XDocument.Load(ConfigureFilePath);
            // Every element named key gets the value, with a save after each one; when none
            // exists, the file is left unchanged.
            foreach (XElement xEle in doc.Root.Descendants(key))
            {
                xEle.Value = value;
                doc.Save(ConfigureFilePath);
            }
        }
    }

}
