using System;

using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Window = System.Windows.Window;
using Autodesk.Revit.DB;

namespace QuareRia.USai
{
    [Transaction(TransactionMode.Manual)]
    [Journaling(JournalingMode.NoCommandData)]
    [Regeneration(RegenerationOption.Manual)]
    public partial class USaiHelp : IExternalCommand, IDisposable
    {
        /// <summary>
        /// Empty hook for subclass cleanup; disposing is true only on explicit Dispose.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }

        public void Dispose()
        {
            // Runs the cleanup hook, then suppresses finalization.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
