namespace zalrator.AppLoader.Services
{
    /// <summary>
    /// What the manager shows of a command type.
    /// </summary>
    public interface ITypeInfo
    {
        /// <summary>Full name of the type.</summary>
        string FullName { get; }

        /// <summary>Name shown in the list.</summary>
        string DisplayName { get; }

        /// <summary>Description shown in the tooltip.</summary>
        string Description { get; }

        /// <summary>True for a type marked Obsolete.</summary>
        bool Obsolete { get; }
    }
}
