// Stands in for the maker's library zalrator.Revit.UI (not served): its ribbon helpers, acting on the Revit stand-in's ribbon.
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;

namespace zalrator.Revit.UI
{
    /// <summary>
    /// The descriptions of a panel's items: defaults for every item, then entries matched by command type or by text.
    /// </summary>
    public class RibbonDescriptionSettings
    {
        private readonly List<RibbonDescription> defaults = new List<RibbonDescription>();
        private readonly List<KeyValuePair<Func<Autodesk.Revit.UI.RibbonItem, bool>, RibbonDescription>> entries = new List<KeyValuePair<Func<Autodesk.Revit.UI.RibbonItem, bool>, RibbonDescription>>();

        /// <summary>
        /// A description for every item.
        /// </summary>
        public void AddDefault(RibbonDescription description)
        {
            defaults.Add(description);
        }

        /// <summary>
        /// A description for the items whose text is <paramref name="text"/>.
        /// </summary>
        public void Add(string text, RibbonDescription description)
        {
            entries.Add(new KeyValuePair<Func<Autodesk.Revit.UI.RibbonItem, bool>, RibbonDescription>(item => item.ItemText == text, description));
        }

        /// <summary>
        /// A description for the buttons running <typeparamref name="TCommand"/>.
        /// </summary>
        public void Add<TCommand>(RibbonDescription description)
        {
            entries.Add(new KeyValuePair<Func<Autodesk.Revit.UI.RibbonItem, bool>, RibbonDescription>(item => (item as PushButton)?.ClassName == typeof(TCommand).FullName, description));
        }

        internal void Apply(Autodesk.Revit.UI.RibbonItem item, LanguageType? language)
        {
            var descriptions = new List<RibbonDescription>(defaults);
            foreach (var entry in entries)
            {
                if (entry.Key(item))
                    descriptions.Add(entry.Value);
            }
            foreach (var description in descriptions)
            {
                if (description.LanguageType == LanguageType.Unknown || description.LanguageType == language)
                    Apply(item, description);
            }
        }

        private static void Apply(Autodesk.Revit.UI.RibbonItem item, RibbonDescription description)
        {
            if (description.Text != null)
                item.ItemText = description.Text;
            if (description.ToolTip != null)
                item.ToolTip = description.ToolTip;
            if (description.Help != null)
                item.SetContextualHelp(new ContextualHelp(ContextualHelpType.Url, description.Help));
            if (description.LargeImage != null && item is RibbonButton button)
            {
                // The image needs WPF; where WPF is missing (Mono) the button keeps no image.
                try
                {
                    button.LargeImage = ImageExtension.LoadImage(description.LargeImage);
                }
                catch (Exception)
                {
                }
            }
            description.Action?.Invoke(item);
        }
    }
}
