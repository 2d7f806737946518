// Stands in for the maker's library zalrator.Revit.Api.Services (not served): only named by the add-in, none of its members are called.
namespace zalrator.Revit.Api.Services
{
    /// <summary>
    /// The licence server's file service.
    /// </summary>
    public interface IFileService
    {
    }
}
