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
