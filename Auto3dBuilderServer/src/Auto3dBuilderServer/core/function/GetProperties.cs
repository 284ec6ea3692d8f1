/*
 * Reads a model's mass properties into a Json object with area, volume, mass and density, plus a
 * material for anything that is not an assembly. If no mass properties come back, the returned
 * object is empty.
 */
using Auto3dBuilderServer.tools;
using SolidWorks.Interop.sldworks;
using System;

namespace Auto3dBuilderServer.core.function
{
    class GetProperties
    {
        public Json getProperties(ModelDoc2 modelDoc ,string sld)
        {
            ModelDocExtension swModelDocExt = modelDoc.Extension;
            swModelDocExt.IncludeMassPropertiesOfHiddenBodies = false;
            int status = 0;
            // The array holds volume at index 3, area at 4 and mass at 5. The scale factors below
            // turn square metres, cubic metres and kilograms into mm², mm³ and grams.
            double[] MassPro = (double[])swModelDocExt.GetMassProperties(1, ref status);

            Json massProperties = new Json();
            string Material = "";
            if (MassPro != null)
            {
                // Any value other than "SLDASM" is treated as a part and cast to PartDoc.
                if (sld != "SLDASM")
                {
                    //获取材质
                     Material = ((PartDoc)modelDoc).GetMaterialPropertyName(out Material);
                       massProperties.addProperty("material", Material);
                }

                //获取面积
                massProperties.addProperty("area", Math.Round(MassPro[4] * 1000000, 3));
                //获取体积
                massProperties.addProperty("volume", Math.Round(MassPro[3] * 1000000000, 3));
                //获取质量
                massProperties.addProperty("mass", Math.Round(MassPro[5] * 1000, 3));
                // Density is computed from the values before rounding. For example, 7.85 g over
                // 1000 mm³ gives 0.00785, which rounds to 0.008 g/mm³.
                double m = MassPro[5] * 1000;
                double v = MassPro[3] * 1000000000;
                // A zero volume is reported as density 0 instead of dividing by zero.
                if (v == 0)
                {
                    massProperties.addProperty("density", 0);
                }
                else
                {
                    massProperties.addProperty("density", Math.Round(m / v, 3));
                }
               
              
            }
            return massProperties;
        }
    }
}
