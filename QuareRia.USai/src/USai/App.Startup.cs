/*
 * Sets the USai add-in up in Revit and gives its commands shared helpers for the parameters that
 * carry room ids and layered constructions. OnStartup builds the ribbon and hooks seven document
 * events, which OnShutdown unhooks again. AddParameters binds the five shared parameters, whose
 * names and GUIDs sit in two arrays of the same order. GetParameter and GetTypeParameter then find
 * a parameter by GUID, on the element or else on its type, and GetThermalAsset finds or adds a
 * material's thermal asset.
 */
using System;
using System.IO;
using System.Reflection;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.ApplicationServices;

namespace QuareRia.USai
{
    public partial class App
    {
        /// <summary>The USai ribbon tab: one push button for each command of this assembly.</summary>
        public Result OnStartup(UIControlledApplication application)
        {
            application.CreateRibbonTab("USai");
            RibbonPanel panel = application.CreateRibbonPanel("USai", "USai");
            // Each button runs a class of this same assembly. The path is the assembly file,
            // command.FullName is the class that Revit instantiates, and the type's short name
            // serves as both the button name and its text.
            string path = Assembly.GetExecutingAssembly().Location;
            foreach (Type command in new[] { typeof(LesosaiHome), typeof(ValvoZaHome), typeof(USaiConstruction), typeof(USaiConstruction1),
                typeof(USaiConstruction2), typeof(USaiGBXML), typeof(USaiHelp) })
                panel.AddItem(new PushButtonData(command.Name, command.Name, path, command.FullName));

            // OnShutdown removes these same seven handlers, so a handler added here has to be
            // removed there as well.
            ControlledApplication events = application.ControlledApplication;
            events.DocumentOpened += ControlledApplication_DocumentOpened;
            events.DocumentCreated += ControlledApplication_DocumentCreated;
            events.DocumentPrinting += ControlledApplication_DocumentPrinting;
            events.DocumentSaving += ControlledApplication_DocumentSaving;
            events.DocumentSavingAs += ControlledApplication_DocumentSavingAs;
            events.DocumentSynchronizingWithCentral += ControlledApplication_DocumentSynchronizingWithCentral;
            events.FileExporting += ControlledApplication_FileExporting;
            return Result.Succeeded;
        }

        public Result OnShutdown(UIControlledApplication application)
        {
            ControlledApplication events = application.ControlledApplication;
            events.DocumentOpened -= ControlledApplication_DocumentOpened;
            events.DocumentCreated -= ControlledApplication_DocumentCreated;
            events.DocumentPrinting -= ControlledApplication_DocumentPrinting;
            events.DocumentSaving -= ControlledApplication_DocumentSaving;
            events.DocumentSavingAs -= ControlledApplication_DocumentSavingAs;
            events.DocumentSynchronizingWithCentral -= ControlledApplication_DocumentSynchronizingWithCentral;
            events.FileExporting -= ControlledApplication_FileExporting;
            return Result.Succeeded;
        }

        /// <summary>The five shared parameters, indexed by kRoomId, kRoomName, kUSAIConstructionString, kUSAIMaterial and kUSAIUValue.</summary>
        public static readonly string[] kParameterNames = { "USAI Room Id", "USAI Room Name", "USAI Construction", "USAI Material", "USAI U-Value" };
        /// <summary>
        /// Kept in the same order as kParameterNames, so one index gives the name and the GUID of
        /// one parameter. Shared parameters are matched by GUID, so these values must not change
        /// once documents carry them.
        /// </summary>
        public static readonly Guid[] kParameterGuids =
        {
            new Guid("d910cd64-6da0-439a-b2ea-1e6664644748"), new Guid("7bc44afa-bd16-4733-9def-636ece73c732"),
            new Guid("0f30b95b-a50c-4ff4-8898-cad690dd4c7c"), new Guid("051e420d-59b8-4f33-8d20-43b18b18f829"),
            new Guid("1651111e-11be-4868-95bf-42c2fdda31d4")
        };

