// Stand-in for the CAD program (see SldWorks.cs): its documents. A part, an assembly or a drawing, each holding the
// ModelFile it was opened from and changing it through the calls made on it.
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace SolidWorks.Interop.sldworks
{
    public class ModelDoc2
    {
        internal readonly SldWorks app;
        internal readonly ModelFile data;
        internal readonly string path;
        internal readonly List<object> selection = new List<object>();

        internal ModelDoc2(SldWorks app, ModelFile data, string path)
        {
            this.app = app;
            this.data = data;
            this.path = path;
            if (data.configurations.Count == 0) data.configurations.Add(new ConfigurationData { name = "默认" });
            Extension = new ModelDocExtension(this);
            FeatureManager = new FeatureManager(this);
            ISelectionManager = new SelectionMgr(this);
            ConfigurationManager = new ConfigurationManager(this);
        }

        public ModelDocExtension Extension { get; }
        public FeatureManager FeatureManager { get; }
        public SelectionMgr ISelectionManager { get; }
        public ConfigurationManager ConfigurationManager { get; }

        /// <summary>A path as the project writes it (with \ on any system), made full for this system.</summary>
        internal static string FullPath(string name)
        {
            if (Path.DirectorySeparatorChar != '\\') name = name.Replace('\\', Path.DirectorySeparatorChar);
            return Path.GetFullPath(name);
        }

        internal static string Serialize(ModelFile data) => JsonConvert.SerializeObject(data, Formatting.Indented, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });

        internal virtual string Title => Path.GetFileName(path);

        internal bool Named(string name)
        {
            if (string.Equals(Title, name, StringComparison.OrdinalIgnoreCase)) return true;
            try { return path != "" && string.Equals(path, FullPath(name), StringComparison.OrdinalIgnoreCase); }
            catch (Exception) { return false; }
        }

        internal ConfigurationData Active => data.configurations.FirstOrDefault(c => c.name == data.activeConfiguration) ?? data.configurations[0];

        internal List<EquationData> Equations => Active.equations;

        public string GetPathName() => path;

        public string[] GetConfigurationNames() => data.configurations.Select(c => c.name).ToArray();

        public int GetConfigurationCount() => data.configurations.Count;

        /// <summary>Shows a configuration and rebuilds; false when the model has none of that name.</summary>
        public virtual bool ShowConfiguration2(string ConfigurationName)
        {
            ConfigurationData config = data.configurations.FirstOrDefault(c => c.name == ConfigurationName);
            if (config == null) return false;
            data.activeConfiguration = config.name;
            Rebuild();
            return true;
        }

        public Configuration IGetActiveConfiguration() => new Configuration(this, Active);

        public Configuration GetActiveConfiguration() => IGetActiveConfiguration();

        /// <summary>A dimension by its full name, or null.</summary>
        public object Parameter(string Name)
        {
            DimensionData dimension = FindDimension(Name);
            return dimension == null ? null : new Dimension(dimension);
        }

        public EquationMgr GetEquationMgr() => new EquationMgr(this);

        /// <summary>
        /// Unlike SolidWorks, which regenerates the geometry on a rebuild, this stub only applies
        /// the equations and their suppression, so the box, volume and area stay as the model file
        /// gives them.
        /// </summary>
        public bool EditRebuild3() => Rebuild();

        /// <summary>Writes the document's current state to the file, whatever its extension; 0 when written.</summary>
        public int SaveAs3(string Name, int Version, int Options)
        {
            // Version and Options are ignored and the JSON model format is written whatever the
            // extension, whereas SolidWorks chooses the file format from the extension and follows
            // the save options.
            try
            {
                File.WriteAllText(FullPath(Name), Serialize(data));
                return 0;
            }
            catch (Exception)
            {
                return 1;
            }
        }

        public void ClearSelection2(bool All) => selection.Clear();

        public bool EditSuppress2() => SuppressSelection(true);

        public bool EditUnsuppress2() => SuppressSelection(false);

        public bool HideCosmeticThread()
        {
            List<Feature> threads = selection.OfType<Feature>().Where(f => f.data.type == "CosmeticThread").ToList();
            threads.ForEach(t => t.data.hidden = true);
            return threads.Count > 0;
        }

        public double[] MaterialPropertyValues
        {
            get => (double[])data.color.Clone();
            set => data.color = (double[])value.Clone();
        }

        /// <summary>
        /// Empty in this stub; SolidWorks redraws the document's window.
        /// </summary>
        public void WindowRedraw()
        {
        }

        internal virtual DimensionData FindDimension(string name) => data.dimensions.FirstOrDefault(d => string.Equals(d.name, name, StringComparison.OrdinalIgnoreCase));

        internal FeatureData FindFeature(string name) => data.features.FirstOrDefault(f => string.Equals(f.name, name, StringComparison.OrdinalIgnoreCase));

        /// <summary>What SelectByID2 selects: features (BODYFEATURE), folders (FTRFOLDER), cosmetic threads (CTHREAD).</summary>
        internal virtual object SelectTarget(string name, string type)
        {
            FeatureData feature = FindFeature(name);
            if (feature == null) return null;
            string kind = feature.type == "FtrFolder" ? "FTRFOLDER" : feature.type == "CosmeticThread" ? "CTHREAD" : "BODYFEATURE";
            return kind == type ? new Feature(this, feature) : null;
        }

        /// <summary>Volume, area and mass in the places GetMassProperties answers them (3, 4, 5), after the box centre.</summary>
        internal virtual double[] Mass()
        {
            double[] box = Box;
            double density = Active.density ?? data.density;
            // The first three values are the box centre, where SolidWorks' GetMassProperties gives
            // the centre of mass, and the array ends after the mass, while SolidWorks goes on with
            // the moments of inertia.
            return new[] { (box[0] + box[3]) / 2, (box[1] + box[4]) / 2, (box[2] + box[5]) / 2, data.volume, data.area, data.volume * density };
        }

        internal virtual double[] Box => (double[])data.box.Clone();

        /// <summary>Applies the active configuration's equations in order: a dimension gets the value, a feature
        /// named on the left is suppressed or unsuppressed. False when one can't be evaluated or names nothing.</summary>
        internal virtual bool Rebuild()
        {
            bool ok = true;
            foreach (EquationData equation in Equations.Where(e => !e.suppressed).ToList())
            {
                string left = Left(equation.text);
                try
                {
                    object value = Evaluate(equation.text, 0);
                    DimensionData dimension = FindDimension(left);
                    FeatureData feature = FindFeature(left);
                    if (dimension != null) SetUserValue(dimension, Number(value));
                    else if (feature != null) Suppress(feature, Equals(value, "suppressed"));
                    else if (left.Contains("@")) ok = false;
                }
                catch (Exception)
                {
                    ok = false;
                }
            }
            return ok;
        }

        internal static string Left(string text) => text.Split('=')[0].Trim().Replace("\"", "");

        /// <summary>The value of an equation's right side (before a ' comment), its "names" read as dimensions in mm or
        /// degrees or as global variables; "suppressed" and "unsuppressed" are text.</summary>
        internal object Evaluate(string text, int depth)
        {
            string right = text.Substring(text.IndexOf('=') + 1).Split('\'')[0];
            string expression = Regex.Replace(right, "\"([^\"]*)\"", m => Operand(m.Groups[1].Value, depth));
            // Only the expression syntax of DataTable.Compute is understood, so functions that
            // SolidWorks equations accept, such as sin or sqr, fail here: Rebuild then returns
            // false and Value gives 0.
            return new DataTable { Locale = CultureInfo.InvariantCulture }.Compute(expression, "");
        }

        internal double Value(string text)
        {
            try { return Number(Evaluate(text, 0)); }
            catch (Exception) { return 0; }
        }

        private string Operand(string name, int depth)
        {
            if (name == "suppressed" || name == "unsuppressed") return "'" + name + "'";
            DimensionData dimension = FindDimension(name);
            double? value = dimension != null ? UserValue(dimension) : (double?)null;
            EquationData variable = Equations.FirstOrDefault(e => !e.suppressed && Left(e.text) == name && !name.Contains("@"));
            if (value == null && variable != null && depth < 20) value = Number(Evaluate(variable.text, depth + 1));
            if (value == null) throw new KeyNotFoundException(name);
            return "(" + value.Value.ToString("R", CultureInfo.InvariantCulture) + ")";
        }

        private static double Number(object value) => value is string text ? (text == "unsuppressed" ? 1 : 0) : Convert.ToDouble(value, CultureInfo.InvariantCulture);

        private static double UserValue(DimensionData d) => d.unit == "linear" ? d.value * 1000 : d.unit == "angular" ? d.value * 180 / Math.PI : d.value;

        private static void SetUserValue(DimensionData d, double value) => d.value = d.unit == "linear" ? value / 1000 : d.unit == "angular" ? value * Math.PI / 180 : value;

        private bool SuppressSelection(bool suppressed)
        {
            List<Feature> features = selection.OfType<Feature>().ToList();
            features.ForEach(f => Suppress(f.data, suppressed));
            return features.Count > 0;
        }

        /// <summary>A folder takes its members with it.</summary>
        private void Suppress(FeatureData feature, bool suppressed)
        {
            feature.suppressed = suppressed;
            foreach (string member in feature.members ?? new List<string>())
            {
                FeatureData inner = FindFeature(member);
                if (inner != null && inner != feature) Suppress(inner, suppressed);
            }
        }
    }

    public class PartDoc : ModelDoc2
    {
        /// <summary>Set for a virtual part of an assembly.</summary>
        internal ComponentData component;

        internal PartDoc(SldWorks app, ModelFile data, string path) : base(app, data, path)
        {
        }

        public object FeatureByName(string Name)
        {
            FeatureData feature = FindFeature(Name);
            return feature == null ? null : new Feature(this, feature);
        }

        /// <summary>The active configuration's material name; its library file in Database.</summary>
        public string GetMaterialPropertyName(out string Database)
        {
            Database = Active.database ?? "";
            return Active.material ?? "";
        }

        /// <summary>Sets a configuration's material from a library file (its density with it); nothing when the
        /// configuration or the material is missing.</summary>
        public void SetMaterialPropertyName2(string ConfigName, string Database, string Name)
        {
            ConfigurationData config = data.configurations.FirstOrDefault(c => c.name == ConfigName);
            XElement material = XDocument.Load(FullPath(Database)).Descendants("material").FirstOrDefault(m => (string)m.Attribute("name") == Name);
            if (config == null || material == null) return;
            config.material = Name;
            config.database = Database;
            config.density = (double?)material.Element("physicalproperties")?.Element("DENS")?.Attribute("value");
        }

        public double[] GetPartBox(bool NoUpdate) => Box;
    }

    public class AssemblyDoc : ModelDoc2
    {
        internal readonly List<PartDoc> parts = new List<PartDoc>();

        /// <summary>Writes each virtual part where the project looks for it:
        /// temp path\swx&lt;process id&gt;\VC~~\&lt;assembly&gt;\&lt;part&gt;^&lt;assembly&gt;.sldprt (.sldasm for a sub-assembly).</summary>
        internal AssemblyDoc(SldWorks app, ModelFile data, string path) : base(app, data, path)
        {
            string folder = Path.Combine(Path.GetTempPath(), "swx" + app.GetProcessID(), "VC~~", BaseName);
            Directory.CreateDirectory(folder);
            foreach (ComponentData component in data.components)
            {
                string file = Path.Combine(folder, component.name + "^" + BaseName + (component.model.type == "assembly" ? ".sldasm" : ".sldprt"));
                File.WriteAllText(file, Serialize(component.model));
                parts.Add(new PartDoc(app, component.model, file) { component = component });
            }
            ShowComponents();
        }

        internal string BaseName => Path.GetFileNameWithoutExtension(path);

        /// <summary>Shows the configuration and, in each part, the configuration it references.</summary>
        public override bool ShowConfiguration2(string ConfigurationName)
        {
            if (!base.ShowConfiguration2(ConfigurationName)) return false;
            ShowComponents();
            return true;
        }

        private void ShowComponents()
        {
            foreach (PartDoc part in parts)
            {
                if (Active.components.TryGetValue(part.component.name, out string config)) part.ShowConfiguration2(config);
            }
        }

        internal override bool Rebuild() => parts.Aggregate(base.Rebuild(), (ok, part) => part.Rebuild() && ok);

        /// <summary>Also a part's dimension in assembly form: D1@Sketch1@part^assembly.Part.</summary>
        internal override DimensionData FindDimension(string name)
        {
            DimensionData own = base.FindDimension(name);
            int dot = name.LastIndexOf('.');
            if (own != null || dot < 0) return own;
            string inner = name.Substring(0, dot);
            int at = inner.LastIndexOf('@');
            PartDoc part = at < 0 ? null : parts.FirstOrDefault(p => string.Equals(p.component.name + "^" + BaseName, inner.Substring(at + 1), StringComparison.OrdinalIgnoreCase));
            return part?.FindDimension(inner.Substring(0, at));
        }

        internal override object SelectTarget(string name, string type)
        {
            if (type != "COMPONENT") return base.SelectTarget(name, type);
            return parts.Select(p => new Component2(this, p)).FirstOrDefault(c => c.GetSelectByIDString() == name);
        }

        internal override double[] Mass()
        {
            double[] box = Box;
            double[][] masses = parts.Select(p => p.Mass()).ToArray();
            return new[] { (box[0] + box[3]) / 2, (box[1] + box[4]) / 2, (box[2] + box[5]) / 2, masses.Sum(m => m[3]), masses.Sum(m => m[4]), masses.Sum(m => m[5]) };
        }

        internal override double[] Box
        {
            get
            {
                if (parts.Count == 0) return base.Box;
                double[][] boxes = parts.Select(p => p.Box).ToArray();
                return Enumerable.Range(0, 6).Select(i => i < 3 ? boxes.Min(b => b[i]) : boxes.Max(b => b[i])).ToArray();
            }
        }
    }

    public class DrawingDoc : ModelDoc2
    {
        private readonly string newName;

        internal DrawingDoc(SldWorks app, ModelFile data, string newName) : base(app, data, "")
        {
            this.newName = newName;
        }

        /// <summary>"&lt;model&gt; - &lt;sheet&gt;" once it shows a model, else "&lt;new name&gt; - &lt;sheet&gt;".</summary>
        internal override string Title
        {
            get
            {
                SheetData sheet = data.sheets.FirstOrDefault();
                ViewData view = sheet?.views.FirstOrDefault();
                return (view == null ? newName : Path.GetFileNameWithoutExtension(view.model)) + " - " + sheet?.name;
            }
        }

        internal override object SelectTarget(string name, string type) => type == "SHEET" ? data.sheets.FirstOrDefault(s => s.name == name) : null;

        /// <summary>
        /// TemplateIn, TemplateName and RemoveModifiedNotes are ignored, so the sheet keeps the
        /// template NewDocument recorded, whereas SolidWorks applies the named sheet format.
        /// </summary>
        public bool SetupSheet5(string Name, int PaperSize, int TemplateIn, double Scale1, double Scale2, bool FirstAngle, string TemplateName, double Width, double Height, string PropertyViewName, bool RemoveModifiedNotes)
        {
            SheetData sheet = data.sheets.FirstOrDefault(s => s.name == Name);
            if (sheet == null) return false;
            sheet.paperSize = PaperSize;
            sheet.scale1 = Scale1;
            sheet.scale2 = Scale2;
            sheet.firstAngle = FirstAngle;
            sheet.width = Width;
            sheet.height = Height;
            sheet.propertyView = PropertyViewName;
            return true;
        }

        /// <summary>Front, top and right views of an open model on the first sheet, in first-angle projection.</summary>
        public bool Create1stAngleViews(string ModelName)
        {
            ModelDoc2 model = app.Find(ModelName);
            SheetData sheet = data.sheets.FirstOrDefault();
            if (model == null || sheet == null) return false;
            double[] b = model.Box;
            double x = b[3] - b[0], y = b[4] - b[1], z = b[5] - b[2];
            sheet.firstAngle = true;
            sheet.views.Add(new ViewData { name = "前视", model = model.path, width = x, height = y });
            sheet.views.Add(new ViewData { name = "上视", model = model.path, width = x, height = z });
            sheet.views.Add(new ViewData { name = "右视", model = model.path, width = z, height = y });
            return true;
        }
    }
}
