/*
 * A Revit external application that builds this add-in's ribbon panel and holds shared helpers.
 * OnStartup stores the UIControlledApplication, touches Api, and takes the tab and panel names
 * from the assembly name and an optional JSON file. It then reflects over its own assembly to add
 * one button for each IExternalCommand type whose name contains "Command". Button text, tooltips,
 * help and images come from files next to the assembly found through GetFilePath. Once a
 * UIApplication arrives, UpdateLanguage applies language-specific JSON text, and the nested Revit
 * class supplies the user, version and machine values used by Api's headers.
 */
using Autodesk.Internal.InfoCenter;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Media;
using System.Web.Script.Serialization;
using System.Web;
using System.Windows.Media.Imaging;
using System.Text;
using System.Diagnostics;
using zalrator.AddDomain;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace zalrator.AddDomain
{
    public class App : IExternalApplication
    {
        #region var

        /// <summary>
        /// Folder name and resource-name segment searched by GetFilePath, GetFolderPath and
        /// GetImage.
        /// </summary>
        private const string MENU_RESOURCES = @"Resources";
        private const string MENU_COMMAND = @"Command";

        private const string MENU_TOOLTIP = @"ToolTip";
        private const string MENU_LONGDESCRIPTION = @"LongDescription";
        private const string MENU_HELP = @"Help";

        /// <summary>
        /// Image file suffixes per command, so a command shown as "Export" looks for "Export.png"
        /// (large), "Export16.png" (small) and "ExportTip.png" (tooltip).
        /// </summary>
        private const string MENU_IMAGE = @".png";
        private const string MENU_IMAGE_16 = @"16.png";
        private const string MENU_IMAGE_TIP = @"Tip.png";

        /// <summary>
        /// Set once by UpdateUIApplication; until then the Revit helpers that need it return empty
        /// strings.
        /// </summary>
        private static UIApplication uiapp = null;
        /// <summary>
        /// Stored in OnStartup and used by the static helpers, ribbon methods and
        /// Revit.Version/Language, so those helpers need OnStartup to have run first.
        /// </summary>
        private static UIControlledApplication app = null;

        #endregion
        #region OnStartup, OnShutdown, OnApplicationInitialized, OnControlledApplication_ProgressChanged
        public Result OnStartup(UIControlledApplication a)
        {
            app = a;
            // The first touch of Api runs its static constructor, which starts the entitlement
            // check; its headers read App.Revit, which needs app.
            Api.Check();
            // Both events can supply a UIApplication; whichever fires first wins, because
            // UpdateUIApplication ignores later values.
            a.ControlledApplication.ApplicationInitialized += OnApplicationInitialized;
            a.ControlledApplication.ProgressChanged += OnControlledApplication_ProgressChanged;

            // Names come from the assembly first, so that getRibbonPanel can override them from
            // JSON inside AddMenu.
            UpdateMenuName();
            AddMenu();

            return Result.Succeeded;
        }

        public Result OnShutdown(UIControlledApplication a)
        {
            a.ControlledApplication.ProgressChanged -= OnControlledApplication_ProgressChanged;

            RemoveMenu();
            return Result.Succeeded;
        }

        /// <summary>
        /// The sender is the Revit Application, which is wrapped into a UIApplication for the
        /// static uiapp field.
        /// </summary>
        private void OnApplicationInitialized(object sender, ApplicationInitializedEventArgs e)
        {
            Autodesk.Revit.ApplicationServices.Application app = sender as Autodesk.Revit.ApplicationServices.Application;

            UpdateUIApplication(new UIApplication(app));
        }

        private void OnControlledApplication_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            Autodesk.Revit.ApplicationServices.Application app = sender as Autodesk.Revit.ApplicationServices.Application;

            // Only the first ProgressChanged is needed to obtain a UIApplication, so the handler
            // removes itself right after.
            UpdateUIApplication(new UIApplication(app));

            // Stop event.
            App.app.ControlledApplication.ProgressChanged -= OnControlledApplication_ProgressChanged;
        }

        public static UIApplication uiApplication()
        {
            return uiapp;
        }

        /// <summary>
        /// Keeps only the first UIApplication, so UpdateLanguage runs once, after AddMenu has
        /// filled ribbonItemDatas.
        /// </summary>
        private void UpdateUIApplication(UIApplication ui)
        {
            if (uiapp == null)
            {
                uiapp = ui;
                UpdateLanguage();
            }
        }
        #endregion
        #region MenuName 

        private static string TabName = @"zalrator";
        private static string PanelName = @"zalrator";

        private void UpdateMenuName()
        {
            // An assembly named "Foo.Bar" gives tab "Foo" and panel "Bar"; a name with no dot or
            // with more than one dot keeps the defaults.
            string[] temp = Revit.App().Split('.');

            if (temp.Length == 2)
            {
                TabName = temp[0];
                PanelName = temp[1];
            }
        }

        /// <summary>
        /// Ribbon items created by AddMenu, kept so UpdateLanguage can change their tooltips and
        /// help later.
        /// </summary>
        private static List<RibbonItem> ribbonItemDatas = null;
        #endregion

        /// <summary>
        /// Panels are hidden, not deleted; PanelName may hold a timestamped unique name chosen by
        /// getRibbonPanel.
        /// </summary>
        public void RemoveMenu()
        {
            ribbonItemDatas.Clear();
            // An empty tab name means the panel was created with no tab name, so the parameterless
            // GetRibbonPanels overload is searched instead.
            if (TabName != "")
            {
                foreach (var item in app.GetRibbonPanels(TabName))
                {
                    if (item.Name == PanelName)
                        item.Visible = false;
                }
            }
            else
            {
                foreach (var item in app.GetRibbonPanels())
                {
                    if (item.Name == PanelName)
                        item.Visible = false;
                }
            }
        }

        /// <summary>
        /// Values in the add-in's JSON config override both names. Creating a tab that already
        /// exists throws, and that error is ignored.
        /// </summary>
        public RibbonPanel getRibbonPanel()
        {
            TabName = GetJsonConfig("TabName", TabName);
            PanelName = GetJsonConfig("PanelName", PanelName);

            RibbonPanel ribbonPanel = null;
            if (TabName != "")
            {
                try { app.CreateRibbonTab(TabName); } catch { }

                // CreateRibbonPanel throws when a panel of that name already exists, for example
                // after an earlier load; the catch then reuses a visible panel instead.
                try { ribbonPanel = app.CreateRibbonPanel(TabName, PanelName); }
                catch
                {
                    foreach (RibbonPanel panel in app.GetRibbonPanels(TabName))
                    {
                        // Matches by prefix so earlier timestamped panels are found too; when
                        // several match, the last one in the list is used.
                        if (panel.Name.StartsWith(PanelName) && panel.Visible)
                        {
                            ribbonPanel = panel;
                        }
                    }

                    if (ribbonPanel == null)
                    {
                        // With no visible match a unique name is made, e.g. "Bar 123", titled
                        // "Bar"; PanelName keeps the unique name so RemoveMenu hides this panel.
                        string name = PanelName + " " + DateTime.Now.Ticks.ToString();
                        ribbonPanel = app.CreateRibbonPanel(TabName, name);
                        ribbonPanel.Title = PanelName;
                        PanelName = name;
                    }
                }

            }
            else
            {
                try { ribbonPanel = app.CreateRibbonPanel(PanelName); }
                catch
                {
                    foreach (RibbonPanel panel in app.GetRibbonPanels())
                    {
                        if (panel.Name.StartsWith(PanelName) && panel.Visible)
                        {
                            ribbonPanel = panel;
                        }

                    }

                    if (ribbonPanel == null)
                    {
                        string name = PanelName + " " + DateTime.Now.Ticks.ToString();
                        ribbonPanel = app.CreateRibbonPanel(name);
                        ribbonPanel.Title = PanelName;
                        PanelName = name;
                    }
                }
            }

            return ribbonPanel;
        }

        /// <summary>
        /// Loads every button from its own assembly: large-image buttons first, then the rest in
        /// stacks. Any failure while reflecting or adding items ends that stage and leaves whatever
        /// was added so far.
        /// </summary>
        public void AddMenu()
        {
            string assemblyFile = Assembly.GetExecutingAssembly().Location;
            RibbonPanel ribbonPanel = getRibbonPanel();

            List<PushButtonData> buttons = new List<PushButtonData>();
            try
            {
                // The assembly is loaded from its own file path so its types can be scanned for
                // commands.
                Assembly assem = Assembly.LoadFile(assemblyFile);

                foreach (Type t in assem.GetTypes())
                {
                    if (typeof(IExternalCommand).IsAssignableFrom(t))
                    {
                        try
                        {

                            // Only command types whose name contains "Command" get a button, with
                            // that word removed for the text, e.g. "CommandExport" becomes
                            // "Export".
                            string name = t.Name;
                            if (name.Contains(MENU_COMMAND)) name = name.Replace(MENU_COMMAND, "");
                            else continue;

                            // The full type name is both the button's internal name and the
                            // command class Revit runs.
                            PushButtonData button = new PushButtonData(t.FullName, t.Name, assemblyFile, t.FullName);

                            // Uses the first IExternalCommandAvailability type whose name contains
                            // "Project"; among the classes in Availability.cs that is
                            // ButtonAvailableOnProjectEnv, and null leaves no availability rule.
                            button.AvailabilityClassName = GetAvailabilityClassName(assem, "Project");

                            button.Text = name;
                            // Tooltip, long description and help come from "<button text>.json";
                            // when the file or key is missing, the empty default is used.
                            button.ToolTip = GetJsonName(name, MENU_TOOLTIP, "");
                            button.LongDescription = GetJsonName(name, MENU_LONGDESCRIPTION, "");
                            // The Help value is either a file name found near the assembly or an
                            // http address; otherwise GetFileHelp returns null.
                            button.SetContextualHelp(GetFileHelp(GetJsonName(name, MENU_HELP, "")));
                            ImageSource largeImage = GetFileImage(name + MENU_IMAGE);
                            ImageSource image = GetFileImage(name + MENU_IMAGE_16);
                            ImageSource tipimage = GetFileImage(name + MENU_IMAGE_TIP);

                            button.Image = image;
                            button.LargeImage = largeImage;
                            button.ToolTipImage = tipimage;

                            buttons.Add(button);

                        }
                        catch (Exception) { }
                    }
                }
            }
            catch (Exception) { }



            try
            {
                if (ribbonItemDatas == null)
                {
                    ribbonItemDatas = new List<RibbonItem>();
                }

                // Iterates a copy because matching buttons are removed from the original list
                // inside the loop.
                List<PushButtonData> buttonsR = new List<PushButtonData>();
                buttonsR.AddRange(buttons);
                foreach (PushButtonData item in buttonsR)
                {
                    if (item.LargeImage != null)
                    {
                        // A large image more than 24 pixels tall gets its own full-size button
                        // instead of going into a stack.
                        if (item.LargeImage.Height > 24)
                        {
                            RibbonItem ribbonItem = ribbonPanel.AddItem(item);
                            ribbonItemDatas.Add(ribbonItem);
                            buttons.Remove(item);
                        }
                    }
                }




                // An odd count of three or more stacks three, otherwise two, and a lone button is
                // added alone: 5 gives 3+2, 4 gives 2+2, 7 gives 3+2+2.
                while (buttons.Count != 0)
                {
                    if (buttons.Count >= 3 && buttons.Count % 2 == 1)
                    {
                        var items = ribbonPanel.AddStackedItems(buttons[0], buttons[1], buttons[2]);
                        ribbonItemDatas.AddRange(items);
                        buttons.RemoveRange(0, 3);
                    }
                    else if (buttons.Count >= 2)
                    {
                        var items = ribbonPanel.AddStackedItems(buttons[0], buttons[1]);
                        ribbonItemDatas.AddRange(items);
                        buttons.RemoveRange(0, 2);
                    }
                    else
                    {
                        RibbonItem ribbonItem = ribbonPanel.AddItem(buttons[0]);
                        ribbonItemDatas.Add(ribbonItem);
                        buttons.RemoveRange(0, 1);
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Walks the underlying Windows ribbon control; only the first visible panel whose source
        /// name matches is searched, and its FindItem result is returned even when null.
        /// </summary>
        public Autodesk.Windows.RibbonItem GetRibbonItem(string tabName, string panelName, string itemName)
        {
            Autodesk.Windows.RibbonControl ribbonCtrl = Autodesk.Windows.ComponentManager.Ribbon;

            foreach (Autodesk.Windows.RibbonTab tab in ribbonCtrl.Tabs)
            {
                if (tab.Name == tabName)
                {
                    foreach (Autodesk.Windows.RibbonPanel panel in tab.Panels) // iterate trough the panels
                    {
                        if (!panel.IsVisible)
                            continue;

                        if (panelName != (panel.Source.Name))
                            continue;

                        // Item ids in that ribbon are built from the tab, panel and item names
                        // behind this fixed prefix.
                        Autodesk.Windows.RibbonItem item = panel.FindItem("CustomCtrl_%CustomCtrl_%" + tabName + "%" + panelName + "%" + itemName, true);

                        return item;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// For each item, reads "&lt;item text&gt;.&lt;language&gt;.json", e.g.
        /// "Export.English_USA.json"; empty values leave the current tooltip, description or help
        /// unchanged.
        /// </summary>
        private static void UpdateLanguage()
        {
            if (app.ControlledApplication.Language != LanguageType.Unknown)
            {
                foreach (RibbonItem item in ribbonItemDatas)
                {
                    string itemText = item.ItemText + '.' + uiapp.Application.Language;
                    string tooltip = GetJsonName(itemText, MENU_TOOLTIP, "");

                    if (tooltip != "")
                    {
                        item.ToolTip = tooltip;
                    }

                    string longDescription = GetJsonName(itemText, MENU_LONGDESCRIPTION, "");

                    if (longDescription != "")
                    {
                        item.LongDescription = longDescription;
                    }

                    string help = GetJsonName(itemText, MENU_HELP, "");

                    if (help != "")
                    {
                        item.SetContextualHelp(GetFileHelp(help));
                    }
                }
            }
        }

        #region ExternalCommandAvailability
        /// <summary>
        /// Returns the first availability type whose name contains the given text, in the order
        /// GetTypes yields them, or null if none matches.
        /// </summary>
        private static string GetAvailabilityClassName(Assembly assem, string name)
        {
            foreach (Type t in assem.GetTypes())
            {
                if (typeof(IExternalCommandAvailability).IsAssignableFrom(t))
                {
                    if (t.Name.Contains(name))
                        return t.FullName;
                }
            }
            return null;
        }

        /// <summary>
        /// Like GetAvailabilityClassName but with no name filter, so it returns the first
        /// availability type found.
        /// </summary>
        private static string GetIExternalCommandAvailability(Assembly assem)
        {
            foreach (Type t in assem.GetTypes())
            {
                if (typeof(IExternalCommandAvailability).IsAssignableFrom(t))
                {
                    return t.FullName;
                }
            }
            return null;
        }
        #endregion

        /// <summary>
        /// Shows an InfoCenter balloon under the tab name; an address that Uri cannot parse leaves
        /// the balloon without a link.
        /// </summary>
        public static void ShowNow(string text, string uri = "https://www.example", bool favorite = false)
        {
            ResultItem ri = new ResultItem();
            ri.Category = TabName;
            ri.Title = text;
            ri.IsFavorite = favorite;
            try
            {
                ri.Uri = new Uri(uri);
            }
            catch { }
            Autodesk.Windows.ComponentManager.InfoCenterPaletteManager.ShowBalloon(ri);
        }

        #region Resources GetFile...

        /// <summary>
        /// Tries three manifest resource names in turn: the bare name,
        /// "&lt;assembly&gt;.&lt;name&gt;", then "&lt;assembly&gt;.Resources.&lt;name&gt;".
        /// </summary>
        private static BitmapSource GetImage(string name)
        {
            string assemblyName = Assembly.GetExecutingAssembly().GetName().Name;

            BitmapSource image = GetEmbeddedImage(name);
            if (image != null) return image;

            image = GetEmbeddedImage(assemblyName + "." + name);
            if (image != null) return image;

            image = GetEmbeddedImage(assemblyName + "." + MENU_RESOURCES + "." + name);
            if (image != null) return image;

            return null;
        }

        /// <summary>
        /// A missing resource gives a null stream, BitmapFrame.Create then throws, and the catch
        /// turns that into null.
        /// </summary>
        private static BitmapSource GetEmbeddedImage(string name)
        {
            try
            {
                Assembly _assembly = Assembly.GetExecutingAssembly();

                System.IO.Stream istreamIcon = _assembly.GetManifestResourceStream(name);

                return BitmapFrame.Create(istreamIcon);
            }
            catch
            {
                return null;
            }
        }

        public static string GetAssemblyPath()
        {
            string assemblyFile = Assembly.GetExecutingAssembly().Location;
            string assemblyPath = Path.GetDirectoryName(assemblyFile);

            return assemblyPath;
        }

        /// <summary>
        /// Overwrites the file if GetFilePath finds it; otherwise creates it in the first existing
        /// folder from GetFolderPath, and returns false only when neither exists.
        /// </summary>
        public static bool SetFileWriteAllText(string name, string text)
        {
            string path = GetFilePath(name);
            if (path != null)
            {
                File.WriteAllText(path, text, Encoding.UTF8);
                return true;
            }

            path = GetFolderPath();
            
            if (path != null)
            {
                path = Path.Combine(path, name);
                File.WriteAllText(path, text, Encoding.UTF8);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Search order is the Resources folder beside the assembly's folder, then Resources inside
        /// it, then the assembly folder itself; the first existing file wins.
        /// </summary>
        public static string GetFilePath(string name)
        {
            string assemblyPath = GetAssemblyPath();
            string pathR = Path.Combine(assemblyPath, "..", MENU_RESOURCES, name);
            if (File.Exists(pathR)) return pathR;

            pathR = Path.Combine(assemblyPath, MENU_RESOURCES, name);
            if (File.Exists(pathR)) return pathR;

            pathR = Path.Combine(assemblyPath, name);
            if (File.Exists(pathR)) return pathR;

            return null;
        }

        /// <summary>
        /// Uses the same three-step order as GetFilePath, but for folders, so new files land where
        /// GetFilePath will look first.
        /// </summary>
        public static string GetFolderPath()
        {
            string assemblyPath = GetAssemblyPath();

            string pathR = Path.Combine(assemblyPath, "..", MENU_RESOURCES);
            if (Directory.Exists(pathR)) return pathR;

            pathR = Path.Combine(assemblyPath, MENU_RESOURCES);
            if (Directory.Exists(pathR)) return pathR;

            pathR = assemblyPath;
            if (Directory.Exists(pathR)) return pathR;
            
            return null;
        }

        public static string GetFile(string name)
        {
            string path = GetFilePath(name);
            if (path != null) return GetFileResource(path);

            return null;
        }

        /// <summary>
        /// Reads the whole file as UTF-8 text; a file that cannot be opened throws to the caller.
        /// </summary>
        private static string GetFileResource(string path)
        {
            using (FileStream file = File.OpenRead(path))
            {
                if (file == null) return null;

                using (StreamReader reader = new StreamReader(file, System.Text.Encoding.UTF8))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        private static BitmapSource GetFileImage(string name)
        {
            string path = GetFilePath(name);

            if (path != null) return GetFileBitmapSource(path);

            return null;
        }

        private static BitmapSource GetFileBitmapSource(string path)
        {
            try
            {
                FileStream file = File.OpenRead(path);
                return BitmapFrame.Create(file);
            }
            catch{
                return null;
            }
        }

        /// <summary>
        /// A help file found on disk becomes CHM help; otherwise a name starting with "http"
        /// becomes URL help, and anything else gives null.
        /// </summary>
        private static ContextualHelp GetFileHelp(string name)
        {
            string path = GetFilePath(name);
            ContextualHelp contextualHelp = null;
            try
            {
                if (path != null)
                {
                    contextualHelp = new ContextualHelp(ContextualHelpType.ChmFile, path);
                }
                else if (name.StartsWith("http"))
                {
                    contextualHelp = new ContextualHelp(ContextualHelpType.Url, name);
                }

                return contextualHelp;
            }
            catch (Exception) { }

            return null;
        }

        #endregion

        #region GetJsonConfig, GetJsonName

        /// <summary>
        /// The add-in's own settings live in "&lt;assembly name&gt;.json".
        /// </summary>
        private static string GetJsonConfig(string key, string defaultConfig = "")
        {
            return GetJsonName(Revit.App(), key, defaultConfig);
        }

        /// <summary>
        /// The file must be a flat JSON object of string values; a missing file, a missing key or a
        /// parse failure all return the default.
        /// </summary>
        private static string GetJsonName(string name, string key, string defaultConfig = "")
        {
            string text = GetFile(name + ".json");

            string result = defaultConfig;

            if (text != null)
            {
                try
                {
                    var serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                    var resultR = serializer.Deserialize<Dictionary<string, string>>(text);
                    if (resultR.ContainsKey(key)) result = resultR[key];
                }
                catch (Exception) { }
            }

            return result;
        }

        #endregion  

        /// <summary>
        /// Read-only facts about the host, the user and this assembly, used by Api's headers and
        /// request path.
        /// </summary>
        public static class Revit
        {
            public static string Username()
            {
                if (uiapp == null) return "";
                return uiapp.Application.Username;
            }

            public static string UserId()
            {
                if (uiapp == null) return "";
                return uiapp.Application.LoginUserId;
            }

            public static bool IsLoggedIn()
            {
                // Static on the Revit Application class, so this works before any UIApplication is
                // captured.
                return Autodesk.Revit.ApplicationServices.Application.IsLoggedIn;
            }
            
            public static string Version()
            {
                return app.ControlledApplication.VersionNumber;
            }

            public static string Language()
            {
                return app.ControlledApplication.Language.ToString();
            }

            /// <summary>
            /// Takes the main window title up to the first "[" and splits it on "-"; a title like
            /// "Name - Edition [doc]" gives "Edition", and any other number of parts gives "".
            /// </summary>
            public static string Studant()
            {
                string revitTitle = Process.GetCurrentProcess().MainWindowTitle;
                string[] title = revitTitle.Split(new string[] { "[" }, StringSplitOptions.RemoveEmptyEntries);
                if (title.Length == 0)
                    return "";
                string[] titleLevel2 = title[0].Trim().Split(new string[] { "-" }, StringSplitOptions.RemoveEmptyEntries);

                if (titleLevel2.Length == 2)
                    return titleLevel2[1].Trim();

                return "";
            }

            /// <summary>
            /// Uses the same split as Studant and is true exactly when there are two parts; an
            /// empty title, for example before the window exists, gives false.
            /// </summary>
            public static bool IsStudant()
            {
                string revitTitle = Process.GetCurrentProcess().MainWindowTitle;
                string[] title = revitTitle.Split(new string[] { "[" }, StringSplitOptions.RemoveEmptyEntries);
                if (title.Length == 0)
                    return false;
                string[] titleLevel2 = title[0].Trim().Split(new string[] { "-" }, StringSplitOptions.RemoveEmptyEntries);

                if (titleLevel2.Length == 2)
                    return true;

                return false;
            }

            /// <summary>
            /// The assembly's simple name, which also names the ribbon defaults, the JSON config
            /// file and the request path.
            /// </summary>
            public static string App()
            {
                return Assembly.GetExecutingAssembly().GetName().Name;
            }

            public static string AppVersion()
            {
                return Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }

            public static string Machine()
            {
                return Environment.MachineName.ToString();
            }
        }
    }
}
