// Stands in for the maker's library zalrator.Revit.UI.AssemblyDependency.Core (not served): a renamed copy of an add-in assembly.
using Mono.Cecil;
using System;
using System.IO;

namespace zalrator.Revit.UI.AssemblyDependency.Core
{
    /// <summary>
    /// A copy of an add-in assembly beside the original, where the files it references are, with an
    /// assembly identity of its own. The copy is loaded in place of the original, so a rebuilt
    /// add-in loads again in the same process and the original stays free for the next build.
    /// </summary>
    public class AssemblyDependencyResolver : IDisposable
    {
        /// <summary>
        /// Not ".dll", so a search for the add-in's builds (*.dll) never takes a copy for one.
        /// </summary>
        private const string Extension = ".tmp";
        private const string SymbolsExtension = ".pdb";

        private readonly string originalPath;
        private readonly string generatedPath;

        /// <summary>
        /// The copy of the assembly at <paramref name="path"/> gets a new name of its own, e.g.
        /// Name.dll gives Name.&lt;guid&gt;.tmp with assembly name Name.&lt;guid&gt;.
        /// </summary>
        public AssemblyDependencyResolver(string path)
        {
            originalPath = path;
            var name = Path.GetFileNameWithoutExtension(path) + "." + Guid.NewGuid().ToString("N");
            generatedPath = Path.Combine(Path.GetDirectoryName(path), name + Extension);
        }

        /// <summary>
        /// Writes the copy under its own assembly and module name, with its symbols when the
        /// original's can be read.
        /// </summary>
        public void RenameAssemblyTypes()
        {
            var symbols = File.Exists(Path.ChangeExtension(originalPath, SymbolsExtension));
            try
            {
                Write(symbols);
            }
            catch when (symbols)
            {
                // Symbols that don't match (or are still being written) leave the copy without them.
                Write(false);
            }
        }

        private void Write(bool symbols)
        {
            // InMemory reads the whole file, so the original is not held open.
            using (var assembly = AssemblyDefinition.ReadAssembly(originalPath, new ReaderParameters { InMemory = true, ReadSymbols = symbols }))
            {
                assembly.Name.Name = Path.GetFileNameWithoutExtension(generatedPath);
                assembly.MainModule.Name = Path.GetFileName(generatedPath);
                assembly.Write(generatedPath, new WriterParameters { WriteSymbols = symbols });
            }
        }

        /// <summary>
        /// The path of the copy to load.
        /// </summary>
        public string GetGeneratedOriginalAssemblyPath()
        {
            return generatedPath;
        }

        /// <summary>
        /// Deletes the copy and its symbols. A copy the process still holds open (.NET Framework
        /// keeps a loaded file open) stays where it is.
        /// </summary>
        public void Dispose()
        {
            foreach (var file in new[] { generatedPath, Path.ChangeExtension(generatedPath, SymbolsExtension) })
            {
                try
                {
                    File.Delete(file);
                }
                catch (IOException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
        }
    }
}
