/*
 * Revit command that asks the user for a target path and writes the active document to it as gbXML
 * with GbXml.Write. It then confirms the path in a message box.
 */
using System;

using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using QuareRia.USai.Export;
using static QuareRia.Helpers.JsonHelper;
using MWinForms = System.Windows.Forms;

namespace QuareRia.USai
{
    /// <summary>
    /// Export gbXML file
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Journaling(JournalingMode.NoCommandData)]
    [Regeneration(RegenerationOption.Manual)]
    public partial class USaiGBXML : IExternalCommand, IDisposable
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            Document doc = commandData.Application.ActiveUIDocument.Document;
            // The dialog shows only .xml files and suggests the document title plus ".xml", so a
            // title "Office" gives "Office.xml"; the using block disposes the dialog on every exit
            // path, including the early cancel.
            using (MWinForms.SaveFileDialog dialog = new MWinForms.SaveFileDialog { Filter = "gbXML file (*.xml)|*.xml", FileName = doc.Title + ".xml" })
            {
                // Any outcome other than OK, such as Cancel or closing the dialog, returns
                // Cancelled before anything is written.
                if (dialog.ShowDialog() != MWinForms.DialogResult.OK)
                    return Result.Cancelled;
                GbXml.Write(doc, dialog.FileName);
                // The confirmation appears only after Write returns, and it names the path that
                // was chosen.
                MWinForms.MessageBox.Show("gbXML file written to " + dialog.FileName, "USai");
            }
            return Result.Succeeded;
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
