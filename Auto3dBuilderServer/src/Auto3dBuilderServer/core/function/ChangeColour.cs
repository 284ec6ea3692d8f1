/*
 * Sets SolidWorks models to a mid grey by overwriting the first three entries of a document's
 * material property array (red, green and blue as fractions from 0 to 1) and then redrawing.
 * ChangeColor takes the root component of the active document's active configuration and hands it
 * to TraverseCompXform. TraverseCompXform walks the component tree depth-first, recolouring the
 * model document of each component that has a transform. The top document is then redrawn and
 * rebuilt. SetColor applies the same grey to one document directly, and RemoveThread hides
 * cosmetic threads that it selects by numbered name.
 */
using System;
using SolidWorks.Interop.sldworks;
using System.Drawing;

namespace Auto3dBuilderServer.core.function
{
    class ChangeColour
    {
        public void SetColor(ModelDoc2 swModel)
        {
            double[] materialPropertyValues = swModel.MaterialPropertyValues;
            Color rgb = Color.FromArgb(127, 127, 127);//灰色
            // Each channel is divided by 255 to get a fraction, so 127 becomes about 0.498;
            // entries past index 2 are written back unchanged.
            materialPropertyValues[0] = Convert.ToDouble(rgb.R) / Convert.ToDouble(255);
            materialPropertyValues[1] = Convert.ToDouble(rgb.G) / Convert.ToDouble(255);
            materialPropertyValues[2] = Convert.ToDouble(rgb.B) / Convert.ToDouble(255);
            swModel.MaterialPropertyValues = materialPropertyValues;
            swModel.WindowRedraw();
        }
        public void RemoveThread(ModelDoc2 swModel)
        {
            // Only the suffixes 1 to 19 are tried. Selecting with append set to false replaces the
            // previous selection, so each hide call acts on one freshly selected thread.
            for (int threadNumber = 1; threadNumber < 20; threadNumber++)
            {
                swModel.Extension.SelectByID2("装饰螺纹线" + threadNumber, "CTHREAD", 0d, 0d, 0d, false, 0, null, 0);
                swModel.HideCosmeticThread();
            }

        }

        public static void TraverseCompXform(Component2 swComp, long nLevel)
        {
            object[] vChildComp;
            string sPadStr = "";
            long i = 0;
            for (i = 0; i < nLevel; i++)
            {
                {
                    sPadStr = sPadStr + "  ";
                }
            }
            if ((swComp.Transform2 != null))
            {
                ModelDoc2 swModelDoc;
                swModelDoc = (ModelDoc2)swComp.GetModelDoc2();
                try
                {
                    if (swComp.GetSelectByIDString() == "") { }
                }
                catch { };
                if (swModelDoc != null)
                {
                    double[] materialPropertyValues;
                    var pathName = swModelDoc.GetPathName();
                    string cName = swComp.ReferencedConfiguration;
                    string cPath = swComp.ComponentReference;
                    materialPropertyValues = (double[])swModelDoc.MaterialPropertyValues;
                    Color rgb = Color.FromArgb(127, 127, 127);//灰色
                    materialPropertyValues[0] = Convert.ToDouble(rgb.R) / Convert.ToDouble(255);
                    materialPropertyValues[1] = Convert.ToDouble(rgb.G) / Convert.ToDouble(255);
                    materialPropertyValues[2] = Convert.ToDouble(rgb.B) / Convert.ToDouble(255);
                    swModelDoc.MaterialPropertyValues = materialPropertyValues;
                    swModelDoc.WindowRedraw();
                }
            }
            else
            {

                ModelDoc2 swSubCompDoc;

                swSubCompDoc = (ModelDoc2)swComp.GetModelDoc2();

            }
            // GetChildren may return null for some components; that is taken as no children.
            vChildComp = (object[])swComp.GetChildren() ?? new object[0];

            // Every child is visited with the level raised by one, so the whole subtree below the
            // root is recoloured.
            for (i = 0; i <= vChildComp.Length - 1; i++)
            {
                TraverseCompXform((Component2)vChildComp[i], nLevel + 1);
            }
        }

        public void ChangeColor(SldWorks swApp)
        {
            if (swApp != null)
            {
                ModelDoc2 swModel;
                Component2 swRootComp;

                // With no active document nothing is done; a part has no root component, so
                // it is only redrawn and rebuilt.
                swModel = (ModelDoc2)swApp.ActiveDoc;
                if (swModel == null) return;

                Configuration swConfig;
                swConfig = (Configuration)swModel.GetActiveConfiguration();
                swRootComp = (Component2)swConfig.GetRootComponent();

                // The root itself goes through the same transform check as its children.
                if (swRootComp != null) TraverseCompXform(swRootComp, 0);

                swModel.WindowRedraw();
                // The rebuild runs after the traversal, so it sees every recoloured component.
                swModel.EditRebuild3();
            }



        }
    }
}
