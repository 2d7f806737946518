// Stands in for the maker's library zalrator.Revit.ExtensibleShortcuts (not served): keyboard shortcuts of ribbon items, kept on the Revit stand-in's ribbon.
using Autodesk.Windows;
using System.Collections.Generic;
using System.Linq;

namespace zalrator.Revit.ExtensibleShortcuts
{
    /// <summary>
    /// Keyboard shortcuts of ribbon items.
    /// </summary>
    public static class ShortcutExtension
    {
        /// <summary>
        /// Gives the item these shortcuts and takes them off every other item of Revit's ribbon.
        /// </summary>
        public static void SetShortcutUnique(this RibbonItem ribbonItem, params string[] shortcuts)
        {
            var items = ComponentManager.Ribbon.Tabs.SelectMany(tab => tab.Panels).SelectMany(panel => panel.Source.Items).SelectMany(WithListItems);
            foreach (var item in items.Where(item => item != ribbonItem))
            {
                foreach (var shortcut in shortcuts)
                    item.Shortcuts.Remove(shortcut);
            }
            ribbonItem.Shortcuts.Clear();
            foreach (var shortcut in shortcuts)
                ribbonItem.Shortcuts.Add(shortcut);
        }

        private static IEnumerable<RibbonItem> WithListItems(RibbonItem item)
        {
            var list = item as RibbonListButton;
            return new[] { item }.Concat(list?.Items.SelectMany(WithListItems) ?? Enumerable.Empty<RibbonItem>());
        }
    }
}
