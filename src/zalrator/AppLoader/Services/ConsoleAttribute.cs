using System;

namespace zalrator.AppLoader.Services
{
    /// <summary>
    /// Attribute
    /// </summary>
    public class ConsoleAttribute : Attribute { }

    /// <summary>
    /// Attribute
    /// </summary>
    public class AppLoaderAttribute : Attribute { }
    /// <summary>
    /// Attribute
    /// </summary>
    public class ApplicationLoaderAttribute : Attribute { }
}
