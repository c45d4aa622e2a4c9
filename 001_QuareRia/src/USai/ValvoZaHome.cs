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
        /// <summary>
        /// Override point for cleanup; this class holds nothing to free.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }

        public void Dispose()
        {
            // Runs cleanup with disposing true, then suppresses finalization.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
