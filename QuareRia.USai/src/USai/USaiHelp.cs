/*
 * Revit external command that shows a modal help window listing the add-in's commands, then
 * reports success; disposal follows the standard pattern with nothing to release.
 */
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
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // The window has a fixed width of 480 and a height sized to the wrapped text, so
            // adding lines to the help text makes the window taller rather than clipping it.
            Window window = new Window
            {
                Title = "USai Help",
                Width = 480,
                SizeToContent = System.Windows.SizeToContent.Height,
                Content = new System.Windows.Controls.TextBlock
                {
                    Margin = new System.Windows.Thickness(12),
                    TextWrapping = System.Windows.TextWrapping.Wrap,
                    Text = "LesosaiHome, ValvoZaHome: open the Lesosai and ValvoZa home pages.\n"
                        + "USaiConstruction, USaiConstruction1, USaiConstruction2: edit the construction of the selected walls, floors, roofs.\n"
                        + "USaiGBXML: export a gbXML file.\nUSaiHelp: this help."
                }
            };
            // ShowDialog blocks until the user closes the window, so Execute returns only after
            // the help is dismissed; the command opens no transaction and leaves the model
            // unchanged.
            window.ShowDialog();
            return Result.Succeeded;
        }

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
