/*
 * Loads a plug-in assembly through a generated copy and an isolated loader, then finds, lists and
 * instantiates its concrete classes by base type or attribute name. The constructor wires two
 * private events so that Reset, Enable and Disable drive LoadAssembly and DisAssembly. Loading
 * resolves the newest matching file, records its write time, has the dependency resolver rename
 * types and produce a copy, loads that copy, runs its module constructor, and loads its references
 * and culture resources. Update compares the file's write time with the recorded one and calls
 * Reset when it differs, so the type queries then see the fresh assembly.
 */
using zalrator.AppLoader.Utils;
using zalrator.Revit.UI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using static zalrator.AppLoader.Language.Resources;

namespace zalrator.AppLoader.Services
{
    /// <summary>
    /// Loading an assembly.
    /// </summary>
    public abstract class AbstractAssemblyService
    {
        /// <summary>
        /// Stays null when the file is missing; HasAssemblyEnabled and every type query check it
        /// before use.
        /// </summary>
        private Assembly assembly = null;
        /// <summary>
        /// After loading, this holds the resolved similar file, not the path given to the
        /// constructor.
        /// </summary>
        private string originalPath = null;
        /// <summary>
        /// Path of the copy produced by the dependency resolver, which is the file actually loaded.
        /// </summary>
        private string locationPath = null;

        private IAssemblyLoader assemblyLoader;
        private zalrator.Revit.UI.AssemblyDependency.Core.AssemblyDependencyResolver assemblyDependencyResolver;

        /// <summary>
        /// Write time of the loaded file, set in LoadAssembly and compared by IsChanged to detect a
        /// rebuilt assembly.
        /// </summary>
        private long lastWriteTicks;

        public bool AutoEnable { get; set; } = true;
        public bool IsEnabled { get; private set; } = false;

        /// <summary>
        /// Includes NonPublic so CreateInstance can use a non-public parameterless constructor.
        /// </summary>
        readonly BindingFlags InstanceBindingFlags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        public event Action OnDisable;
        public event Action OnEnable;

        /// <summary>
        /// Reset Action to Disable.
        /// </summary>
        private event Action OnResetDisable;
        /// <summary>
        /// Reset Action to Loading the assembly.
        /// </summary>
        private event Action OnResetLoad;

        /// <summary>
        /// AbstractAssemblyService
        /// </summary>
        /// <param name="path">Path of assembly</param>
        public AbstractAssemblyService(string path)
        {
            // If RemoveToOutputPath throws, the raw path is kept.
            originalPath = path;
            try
            {
                originalPath = AppendTargetFrameworkUtils.RemoveToOutputPath(originalPath);
            }
            catch
            {
            }

            // Wired before Reset so the first Reset can load the assembly; with AutoEnable
            // defaulting to true, constructing a service loads it.
            this.OnResetLoad += LoadAssembly;
            this.OnResetDisable += DisAssembly;

            // Runs from the base constructor, so a derived override runs before the derived
            // constructor body and before the assembly is loaded.
            Initialize();
            Reset();
        }
        protected virtual void Initialize()
        {
        }

        private void LoadAssembly()
        {
            // A missing file leaves the assembly null, and Enable then turns IsEnabled back to
            // false.
            if (!AssemblyNameExtension.GetAssemblyExists(originalPath))
            {
                assembly = null;
                return;
            }

            originalPath = AssemblyNameExtension.GetAssemblySimilar(originalPath, true);
            UpdateLastWrite(originalPath);

            // The resolver renames types in its copy, and the loader is created for that copy's
            // path, not the original file.
            assemblyDependencyResolver = new zalrator.Revit.UI.AssemblyDependency.Core.AssemblyDependencyResolver(originalPath);
            assemblyDependencyResolver.RenameAssemblyTypes();
            locationPath = assemblyDependencyResolver.GetGeneratedOriginalAssemblyPath();
            assemblyLoader = AssemblyLoaderFactory.Create(locationPath);
            assembly = assemblyLoader.LoadFile(locationPath);
            // Runs the module constructor and loads references and culture resources into the same
            // loader.
            LoadReferencedAssemblies(assembly);
        }
        private void DisAssembly()
        {
            try
            {
                assembly = null;
                // The assembly reference is cleared first, so it is null even when unloading
                // fails.
                AssemblyLoaderFactory.Unload(assemblyLoader);
                assemblyLoader = null;
            }
            catch (Exception ex)
            {
                Error.WriteLine("Unload assembly error.", ex, Error.ErrorLevel.ShowError);
            }
            // Outside the try, so the resolver is disposed even after an unload error.
            assemblyDependencyResolver?.Dispose();
        }

