// Stand-in for the CAD program (SolidWorks), which can't be had here: a plain in-process application that opens
// model files in its own JSON format (ModelFile.cs), changes them in memory through the calls the project makes and
// writes their current state back with SaveAs3. It is no CAD kernel: geometry is what the file says, equations and
// dimensions are evaluated, configurations, suppression, materials, colour and components are kept.
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public class SldWorks : ISldWorks
    {
        private readonly object sync = new object();
        private readonly List<ModelDoc2> docs = new List<ModelDoc2>();
        private readonly Dictionary<int, int> preferences = new Dictionary<int, int>();
        private ModelDoc2 active;
        private int drawingCount;

        public ModelDoc2 ActiveDoc { get { lock (sync) return active; } }
        object ISldWorks.ActiveDoc => ActiveDoc;

        /// <summary>Opens a part (Type 1) or an assembly (Type 2), or returns it when it is open already. Null when the
        /// file is missing (Errors 2), unreadable or of the other type (Errors 1).</summary>
        public ModelDoc2 OpenDoc6(string FileName, int Type, int Options, string Configuration, ref int Errors, ref int Warnings)
        {
            lock (sync)
            {
                ModelDoc2 doc = Find(FileName);
                if (doc == null)
                {
                    string path = null;
                    ModelFile data = null;
                    try { data = JsonConvert.DeserializeObject<ModelFile>(File.ReadAllText(path = ModelDoc2.FullPath(FileName))); } catch (Exception) { }
                    string wanted = Type == (int)swDocumentTypes_e.swDocPART ? "part" : Type == (int)swDocumentTypes_e.swDocASSEMBLY ? "assembly" : null;
                    if (data == null || data.type != wanted)
                    {
                        Errors = File.Exists(path) ? 1 : 2;
                        return null;
                    }
                    doc = data.type == "part" ? new PartDoc(this, data, path) : (ModelDoc2)new AssemblyDoc(this, data, path);
                    docs.Add(doc);
                }
                if (!string.IsNullOrEmpty(Configuration)) doc.ShowConfiguration2(Configuration);
                active = doc;
                return doc;
            }
        }

        /// <summary>Makes an open document, or a component part of an open assembly, the active one; null if none.</summary>
        public ModelDoc2 ActivateDoc(string Name)
        {
            lock (sync)
            {
                ModelDoc2 doc = Find(Name);
                if (doc != null)
                {
                    if (!docs.Contains(doc)) docs.Add(doc);
                    active = doc;
                }
                return doc;
            }
        }
        object ISldWorks.ActivateDoc(string Name) => ActivateDoc(Name);

        /// <summary>Closes the documents with this title, file name or path (an assembly with its parts' windows).</summary>
        public void CloseDoc(string Name)
        {
            lock (sync)
            {
                foreach (ModelDoc2 doc in docs.Where(d => d.Named(Name)).ToList())
                {
                    docs.Remove(doc);
                    if (doc is AssemblyDoc assembly) docs.RemoveAll(d => assembly.parts.Contains(d));
                }
                if (!docs.Contains(active)) active = docs.LastOrDefault();
            }
        }

        public void ExitApp() => CloseAllDocuments(true);

        /// <summary>A new drawing from a template file (a drawing in the model format), its sheets sized as asked.</summary>
        public object NewDocument(string TemplateName, int PaperSize, double Width, double Height)
        {
            lock (sync)
            {
                ModelFile data = null;
                try { data = JsonConvert.DeserializeObject<ModelFile>(File.ReadAllText(ModelDoc2.FullPath(TemplateName))); } catch (Exception) { }
                if (data == null || data.type != "drawing") return null;
                foreach (SheetData sheet in data.sheets)
                {
                    sheet.template = TemplateName;
                    sheet.paperSize = PaperSize;
                    sheet.width = Width;
                    sheet.height = Height;
                }
                var doc = new DrawingDoc(this, data, "工程图" + (++drawingCount));
                docs.Add(doc);
                active = doc;
                return doc;
            }
        }

        /// <summary>The stand-in runs in the caller's process.</summary>
        public int GetProcessID() => Process.GetCurrentProcess().Id;

        public object GetImportFileData(string FileName) => new ImportStepData();

        public bool CloseAllDocuments(bool IncludeUnsaved)
        {
            lock (sync)
            {
                docs.Clear();
                active = null;
                return true;
            }
        }

        public bool SetUserPreferenceIntegerValue(int UserPreferenceValue, int Value)
        {
            lock (sync) preferences[UserPreferenceValue] = Value;
            return true;
        }

        internal ModelDoc2 Find(string name)
        {
            foreach (ModelDoc2 doc in docs)
            {
                if (doc.Named(name)) return doc;
                if (doc is AssemblyDoc assembly && assembly.parts.FirstOrDefault(p => p.Named(name)) is PartDoc part) return part;
            }
            return null;
        }
    }

    /// <summary>What GetImportFileData answers; the project only checks that the call works.</summary>
    public class ImportStepData
    {
    }
}
