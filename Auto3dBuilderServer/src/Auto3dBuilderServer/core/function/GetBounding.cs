/*
 * Measures a model's bounding size and returns it as a list of width, height and depth along x, y
 * and z, each rounded to 4 decimals. A part is measured with one part box. For an assembly,
 * GetSubModelName takes the names of the "subModel" steps from the mission data; each matching
 * component is selected by name and its box is measured. Each axis keeps the largest extent of any
 * single component, not the size of their combined box. Any exception makes getBounding return
 * null instead of a list.
 */
using Auto3dBuilderServer.tools;
using SolidWorks.Interop.sldworks;
using System;
using System.Collections.Generic;

namespace Auto3dBuilderServer.core.function
{
    class GetBounding
    {
        public List<double> getBounding(ModelDoc2 swDoc, string sld,JsonObject missionData)
        {
            try
            {
                List<double> boundingList = new List<double>();
                double x = 0;
                double y = 0;
                double z = 0;
                if (sld == "SLDPRT")
                {
                    // The box holds two opposite corners, with minimums at indexes 0–2 and
                    // maximums at 3–5, so each extent is a maximum minus a minimum.
                    dynamic partBox = ((PartDoc)swDoc).GetPartBox(true);
                    x = Math.Round(partBox[3] - partBox[0], 4);
                    y = Math.Round(partBox[4] - partBox[1], 4);
                    z = Math.Round(partBox[5] - partBox[2], 4);

                }
                else
                {
                    // With no subModel steps the loop does not run, and the result stays 0, 0, 0.
                    List<string> subNames = GetSubModelName(missionData);
                    string requestId = missionData["requestId"].Text();
                    for (int i=0;i< subNames.Count;i++)
                    {
                        // Component names follow the pattern step name, "^", requestId, "-1@",
                        // requestId. For example, step "leg" with request "r7" gives
                        // "leg^r7-1@r7".
                        string name = subNames[i] + "^" + requestId + "-1@" + requestId;
                        swDoc.Extension.SelectByID2(name, "COMPONENT", 0, 0, 0, false, 0, null, 0);
                        SelectionMgr swSelMgr = swDoc.ISelectionManager;
                        int selCount = swSelMgr.GetSelectedObjectCount();

                        // Reads the first selected object. SelectByID2 was called with append
                        // false, so it replaces the earlier selection.
                        Component2 swComp = (Component2)swSelMgr.GetSelectedObject6(1, -1);
                        double[] boundbox = new double[6];

                        boundbox = (double[])swComp.GetBox(false, false);
                        // GetMin and GetMax order each pair of corner values, so an extent is
                        // never negative. For example, box [0,0,0,0.1,0.2,0.05] gives 0.1, 0.2 and
                        // 0.05.
                        double maxx = GetMax(boundbox[0], boundbox[3]);
                        double minx = GetMin(boundbox[0], boundbox[3]);
                        double maxy = GetMax(boundbox[1], boundbox[4]);
                        double miny = GetMin(boundbox[1], boundbox[4]);
                        double maxz = GetMax(boundbox[2], boundbox[5]);
                        double minz = GetMin(boundbox[2], boundbox[5]);

                        // Keeps the larger of this component's extent and the best so far. If x
                        // was already 0.3, a 0.1-wide component leaves it at 0.3.
                        x = Math.Round(GetMax(maxx-minx, x),4);
                        y = Math.Round(GetMax(maxy-miny, y),4);
                        z = Math.Round(GetMax(maxz-minz, z),4);
                    }
                }

                   
                boundingList.Add(x);
                boundingList.Add(y);
                boundingList.Add(z);

                return boundingList;


            }
            catch(Exception e) {
                return null;
            }
        }

        public double GetMax(double v1, double v2)
        {
            double result = v1;
            if(v2 > result)
            {
                result = v2;
            }
            return result;
        }

        public double GetMin(double v1, double v2)
        {
            double result = v1;
            if (v2 < result)
            {
                result = v2;
            }
            return result;
        }

        public List<string> GetSubModelName(JsonObject missionData)
        {
            // Only the first params entry is read. Its step array is scanned in order, so
            // duplicate names stay in the list.
            JsonObject step = missionData["params"][0]["step"];
            List<string> subNames = new List<string>();
            for (int i=0;i< step.Length; i++)
            {
                if(step[i]["driveType"].Text() == "subModel")
                {
                    string name = step[i]["name"].Text();
                    subNames.Add(name);
                }
            }
            return subNames;
        }
    }
}
