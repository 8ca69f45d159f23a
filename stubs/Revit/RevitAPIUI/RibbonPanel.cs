// Stand-in for Revit's RevitAPIUI (Revit is Windows only and served by no registry): only what this suite calls.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using AW = Autodesk.Windows;

namespace Autodesk.Revit.UI
{
    /// <summary>
    /// A panel on a ribbon tab; name, title and visibility live in its AdWindows mirror.
    /// </summary>
    public class RibbonPanel
    {
        private static readonly ConditionalWeakTable<AW.RibbonPanel, RibbonPanel> panels = new ConditionalWeakTable<AW.RibbonPanel, RibbonPanel>();
        private readonly AW.RibbonPanel mirror;
        private readonly List<RibbonItem> items = new List<RibbonItem>();

        private RibbonPanel(AW.RibbonPanel mirror)
        {
            this.mirror = mirror;
        }

        /// <summary>The panel of an AdWindows panel, one per mirror.</summary>
        internal static RibbonPanel Of(AW.RibbonPanel mirror) => panels.GetValue(mirror, m => new RibbonPanel(m));

        /// <summary>Name of the panel.</summary>
        public string Name => mirror.Source.Name;

        /// <summary>Shown title of the panel.</summary>
        public string Title
        {
            get => mirror.Source.Title;
            set => mirror.Source.Title = value;
        }

        /// <summary>Whether the panel is shown.</summary>
        public bool Visible
        {
            get => mirror.IsVisible;
            set => mirror.IsVisible = value;
        }

        /// <summary>Adds a push button; a name already on the panel throws.</summary>
        public RibbonItem AddItem(RibbonItemData itemData)
        {
            var data = (PushButtonData)itemData;
            if (items.Any(i => i.Name == data.Name))
            {
                throw new Exceptions.ArgumentException("The name of the item is already used in this panel: " + data.Name);
            }
            var item = new AW.RibbonItem { Id = "CustomCtrl_%" + mirror.Source.Id + "%" + data.Name, Name = data.Name, Text = data.Text };
            var button = new PushButton(data, item);
            mirror.Source.Items.Add(item);
            items.Add(button);
            return button;
        }

        /// <summary>Adds two items stacked in one column.</summary>
        public IList<RibbonItem> AddStackedItems(RibbonItemData item1, RibbonItemData item2) => new List<RibbonItem> { AddItem(item1), AddItem(item2) };

        /// <summary>Adds three items stacked in one column.</summary>
        public IList<RibbonItem> AddStackedItems(RibbonItemData item1, RibbonItemData item2, RibbonItemData item3) => new List<RibbonItem> { AddItem(item1), AddItem(item2), AddItem(item3) };

        /// <summary>The items of the panel, in order.</summary>
        public IList<RibbonItem> GetItems() => new List<RibbonItem>(items);
    }
}
