/*
 * Styles an element by finding, among the loaded assemblies whose names have the prefix from
 * fa.hi.Fg(), a static method that takes a FrameworkElement, and calling it by reflection.
 */
using System.Linq;
using System.Windows;

namespace zalrator.AppLoader.Views.Utils
{
    /// <summary>
    /// <see cref="StyleUtils"/> sets the style using a loaded assembly
    /// </summary>
    public static class StyleUtils
    {
        const string DefaultAsssemblyName = "zalrator.UI.Windows";
        const string TypeHelper = "zalrator.UI.Windows.Helpers";
        /// <summary>
        /// <see cref="SetStyle(FrameworkElement)"/>
        /// </summary>
        public static bool SetStyle(this FrameworkElement element)
        {
            // Newest assembly version first, with name descending breaking ties. The first
            // assembly whose method returns true wins.
            foreach (var assembly in System.AppDomain.CurrentDomain
                .GetAssemblies()
                .Where(_ => _.GetName().Name.StartsWith(fa.hi.Fg()))
                .OrderByDescending(_ => _.GetName().Version)
                .ThenByDescending(_ => _.GetName().Name))
            {
                var typeStyle = fa.hi.T();
                var typeMethod = fa.hi.t();
                var type = assembly.GetType(typeStyle + fa.hi.U() + typeMethod);
                if (type != null)
                {
                    // Only an overload with exactly one FrameworkElement parameter matches, and it
                    // is invoked as static with a null target.
                    var setStyle = type.GetMethod(fa.hi.u(), new System.Type[] { typeof(FrameworkElement) });
                    if (setStyle != null)
                    {
                        try
                        {
                            var results = setStyle.Invoke(null, new object[] { element });
                            // A false or non-bool result, or an exception, moves on to the next
                            // assembly.
                            if (results is bool result)
                            {
                                if (result)
                                {
                                    return result;
                                }
                            }
                        }
                        catch
                        {
                            // StyleUtils OK
                        }
                    }
                }
            }
            // Reached when no matching assembly is loaded or none reported success.
            return false;
        }
    }
}