        /// <summary>Binds the five shared parameters to the document, defined in group "USai" of the add-in's own shared-parameter file; a document that has them keeps them.</summary>
        public static void AddParameters(Document doc)
        {
            Application application = doc.Application;
            // Revit has one shared-parameter file setting per session, so the user's choice is
            // saved here and put back afterwards.
            string previousFile = application.SharedParametersFilename;
            string file = Path.Combine(Path.GetTempPath(), "USai.SharedParameters.txt");
            // An empty file is created so that OpenSharedParameterFile has a file to open; later
            // runs find the group and definitions already written to it.
            if (!File.Exists(file))
                File.WriteAllText(file, "");
            application.SharedParametersFilename = file;
            try
            {
                DefinitionFile definitionFile = application.OpenSharedParameterFile();
                // On the first run the group is created; later runs reuse it.
                DefinitionGroup group = definitionFile.Groups.get_Item("USai") ?? definitionFile.Groups.Create("USai");
                using (Transaction transaction = new Transaction(doc, "USai parameters"))
                {
                    transaction.Start();
                    // The loop walks the indexes from kRoomId to kUSAIUValue and relies on the
                    // constants running in the order of kParameterNames.
                    for (uint i = kRoomId; i <= kUSAIUValue; i++)
                    {
                        // A definition already in the file is reused by name. Only the U-value is
                        // created as a number; the other four are text.
                        Definition definition = group.Definitions.get_Item(kParameterNames[i]) ?? group.Definitions.Create(
                            new ExternalDefinitionCreationOptions(kParameterNames[i], i == kUSAIUValue ? SpecTypeId.Number : SpecTypeId.String.Text) { GUID = kParameterGuids[i] });
                        // A binding that already exists is left untouched, so calling
                        // AddParameters again on the same document changes nothing.
                        if (doc.ParameterBindings.Contains(definition))
                            continue;
                        CategorySet categories = application.Create.NewCategorySet();
                        // Indexes up to kRoomName are the room id and room name, which go on
                        // rooms. The later three go on walls, floors and roofs.
                        foreach (BuiltInCategory category in i <= kRoomName ? new[] { BuiltInCategory.OST_Rooms }
                            : new[] { BuiltInCategory.OST_Walls, BuiltInCategory.OST_Floors, BuiltInCategory.OST_Roofs })
                            categories.Insert(Category.GetCategory(doc, category));
                        // Room parameters are bound per instance. Construction, material and
                        // U-value are bound per type, so every element of a type shares one value.
                        doc.ParameterBindings.Insert(definition, i <= kRoomName
                            ? (Binding)application.Create.NewInstanceBinding(categories) : application.Create.NewTypeBinding(categories));
                    }
                    transaction.Commit();
                }
            }
            finally
            {
                // Runs even when binding throws, so the session's shared-parameter file is always
                // restored.
                application.SharedParametersFilename = previousFile;
            }
        }

        public static Parameter GetParameter(Element e, Guid guid)
        {
            // A null element gives null instead of throwing, so callers can pass a type lookup
            // that found nothing.
            return e == null ? null : e.get_Parameter(guid);
        }

        /// <summary>The parameter on e itself where e carries it, else on e's type, which is handed back in elementType.</summary>
        static Parameter GetTypeParameter(Element e, Guid guid, ref ElementType elementType)
        {
            // For example, on a wall whose construction parameter is bound to its type, the wall
            // has no such parameter. The wall's type is then fetched, returned through elementType
            // and searched. If the wall carries the parameter itself, elementType stays as the
            // caller passed it.
            Parameter parameter = GetParameter(e, guid);
            if (parameter != null || e == null)
                return parameter;
            elementType = e.Document.GetElement(e.GetTypeId()) as ElementType;
            return GetParameter(elementType, guid);
        }

        public static Parameter GetUSAiConstructionParameter(Element e, ref ElementType elementType)
        {
            return GetTypeParameter(e, kParameterGuids[kUSAIConstructionString], ref elementType);
        }

        public static Parameter GetUSAiUValueParameter(Element e, ref ElementType elementType)
        {
            return GetTypeParameter(e, kParameterGuids[kUSAIUValue], ref elementType);
        }

        /// <summary>The thermal asset of that name, created as a solid when missing and create is true; else InvalidElementId.</summary>
        public static ElementId GetThermalAsset(string name, Document doc, bool create)
        {
            // Scans every property set. Sets without a thermal asset give a null name and only
            // match a null name.
            foreach (PropertySetElement propertySet in new FilteredElementCollector(doc).OfClass(typeof(PropertySetElement)))
                if (propertySet.GetThermalAsset()?.Name == name)
                    return propertySet.Id;
            if (!create)
                return ElementId.InvalidElementId;
            // This branch adds an element, so the caller must have a transaction open.
            return PropertySetElement.Create(doc, new ThermalAsset(name, ThermalMaterialType.Solid)).Id;
        }
    }
}
