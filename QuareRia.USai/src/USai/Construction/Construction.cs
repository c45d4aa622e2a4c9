using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using NJsonSchema;
using NJsonSchema.Validation;
using QuareRia.USai.Construction.Wizard;
using static QuareRia.Helpers.JsonHelper;
using MWinForms = System.Windows.Forms;

namespace QuareRia.USai.Construction
{
    /// <summary>One layer: its material, thickness in m and conductivity in W/mK.</summary>
    public class Layer
    {
        [Required]
        public string Material { get; set; }

        [Range(1e-6, double.MaxValue)]
        public double Thickness { get; set; }

        [Range(1e-6, double.MaxValue)]
        public double Conductivity { get; set; }
    }

    /// <summary>A layered construction, as stored in the "USAI Construction" parameter of wall, floor and roof types.</summary>
    public class Construction
    {
        static readonly JsonSchema schema = JsonSchema.FromType<Construction>();

        [Required]
        public string Name { get; set; } = "";

        [Required, MinLength(1)]
        public List<Layer> Layers { get; set; } = new List<Layer>();

        /// <summary>U-value in W/m2K, with the inside and outside surface resistances of EN ISO 6946 for horizontal heat flow.</summary>
        public double UValue()
        {
            return 1 / (0.13 + Layers.Sum(l => l.Thickness / l.Conductivity) + 0.04);
        }

        public ICollection<ValidationError> Validate()
        {
            return schema.Validate(ToJson(this));
        }

        /// <summary>Edits, in the wizard, the construction of the types of the selected elements of the category.</summary>
        public static Result EditConstruction(ExternalCommandData commandData, ref string message, BuiltInCategory category)
        {
            UIDocument uiDocument = commandData.Application.ActiveUIDocument;
            Document doc = uiDocument.Document;
            List<ElementType> types = uiDocument.Selection.GetElementIds().Select(doc.GetElement)
                .Where(e => e?.Category?.BuiltInCategory == category)
                .Select(e => doc.GetElement(e.GetTypeId()) as ElementType).Where(t => t != null).Distinct().ToList();
            if (types.Count == 0)
            {
                message = "Select one or more " + category.ToString().Substring(4).ToLower() + " first.";
                return Result.Failed;
            }

            string json = App.GetUSAiConstructionParameter(types[0])?.AsString();
            Construction construction = string.IsNullOrEmpty(json) ? new Construction() : FromJson<Construction>(json);
            using (ConstructionWizard wizard = new ConstructionWizard(construction))
                if (wizard.ShowDialog() != MWinForms.DialogResult.OK)
                    return Result.Cancelled;

            Store(doc, types, construction);
            return Result.Succeeded;
        }

        /// <summary>Writes the construction's JSON, U-value and materials on each type, and a thermal asset for each material.</summary>
        public static void Store(Document doc, IEnumerable<ElementType> types, Construction construction)
        {
            using (Transaction transaction = new Transaction(doc, "USai Construction"))
            {
                transaction.Start();
                string json = ToJson(construction), materials = string.Join(", ", construction.Layers.Select(l => l.Material));
                foreach (ElementType type in types)
                {
                    App.GetUSAiConstructionParameter(type).Set(json);
                    App.GetUSAiUValueParameter(type).Set(construction.UValue());
                    App.GetParameter(type, App.kParameterGuids[App.kUSAIMaterial]).Set(materials);
                }
                foreach (Layer layer in construction.Layers)
                    App.GetThermalAsset(layer.Material, doc);
                transaction.Commit();
            }
        }
    }
}