        /// <summary>
        /// Reset the Assembly
        /// </summary>
        public void Reset()
        {
            // Disable first so a reload always unloads the previous assembly; with AutoEnable
            // false the service ends disabled.
            Disable();
            if (AutoEnable)
                Enable();
        }

        /// <summary>
        /// Disable the Assembly
        /// </summary>
        public void Disable()
        {
            if (!IsEnabled)
                return;
            IsEnabled = false;
            // External handlers run before the assembly is released by OnResetDisable.
            OnDisable?.Invoke();
            OnResetDisable?.Invoke();
        }
        /// <summary>
        /// Enable the Assembly
        /// </summary>
        public void Enable()
        {
            if (IsEnabled)
                return;
            // Set before loading so OnEnable handlers see HasAssemblyEnabled as true once the
            // assembly is loaded.
            IsEnabled = true;
            OnResetLoad?.Invoke();
            OnEnable?.Invoke();
            // Example: if the file was missing, assembly stays null, so HasAssemblyEnabled is
            // false and IsEnabled ends false.
            IsEnabled = HasAssemblyEnabled;
        }

        /// <summary>
        /// The path original of the Assembly.
        /// </summary>
        public string OriginalPath { get { return originalPath; } }
        /// <summary>
        /// The path generated of the Assembly.
        /// </summary>
        public string Location { get { return locationPath; } }
        /// <summary>
        /// Has an Assembly enabled to load in memory.
        /// </summary>
        public bool HasAssemblyEnabled { get { return assembly != null && IsEnabled; } }
        /// <summary>
        /// Name of the Assembly.
        /// </summary>
        public string Name { get { return originalPath.GetAssemblyInternalName(); } }
        /// <summary>
        /// Version of the Assembly.
        /// </summary>
        public string Version { get { return assembly.GetName().Version.ToString(); } }

        private bool IsTypeWithInterface<T>(Type type)
        {
            // Only concrete classes qualify; a null type fails IsAssignableFrom, so a name not
            // found in CreateInstance returns default.
            return typeof(T).IsAssignableFrom(type) && type.GetTypeInfo().IsClass && !type.GetTypeInfo().IsAbstract;
        }
        private Type[] ValidTypes(Type[] types)
        {
            // Reading the first type's attributes makes a load failure surface here, inside
            // GetTypes' try, so its fallbacks apply.
            var type = types.FirstOrDefault();
            if (type != null)
                type.GetCustomAttributes();
            return types;
        }
        private Type[] GetTypes()
        {
            // Tries all types, then only exported types, then GetTypesWhenError, logging the first
            // failure.
            try
            {
                return ValidTypes(assembly.GetTypes());
            }
            catch (Exception ex)
            {
                Error.WriteLine(ex.Message, Error.ErrorLevel.ShowError);
                try
                {
                    return ValidTypes(assembly.GetExportedTypes());
                }
                catch (Exception)
                {
                    return GetTypesWhenError();
                }
            }
        }
        /// <summary>
        /// Override to extract file info directly from file 
        /// if GetTypes/GetExportedTypes invoke <see cref="ReflectionTypeLoadException"/>
        /// </summary>
        /// <returns></returns>
        public virtual Type[] GetTypesWhenError()
        {
            return new Type[0];
        }

        public IList<Type> GetTypeClass<T>()
        {
            List<Type> types = new List<Type>();
            if (!HasAssemblyEnabled)
                return types;

            try
            {
                // An exception while scanning ends the loop; types found before it are still
                // returned.
                foreach (var type in GetTypes())
                {
                    if (IsTypeWithInterface<T>(type))
                    {
                        types.Add(type);
                    }
                }
            }
            catch (Exception ex)
            {
                Error.WriteLine(ErrorGetType, ex, Error.ErrorLevel.ShowError);
            }
            return types;
        }
        /// <summary>
        /// Full names of the concrete classes of type <typeparamref name="T"/>.
        /// </summary>
        public IList<string> GetTypeClassString<T>()
        {
            return GetTypeClass<T>().Select(type => type.FullName).ToList();
        }
        public IList<T> CreateInstances<T>()
        {
            List<T> instances = new List<T>();
            if (!HasAssemblyEnabled)
                return instances;

            try
            {
                foreach (var type in GetTypes())
                {
                    if (IsTypeWithInterface<T>(type))
                    {
                        // ignoreCase is false and args are null, so the exact full name and a
                        // parameterless constructor are used.
                        instances.Add((T)assembly.CreateInstance(type.FullName, false, InstanceBindingFlags, null, null, null, null));
                    }
                }
            }
            catch (Exception ex)
            {
                Error.WriteLine(ErrorCreateInstance, ex, Error.ErrorLevel.ShowError);
            }
            return instances;
        }
        public T CreateInstance<T>(string name)
        {
            if (!HasAssemblyEnabled)
                return default(T);

            // Name must be the full type name; a missing name yields null here and default(T)
            // below.
            var type = assembly.GetType(name);
            if (IsTypeWithInterface<T>(type))
                return (T)assembly.CreateInstance(type.FullName, false, InstanceBindingFlags, null, null, null, null);
            return default(T);
        }

