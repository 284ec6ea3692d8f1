/*
 * Drives an open SolidWorks model from a JSON parameter list. It may first switch to a
 * configuration named from the keyConfig, config and is_config entries. For "rebuild" missions it
 * then clears colours and applies materials. After that, SwDefaultStepDriver handles each
 * parameter entry in order, stopping at the first step that fails. Messages from configuration
 * selection, the steps and materials are joined into one message, and check items are gathered
 * from every step that ran.
 */
using Auto3dBuilderServer.core.function;
using Auto3dBuilderServer.tools;
using AlnoTo.Enumable;
using AlnoTo.Extend;
using SolidWorks.Interop.sldworks;
using System;
using System.Collections.Generic;
using System.Linq;



namespace AlnoTo.core
{
    internal class SwParamsDriver
    {

        private ModelDoc2 modelDoc;
        private string missionType;
        private double modelingType;
        private SldWorks swApp;
        private CADBuilderConfig config;



        public SwParamsDriver(string missionType, double modelingType, ModelDoc2 mDoc, SldWorks swApp, CADBuilderConfig config)
        {
            modelDoc = mDoc;
            this.missionType = missionType;
            this.modelingType = modelingType;
            this.swApp = swApp;
            this.config = config;
        }

        /// <summary>
        /// inputParams is an array of entries, each with a "step" array. showConfigName is replaced
        /// inside this method, and the replaced value is what materials and steps receive. Returns
        /// false if the target configuration is missing or any step fails.
        /// </summary>
        public bool start(JsonObject inputParams, out string msg, out Json[] checkResult, int processId, string showConfigName, string files)
        {
           
            bool result = true;
            msg = "";

            string selConfigMsg = "";
            string materialMsg = "";
            string configMsg = "";
            bool configSelected = true;

            SetMetrial materialSetter = new SetMetrial();

            string  keyConfigValue = "";

            //选择配置
            for (int i = 0; i < inputParams.Length; i++)
            {
               JsonObject step = inputParams[i]["step"];
               for (int m = 0; m < step.Length; m++)
               {
                    if (step[m]["driveType"].Text() == "keyConfig")
                    {
                        keyConfigValue = step[m]["value"].Text();
                    }
               }
            }

            
            // Configuration selection runs for "rebuild", or for "rebuildPlug" when a keyConfig is
            // present; any other case keeps the caller's name.
            if (missionType == "rebuild" || (missionType == "rebuildPlug" && keyConfigValue!= ""))
            {
                configSelected = selectConfig(inputParams, out selConfigMsg, out showConfigName);
            }
            else
            {
                // A passed name equal to the file-type words SLDPRT or SLDASM is swapped for the
                // configuration name 默认.
                if (showConfigName == "SLDPRT" || showConfigName == "SLDASM")
                {
                    showConfigName = "默认";
                }
            }

            //开始设置材料
            if (missionType == "rebuild")
            {
                ChangeColour changeColour = new ChangeColour();
                changeColour.RemoveThread(modelDoc);
                // setMetrial always runs before configSelected is tested, so materials are applied
                // even when the configuration was not found; SetColor runs when either the
                // material step fails or no configuration was selected.
                if (!materialSetter.setMetrial(inputParams, out materialMsg, out configMsg, config.matLibPath, showConfigName, modelDoc) || !configSelected)
                {
                    changeColour.SetColor(modelDoc);
                }
            }


            List<Json> checkItems= new List<Json>();

            for (int i = 0; i < inputParams.Length; i++)
            {


                // Step numbers passed to the driver are one-based (entry 0 is step 1).
                SwDefaultStepDriver stepDriver = new SwDefaultStepDriver(missionType, modelingType, swApp, modelDoc, i + 1, processId, config);
                bool success = stepDriver.driver(inputParams[i], out string stepMsg, out Json[] stepCheckItems, files, showConfigName);

                msg += stepMsg;
             
                checkItems.AddRange(stepCheckItems);



                if (!success)
                {

                    result = false;
                    Console.WriteLine(string.Format("step.{0} 驱动失败.", (i + 1)));
                    LogHelper.WriteLog(this.GetType().Name, string.Format("step.{0} 驱动失败.", (i + 1)), null, LogType.Error);
                    // Later entries are skipped, so checkResult holds items only from steps that
                    // actually ran.
                    break;
                }
            }

            checkResult = checkItems.ToArray();

            // The configuration message, then the step messages, then the material message.
            msg = selConfigMsg + msg + materialMsg;
            // A missing configuration forces false even though the material and step drivers still
            // ran against the default configuration.
            if (!configSelected)
            {
                return false;
            }
            return result;
        }



        /// <summary>
        /// Builds the target configuration name by joining values with "-". Example: keyConfig "A",
        /// config steps "L1" then "W2", and one is_config step "H3" give "A-L1-W2-H3". Without a
        /// keyConfig and with no other values, the name stays at the default.
        /// </summary>
        private bool selectConfig(JsonObject inputParams, out string msg, out string showConfigName)
        {

            List<string> showList = new List<string>();
            string keyConfigValue = "";
            for (int i =0; i< inputParams.Length; i++)
            {
                JsonObject step = inputParams[i]["step"];
                for (int m= 0; m < step.Length; m++)
                {
                    if (step[m]["driveType"].Text() == "keyConfig")
                    {
                        keyConfigValue = step[m]["value"].Text();
                    }

                    if (step[m]["driveType"].Text() == "config")
                    {
                        showList.Add(step[m]["value"].Text());
                    }
                }
            }

            // The second pass adds is_config values after all config values, and that order
            // decides the position of each part in the joined name.
            for(int i = 0; i < inputParams.Length; i++)
            {
                JsonObject step = inputParams[i]["step"];
                for (int m = 0; m < step.Length; m++)
                {
                    if (step[m]["is_config"].Number() == 1 && step[m]["driveType"].Text() != "keyConfig" && step[m]["driveType"].Text() != "config")
                    {
                        showList.Add(step[m]["value"].Text());
                    }
                }
            }



            // The model is first shown in its default configuration, 默认 if that name exists and
            // otherwise "default", so a missing target leaves that default active.
            string[] allConfigNames = (string[])modelDoc.GetConfigurationNames();

            if (allConfigNames.Contains("默认"))
            {
                showConfigName = "默认";
            }
            else
            {
                showConfigName = "default";
            }

            modelDoc.ShowConfiguration2(showConfigName);

            if(keyConfigValue == "")
            {
                if (showList.Count > 0)
                {
                    showConfigName = string.Join("-", showList.ToArray());
                }
            }
            else
            {
                string strView = string.Join("-", showList.ToArray());
                showConfigName = showList.Count > 0 ? keyConfigValue + "-" + strView : keyConfigValue;
            }

            msg = "";
            bool exists = allConfigNames.Contains(showConfigName);
            if (!exists)
            {
                // On failure the message carries the requested name, and the model stays on the
                // default configuration shown above.
                msg = "配置不存在(" + showConfigName + ");";
                return exists;
            }

            modelDoc.ShowConfiguration2(showConfigName);

            return exists;
        }
       

    }
}
