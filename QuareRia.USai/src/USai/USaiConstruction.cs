/*
 * Revit command for editing the construction of walls. Execute hands the command data and the
 * message to the statically imported EditConstruction with the walls category, and the Dispose
 * pair releases nothing.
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
    public partial class USaiConstruction : IExternalCommand, IDisposable
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // The Result from EditConstruction goes straight back to Revit, and text written to
            // message by ref reaches Revit too.
            return EditConstruction(commandData, ref message, BuiltInCategory.OST_Walls);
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
