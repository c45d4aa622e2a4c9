/*
 * Runs a WinForms dialog that writes straight into the Construction it is given. The name box sets
 * the name as the user types. Every committed cell edit or deleted row rebuilds the whole layer
 * list from the grid and refreshes the U-value label. OK checks the result with the construction's
 * own schema validation before closing.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace QuareRia.USai.Construction.Wizard
{
    /// <summary>Edits a construction: its name, its layers and the U-value they give. OK with a construction that breaks the rules lists the errors and stays open.</summary>
    public class ConstructionWizard : Form
    {
        /// <summary>
        /// This is the caller's object, not a copy. Edits land in it even when the dialog is
        /// cancelled, so the caller stores it only after OK.
        /// </summary>
        readonly Construction construction;
        readonly DataGridView grid = new DataGridView { Dock = DockStyle.Fill };
        readonly Label uValue = new Label { Dock = DockStyle.Bottom };

        public ConstructionWizard(Construction construction)
        {
            this.construction = construction;
            Text = "USai Construction";
            Width = 480;
            TextBox name = new TextBox { Dock = DockStyle.Top, Text = construction.Name };
            name.TextChanged += (sender, e) => construction.Name = name.Text;
            foreach (string column in new[] { "Material", "Thickness (m)", "Conductivity (W/mK)" })
                grid.Columns.Add(column, column);
            foreach (Layer layer in construction.Layers)
                grid.Rows.Add(layer.Material, layer.Thickness, layer.Conductivity);
            grid.CellValueChanged += (sender, e) => ReadLayers();
            grid.UserDeletedRow += (sender, e) => ReadLayers();
            Button ok = new Button { Text = "OK", Dock = DockStyle.Bottom };
            ok.Click += OK_Click;
            Button cancel = new Button { Text = "Cancel", Dock = DockStyle.Bottom, DialogResult = DialogResult.Cancel };
            CancelButton = cancel;
            // The grid goes first so that, docked as Fill, it takes the space left over after the
            // top and bottom controls are placed.
            Controls.AddRange(new Control[] { grid, name, uValue, ok, cancel });
            ReadLayers();
        }

        static double Number(object value)
        {
            // An empty or unparseable cell counts as 0, parsed in the current culture. Validation
            // rejects 0 on OK, but until then a conductivity of 0 shows a U-value of 0 (thickness
            // over 0 is infinite) or NaN (0 over 0).
            return double.TryParse(Convert.ToString(value), out double number) ? number : 0;
        }

        /// <summary>Takes the layers from the grid and shows the U-value they give.</summary>
        void ReadLayers()
        {
            // The grid's blank new-entry row is skipped. Example: one layer 0.2 m thick with
            // conductivity 0.04 gives 1 / (0.13 + 5 + 0.04), shown as 0.193.
            construction.Layers = grid.Rows.Cast<DataGridViewRow>().Where(row => !row.IsNewRow).Select(row => new Layer
            {
                Material = (string)row.Cells[0].Value, Thickness = Number(row.Cells[1].Value), Conductivity = Number(row.Cells[2].Value)
            }).ToList();
            uValue.Text = "U-value: " + construction.UValue().ToString("0.000") + " W/m2K";
        }

        void OK_Click(object sender, EventArgs e)
        {
            // When there are errors, DialogResult is not set, so the form stays open for
            // correction.
            var errors = construction.Validate();
            if (errors.Count == 0)
                DialogResult = DialogResult.OK;
            else
                MessageBox.Show(string.Join("\n", errors.Select(error => error.ToString())), Text);
        }
    }
}
