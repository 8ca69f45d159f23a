/*
 * Sets up the add-in in Revit. On startup it adds core and MVC services to the container, builds
 * material updaters for conduits, cable trays and their types, builds extensible storage, and
 * registers a view, a message service and the API. On shutdown it clears the updaters and the API
 * and hides the ribbon panel. The ribbon gets one two-line push button that runs the conduit
 * material command in project documents only. ClosePanel uses the panel that CreatePanel stored,
 * so the ribbon must have been created before shutdown.
 */
using Autodesk.Revit.UI;
using Evretec.Revit.ExtensibleUpdate;
using Evretec.Revit.V9;
using Evretec.Revit.V9.Applications;
using Evretec.Revit.V9.UI;
using zalrator.ConduitMaterial.Revit.Commands;
using zalrator.ConduitMaterial.Revit.Commands.Availability;
using zalrator.ConduitMaterial.Services.ExtensibleStorage;
using zalrator.ConduitMaterial.Services.Updaters;
using zalrator.ConduitMaterial.Views;
using System;
using Evretec.Core.V9;
using Evretec.Mvc.V9;
using Evretec.Abstractions.V9;
using Evretec.Mvc.Revit.V9;
using Evretec.Mvc.V9.Messaging;

namespace zalrator.ConduitMaterial.Revit
{
    [ContainerProvider("1978e373-3db7-499b-b6eb-89ab723f9813")]
    public class App : RevitApp
    {
        const string MENU_TAB = "zalrator";
        const string MENU_PANEL = "ConduitMaterial";
        const string MENU_URL = @"https://docs.example/conduitmaterial/help";

        /// <summary>
        /// Set by CreatePanel and read by ClosePanel; it stays null until the ribbon has been
        /// created.
        /// </summary>
        IRibbonPanelManager panelManager;
        internal IRibbonPanelManager CreatePanel(IRibbonManager ribbonManager)
        {
            try
            {
                panelManager = ribbonManager.CreatePanel(MENU_TAB, MENU_PANEL);
            }
            catch
            {
                // If the plain panel name is rejected with an exception, a unique name is built
                // from the current tick count. The title is then set back to the plain name so
                // users still see the same label.
                panelManager = ribbonManager.CreatePanel(MENU_TAB, $"{MENU_PANEL} {DateTime.Now.Ticks}");
                panelManager.GetPanel().Title = MENU_PANEL;
            }
            return panelManager;
        }
        internal void ClosePanel()
        {
            // Hides the panel without removing it from the tab.
            panelManager.GetPanel().Visible = false;
        }

        public override void OnCreateRibbon(IRibbonManager ribbonManager)
        {
            // The line break token returned by the ribbon manager splits the button label into
            // "Conduit" and "Material" on two lines.
            var lineBreak = ribbonManager.GetLineBreak();
            try
            {
                // The button is enabled only when AvailableOnProject allows it, which means an
                // open document that is not a family.
                var button = CreatePanel(ribbonManager)
                    .AddPushButton<ConduitMaterialCommand, AvailableOnProject>($"Conduit {lineBreak}Material", "ConduitMaterial_logo");
                button.ToolTip = $"Enable / Disable the Conduit and CableTray Material Updater.";
                button.LongDescription = "";
                // The English tooltip is replaced only when Revit runs in Brazilian Portuguese.
                // All other languages keep the English text.
                if (ribbonManager.GetApp().ControlledApplication.Language.Equals(Autodesk.Revit.ApplicationServices.LanguageType.Brazilian_Portuguese))
                    button.ToolTip = @"Ativar / desativar o atualizador de material de conduíte e bandeja de cabos.";
                button.SetContextualHelp(GetContextualHelp(MENU_URL));
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Returns URL help only for strings starting with "http". Any other string, or an
        /// exception while building the help object, gives null.
        /// </summary>
        private ContextualHelp GetContextualHelp(string url)
        {
            ContextualHelp contextualHelp = null;
            try
            {
                if (url.StartsWith("http"))
                {
                    contextualHelp = new ContextualHelp(ContextualHelpType.Url, url);
                }
                return contextualHelp;
            }
            catch { }
            return null;
        }

        public override Result OnStartup(IContainer container, UIControlledApplication application)
        {
            container.AddEvretecCore();
            container.AddRevitMvc();

            // Each updater is configured by its own static ConfigureSetting, and Build registers
            // the whole set with the Revit application.
            container.CreateUpdaterBuilder()
                .ConfigureUpdater<ConduitMaterialUpdater>(ConduitMaterialUpdater.ConfigureSetting)
                .ConfigureUpdater<ConduitTypeMaterialUpdater>(ConduitTypeMaterialUpdater.ConfigureSetting)
                .ConfigureUpdater<CableTrayMaterialUpdater>(CableTrayMaterialUpdater.ConfigureSetting)
                .ConfigureUpdater<CableTrayTypeMaterialUpdater>(CableTrayTypeMaterialUpdater.ConfigureSetting)
                .Build(application);

            container.BuildExtensionStorage();

            container.AddTransient<IHelloWpfView, HelloWpfView>();
            container.AddSingleton<IMessageService, MessageBoxService>();
            container.AddApi(application);

            return Result.Succeeded;
        }

        public override Result OnShutdown(IContainerResolver container, UIControlledApplication application)
        {
            // Undoes the startup registrations in order: updaters first, then the API, then the
            // panel is hidden.
            container.ClearUpdaterBuilder();

            container.ClearApi();

            ClosePanel();

            return Result.Succeeded;
        }
    }
}
