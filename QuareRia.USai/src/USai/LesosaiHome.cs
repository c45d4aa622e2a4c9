/*
 * Revit external command that hands a fixed web address to the operating system and reports
 * success; the disposal members follow the standard pattern but hold no resources.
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
    public partial class LesosaiHome : IExternalCommand, IDisposable
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // Process.Start returns once the launch is handed off, so the command does not wait on
            // the page.
            System.Diagnostics.Process.Start("https://www.lesosai.com");
            return Result.Succeeded;
        }

        /// <summary>
        /// Override point for releasing resources; currently holds nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }

        public void Dispose()
        {
            // Explicit dispose path; finalization is skipped afterwards.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
