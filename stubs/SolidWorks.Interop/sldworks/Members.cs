// Stand-in for the CAD program (see SldWorks.cs): the objects its documents hand out, with the members the project
// calls. Each works on the document's ModelFile.
using System.Collections.Generic;
using System.Linq;

namespace SolidWorks.Interop.sldworks
{
    public class Dimension : IDimension
    {
        internal readonly DimensionData data;

        internal Dimension(DimensionData data)
        {
            this.data = data;
        }

        /// <summary>Metres, radians or a count.</summary>
        public double SystemValue
        {
            get => data.value;
            set => data.value = value;
        }

        /// <summary>The API's swDimensionParamType_e: 1 linear, 2 angular, 3 count (the project converts mm and degrees by it).</summary>
        public new int GetType() => data.unit == "linear" ? 1 : data.unit == "angular" ? 2 : 3;
    }

    /// <summary>The active configuration's equations, as text "name" = expression.</summary>
    public class EquationMgr
    {
        private readonly ModelDoc2 doc;

        internal EquationMgr(ModelDoc2 doc)
        {
            this.doc = doc;
        }

        public int GetCount() => doc.Equations.Count;

        public string get_Equation(int Index) => doc.Equations[Index].text;

        public void set_Equation(int Index, string Value) => doc.Equations[Index].text = Value;

        public string[] Equation => doc.Equations.Select(e => e.text).ToArray();

        /// <summary>Each equation's evaluated value (suppressed 0, unsuppressed 1; 0 when it can't be evaluated).</summary>
        public double[] Value => doc.Equations.Select(e => doc.Value(e.text)).ToArray();

        /// <summary>Whether the equation is suppressed.</summary>
        public bool this[int Index] => doc.Equations[Index].suppressed;

        public int Delete(int Index)
        {
            if (Index < 0 || Index >= doc.Equations.Count) return -1;
            doc.Equations.RemoveAt(Index);
            return 0;
        }
    }

    public class Configuration
    {
        private readonly ModelDoc2 doc;
        private readonly ConfigurationData data;

        internal Configuration(ModelDoc2 doc, ConfigurationData data)
        {
            this.doc = doc;
            this.data = data;
        }

        public string Name => data.name;

        /// <summary>The root component of an assembly; null for a part.</summary>
        public Component2 GetRootComponent3(bool Resolve) => doc is AssemblyDoc assembly ? new Component2(assembly, null) : null;

        public object GetRootComponent() => GetRootComponent3(true);
    }

    public class ConfigurationManager
    {
        private readonly ModelDoc2 doc;

        internal ConfigurationManager(ModelDoc2 doc)
        {
            this.doc = doc;
        }

        public Configuration ActiveConfiguration => doc.IGetActiveConfiguration();
    }

    /// <summary>The root of an assembly (part null) or one of its virtual parts, named part^assembly-1.</summary>
    public class Component2
    {
        private readonly AssemblyDoc assembly;
        private readonly PartDoc part;

        internal Component2(AssemblyDoc assembly, PartDoc part)
        {
            this.assembly = assembly;
            this.part = part;
        }

        public string Name2 => part == null ? "" : part.component.name + "^" + assembly.BaseName + "-1";

        /// <summary>The part's configuration that the assembly's active configuration refers to.</summary>
        public string ReferencedConfiguration => part == null ? assembly.Active.name
            : assembly.Active.components.TryGetValue(part.component.name, out string name) ? name : part.Active.name;

        /// <summary>Placement of a part in the assembly (identity); none for the root.</summary>
        public object Transform2 => part == null ? null : new double[] { 1, 0, 0, 0, 1, 0, 0, 0, 1, 0, 0, 0, 1, 0, 0, 0 };

        /// <summary>The root's parts; a part has none, answered as null (an empty VARIANT).</summary>
        public object[] GetChildren() => part == null ? assembly.parts.Select(p => (object)new Component2(assembly, p)).ToArray() : null;

        public object GetModelDoc2() => part ?? (ModelDoc2)assembly;

        public string GetSelectByIDString() => part == null ? "" : Name2 + "@" + assembly.BaseName;

        public string ComponentReference => "";

        public object GetBox(bool IncludeRefPlanes, bool IncludeSketches) => part?.Box;
    }

    public class Feature
    {
        private readonly ModelDoc2 doc;
        internal readonly FeatureData data;

        internal Feature(ModelDoc2 doc, FeatureData data)
        {
            this.doc = doc;
            this.data = data;
        }

        public string Name => data.name;

        public string GetTypeName() => data.type;

        public string GetTypeName2() => data.type;

        public bool IsSuppressed() => data.suppressed;

        /// <summary>The folder holding this feature, or null.</summary>
        public object GetOwnerFeature()
        {
            FeatureData owner = doc.data.features.FirstOrDefault(f => f.members != null && f.members.Contains(data.name));
            return owner == null ? null : new Feature(doc, owner);
        }
    }

    public class FeatureManager
    {
        private readonly ModelDoc2 doc;

        internal FeatureManager(ModelDoc2 doc)
        {
            this.doc = doc;
        }

        public object FeatureStatistics => new FeatureStatistics(doc);
    }

    public class FeatureStatistics
    {
        private readonly ModelDoc2 doc;

        internal FeatureStatistics(ModelDoc2 doc)
        {
            this.doc = doc;
        }

        public object Features => doc.data.features.Select(f => (object)new Feature(doc, f)).ToArray();

        public object FeatureNames => doc.data.features.Select(f => f.name).ToArray();
    }

    public class ModelDocExtension
    {
        private readonly ModelDoc2 doc;

        internal ModelDocExtension(ModelDoc2 doc)
        {
            this.doc = doc;
        }

        public bool IncludeMassPropertiesOfHiddenBodies { get; set; }

        /// <summary>Selects a feature, folder, cosmetic thread, component or sheet by name and type; without Append
        /// the earlier selection is dropped first.</summary>
        public bool SelectByID2(string Name, string Type, double X, double Y, double Z, bool Append, int Mark, object Callout, int SelectOption)
        {
            if (!Append) doc.selection.Clear();
            object target = doc.SelectTarget(Name, Type);
            if (target == null) return false;
            doc.selection.Add(target);
            return true;
        }

        /// <summary>Box centre x, y, z, then volume (m³), area (m²) and mass (kg).</summary>
        public object GetMassProperties(int Accuracy, ref int Status)
        {
            Status = 0;
            return doc.Mass();
        }
    }

    public class SelectionMgr
    {
        private readonly ModelDoc2 doc;

        internal SelectionMgr(ModelDoc2 doc)
        {
            this.doc = doc;
        }

        public int GetSelectedObjectCount() => doc.selection.Count;

        /// <summary>Index counts from 1.</summary>
        public object GetSelectedObject6(int Index, int Mark) => Index >= 1 && Index <= doc.selection.Count ? doc.selection[Index - 1] : null;
    }
}
