// Stand-in for Revit's host program (usage in Main): starts the add-in of the manifest, opens the model, runs a ribbon button's command on a selection and prints the outcome.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

/// <summary>
/// Only the first AddIn entry of the manifest is started here, whereas Revit starts every entry a
/// manifest lists.
/// </summary>
static class Program
{
	static int Main(string[] args)
	{
		if (args.Length < 2)
		{
			Console.WriteLine("Revit.exe <file.addin> <model file> [<button name> [<element id>...]]");
			return 1;
		}
		XElement addIn = XDocument.Load(args[0]).Descendants("AddIn").First();
		string assembly = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(args[0])), (string)addIn.Element("Assembly"));
		IExternalApplication external = (IExternalApplication)Assembly.LoadFrom(assembly).CreateInstance((string)addIn.Element("FullClassName"));
		Application application = new Application();
		UIControlledApplication uiApplication = new UIControlledApplication(application);
		Console.WriteLine("OnStartup: " + external.OnStartup(uiApplication));
		PushButton chosen = null;
		foreach (RibbonPanel panel in uiApplication.panels)
			foreach (PushButton button in panel.GetItems())
			{
				Console.WriteLine($"Button {panel.tabName} > {panel.Name} > {button.Name}: {button.ClassName}");
				chosen = args.Length > 2 && button.Name == args[2] ? button : chosen;
			}

		Document document = application.OpenDocumentFile(args[1]);
		Print(document);
		if (args.Length > 2)
		{
			if (chosen == null)
			{
				Console.WriteLine("No button named " + args[2]);
				// Returning here skips OnShutdown, which Revit calls on each started add-in when
				// it closes.
				return 1;
			}
			UIApplication ui = new UIApplication(application) { ActiveUIDocument = new UIDocument(document) };
			ui.ActiveUIDocument.Selection.SetElementIds(args.Skip(3).Select(id => new ElementId(long.Parse(id))).ToList());
			string message = "";
			Result result;
			try
			{
				IExternalCommand command = (IExternalCommand)Assembly.LoadFrom(chosen.AssemblyName).CreateInstance(chosen.ClassName);
				result = command.Execute(new ExternalCommandData(ui), ref message, new ElementSet());
			}
			catch (Exception e)
			{
				result = Result.Failed;
				message = e.ToString();
			}
			Console.WriteLine($"{chosen.Name}: {result} {message}");
			Print(document);
		}
		Console.WriteLine("OnShutdown: " + external.OnShutdown(uiApplication));
		return 0;
	}

	static void Print(Document document)
	{
		Console.WriteLine("Model " + document.Title + ":");
		foreach (Element e in document.elements)
			Console.WriteLine($"  {e.Id} {e.Category?.Name} \"{e.Name}\" type \"{document.GetElement(e.GetTypeId())?.Name}\": "
				+ string.Join("; ", e.parameters.Select(p => p.Definition.Name + "=" + p.AsString())));
	}
}
