// Stands in for the maker's library zalrator.Revit.UI (not served): its ribbon helpers, acting on the Revit stand-in's ribbon.
using Autodesk.Revit.ApplicationServices;
using System;

namespace zalrator.Revit.UI
{
    /// <summary>
    /// What to set on a ribbon item (values left null stay as they are), for one language or for any (Unknown).
    /// </summary>
    public class RibbonDescription
    {
        /// <summary>
        /// A description for <paramref name="languageType"/>; Unknown applies in any language.
        /// </summary>
        public RibbonDescription(LanguageType languageType)
        {
            LanguageType = languageType;
        }

        /// <summary>
        /// The language the description applies in.
        /// </summary>
        public LanguageType LanguageType { get; }

        /// <summary>
        /// The item's text.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// The item's tooltip.
        /// </summary>
        public string ToolTip { get; set; }

        /// <summary>
        /// Address of the item's help (F1).
        /// </summary>
        public string Help { get; set; }

        /// <summary>
        /// Address of the item's large image.
        /// </summary>
        public string LargeImage { get; set; }

        /// <summary>
        /// Run on the item once the rest is applied.
        /// </summary>
        public Action<Autodesk.Revit.UI.RibbonItem> Action { get; set; }
    }
}
