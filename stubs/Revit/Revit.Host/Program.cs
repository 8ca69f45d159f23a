// Stand-in for Revit.exe (Revit is Windows only and served by no registry): starts one add-in by its manifest.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using AW = Autodesk.Windows;

namespace Revit.Host
{
    /// <summary>
    /// Usage: Revit.exe manifest.addin [--user NAME] [--command FullClassName] [--language LanguageTypeName].
    /// Plays Revit's part: startup, ribbon, a new project, one command, shutdown; a failure is printed and the host goes on.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("Usage: Revit.exe <manifest.addin> [--user NAME] [--command FullClassName] [--language LanguageTypeName]");
                return 1;
            }
            string Option(string name) => args.SkipWhile(a => a != name).Skip(1).FirstOrDefault();
            string user = Option("--user"), commandName = Option("--command"), language = Option("--language");

            Assembly addIn = null;
            IExternalApplication external = null;
            Application app = null;
            ControlledApplication capp = null;
            UIControlledApplication uicapp = null;
            Step("Start", () =>
            {
                // Takes only the first manifest entry of type Application, from the one file named
                // on the command line; Revit itself loads every manifest in its add-in folders and
                // every entry in each, commands included.
                var manifest = XDocument.Load(args[0]).Root.Elements("AddIn").First(e => (string)e.Attribute("Type") == "Application");
                string folder = Path.GetDirectoryName(Path.GetFullPath(args[0]));
                string assemblyPath = Path.Combine(folder, (string)manifest.Element("Assembly"));
                AppDomain.CurrentDomain.AssemblyResolve += (s, e) =>
                {
                    string path = Path.Combine(Path.GetDirectoryName(assemblyPath), new AssemblyName(e.Name).Name + ".dll");
                    return File.Exists(path) ? Assembly.LoadFrom(path) : null;
                };
                addIn = Assembly.LoadFrom(assemblyPath);
                app = new Application(user);
                if (language != null)
                {
                    app.Language = (LanguageType)Enum.Parse(typeof(LanguageType), language);
                }
                capp = new ControlledApplication(app);
                uicapp = new UIControlledApplication(capp, new AddInId(new Guid((string)manifest.Element("AddInId"))));
                Console.WriteLine("Add-in {0} ({1}, vendor {2}), user {3}, language {4}", manifest.Element("FullClassName").Value,
                    Path.GetFileName(assemblyPath), (string)manifest.Element("VendorId"), user ?? "(nobody signed in)", app.Language);
                external = (IExternalApplication)Activator.CreateInstance(addIn.GetType(manifest.Element("FullClassName").Value, true));
            });
            if (external == null)
            {
                return 1;
            }

            Step("OnStartup", () => Console.WriteLine("OnStartup: " + external.OnStartup(uicapp)));
            Step("Ribbon", () =>
            {
                Console.WriteLine("Ribbon:");
                foreach (var tab in AW.ComponentManager.Ribbon.Tabs)
                {
                    Console.WriteLine("  Tab " + tab.Name);
                    foreach (var panel in uicapp.GetRibbonPanels(tab.Name))
                    {
                        Console.WriteLine("    Panel {0} \"{1}\" visible {2}", panel.Name, panel.Title, panel.Visible);
                        foreach (var item in panel.GetItems().OfType<PushButton>())
                        {
                            Console.WriteLine("      Button \"{0}\" tooltip \"{1}\" class {2} availability {3}", item.ItemText?.Replace("\n", "\\n"), item.ToolTip, item.ClassName, item.AvailabilityClassName ?? "(none)");
                        }
                    }
                }
            });
            Step("ApplicationInitialized", () => capp.RaiseApplicationInitialized());
            // Revit starts with no project open, but this host always makes a new metric project
            // and raises the events an add-in would see when one opens.
            Step("Open project", () =>
            {
                var document = app.NewProjectDocument(UnitSystem.Metric);
                capp.RaiseProgressChanged();
                capp.RaiseDocumentOpened(document);
                Console.WriteLine("Project opened: " + document.Title);
            });
            if (commandName != null)
            {
                // The command is picked by the class name given on the command line and run at
                // once, standing in for a user clicking its ribbon button.
                Step("Command " + commandName, () =>
                {
                    var button = AW.ComponentManager.Ribbon.Tabs.SelectMany(t => uicapp.GetRibbonPanels(t.Name)).SelectMany(p => p.GetItems())
                        .OfType<PushButton>().FirstOrDefault(b => b.ClassName == commandName);
                    if (button == null)
                    {
                        Console.WriteLine("Command " + commandName + ": no button on the ribbon");
                        return;
                    }
                    var uiapp = new UIApplication(app);
                    if (!string.IsNullOrEmpty(button.AvailabilityClassName))
                    {
                        var availability = (IExternalCommandAvailability)Activator.CreateInstance(addIn.GetType(button.AvailabilityClassName, true), true);
                        if (!availability.IsCommandAvailable(uiapp, new CategorySet()))
                        {
                            Console.WriteLine("Command " + commandName + ": unavailable");
                            return;
                        }
                    }
                    var command = (IExternalCommand)Activator.CreateInstance(addIn.GetType(commandName, true), true);
                    string message = "";
                    var result = command.Execute(new ExternalCommandData(uiapp), ref message, new ElementSet());
                    Console.WriteLine("Command {0}: {1} \"{2}\"", commandName, result, message);
                });
            }
            Step("OnShutdown", () => Console.WriteLine("OnShutdown: " + external.OnShutdown(uicapp)));
            Environment.Exit(0);
            return 0;
        }

        /// <summary>Runs one step; a failure is printed (with its inner exceptions) and the host goes on.</summary>
        private static void Step(string name, Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                Console.WriteLine(name + " failed:");
                for (var e = ex; e != null; e = e.InnerException)
                {
                    Console.WriteLine("  {0}: {1}", e.GetType().FullName, e.Message);
                }
            }
        }
    }
}