        private void LoadReferencedAssemblies(Assembly assembly)
        {
            Message.WriteLine(string.Format(Assembly0, assembly), Message.MessageLevel.ShowMessage);
            // Runs the module initializer before references are resolved.
            LoadRuntime(assembly);

            foreach (var assemblyName in assembly.GetReferencedAssemblies())
            {
                Message.WriteLine(string.Format(ReferencedAssemblies0, assemblyName), Message.MessageLevel.ShowMessage);
                // Tries the loader first; if that gives null, searches the assembly's own folder
                // for a file with the same full name.
                var result = FindReference(assemblyName);
                if (result == null)
                {
                    Message.WriteLine(string.Format(ReferencedAssembliesNotFound0, assemblyName), Message.MessageLevel.ShowMessage);
                    FindReference(assembly, assemblyName);
                }
            }

            // When set, also loads every DLL in the folder matching the resource pattern passed as
            // name.
            if (Test.LoadLocalReferences)
            {
                LoadWithPartialName(assembly, MessageReferenceAssembliesWithPartialName0);
            }
            // Applies each culture registered earlier through LoadResources(string), so a reload
            // restores them.
            LoadResources(assembly);
        }
        private void LoadRuntime(Assembly assembly)
        {
            try
            {
                System.Runtime.CompilerServices.RuntimeHelpers.RunModuleConstructor(assembly.ManifestModule.ModuleHandle);
            }
            catch (Exception ex)
            {
                Error.WriteLine(string.Format(ErrorRuntime0, ex), Error.ErrorLevel.ShowError);
            }
        }

        private IList<Assembly> LoadWithPartialName(Assembly assembly, string name = "*")
        {
            var path = assembly.Location;
            var folder = Path.GetDirectoryName(path);
            var file = Path.GetFileName(path);
            List<Assembly> assemblies = new List<Assembly>();

            foreach (var location in Directory.GetFiles(folder, name + ".dll"))
            {
                // Skips the assembly itself, and also any file whose name contains its file name,
                // e.g. both Tools.dll and MyTools.dll for Tools.dll.
                if (!Path.GetFileName(location).Contains(file))
                {
                    try
                    {
                        var next = assemblyLoader.LoadFile(location);
                        assemblies.Add(next);
                    }
                    catch (Exception ex)
                    {
                        Error.WriteLine(ErrorLoadWithPartialName, ex, Error.ErrorLevel.ShowError);
                    }
                }
            }
            return assemblies;
        }
        private Assembly FindReference(Assembly assembly, AssemblyName assemblyName)
        {
            var fullName = assemblyName.FullName;

            var folder = Path.GetDirectoryName(assembly.Location);
            // Matches on the full name, so name, version, culture and public key token must all
            // agree; files that are not readable assemblies count as no match.
            var file = Directory.GetFiles(folder, "*.dll").FirstOrDefault((location) =>
            {
                try
                {
                    return AssemblyName.GetAssemblyName(location).FullName == fullName;
                }
                catch
                {
                    return false;
                }
            });
            if (file != null)
            {
                try
                {
                    var resultAssembly = assemblyLoader.LoadFile(file);
                    Message.WriteLine(string.Format(LoadReferenceFindInFolder0, resultAssembly), Message.MessageLevel.ShowMessage);
                    return resultAssembly;
                }
                catch (Exception ex)
                {
                    // A load failure is logged and the method returns null.
                    Error.WriteLine(LoadReferenceErrorLoadFile0 + Path.GetFileName(file) + ".dll", ex, Error.ErrorLevel.ShowError);
                }
            }
            return null;
        }
        private Assembly FindReference(AssemblyName assemblyName)
        {
            try
            {
                // On failure, falls back to an assembly the loader already holds with the same
                // full name, or null.
                return assemblyLoader.Load(assemblyName);
            }
            catch 
            {
                Error.WriteLine(string.Format(LoadReferenceNotFound0, assemblyName), Error.ErrorLevel.ShowError);
            }
            return assemblyLoader.GetAssemblies().FirstOrDefault(a => a.GetName().FullName.Equals(assemblyName.FullName));
        }


