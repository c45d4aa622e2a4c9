/*
 * Revit external application (part of a partial class) that prepares documents and offers
 * parameter and thermal asset lookups to other code. Its opened and created event handlers both
 * pass the document to AddParameters, so a document gets this preparation whether it was loaded
 * from disk or made new. The printing, saving, save-as, synchronizing and exporting handlers are
 * empty. The short lookup methods forward to fuller overloads with default arguments.
 */
using System;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using QuareRia.Helpers;

namespace QuareRia.USai
{
    [Transaction(TransactionMode.Manual)]
    [Journaling(JournalingMode.NoCommandData)]
    [Regeneration(RegenerationOption.Manual)]
    public partial class App : Autodesk.Revit.UI.IExternalApplication, IDisposable
    {
        public static uint kRoomId = 0;
        public static uint kRoomName = 1;
        public static uint kUSAIConstructionString = 2;
        public static uint kUSAIMaterial = 3;
        public static uint kUSAIUValue = 4;
        #region Helper functions
        /// <summary>
        /// Returns null when param is null; otherwise the boxed value is unboxed to a Guid, so a
        /// boxed value of any other type throws InvalidCastException here.
        /// </summary>
        public static Parameter GetParameter(Element e, System.ValueType param)
        {
            return param==null? null : GetParameter(e, (Guid)param);
        }
        #endregion

        /// <summary>
        /// Runs for documents loaded from disk; new documents reach AddParameters through the
        /// created handler below.
        /// </summary>
        static void ControlledApplication_DocumentOpened(object sender, Autodesk.Revit.DB.Events.DocumentOpenedEventArgs e)
        {
            AddParameters(e.Document);
        }

        static void ControlledApplication_DocumentCreated(object sender, Autodesk.Revit.DB.Events.DocumentCreatedEventArgs e)
        {
            AddParameters(e.Document);
        }

        static void ControlledApplication_DocumentPrinting(object sender, Autodesk.Revit.DB.Events.DocumentPrintingEventArgs e)
        {
        }

        static void ControlledApplication_DocumentSaving(object sender, Autodesk.Revit.DB.Events.DocumentSavingEventArgs e)
        {
        }

        static void ControlledApplication_DocumentSavingAs(object sender, Autodesk.Revit.DB.Events.DocumentSavingAsEventArgs e)
        {
        }

        static void ControlledApplication_DocumentSynchronizingWithCentral(object sender, Autodesk.Revit.DB.Events.DocumentSynchronizingWithCentralEventArgs e)
        {
        }

        static void ControlledApplication_FileExporting(object sender, Autodesk.Revit.DB.Events.FileExportingEventArgs e)
        {
        }

        public static Parameter GetUSAiConstructionParameter(Element e)
        {
            ElementType elementType = null;
            // A null ElementType is passed by ref and its value afterwards is dropped, so callers
            // get only the parameter.
            return GetUSAiConstructionParameter(e, ref elementType);
        }

        public static ElementId GetThermalAsset(string name, Document doc)
        {
            // Adds true as the third argument of the fuller overload.
            return GetThermalAsset(name, doc, true);
        }

        public static Parameter GetUSAiUValueParameter(Element e)
        {
            ElementType elementType = null;
            // Same pattern as the construction lookup: the ElementType passed by ref starts as
            // null and is not returned.
            return GetUSAiUValueParameter(e, ref elementType);
        }

        public static bool DoUpdate(Document doc)
        {
            // Returns false for any document without reading it.
            return false;
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            // Tells the garbage collector to skip finalization, since Dispose(true) has already
            // run.
            GC.SuppressFinalize(this);
        }
    }
}
