// Stand-in for Revit's application, UI and attribute API: only the members that the add-in and the host program call.
using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;

namespace Autodesk.Revit.Attributes
{
	public enum TransactionMode { Manual }
	public enum JournalingMode { NoCommandData }
	public enum RegenerationOption { Manual }

	/// <summary>
	/// These attributes drop their argument, whereas Revit's attributes expose it as a property.
	/// </summary>
	public class TransactionAttribute : Attribute { public TransactionAttribute(TransactionMode mode) { } }
	public class JournalingAttribute : Attribute { public JournalingAttribute(JournalingMode mode) { } }
	public class RegenerationAttribute : Attribute { public RegenerationAttribute(RegenerationOption option) { } }
}

namespace Autodesk.Revit.Creation
{
	public class Application
	{
		public CategorySet NewCategorySet() => new CategorySet();
		public InstanceBinding NewInstanceBinding(CategorySet categories) => new InstanceBinding(categories);
		public TypeBinding NewTypeBinding(CategorySet categories) => new TypeBinding(categories);
	}
}

namespace Autodesk.Revit.ApplicationServices
{
	public class ControlledApplication
	{
		/// <summary>
		/// Only DocumentOpened and DocumentCreated are raised in this stub, while Revit raises the
		/// other events too.
		/// </summary>
		public event EventHandler<DocumentOpenedEventArgs> DocumentOpened;
		public event EventHandler<DocumentCreatedEventArgs> DocumentCreated;
		public event EventHandler<DocumentPrintingEventArgs> DocumentPrinting;
		public event EventHandler<DocumentSavingEventArgs> DocumentSaving;
		public event EventHandler<DocumentSavingAsEventArgs> DocumentSavingAs;
		public event EventHandler<DocumentSynchronizingWithCentralEventArgs> DocumentSynchronizingWithCentral;
		public event EventHandler<FileExportingEventArgs> FileExporting;

		public Creation.Application Create { get; } = new Creation.Application();
		public string SharedParametersFilename { get; set; } = "";

		/// <summary>Null where no file is set or it does not exist, as in Revit.</summary>
		public DefinitionFile OpenSharedParameterFile()
		{
			if (!File.Exists(SharedParametersFilename)) return null;
			string key = Path.GetFullPath(SharedParametersFilename);
			// Gives one empty DefinitionFile per full path without reading the file, whereas Revit
			// parses the file's groups and definitions.
			if (!DefinitionFile.files.ContainsKey(key)) DefinitionFile.files[key] = new DefinitionFile();
			return DefinitionFile.files[key];
		}

		/// <summary>A missing model file gives a new empty document and raises DocumentCreated.</summary>
		public Document OpenDocumentFile(string modelPathName)
		{
			Document document = new Document((Application)this, Path.GetFileNameWithoutExtension(modelPathName));
			// Revit throws for a missing file instead.
			if (!File.Exists(modelPathName))
			{
				DocumentCreated?.Invoke(this, new DocumentCreatedEventArgs(document));
				return document;
			}
			document.Load(File.ReadAllLines(modelPathName));
			DocumentOpened?.Invoke(this, new DocumentOpenedEventArgs(document));
			return document;
		}
	}

	public class Application : ControlledApplication { }
}

namespace Autodesk.Revit.UI.Selection
{
	public class Selection
	{
		ICollection<ElementId> ids = new List<ElementId>();
		public ICollection<ElementId> GetElementIds() => ids;
		public void SetElementIds(ICollection<ElementId> elementIds) { ids = elementIds; }
	}
}

namespace Autodesk.Revit.UI
{
	using Autodesk.Revit.ApplicationServices;

	public enum Result { Failed = -1, Succeeded = 0, Cancelled = 1 }

	public interface IExternalApplication
	{
		Result OnStartup(UIControlledApplication application);
		Result OnShutdown(UIControlledApplication application);
	}

	public interface IExternalCommand
	{
		Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
	}

	public class UIControlledApplication
	{
		internal readonly List<RibbonPanel> panels = new List<RibbonPanel>();
		public UIControlledApplication(ControlledApplication application) { ControlledApplication = application; }
		public ControlledApplication ControlledApplication { get; }
		/// <summary>
		/// Creates no tab, and CreateRibbonPanel accepts any tab name, whereas Revit throws when
		/// the tab already exists or is missing.
		/// </summary>
		public void CreateRibbonTab(string tabName) { }
		public RibbonPanel CreateRibbonPanel(string tabName, string panelName) { panels.Add(new RibbonPanel(tabName, panelName)); return panels[panels.Count - 1]; }
		public List<RibbonPanel> GetRibbonPanels(string tabName) => panels.FindAll(p => p.tabName == tabName);
	}

	public class RibbonPanel
	{
		internal readonly string tabName;
		readonly List<RibbonItem> items = new List<RibbonItem>();
		internal RibbonPanel(string tabName, string name) { this.tabName = tabName; Name = name; }
		public string Name { get; }
		public RibbonItem AddItem(RibbonItemData itemData) { items.Add(new PushButton((PushButtonData)itemData)); return items[items.Count - 1]; }
		public IList<RibbonItem> GetItems() => items;
	}

	public abstract class RibbonItemData { }

	public class PushButtonData : RibbonItemData
	{
		/// <summary>
		/// The text argument is dropped, unlike Revit, which keeps it as Text.
		/// </summary>
		public PushButtonData(string name, string text, string assemblyName, string className) { Name = name; AssemblyName = assemblyName; ClassName = className; }
		public string Name { get; }
		public string AssemblyName { get; }
		public string ClassName { get; }
	}

	public abstract class RibbonItem { }

	public class PushButton : RibbonItem
	{
		readonly PushButtonData data;
		internal PushButton(PushButtonData data) { this.data = data; }
		public string Name => data.Name;
		public string AssemblyName => data.AssemblyName;
		public string ClassName => data.ClassName;
	}

	public class UIDocument
	{
		public UIDocument(Document document) { Document = document; }
		public Document Document { get; }
		public Selection.Selection Selection { get; } = new Selection.Selection();
	}

	public class UIApplication
	{
		public UIApplication(Application application) { Application = application; }
		public Application Application { get; }
		/// <summary>
		/// Settable here, unlike Revit, where ActiveUIDocument is read-only.
		/// </summary>
		public UIDocument ActiveUIDocument { get; set; }
	}

	public class ExternalCommandData
	{
		public ExternalCommandData(UIApplication application) { Application = application; }
		public UIApplication Application { get; }
	}
}
