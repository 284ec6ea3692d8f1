/*
 * Reads and writes small XML files in the program path folder. Create and Read handle one key
 * under Root/Item; Read recreates ini.xml with a new GUID userId whenever the key cannot be read.
 * CreateMark and ReadMark store Guid, Title and Version under Root and load them into Cache,
 * splitting Title into title and Mark. CreatePreViewCache and ReadPreViewCache store one key under
 * Root and return "999" when it is missing. Each writer deletes the old file first and writes a
 * new one.
 */
using System;
using System.Text;
using System.Xml;
using System.Windows.Forms;

namespace sw_fa_prod_selector_online.Common.Extend {
    public class XmlHelepr {
        private static readonly ProgramPathHelper _programPathHelper = new ProgramPathHelper();

        public static void Create(string fileName, string key, string val) {
            // Cache.UserId is set before the write, so it holds val even if the file cannot be
            // written.
            Cache.UserId = val;
            try {
                FileHelper.FileDelete(_programPathHelper.GetProgramPath() + "\\" + fileName);

                XmlTextWriter writer = new XmlTextWriter(_programPathHelper.GetProgramPath() + "\\" + fileName, Encoding.UTF8);
                writer.Formatting = System.Xml.Formatting.Indented;
                writer.WriteStartDocument();//生成xml开头
                writer.WriteStartElement("Root");//生成根节点

                writer.WriteStartElement("Item");

                writer.WriteElementString(key, val);
                // This closes Item only; XmlTextWriter.Close completes the still-open Root, giving
                // Root/Item/key.
                writer.WriteEndElement();

                writer.Close();
            } catch (Exception ex) {
                LogHelper.WriteLog("XmlHelepr", "Creat-" + fileName + ":" + ex.Message, ex);
            }
        }

        public static string Read(string fileName, string key) {
            try {
                if (FileHelper.FileExistsWithBool(_programPathHelper.GetProgramPath() + "\\" + fileName)) {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.Load(_programPathHelper.GetProgramPath() + "\\" + fileName);
                    // Finds the element anywhere in the document; the first match is used.
                    var nodes = xmlDoc.GetElementsByTagName(key);
                    if (nodes.Count > 0) {
                        return nodes[0].InnerText;
                    }
                    //返回失败，重新生成xml文件
                    var guid = Guid.NewGuid().ToString();
                    // The regenerated file is always ini.xml with key userId, whatever fileName
                    // and key were passed; Create also puts the new GUID into Cache.UserId.
                    Create("ini.xml", "userId", guid);
                    return guid;
                }
                //未找到，重新生成xml文件
                var guid1 = Guid.NewGuid().ToString();
                Create("ini.xml", "userId", guid1);
                return guid1;
            } catch (Exception ex) {
                LogHelper.WriteLog("XmlHelepr", "Read:" + ex.Message, ex);
                //返回失败，重新生成xml文件
                var guid = Guid.NewGuid().ToString();
                Create("ini.xml", "userId", guid);
                return guid;
            }
        }

        public static void CreateMark(string fileName, string guid, string title, string version) {
            try {
                FileHelper.FileDelete(_programPathHelper.GetProgramPath() + "\\" + fileName);

                XmlTextWriter writer = new XmlTextWriter(_programPathHelper.GetProgramPath() + "\\" + fileName, Encoding.UTF8);
                writer.Formatting = System.Xml.Formatting.Indented;
                writer.WriteStartDocument();//生成xml开头
                writer.WriteStartElement("Root");//生成根节点

                // These three elements sit directly under Root, with no Item wrapper.
                writer.WriteElementString("Guid", guid);
                writer.WriteElementString("Title", title);
                writer.WriteElementString("Version", version);
                writer.WriteEndElement();

                writer.Close();
            } catch (Exception ex) {
                LogHelper.WriteLog("XmlHelepr", "CreatMark-" + fileName + ":" + ex.Message, ex);
            }
        }

        public static void ReadMark(string fileName) {
            try {
                if (FileHelper.FileExistsWithBool(_programPathHelper.GetProgramPath() + "\\" + fileName)) {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.Load(_programPathHelper.GetProgramPath() + "\\" + fileName);
                    // A file without a Root element makes this throw, which is logged and leaves
                    // Cache unchanged.
                    var rootNodeList = xmlDoc.SelectSingleNode("Root").ChildNodes;
                    foreach (XmlNode node in rootNodeList) {
                        var itemName = node.Name;
                        var itemText = node.InnerText;

                        switch (itemName) {
                            case "Guid":
                                Cache.Guid = itemText;
                                break;
                            case "Title":
                                // Example: "Name/X" sets Title "Name" and Mark "X"; "Name" or
                                // "A/B/C" does not split into two parts, so the whole text becomes
                                // Title and Mark is left as it was.
                                var titleArr = itemText.Split('/');
                                if (titleArr.Length == 2) {
                                    Cache.Mark = titleArr[1];
                                    Cache.Title = titleArr[0];
                                } else {
                                    Cache.Title = itemText;
                                }
                                break;
                            case "Version":
                                Cache.Version = itemText;
                                break;
                            default:
                                break;
                        }
                    }
                }
            } catch (Exception ex) {
                LogHelper.WriteLog("XmlHelepr", "ReadMark:" + ex.Message, ex);
            }
        }

        public static void CreatePreViewCache(string fileName, string key, string val) {
            try {
                FileHelper.FileDelete(_programPathHelper.GetProgramPath() + "\\" + fileName);

                XmlTextWriter writer = new XmlTextWriter(_programPathHelper.GetProgramPath() + "\\" + fileName, Encoding.UTF8);
                writer.Formatting = System.Xml.Formatting.Indented;
                writer.WriteStartDocument();//生成xml开头
                writer.WriteStartElement("Root");//生成根节点

                writer.WriteElementString(key, val);
                writer.WriteEndElement();

                writer.Close();
            } catch (Exception ex) {
                LogHelper.WriteLog("XmlHelepr", "Creat-" + fileName + ":" + ex.Message, ex);
            }
        }

        public static string ReadPreViewCache(string fileName, string key) {
            try {
                if (FileHelper.FileExistsWithBool(_programPathHelper.GetProgramPath() + "\\" + fileName)) {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.Load(_programPathHelper.GetProgramPath() + "\\" + fileName);
                    var rootNodeList = xmlDoc.SelectSingleNode("Root").ChildNodes;
                    // Only Root's first child is checked: it returns its text when its name is key
                    // and "999" otherwise. A file with no children, or a missing file, falls
                    // through to the final "999".
                    foreach (XmlNode node in rootNodeList) {
                        var itemName = node.Name;
                        var itemText = node.InnerText;

                        if (itemName == key) {
                            return itemText;
                        }
                        return 999.ToString();
                    }
                }
            } catch (Exception ex) {
                LogHelper.WriteLog("XmlHelepr", "Read:" + ex.Message, ex);
            }

            return 999.ToString();
        }
    }
}
