/*
 * Revit command that opens a fixed web address with the system's registered handler and reports
 * success. Its Dispose pair releases nothing.
 */
using System;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;

namespace QuareRia.USai
{
    [Transaction(TransactionMode.Manual)]
    [Journaling(JournalingMode.NoCommandData)]
    [Regeneration(RegenerationOption.Manual)]
    public partial class ValvoZaHome : IExternalCommand, IDisposable
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // The address is passed to Process.Start as the file name, so the shell picks the
            // program that opens it.
            System.Diagnostics.Process.Start("https://www.valvoza.com");
            // Succeeded is returned once Start returns, without waiting for the page to load.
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
