/*
 * Collects the material values from the request's step entries, joins them into one name and
 * applies it to a part's configuration when the material library file lists that name. The method
 * reads the library on each call and checks the document's file extension first, so assemblies
 * never get a material. A false result with an empty msg means nothing was applied and no lookup
 * error was reported.
 */
using Auto3dBuilderServer.tools;
using SolidWorks.Interop.sldworks;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Auto3dBuilderServer.core.function
{

    class SetMetrial
    {
        /// <summary>
        /// 设置材质
        /// </summary>
        public bool setMetrial(JsonObject inputParams, out string msg, out string showMaterialName, string matLibPath, string confName, ModelDoc2 modelDoc)
        {
            msg = "";
            showMaterialName = "";
            List<string> matList = new List<string>();
            // Each entry in inputParams holds a "step" array, and only its items whose driveType
            // is "material" contribute a value, in entry then step order.
            for (int i = 0; i < inputParams.Length; i++)
            {
                JsonObject item = inputParams[i]["step"];
                for (int j = 0; j < item.Length; j++)
                {
                    if (item[j]["driveType"].Text() == "material")
                    {
                        matList.Add(item[j]["value"].Text());
                    }
                }
            }
            if (matList.Count > 0)
            {
                // Several values form a single name, for example "Steel" and "Red" become
                // "Steel-Red", and that whole string must exist in the library.
                showMaterialName = string.Join("-", matList.ToArray());
            }
            else
            {
                // No material steps leaves both out strings empty.
                return false;
            }
            // Assemblies are rejected before the library is read, and msg stays empty.
            if (isSldAsm(modelDoc))
            {
                return false;
            }
            else
            {
                PartDoc partModelDoc = (PartDoc)modelDoc;
                // Exact, case-sensitive match against the library's material names.
                if (!Sldmat(matLibPath).Contains(showMaterialName))
                {
                    msg = showMaterialName + "材质不存在.";
                    return false;
                }
                else
                {
                    // Applies only to the configuration named by confName.
                    partModelDoc.SetMaterialPropertyName2(confName, matLibPath, showMaterialName);
                    return true;
                }
            }
        }
        /// <summary>
        /// 获取材质列表
        /// </summary>
        private List<string> Sldmat(string matLibPath)
        {
            List<string> list = new List<string>();
            XmlDocument doc = new XmlDocument();
            // Disables external entity resolution while loading the library file.
            doc.XmlResolver = null;
            doc.Load(matLibPath);
            // Only classification elements directly under the document's last child are searched,
            // and only material elements directly under those.
            XmlNodeList classifications = doc.LastChild.SelectNodes("classification");
            foreach (XmlNode item in classifications)
            {
                XmlNodeList materials = item.SelectNodes("material");
                foreach (XmlNode material in materials)
                {
                    string name = material.Attributes["name"].Value;
                    list.Add(name);
                }
            }
            return list;
        }
        /// <summary>
        /// 判断是否是装配体
        /// </summary>
        private bool isSldAsm(ModelDoc2 modelDoc)
        {
            // Uses the text after the first dot as the extension. A path with no dot makes
            // strList[1] throw.
            FileInfo fileInfo = new FileInfo(modelDoc.GetPathName());
            string[] strList = fileInfo.Name.Split('.');
            string fileName = strList[0];
            string suffix = strList[1];
            if (suffix.ToUpper() == "SLDASM")
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
