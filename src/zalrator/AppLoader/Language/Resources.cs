namespace zalrator.AppLoader.Language
{
    /// <summary>
    /// Messages of the assembly loading.
    /// </summary>
    public static class Resources
    {
        /// <summary>Reading the types of the assembly failed.</summary>
        public const string ErrorGetType = "Error on get the types of the assembly.";
        /// <summary>Creating an instance failed.</summary>
        public const string ErrorCreateInstance = "Error on create an instance.";
        /// <summary>Assembly loaded: {0}.</summary>
        public const string Assembly0 = "Assembly: {0}";
        /// <summary>A referenced assembly: {0}.</summary>
        public const string ReferencedAssemblies0 = "Referenced Assembly: {0}";
        /// <summary>A referenced assembly not found by the loader: {0}.</summary>
        public const string ReferencedAssembliesNotFound0 = "Referenced Assembly not found: {0}";
        /// <summary>File name pattern (without ".dll") of the local references loaded when Test.LoadLocalReferences is on: all.</summary>
        public const string MessageReferenceAssembliesWithPartialName0 = "*";
        /// <summary>Running the module constructor failed: {0}.</summary>
        public const string ErrorRuntime0 = "Error on run the module constructor: {0}";
        /// <summary>Loading a local reference failed.</summary>
        public const string ErrorLoadWithPartialName = "Error on load a local reference.";
        /// <summary>A reference found in the assembly's folder: {0}.</summary>
        public const string LoadReferenceFindInFolder0 = "Referenced Assembly found in folder: {0}";
        /// <summary>Loading a reference file failed (followed by its name).</summary>
        public const string LoadReferenceErrorLoadFile0 = "Error on load the referenced file: ";
        /// <summary>A reference the loader could not load: {0}.</summary>
        public const string LoadReferenceNotFound0 = "Referenced Assembly not loaded: {0}";
        /// <summary>Reading the attributes of a class failed: {0} the class, {1} the error.</summary>
        public const string Error0Class0 = "Error on class {0}: {1}";
        /// <summary>An application could not be loaded.</summary>
        public const string ErrorApplicationUnLoad = "Application not loaded.";
        /// <summary>Putting an application in the list failed.</summary>
        public const string ErrorFind = "Error on find the application.";
    }
}
