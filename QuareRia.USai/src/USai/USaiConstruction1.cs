/*
 * Revit command for editing the construction of floors. It works the same way as the walls command
 * but passes the floors category to the statically imported EditConstruction; the Dispose pair
 * releases nothing.
 */
using System;

using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using MWinForms = System.Windows.Forms;
using QuareRia.USai.Construction;
using static QuareRia.USai.Construction.Construction;
using NJsonSchema;
using QuareRia.USai.Construction.Wizard;

namespace QuareRia.USai
{
    [Transaction(TransactionMode.Manual)]
    [Journaling(JournalingMode.NoCommandData)]
    [Regeneration(RegenerationOption.Manual)]
    public partial class USaiConstruction1 : IExternalCommand, IDisposable
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // The Result from EditConstruction goes straight back to Revit unchanged, and message
            // is passed by ref so its text can reach Revit.
            return EditConstruction(commandData, ref message, BuiltInCategory.OST_Floors);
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
