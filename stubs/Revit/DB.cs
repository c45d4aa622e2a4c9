// Stand-in for Revit's database API (Autodesk.Revit.DB and its namespaces): only the members that the add-in and
// the host program call, doing the plain work behind them on a list of elements held in memory.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace Autodesk.Revit.DB
{
	public enum BuiltInCategory { OST_Walls, OST_Floors, OST_Roofs, OST_Rooms, OST_ProjectInformation }
	public enum TransactionStatus { Uninitialized, Started, RolledBack, Committed }
	public enum ThermalMaterialType { Solid }

	/// <summary>
	/// Two ElementIds with the same value are not Equal in this stub, which overrides neither
	/// Equals nor ==. Revit's ElementId compares by value.
	/// </summary>
	public class ElementId
	{
		public static readonly ElementId InvalidElementId = new ElementId(-1L);
		public ElementId(long id) { Value = id; }
		public long Value { get; }
		public override string ToString() => Value.ToString();
	}

	public class Category
	{
		Category(BuiltInCategory id) { BuiltInCategory = id; }
		public BuiltInCategory BuiltInCategory { get; }
		public string Name => BuiltInCategory.ToString().Substring(4);
		public static Category GetCategory(Document document, BuiltInCategory categoryId) => new Category(categoryId);
	}

	public class CategorySet
	{
		readonly List<Category> categories = new List<Category>();
		public bool Insert(Category item) { categories.Add(item); return true; }
		public bool Contains(Category item) => item != null && categories.Any(c => c.BuiltInCategory == item.BuiltInCategory);
	}

	public class ElementSet { }

	public class Element
	{
		internal readonly List<Parameter> parameters = new List<Parameter>();
		readonly Dictionary<Guid, Entity> entities = new Dictionary<Guid, Entity>();
		internal ElementId typeId = ElementId.InvalidElementId;
		public ElementId Id { get; internal set; }
		public Document Document { get; internal set; }
		public Category Category { get; internal set; }
		public string Name { get; set; }
		public ElementId GetTypeId() => typeId;
		public Parameter get_Parameter(Guid guid) => parameters.Find(p => p.GUID == guid);
		public Parameter LookupParameter(string name) => parameters.Find(p => p.Definition.Name == name);
		public Entity GetEntity(Schema schema) => entities.TryGetValue(schema.GUID, out Entity entity) ? entity : new Entity();
		public void SetEntity(Entity entity) { Document.CheckModifiable(); entities[entity.Schema.GUID] = entity; }
	}

	public class ElementType : Element { }
	public class ProjectInfo : Element { }

	public class Parameter
	{
		readonly Element element;
		internal object value;
		internal Parameter(Element element, Definition definition) { this.element = element; Definition = definition; }
		public Definition Definition { get; internal set; }
		public Guid GUID => (Definition as ExternalDefinition)?.GUID ?? Guid.Empty;
		public string AsString() => Convert.ToString(value, CultureInfo.InvariantCulture);
		public double AsDouble() => Convert.ToDouble(value ?? 0.0, CultureInfo.InvariantCulture);
		public bool Set(string value) { element.Document.CheckModifiable(); this.value = value; return true; }
		public bool Set(double value) { element.Document.CheckModifiable(); this.value = value; return true; }
	}

	public class Definition
	{
		internal Definition(string name) { Name = name; }
		public string Name { get; }
	}

	public class ExternalDefinition : Definition
	{
		internal ExternalDefinition(ExternalDefinitionCreationOptions options) : base(options.Name) { GUID = options.GUID; }
		public Guid GUID { get; }
	}

	public class ForgeTypeId { }

	public static class SpecTypeId
	{
		public static ForgeTypeId Number { get; } = new ForgeTypeId();
		public static class String { public static ForgeTypeId Text { get; } = new ForgeTypeId(); }
	}

	public class ExternalDefinitionCreationOptions
	{
		/// <summary>
		/// This stub drops the data type. In Revit it fixes the type of the created parameter.
		/// </summary>
		public ExternalDefinitionCreationOptions(string name, ForgeTypeId dataType) { Name = name; }
		public string Name { get; }
		public Guid GUID { get; set; } = Guid.NewGuid();
	}

	/// <summary>A shared-parameter file, kept in memory for the session.</summary>
	public class DefinitionFile
	{
		internal static readonly Dictionary<string, DefinitionFile> files = new Dictionary<string, DefinitionFile>();
		public DefinitionGroups Groups { get; } = new DefinitionGroups();
	}

	public class DefinitionGroups
	{
		readonly List<DefinitionGroup> groups = new List<DefinitionGroup>();
		public DefinitionGroup get_Item(string nameOfGroup) => groups.Find(g => g.Name == nameOfGroup);
		public DefinitionGroup Create(string name) { groups.Add(new DefinitionGroup(name)); return get_Item(name); }
	}

	public class DefinitionGroup
	{
		internal DefinitionGroup(string name) { Name = name; }
		public string Name { get; }
		public Definitions Definitions { get; } = new Definitions();
	}

	public class Definitions
	{
		readonly List<Definition> definitions = new List<Definition>();
		public Definition get_Item(string name) => definitions.Find(d => d.Name == name);
		public Definition Create(ExternalDefinitionCreationOptions options) { definitions.Add(new ExternalDefinition(options)); return get_Item(options.Name); }
	}

	public abstract class Binding { internal CategorySet categories; }
	public class InstanceBinding : Binding { public InstanceBinding(CategorySet categories) { this.categories = categories; } }
	public class TypeBinding : Binding { public TypeBinding(CategorySet categories) { this.categories = categories; } }

	/// <summary>Binding a definition puts its parameter on the elements of the bound categories: instances or types.</summary>
	public class BindingMap
	{
		readonly Document document;
		readonly List<Definition> definitions = new List<Definition>();
		internal BindingMap(Document document) { this.document = document; }
		public bool Contains(Definition key) => definitions.Any(d => d.Name == key.Name);

		public bool Insert(Definition key, Binding item)
		{
			document.CheckModifiable();
			if (Contains(key)) return false;
			definitions.Add(key);
			// Only elements present now get the parameter. In Revit a binding also covers elements
			// of those categories added later.
			foreach (Element e in document.elements)
				if (item.categories.Contains(e.Category) && (e is ElementType) == (item is TypeBinding))
				{
					Parameter parameter = e.LookupParameter(key.Name);
					if (parameter == null) e.parameters.Add(new Parameter(e, key));
					else parameter.Definition = key;
				}
			return true;
		}
	}

	public class Document
	{
		internal readonly List<Element> elements = new List<Element>();
		internal int transactions;

		internal Document(ApplicationServices.Application application, string title)
		{
			Application = application;
			Title = title;
			ParameterBindings = new BindingMap(this);
			ProjectInformation = Add(new ProjectInfo { Name = "Project Information", Category = Category.GetCategory(this, BuiltInCategory.OST_ProjectInformation) });
		}

		public ApplicationServices.Application Application { get; }
		public string Title { get; }
		public BindingMap ParameterBindings { get; }
		public ProjectInfo ProjectInformation { get; }
		public Element GetElement(ElementId id) => elements.Find(e => e.Id.Value == id.Value);

		internal T Add<T>(T element) where T : Element
		{
			element.Document = this;
			element.Id = new ElementId(elements.Count + 1);
			elements.Add(element);
			return element;
		}

		internal void CheckModifiable()
		{
			if (transactions == 0) throw new InvalidOperationException("Attempt to modify the model outside of a transaction.");
		}

		/// <summary>Reads a model file in the format that README.md gives.</summary>
		internal void Load(IEnumerable<string> lines)
		{
			Dictionary<string, ElementType> types = new Dictionary<string, ElementType>();
			foreach (string[] fields in lines.Select(l => (l + ";;").Split(';')).Where(f => f[0] != ""))
			{
				Category category = Category.GetCategory(this, (BuiltInCategory)Enum.Parse(typeof(BuiltInCategory), "OST_" + fields[0]));
				ElementType type = null;
				if (fields[2] != "" && !types.TryGetValue(fields[0] + ";" + fields[2], out type))
					type = types[fields[0] + ";" + fields[2]] = Add(new ElementType { Name = fields[2], Category = category });
				Element element = fields[1] == "" ? type : Add(new Element { Name = fields[1], Category = category, typeId = type?.Id ?? ElementId.InvalidElementId });
				foreach (string[] pair in fields.Skip(3).Select(p => p.Split(new[] { '=' }, 2)).Where(p => p.Length == 2))
					element.parameters.Add(new Parameter(element, new Definition(pair[0])) { value = pair[1] });
			}
		}
	}

	public class Transaction : IDisposable
	{
		readonly Document document;
		TransactionStatus status;
		public Transaction(Document document, string name) { this.document = document; }

		/// <summary>
		/// Starting while another transaction is open only raises the count in this stub. Revit
		/// throws, because transactions do not nest.
		/// </summary>
		public TransactionStatus Start() { document.transactions++; return status = TransactionStatus.Started; }
		public TransactionStatus Commit() { document.transactions--; return status = TransactionStatus.Committed; }
		public void Dispose() { if (status == TransactionStatus.Started) { document.transactions--; status = TransactionStatus.RolledBack; } }
	}

	public class FilteredElementCollector : IEnumerable<Element>
	{
		IEnumerable<Element> elements;
		public FilteredElementCollector(Document document) { elements = document.elements; }
		FilteredElementCollector Keep(Func<Element, bool> passes) { elements = elements.Where(passes).ToList(); return this; }

		public FilteredElementCollector OfClass(Type type) => Keep(type.IsInstanceOfType);
		public FilteredElementCollector OfCategory(BuiltInCategory category) => Keep(e => e.Category?.BuiltInCategory == category);
		public FilteredElementCollector WhereElementIsNotElementType() => Keep(e => !(e is ElementType));
		public IEnumerator<Element> GetEnumerator() => elements.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	public class ThermalAsset
	{
		public ThermalAsset(string name, ThermalMaterialType type) { Name = name; }
		public string Name { get; }
	}

	public class PropertySetElement : Element
	{
		ThermalAsset thermalAsset;
		public ThermalAsset GetThermalAsset() => thermalAsset;

		public static PropertySetElement Create(Document document, ThermalAsset thermalAsset)
		{
			document.CheckModifiable();
			return document.Add(new PropertySetElement { thermalAsset = thermalAsset, Name = thermalAsset.Name });
		}
	}
}

namespace Autodesk.Revit.DB.ExtensibleStorage
{
	public class Schema
	{
		internal static readonly Dictionary<Guid, Schema> schemas = new Dictionary<Guid, Schema>();
		internal Schema(Guid guid) { GUID = guid; }
		public Guid GUID { get; }
		public static Schema Lookup(Guid guid) => schemas.TryGetValue(guid, out Schema schema) ? schema : null;
	}

	public class FieldBuilder { }

	public class SchemaBuilder
	{
		readonly Guid guid;
		public SchemaBuilder(Guid guid) { this.guid = guid; }
		/// <summary>
		/// The name and fields are not recorded in this stub, so Entity.Set and Get accept any
		/// field name. Revit's schema keeps them, and Entity throws on a field the schema lacks.
		/// </summary>
		public SchemaBuilder SetSchemaName(string schemaName) => this;
		public FieldBuilder AddMapField(string fieldName, Type keyType, Type valueType) => new FieldBuilder();
		public Schema Finish() => Schema.schemas[guid] = new Schema(guid);
	}

	public class Entity
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public Entity() { }
		public Entity(Schema schema) { Schema = schema; }
		public Schema Schema { get; }
		public bool IsValid() => Schema != null;
		public FieldType Get<FieldType>(string fieldName) => (FieldType)values[fieldName];
		public void Set<FieldType>(string fieldName, FieldType value) => values[fieldName] = value;
	}
}

namespace Autodesk.Revit.DB.Events
{
	public class RevitAPIEventArgs : EventArgs { }
	public class DocumentOpenedEventArgs : RevitAPIEventArgs { internal DocumentOpenedEventArgs(Document document) { Document = document; } public Document Document { get; } }
	public class DocumentCreatedEventArgs : RevitAPIEventArgs { internal DocumentCreatedEventArgs(Document document) { Document = document; } public Document Document { get; } }
	/// <summary>
	/// These event arguments carry no Document in this stub. Revit's versions give the document the
	/// event concerns.
	/// </summary>
	public class DocumentPrintingEventArgs : RevitAPIEventArgs { }
	public class DocumentSavingEventArgs : RevitAPIEventArgs { }
	public class DocumentSavingAsEventArgs : RevitAPIEventArgs { }
	public class DocumentSynchronizingWithCentralEventArgs : RevitAPIEventArgs { }
	public class FileExportingEventArgs : RevitAPIEventArgs { }
}