        public void LoadResources(string cultureName)
        {
            // Remembered so LoadResources(Assembly) reapplies the culture after each reload;
            // repeated names are not added twice.
            if (!ResourcesCulture.Contains(cultureName))
            {
                ResourcesCulture.Add(cultureName);
            }
            // With no loaded assembly this returns without loading, but the culture stays
            // registered for the next load.
            LoadResources(assembly, cultureName);
        }
        /// <summary>
        /// Initialized before the constructor body, so it is ready when the constructor's Reset
        /// loads resources.
        /// </summary>
        private List<string> ResourcesCulture { get; set; } = new List<string>();
        private void LoadResources(Assembly assembly)
        {
            if (assembly == null)
                return;
            foreach (var cultureName in ResourcesCulture)
            {
                LoadResources(assembly, cultureName);
            }
        }
        private void LoadResources(Assembly assembly, string cultureName)
        {
            if (assembly == null)
                return;

            var location = assembly.Location;

            // Passes LoadFile so satellite assemblies go into this service's loader.
            AssemblyResourcesService assemblyResources = new AssemblyResourcesService(cultureName, LoadFile);
            assemblyResources.LoadFile(location);
        }

        /// <summary>
        /// Get all <see cref="Type"/> with the specific attribute names.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="attributeNames">Attribute Names</param>
        public IList<string> GetTypeClassWithAttribute<T>(params string[] attributeNames)
        {
            List<string> types = new List<string>();
            if (HasAssemblyEnabled)
            {
                foreach (var type in GetTypes())
                {
                    if (IsTypeWithInterface<T>(type))
                    {
                        // A type is added once per matching attribute name, so the list can repeat
                        // a type.
                        foreach(var attributeName in attributeNames)
                        {
                            if (HasAttribute(type, attributeName))
                            {
                                types.Add(type.FullName);
                            }
                        }
                    }
                }
            }
            return types;
        }

        private bool HasAttribute(Type type, string attributeName)
        {
            try
            {
                var attributes = type.GetCustomAttributes();
                foreach (var attribute in attributes)
                {
                    // Prefix match on the attribute type name, so "Command" matches
                    // CommandAttribute.
                    if (attribute.GetType().Name.StartsWith(attributeName))
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Attribute read failures are logged and treated as no match.
                Error.WriteLine(string.Format(Error0Class0, type, ex), Error.ErrorLevel.ShowError);
            }
            return false;
        }

        public bool Update()
        {
            if (IsChanged())
            {
                // Reset reloads only if AutoEnable is true; otherwise the service ends disabled.
                Reset();
                return true;
            }

            return false;
        }
        private bool IsChanged()
        {
            // A missing path, no similar file, or a file that no longer exists all count as
            // changed and trigger a reset.
            if (originalPath == null)
                return true;
            var locationAssembly = AssemblyNameExtension.GetAssemblySimilar(originalPath, true);
            if (locationAssembly == null)
                return true;
            FileInfo fileInfo = new FileInfo(locationAssembly);
            if (!fileInfo.Exists)
                return true;
            // Compares against the ticks recorded by the last load; any difference, including an
            // older file, counts as changed.
            return GetLastWriteTicks(fileInfo) != lastWriteTicks;
        }

        private void UpdateLastWrite(string location)
        {
            lastWriteTicks = GetLastWriteTicks(new FileInfo(location));
        }
        private bool IsChanged(string location, string other)
        {
            FileInfo fileInfoLocation = new FileInfo(location);
            FileInfo fileInfoOther = new FileInfo(other);
            if (!fileInfoLocation.Exists)
                return true;
            if (!fileInfoOther.Exists)
                return true;
            return GetLastWriteTicks(fileInfoLocation) != GetLastWriteTicks(fileInfoOther);
        }
        private long GetLastWriteTicks(FileInfo fileInfo)
        {
            // Uses local time ticks; both sides of each comparison use this method, so the values
            // are comparable.
            return fileInfo.LastWriteTime.Ticks;
        }
        private Assembly LoadFile(string assemblyPath)
        {
            // Needs a loader created by LoadAssembly.
            return assemblyLoader.LoadFile(assemblyPath);
        }
    }
}
