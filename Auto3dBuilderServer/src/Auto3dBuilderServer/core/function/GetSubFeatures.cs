/*
 * Reports whether a feature is suppressed, walking the model's feature statistics in order. A
 * feature with an owner is matched by its owner's name, and a top-level feature is matched by its
 * own name. The first match returns that feature's suppressed state. If nothing matches, or there
 * are no names, the result is false.
 */
using SolidWorks.Interop.sldworks;

namespace Auto3dBuilderServer.core.function
{
    class GetSubFeatures
    {
        public bool getSubFeatures(ModelDoc2 swModel,string interfaceName)
        {
            FeatureStatistics featStat = (FeatureStatistics)swModel.FeatureManager.FeatureStatistics;
            object[] features = (object[])featStat.Features;
            string[] names = (string[])featStat.FeatureNames;
            Feature swfeature;

            if (names != null)
            {
                // The features and names arrays are read in parallel, so index i refers to the
                // same feature in both.
                for (int i = 0; i <= names.GetUpperBound(0); i++)
                {
                    swfeature = (Feature)features[i];

                    Feature swParentfeature = (Feature)swfeature.GetOwnerFeature();
                    string typeName = swfeature.GetTypeName();
                    string typeName2 = swfeature.GetTypeName2();

                    if (swParentfeature != null)
                    {
                        // When interfaceName names a parent, the result is the state of its first
                        // listed child, not of the parent itself.
                        if (swParentfeature.Name == interfaceName)
                        {
                            return swfeature.IsSuppressed();
                        }
                    }
                    else
                    {
                        if (names[i] == interfaceName)
                        {
                            return swfeature.IsSuppressed();
                        }
                    }
                }
            }
            return false;


        }
    }
}
