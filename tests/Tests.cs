extern alias QuareRiaLibrary;
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using QuareRia.USai;
using Xunit;
using Construction = QuareRia.USai.Construction.Construction;
using Layer = QuareRia.USai.Construction.Layer;

public unsafe class Tests
{
	/// <summary>Starts the add-in and opens a model of these lines; ids: 1 project, then a type before its first element.</summary>
	static Document Open(UIControlledApplication ui, params string[] model)
	{
		new App().OnStartup(ui);
		// GetTempFileName creates the file, so even Open() with no lines opens an existing empty
		// file and raises DocumentOpened rather than DocumentCreated.
		string file = Path.GetTempFileName();
		File.WriteAllLines(file, model);
		return ((Application)ui.ControlledApplication).OpenDocumentFile(file);
	}

	/// <summary>
	/// A fresh application per call keeps earlier starts from adding their panels and handlers to
	/// this one.
	/// </summary>
	static Document Open(params string[] model) => Open(new UIControlledApplication(new Application()), model);

	static Construction Wall(string name, double thickness) =>
		new Construction { Name = name, Layers = { new Layer { Material = "Concrete", Thickness = thickness, Conductivity = 2 } } };

	[Fact]
	public void StartAddsAButtonPerCommandAndParametersToOpenedDocuments()
	{
		UIControlledApplication ui = new UIControlledApplication(new Application());
		Element room = Open(ui, "Rooms;Office").GetElement(new ElementId(2));
		var buttons = ui.GetRibbonPanels("USai").SelectMany(p => p.GetItems()).Cast<PushButton>();
		// GetType gives null for a class name that is not in the add-in's assembly, and
		// IsAssignableFrom(null) is false, so only buttons naming one of its commands count.
		Assert.Equal(7, buttons.Count(b => typeof(IExternalCommand).IsAssignableFrom(typeof(App).Assembly.GetType(b.ClassName))));
		Assert.NotNull(App.GetParameter(room, App.kParameterGuids[App.kRoomName]));
	}

	[Fact]
	public void ConstructionParameterOfAWallIsFoundOnItsType()
	{
		ElementType type = null;
		Assert.NotNull(App.GetUSAiConstructionParameter(Open("Walls;Wall;Basic wall").GetElement(new ElementId(3)), ref type));
		Assert.Equal("Basic wall", type.Name);
	}

	[Fact]
	public void ThermalAssetIsCreatedOnceThenFoundByName()
	{
		Document doc = Open();
		new Transaction(doc, "test").Start();
		Assert.Same(App.GetThermalAsset("Concrete", doc), App.GetThermalAsset("Concrete", doc, false));
		Assert.Same(ElementId.InvalidElementId, App.GetThermalAsset("Brick", doc, false));
	}

	[Fact]
	public void StoredConstructionShowsOnTheWallType()
	{
		// Both walls share one type line, so the ids are type 2, Wall north 3 and Wall south 4,
		// and element 4 below gets the construction only through its type.
		Document doc = Open("Walls;Wall north;Basic wall", "Walls;Wall south;Basic wall");
		ElementType type = (ElementType)doc.GetElement(new ElementId(2));
		Construction construction = Wall("Concrete 200", 0.2);
		construction.Layers.Add(new Layer { Material = "Insulation", Thickness = 0.1, Conductivity = 0.04 });
		Assert.Empty(construction.Validate());
		Construction.Store(doc, new[] { type }, construction);
		Assert.Contains("Concrete 200", App.GetUSAiConstructionParameter(doc.GetElement(new ElementId(4))).AsString());
		Assert.Equal(construction.UValue(), App.GetUSAiUValueParameter(type).AsDouble());
		Assert.Equal("Concrete, Insulation", App.GetParameter(type, App.kParameterGuids[App.kUSAIMaterial]).AsString());
		Assert.NotSame(ElementId.InvalidElementId, App.GetThermalAsset("Insulation", doc, false));
	}

	[Fact]
	public void ConstructionRules()
	{
		// The layer's resistance is 0.2 / 2 = 0.1 of the 0.27 total that the expected 1/0.27
		// implies, compared to 9 decimal places.
		Assert.Equal(1 / 0.27, Wall("Concrete 200", 0.2).UValue(), 9);
		Assert.NotEmpty(Wall("", 0.2).Validate());
		Assert.NotEmpty(Wall("Concrete 200", 0).Validate());
	}

	[Fact]
	public void GbXmlHoldsRoomsWallsAndConstructions()
	{
		Document doc = Open("Rooms;Office;;USAI Room Id=R1", "Rooms;Kitchen", "Walls;Wall;Basic wall");
		Construction.Store(doc, new[] { (ElementType)doc.GetElement(new ElementId(4)) }, Wall("Concrete 200", 0.2));
		string file = Path.GetTempFileName();
		QuareRia.USai.Export.GbXml.Write(doc, file);
		XElement gbXml = XElement.Load(file);
		XNamespace ns = "http://www.gbxml.org/schema";
		// Ids run Office 2, Kitchen 3, type 4, wall 5. Office keeps its stored id R1, while
		// Kitchen, which has none, is expected as room followed by its element id.
		Assert.Equal(new[] { "R1", "room3" }, gbXml.Descendants(ns + "Space").Select(s => (string)s.Attribute("id")));
		Assert.Equal("ExteriorWall", (string)gbXml.Descendants(ns + "Surface").Single().Attribute("surfaceType"));
		Assert.Equal(1 / 0.27, (double)gbXml.Descendants(ns + "U-value").Single(), 9);
	}

	[Fact]
	public void ConfigurationIsWrittenAndReadOnDocuments()
	{
		Document doc = Open();
		string data = "unchanged";
		new Transaction(doc, "test").Start();
		// Pointers from fixed are valid only inside the block, so every call taking them stays in
		// it. data is checked afterwards, once the call that found colour has set it.
		fixed (char* key = "colour", value = "red", missing = "size", lines = "width=3\nheight=4")
		{
			CCfgReader cfg = new CCfgReader { text = lines };
			Assert.Equal(2, ValvoZa.Utilities.WriteDocumentConfiguration(&cfg, doc));
			Assert.Equal(1, ValvoZa.Utilities.WriteConfigurationToDrawing(key, value, doc));
			Assert.Equal(0, ValvoZa.Utilities.ReadConfigurationFromDrawing(missing, ref data, doc));
			Assert.Equal("unchanged", data);
			Assert.Equal(1, ValvoZa.Utilities.ReadConfigurationFromDrawing(key, ref data, doc));
		}
		Assert.Equal("red", data);
		Assert.Equal("4", ValvoZa.Utilities.GetDataDictionary(doc)["height"]);
	}

	[Fact]
	public void IconSizeFollowsTheDisplayDpi()
	{
		// 144 is 1.5 times the 96 dpi Windows default, which turns 32 into 48. The aliased call
		// runs the same-named method from the second assembly under the same setting.
		Environment.SetEnvironmentVariable("LOGPIXELSX", "144");
		Assert.Equal(48, QuareRia.Utilities.GetOptimizedIconSize(32));
		Assert.Equal(48, QuareRiaLibrary::QuareRia.Utilities.GetOptimizedIconSize(24));
	}
}
