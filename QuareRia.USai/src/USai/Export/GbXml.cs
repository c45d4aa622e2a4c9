/*
 * Builds the whole gbXML tree in memory and saves it to the file at the end. Rooms become Spaces
 * inside the Building. Each wall, floor or roof that has construction JSON becomes a Surface under
 * Campus, and its type's construction is written once. Each construction gets one Layer and one
 * Material per layer, and constructions, layers and materials follow Campus at the root.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

using Autodesk.Revit.DB;
using static QuareRia.Helpers.JsonHelper;

namespace QuareRia.USai.Export
{
    /// <summary>Writes a document as gbXML 0.37 in SI units (the schema's default units): a Space per room, a Surface per wall, floor or roof whose type holds a USAI construction, and that construction with its layers and materials. No geometry.</summary>
    public static class GbXml
    {
        /// <summary>
        /// The surface type comes from the category alone. Every wall is written as ExteriorWall
        /// and every floor as SlabOnGrade, whatever its position.
        /// </summary>
        static readonly Dictionary<BuiltInCategory, string> surfaceTypes = new Dictionary<BuiltInCategory, string>
        {
            { BuiltInCategory.OST_Walls, "ExteriorWall" }, { BuiltInCategory.OST_Floors, "SlabOnGrade" }, { BuiltInCategory.OST_Roofs, "Roof" }
        };

        static XElement X(string name, params object[] content)
        {
            // Every element goes in the gbXML namespace, so the saved file has a single default
            // namespace.
            return new XElement(XNamespace.Get("http://www.gbxml.org/schema") + name, content);
        }

        public static void Write(Document doc, string fileName)
        {
            XElement building = X("Building", new XAttribute("id", "building"), new XAttribute("buildingType", "Unknown"));
            XElement campus = X("Campus", new XAttribute("id", "campus"), building);
            XElement gbXml = X("gbXML", new XAttribute("version", "0.37"), new XAttribute("useSIUnitsForResults", "true"), campus);
            foreach (Element room in new FilteredElementCollector(doc).OfCategory(BuiltInCategory.OST_Rooms).WhereElementIsNotElementType())
            {
                // Empty USAI values fall back to the element's own data. For example, room 42 with
                // no USAI Room Id gets the id "room42".
                string id = App.GetParameter(room, App.kParameterGuids[App.kRoomId])?.AsString();
                string name = App.GetParameter(room, App.kParameterGuids[App.kRoomName])?.AsString();
                building.Add(X("Space", new XAttribute("id", string.IsNullOrEmpty(id) ? "room" + room.Id : id), X("Name", string.IsNullOrEmpty(name) ? room.Name : name)));
            }

            List<XElement> constructions = new List<XElement>(), layers = new List<XElement>(), materials = new List<XElement>();
            foreach (BuiltInCategory category in surfaceTypes.Keys)
                foreach (Element element in new FilteredElementCollector(doc).OfCategory(category).WhereElementIsNotElementType())
                {
                    ElementType type = null;
                    // type is set only when the JSON had to be read from the element's type;
                    // type.Id then names the construction.
                    string json = App.GetUSAiConstructionParameter(element, ref type)?.AsString();
                    if (string.IsNullOrEmpty(json))
                        continue;
                    string id = "construction" + type.Id;
                    campus.Add(X("Surface", new XAttribute("id", "surface" + element.Id), new XAttribute("surfaceType", surfaceTypes[category]),
                        new XAttribute("constructionIdRef", id), X("CADObjectId", element.Name + " [" + element.Id + "]")));
                    // A Surface is written for each element, but a construction only once per
                    // type. For example, ten walls of type 7 give ten Surfaces that all refer to
                    // construction7, and a single Construction element.
                    if (constructions.Any(c => (string)c.Attribute("id") == id))
                        continue;

                    Construction.Construction construction = FromJson<Construction.Construction>(json);
                    // The U-value is read from the stored parameter, not recomputed from the
                    // layers.
                    XElement xConstruction = X("Construction", new XAttribute("id", id), X("U-value", new XAttribute("unit", "WPerSquareMeterK"), App.GetUSAiUValueParameter(type).AsDouble()));
                    constructions.Add(xConstruction);
                    // Numbering starts at 1. The first layer of construction7 gives
                    // "construction7-layer1", which refers to "construction7-material1".
                    for (int i = 1; i <= construction.Layers.Count; i++)
                    {
                        Construction.Layer layer = construction.Layers[i - 1];
                        xConstruction.Add(X("LayerId", new XAttribute("layerIdRef", id + "-layer" + i)));
                        layers.Add(X("Layer", new XAttribute("id", id + "-layer" + i), X("MaterialId", new XAttribute("materialIdRef", id + "-material" + i))));
                        materials.Add(X("Material", new XAttribute("id", id + "-material" + i), X("Name", layer.Material),
                            X("Thickness", new XAttribute("unit", "Meters"), layer.Thickness), X("Conductivity", new XAttribute("unit", "WPerMeterK"), layer.Conductivity)));
                    }
                    // The Name comes after the LayerId references within each Construction.
                    xConstruction.Add(X("Name", construction.Name));
                }
            // The three lists are appended after Campus in this order: all constructions, then all
            // layers, then all materials.
            gbXml.Add(constructions, layers, materials);
            gbXml.Save(fileName);
        }
    }
}
