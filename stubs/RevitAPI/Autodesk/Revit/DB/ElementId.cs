// Stands in for Revit's API (Revit is the host and can't be had here): only what the add-in calls.
namespace Autodesk.Revit.DB
{
    /// <summary>
    /// The id of an element.
    /// </summary>
    public class ElementId
    {
    }
}
