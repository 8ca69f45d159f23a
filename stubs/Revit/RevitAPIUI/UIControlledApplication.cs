// Stand-in for Revit's RevitAPIUI (Revit is Windows only and served by no registry): only what this suite calls.
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using AW = Autodesk.Windows;

namespace Autodesk.Revit.UI
{
    /// <summary>
    /// What an add-in gets at startup and shutdown: the application and the ribbon, mirrored into AdWindows' ribbon.
    /// </summary>
    public class UIControlledApplication
    {
        private const string AddInsTab = "Add-Ins";

        /// <summary>Stand-in constructor: Revit makes one per add-in.</summary>
        public UIControlledApplication(ControlledApplication controlledApplication, AddInId activeAddInId)
        {
            ControlledApplication = controlledApplication;
            ActiveAddInId = activeAddInId;
        }

        /// <summary>The application, for its events.</summary>
        public ControlledApplication ControlledApplication { get; }

        /// <summary>Id of the add-in from its manifest.</summary>
        public AddInId ActiveAddInId { get; }

        /// <summary>Adds a tab; a name in use throws.</summary>
        public void CreateRibbonTab(string tabName)
        {
            if (FindTab(tabName) != null)
            {
                throw new Exceptions.ArgumentException("The tab already exists: " + tabName);
            }
            AW.ComponentManager.Ribbon.Tabs.Add(new AW.RibbonTab { Id = tabName, Name = tabName, Title = tabName });
        }

        /// <summary>Adds a panel to an existing tab; a panel name in use on that tab throws.</summary>
        public RibbonPanel CreateRibbonPanel(string tabName, string panelName)
        {
            var tab = GetTab(tabName);
            if (tab.Panels.Any(p => p.Source.Name == panelName))
            {
                throw new Exceptions.ArgumentException("The panel already exists in the tab " + tabName + ": " + panelName);
            }
            var source = new AW.RibbonPanelSource { Id = "CustomCtrl_%" + tabName + "%" + panelName, Name = panelName, Title = panelName };
            var panel = new AW.RibbonPanel { Source = source };
            tab.Panels.Add(panel);
            return RibbonPanel.Of(panel);
        }

        /// <summary>Adds a panel to the Add-Ins tab.</summary>
        public RibbonPanel CreateRibbonPanel(string panelName)
        {
            if (FindTab(AddInsTab) == null)
            {
                CreateRibbonTab(AddInsTab);
            }
            return CreateRibbonPanel(AddInsTab, panelName);
        }

        /// <summary>The panels of a tab; a missing tab throws.</summary>
        public List<RibbonPanel> GetRibbonPanels(string tabName) => GetTab(tabName).Panels.Select(RibbonPanel.Of).ToList();

        /// <summary>The panels of the Add-Ins tab.</summary>
        public List<RibbonPanel> GetRibbonPanels() => FindTab(AddInsTab) == null ? new List<RibbonPanel>() : GetRibbonPanels(AddInsTab);

        private static AW.RibbonTab FindTab(string tabName) => AW.ComponentManager.Ribbon.Tabs.FirstOrDefault(t => t.Name == tabName);

        private static AW.RibbonTab GetTab(string tabName) => FindTab(tabName) ?? throw new Exceptions.ArgumentException("The tab does not exist: " + tabName);
    }
}
