// Stand-in for the CAD program (see SldWorks.cs): the JSON model file format of its documents. OpenDoc6 reads one,
// SaveAs3 writes the document's current state in it whatever the target's extension.
using Newtonsoft.Json;
using System.Collections.Generic;

namespace SolidWorks.Interop.sldworks
{
    public class ModelFile
    {
        public string application = "SolidWorks";
        /// <summary>part, assembly or drawing</summary>
        public string type;
        public string activeConfiguration;
        public List<ConfigurationData> configurations = new List<ConfigurationData>();
        public List<DimensionData> dimensions = new List<DimensionData>();
        /// <summary>Features, folders (type FtrFolder, with members) and cosmetic threads (type CosmeticThread).</summary>
        public List<FeatureData> features = new List<FeatureData>();
        /// <summary>MaterialPropertyValues: red, green, blue (0 to 1) and the lighting values.</summary>
        public double[] color = { 0.79, 0.82, 0.93, 1, 1, 0.5, 0.3125, 0, 0 };
        /// <summary>Part box in metres: xmin, ymin, zmin, xmax, ymax, zmax.</summary>
        public double[] box = new double[6];
        /// <summary>m³, m² and kg/m³ (the density until a material is set).</summary>
        public double volume, area, density = 1000;
        /// <summary>Virtual parts of an assembly.</summary>
        public List<ComponentData> components = new List<ComponentData>();
        /// <summary>Sheets of a drawing.</summary>
        public List<SheetData> sheets = new List<SheetData>();
    }

    public class ConfigurationData
    {
        public string name;
        public List<EquationData> equations = new List<EquationData>();
        public string material, database;
        public double? density;
        /// <summary>Assembly: component name to its referenced configuration.</summary>
        public Dictionary<string, string> components = new Dictionary<string, string>();
    }

    public class EquationData
    {
        /// <summary>For example "D1@草图1" = "宽度" * 2 'note</summary>
        public string text;
        public bool suppressed;
    }

    public class DimensionData
    {
        public string name;
        /// <summary>linear (value in m), angular (rad) or count</summary>
        public string unit = "linear";
        public double value;
    }

    public class FeatureData
    {
        public string name, type;
        public bool suppressed, hidden;
        public List<string> members;
    }

    public class ComponentData
    {
        public string name;
        public ModelFile model;
    }

    public class SheetData
    {
        public string name, template, propertyView;
        public int paperSize;
        public double width, height, scale1 = 1, scale2 = 1;
        public bool firstAngle;
        public List<ViewData> views = new List<ViewData>();
    }

    public class ViewData
    {
        public string name, model;
        public double width, height;
    }
}
