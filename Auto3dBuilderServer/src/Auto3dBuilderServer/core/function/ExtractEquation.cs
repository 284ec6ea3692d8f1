/*
 * Reads the equations of an open SolidWorks part or assembly into Json records, then deletes those
 * equations from the models. For a part, SldprtEquations reads the free variables once through
 * Equations and one record per configuration through Config. It then deletes every equation in
 * each configuration, recolours the part and shows the configuration that was active on entry. For
 * an assembly, SldasmEquations groups the root's children by base name and opens each matching
 * .sldprt under the process's working folder once per assembly configuration to collect the same
 * records. deletSldasmEquation then reopens those parts to delete their equations, so extraction
 * must run before deletion.
 */
using System;
using AlnoTo;
using System.Collections.Generic;
using System.IO;
using Auto3dBuilderServer.tools;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace Auto3dBuilderServer.core.function
{
    internal class ExtractEquation
    {
        private SldWorks swApp;
        /// <summary>
        /// Supplies the sub-model folder prefix used to build part paths and the SWedition value
        /// that chooses how a part is activated.
        /// </summary>
        private CADBuilderConfig config;
        /// <summary>
        /// Becomes part of each sub-model path, between "swx" and the VC~~ folder.
        /// </summary>
        private int processId;
        /// <summary>
        /// Read only by subConfigName, which searches its active configuration's root component for
        /// a child's referenced configuration.
        /// </summary>
        private ModelDoc2 modelDoc;

        public ExtractEquation(SldWorks swApp, CADBuilderConfig config, int processId, ModelDoc2 modelDoc)
        {
            this.swApp = swApp;
            this.config = config;
            this.processId = processId;
            this.modelDoc = modelDoc;
        }

        /// <summary>
        /// 提取配置数据
        /// </summary>
        /// <param name="swDoc"></param>
        /// <param name="parentConfiguration"></param>
        /// <param name="subConfig"></param>
        /// <returns></returns>
        public Json Config(ModelDoc2 swDoc, string parentConfiguration, string subConfig)
        {
            // Builds one configuration record. Equations whose left side names a dimension with
            // '@' go to equations, with their value and dimension type. Suppression rules go to
            // features. Free variables are left to Equations.
            EquationMgr equationMgr = swDoc.GetEquationMgr();
            int count = equationMgr.GetCount();
            List<Json> featureList = new List<Json>();
            List<Json> equationList = new List<Json>();
            Json configJson = new Json();

            for (int i = 0; i < count; i++)
            {
                var equationText = equationMgr.Equation[i];
                // Entries for which the manager's indexer returns true are skipped, here and in
                // Equations alike.
                if (!equationMgr[i])
                {
                    // Only a dimension has '@' in the name on the left; a variable or rule may
                    // name a dimension on the right.
                    if (equationText.Split('=')[0].Contains("@") && !equationText.Contains("装饰螺纹线"))
                    {
                        Json equationJson = new Json();
                        var split = equationText.Split('=');
                        // For the text "D1@Sketch1" = 20 'note, removing the left side and '='
                        // leaves 20 'note. Cutting at the first apostrophe drops the trailing
                        // note, and removing spaces below gives 20. Replacing the prefix rather
                        // than taking split[1] keeps any later '=' inside the expression.
                        var equation = equationText.Replace(split[0] + "=", "").Split('\'')[0];
                        var equationName = split[0].Replace("\"", "").Replace(" ", "");
                        equationJson.addProperty("name", equationName);
                        // Reversed comparison operators are rewritten, so =< becomes <= and =>
                        // becomes >=.
                        equationJson.addProperty("numerical",
                            equation.Replace(" ", "").Replace("=<", "<=").Replace("=>", ">="));
                        // Value is read in whichever configuration the caller has shown, which is
                        // why every caller calls ShowConfiguration2 before Config.
                        equationJson.addProperty("estimate", equationMgr.Value[i]);
                        // The cleaned name is looked up as a model parameter so the dimension's
                        // GetType result can be stored under unit.
                        Dimension dimension = (Dimension) swDoc.Parameter(equationName);
                        equationJson.addProperty("unit", dimension.GetType());
                        equationList.Add(equationJson);
                    }
                    else
                    {
                        // Suppression-state rules become feature records, parsed the same way as
                        // dimensions but with no unit.
                        if (equationText.Contains("suppressed") || equationText.Contains("unsuppressed"))
                        {
                            Json featureJson = new Json();
                            var split = equationText.Split('=');
                            var equation = equationText.Replace(split[0] + "=", "").Split('\'')[0];
                            featureJson.addProperty("name", split[0].Replace("\"", "").Replace(" ", ""));
                            featureJson.addProperty("numerical", equation.Replace(" ", "")
                                .Replace("=<", "<=").Replace("=>", ">="));
                            featureJson.addProperty("estimate", equationMgr.Value[i]);
                            featureList.Add(featureJson);
                        }
                    }
                }
            }

            // The two names are stored as given; SldprtEquations passes the same name for both.
            configJson.addProperty("parentConfiguration", parentConfiguration);
            configJson.addProperty("subConfig", subConfig);
            configJson.addProperty("features", featureList);
            configJson.addProperty("equations", equationList);
            return configJson;
        }


        public Json Equations(ModelDoc2 swDoc)
        {
            EquationMgr equationMgr = swDoc.GetEquationMgr();
            int count = equationMgr.GetCount();
            Json variableJson = new Json();
            List<Json> equationList = new List<Json>();
            for (int i = 0; i < count; i++)
            {
                var equationText = equationMgr.Equation[i];
                // Collects free variables into one list under variable. Every test reads the raw
                // text, so a left side with '@', or any mention of suppression anywhere in the
                // text, excludes the entry.
                if (!equationMgr[i])
                {
                    // Names without '@' on the left that are not suppression rules are treated as
                    // free variables, which are the same in every configuration.
                    if (!equationText.Split('=')[0].Contains("@") && !equationText.Contains("suppressed") && !equationText.Contains("unsuppressed"))
                    {
                        Json equationJson = new Json();
                        var split = equationText.Split('=');
                        var equation = equationText.Replace(split[0] + "=", "").Split('\'')[0];
                        equationJson.addProperty("name", split[0].Replace("\"", "").Replace(" ", ""));
                        equationJson.addProperty("numerical",
                            equation.Replace(" ", "").Replace("=<", "<=").Replace("=>", ">="));
                        equationJson.addProperty("estimate", equationMgr.Value[i]);
                        equationList.Add(equationJson);
                    }
                }
            }

            variableJson.addProperty("variable", equationList);
            return variableJson;
        }

        /// <summary>
        /// 提取sldprt文件方程式参数
        /// </summary>
        /// <param name="swDoc"></param>
        /// <returns></returns>
        public List<Json> SldprtEquations(ModelDoc2 swDoc)
        {
            // Saved so the part is shown in its starting configuration again after extraction and
            // deletion have switched through all of them.
            var activeConfigurationName = swDoc.IGetActiveConfiguration().Name;
            string configurationName;
            string subConfigurationName;
            List<Json> list = new List<Json>();
            List<Json> configList = new List<Json>();
            Json jsonInterface = new Json();
            // Variables are read once, in the configuration active on entry.
            Json json = Equations(swDoc);
            var configurationNames = swDoc.GetConfigurationNames();
            for (int j = 0; j < swDoc.GetConfigurationCount(); j++)
            {
                configurationName = configurationNames[j];
                subConfigurationName = configurationName;
                // Each configuration is shown before Config so the evaluated values belong to it.
                swDoc.ShowConfiguration2(subConfigurationName);
                Json configJson = Config(swDoc, configurationName, subConfigurationName);
                configList.Add(configJson);
            }

            json.addProperty("config", configList);
            // A part gives a single interface entry with an empty interface name and driveType
            // model. Its params hold variable plus the per-configuration list under config.
            jsonInterface.addProperty("interface", "");
            jsonInterface.addProperty("driveType", "model");
            jsonInterface.addProperty("params", json);
            list.Add(jsonInterface);
            // Deletion runs only after every record is built, because it empties the equation
            // manager in each configuration and leaves the last one shown until the restore below.
            deletSldprtEquation(swDoc);
            ChangeColour changeColour = new ChangeColour();
            changeColour.RemoveThread(swDoc);
            changeColour.SetColor(swDoc);
            swDoc.ShowConfiguration2(activeConfigurationName);


            return list;
        }

        /// <summary>
        /// 提取sldasm文件方程式参数
        /// </summary>
        /// <param name="swDoc">模型文档</param>
        /// <param name="files">装配分解文件夹路径</param>
        /// <returns></returns>
        public List<Json> SldasmEquations(ModelDoc2 swDoc, string files)
        {
            //模型当前配置
            var activeConfigurationName = swDoc.IGetActiveConfiguration().Name;
            List<Json> interfaceList = new List<Json>();
            // Keeps the assembly document, because swDoc is reassigned to each activated part
            // below.
            ModelDoc2 swDocMaster = swDoc;

            var configurationNames = swDoc.GetConfigurationNames();

            //配置数量
            int configurationCount = swDoc.GetConfigurationCount();

            //装配体名称  
            var fileName = Path.GetFileNameWithoutExtension(swDoc.GetPathName());

            //切换装配环境
            swDoc = (ModelDoc2)swApp.ActiveDoc;

            //获取根零部件
            Component2 rootComponent = swDoc.ConfigurationManager.ActiveConfiguration.GetRootComponent3(true);
            var componentArray = (object[])(rootComponent.GetChildren());
            List<string> childList = new List<string>();

            //获取不重复的隔板名称            
            List<int> nameNumber = new List<int>();
            for (int j = 0; j < componentArray.Length; j++)
            {
                var name2 = ((Component2)componentArray[j]).Name2;
                // Drops the last two characters of the instance name. Plate-1 gives Plate;
                // Plate-12 gives Plate-, whose trailing dash is then cut, so both map to Plate.
                var child = name2.Substring(0, name2.Length - 2);
                if (child.Substring(child.Length - 1) == "-")
                {
                    child = child.Substring(0, child.Length - 1);
                }

                // Only the first child of each base name is kept. nameNumber records that child's
                // index in componentArray and is passed on to deletion.
                if (!childList.Contains(child))
                {
                    childList.Add(child);
                    nameNumber.Add(j);
                }
            }


            // Each distinct base name yields one subModel interface entry, built from its part
            // file under the process folder.
            for (int i = 0; i < childList.Count; i++)
            {
                Json jsonModel = new Json();
                List<Json> jsonConfigurationList = new List<Json>();
                Json jsonInterface = new Json();

                //隔板名称
                string subKey = childList[i];

                //隔板路径
                string subKeyPath =
                    config.preSubModelPath + "swx" + processId + "\\VC~~\\" + fileName + "\\" + subKey + ".sldprt";

                //取装配体名称第一个：作为接口
                var nameArray = subKey.Split('^');

                // For every assembly configuration, the assembly is reactivated through files and
                // shown in that configuration. The part's referenced configuration is then looked
                // up before the part is opened.
                for (int j = 0; j < configurationCount; j++)
                {
                    swApp.ActivateDoc(files);
                    var configuration = configurationNames[j];

                    ////切换装配体配置
                    swDocMaster.ShowConfiguration2(configuration);

                    //获取隔板配置名称
                    string subConfiguration = subConfigName(subKey);
                    // With SWedition "2020" the part path is activated twice and the second result
                    // is kept; other editions activate once.
                    if (config.SWedition == "2020")
                    {
                        //需要特殊切换零部件配置
                        //切换环境
                        swApp.ActivateDoc(subKeyPath);
                        swDoc = swApp.ActivateDoc(subKeyPath);
                    }
                    else
                    {
                        swDoc = swApp.ActivateDoc(subKeyPath);
                    }

                    // A part that cannot be activated gets no record for this configuration and is
                    // not closed.
                    if (swDoc != null)
                    {
                        //隔板配置
                        swDoc.ShowConfiguration2(subConfiguration);

                        //获取隔板参数
                        if (configuration != "默认" && jsonModel.val == "")
                        {
                            // Variables come from the first configuration not named 默认, while
                            // jsonModel's val is still empty, or from the only configuration. If
                            // neither case applies, params holds only the config list.
                            jsonModel = Equations(swDoc);
                        }
                        else if (configurationCount == 1)
                        {
                            jsonModel = Equations(swDoc);
                        }

                        Json jsonConfig = Config(swDoc, configuration, subConfiguration);
                        // One record is added per assembly configuration in which the part opened,
                        // paired with the part configuration that was shown.
                        jsonConfigurationList.Add(jsonConfig);

                        //关闭隔板
                        swApp.CloseDoc(subKeyPath);
                    }
                }


                //切换配置增加参数
                jsonModel.addProperty("config", jsonConfigurationList);
                // The interface is the base name before the first '^', so Plate^Box gives Plate.
                jsonInterface.addProperty("interface", nameArray[0]);
                jsonInterface.addProperty("driveType", "subModel");
                jsonInterface.addProperty("params", jsonModel);
                interfaceList.Add(jsonInterface);
            }

            //删除方程式参数
            deletSldasmEquation(swDocMaster, childList, fileName, configurationCount, configurationNames, swDocMaster, nameNumber);
            //显示默认配置
            swDocMaster.ShowConfiguration2(activeConfigurationName);
            // One entry is returned per distinct base name, in the order the children were first
            // seen.
            return interfaceList;
        }

        /// <summary>
        /// 获取装配体子零组件配置名称
        /// </summary>
        /// <param name="interfaceName">接口名称</param>
        /// <returns></returns>
        public string subConfigName(string interfaceName)
        {
            // Falls back to 默认 when no child matches. It also falls back when the lookup throws,
            // for example when a Name2 has no '-', so LastIndexOf gives -1 and Substring fails.
            string subConfigurationName = "默认";
            try
            {
                // The answer depends on which configuration is active on modelDoc at the time of
                // the call.
                Component2 rootComponent = modelDoc.ConfigurationManager.ActiveConfiguration.GetRootComponent3(true);
                foreach (dynamic childComponent in rootComponent.GetChildren())
                {
                    // Name2 is the child's base name and its instance suffix, e.g. "Plate^Assembly-1";
                    // the key is that base name or its part before '^'.
                    string name2 = ((Component2)childComponent).Name2;
                    string baseName = name2.Substring(0, name2.LastIndexOf('-'));
                    if (baseName == interfaceName || baseName.Split('^')[0] == interfaceName)
                    {
                        // The first matching child decides the result.
                        subConfigurationName = childComponent.ReferencedConfiguration;
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                //ignore
            }

            return subConfigurationName;
        }

        /// <summary>
        /// 删除sldasm文件方程式参数
        /// </summary>
        /// <param name="swDoc">模型文档</param>
        /// <param name="childList">子零件列表</param>
        /// <param name="fileName">装配分解的文件夹名称</param>
        /// <param name="configurationCount">配置数量</param>
        /// <param name="configurationNames">配置名称</param>
        /// <param name="swDocMaster">父模型文档</param>
        /// <param name="nameNumber"></param>
        public void deletSldasmEquation(ModelDoc2 swDoc, List<string> childList, string fileName,
            int configurationCount, dynamic configurationNames, ModelDoc2 swDocMaster, List<int> nameNumber)
        {
            // Repeats the extraction's walk over base names and assembly configurations, opening
            // each part in its referenced configuration and deleting all of its equations there.
            for (int i = 0; i < childList.Count; i++)
            {
                //子类名称
                string subKey = childList[i];
                //子类路径
                string subKeyPath =
                    config.preSubModelPath + "swx" + processId + "\\VC~~\\" + fileName + "\\" + subKey + ".sldprt";
                for (int j = 0; j < configurationCount; j++)
                {
                    //获取子类名称
                    string configuration = configurationNames[j];
                    //切换装配体配置
                    swDocMaster.ShowConfiguration2(configuration);

                    //获取隔板配置名称
                    string subConfiguration = subConfigName(subKey);
                    if (config.SWedition == "2020")
                    {
                        //需要特殊切换零部件配置
                        //切换环境
                        swApp.ActivateDoc(subKeyPath);
                        swDoc = swApp.ActivateDoc(subKeyPath);
                    }
                    else
                    {
                        swDoc = swApp.ActivateDoc(subKeyPath);
                    }

                    // A part that cannot be activated was left out of the extraction too.
                    if (swDoc == null)
                    {
                        continue;
                    }
                    swDoc.ShowConfiguration2(subConfiguration);
                    //获取子类方程式
                    EquationMgr equationMgr = swDoc.GetEquationMgr();
                    var count = equationMgr.GetCount();
                    // Counting down means each deletion leaves the indices of the entries still to
                    // be deleted unchanged.
                    for (var k = count - 1; k >= 0; k--)
                    {
                        equationMgr.Delete(k);
                    }

                    //换色换螺纹线
                    if (j == configurationCount - 1)
                    {
                        ChangeColour changeColour = new ChangeColour();
                        changeColour.RemoveThread(swDoc);
                        changeColour.SetColor(swDoc);
                    }

                    // The part is closed after every pass, and the next pass reactivates it from
                    // its path.
                    swApp.CloseDoc(subKeyPath);
                }
            }
        }

        public void deletSldprtEquation(ModelDoc2 swDoc)
        {
            string configurationName;
            var configurationNames = swDoc.GetConfigurationNames();
            int configurationCount = swDoc.GetConfigurationCount();
            // Each configuration is shown in turn and emptied, because equations are read and
            // deleted in the configuration currently shown.
            for (int l = 0; l < configurationCount; l++)
            {
                configurationName = configurationNames[l];
                swDoc.ShowConfiguration2(configurationName);
                EquationMgr equationMgr = swDoc.GetEquationMgr();
                var count = equationMgr.GetCount();
                // Deleting from the highest index down keeps the remaining indices valid as
                // entries are removed.
                for (var i = count - 1; i >= 0; i--)
                {
                    equationMgr.Delete(i);
                }
            }
        }
    }
}
