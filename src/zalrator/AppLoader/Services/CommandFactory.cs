using zalrator.Revit.Async;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace zalrator.AppLoader.Services
{
    /// <summary>
    /// CommandFactory class.
    /// </summary>
    public class CommandFactory
    {
        /// <summary>
        /// Keyed by CommandService.Name. Add throws on a duplicate name.
        /// </summary>
        private Dictionary<string, CommandService> CommandServices
        {
            get;
            set;
        }
        private const string resources = ".resources";

        private void Subscribe()
        {
            // Each instance adds its own handler to the process-wide event.
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
        }

        /// <summary>
        /// Resource resolve
        /// </summary>
        private Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            var assemblyName = new AssemblyName(args.Name);
            var name = assemblyName.Name;
            var culture = assemblyName.CultureInfo?.Name ?? string.Empty;

            if (name.EndsWith(resources))
            {
                // Find ronames ex: File.resources to File only if contais on AssemblyServices
                var replaceName = name.Replace(resources, string.Empty);
                // Matches only when a service's Name is the assembly name plus ".dll".
                if (CommandServices.TryGetValue(replaceName + Constant.AddinFileExtension, out var commandService))
                {
                    commandService.LoadResources(culture);
                }
            }

            // Always returns null, so this request stays unresolved. The handler only triggers
            // LoadResources as a side effect.
            return null;
        }

        /// <summary>
        /// CommandFactory Constructor.
        /// </summary>
        public CommandFactory()
        {
            CommandServices = new Dictionary<string, CommandService>();
            Subscribe();

            // Subscribed first, so it runs before any other OnUpdateCommand subscriber.
            OnUpdateCommand += (service) =>
            {
                service.GetApplicationModel();
            };
        }

        /// <summary>
        /// OnAddCommand
        /// </summary>
        public event Action<CommandService> OnAddCommand;
        /// <summary>
        /// OnRemoveCommand
        /// </summary>
        public event Action<CommandService> OnRemoveCommand;
        /// <summary>
        /// OnUpdateCommand
        /// </summary>
        public event Action<CommandService> OnUpdateCommand;

        /// <summary>
        /// Enable/Disable the Commandand service
        /// </summary>
        /// <param name="name"></param>
        /// <param name="enableDisable"></param>
        /// <returns></returns>
        public CommandService EnableDisableCommandService(string name, bool enableDisable = true)
        {
            if (CommandServices.TryGetValue(name, out CommandService commandService))
            {
                if (enableDisable)
                {
                    commandService.Enable();
                }
                else
                {
                    commandService.Disable();
                }
            }
            // Null when no service has this name.
            return commandService;
        }

        /// <summary>
        /// This method is called every timer to update the CommandServices.
        /// </summary>
        public void RunUpdateCommandServices()
        {
            // CommandServices must not change while this loop runs, or the enumeration throws.
            // This method is also called from the timer's pool thread.
            foreach (var item in CommandServices)
            {
                var commandService = item.Value;
                UpdateCommandService(commandService);
            }
        }

        /// <summary>
        /// Shutdown all the CommandServices.
        /// </summary>
        public void ShutdownCommandServices()
        {
            // Takes a snapshot first, because RemoveCommandService removes entries during the
            // loop.
            foreach (var commandService in CommandServices.Select(e => e.Value).ToArray())
            {
                RemoveCommandService(commandService);
            }
        }

        /// <summary>
        /// Create a new commandService or Returns the existing one by unique name and Path.
        /// </summary>
        /// <param name="name">unique name</param>
        /// <param name="path">Full filePath</param>
        /// <returns>Comand Service</returns>
        public CommandService GetCommandService(string name, string path)
        {
            // A known name updates the existing service and ignores path. A null or unknown name
            // loads path as a new service.
            if (name != null && CommandServices.TryGetValue(name, out CommandService commandService))
            {
                UpdateCommandService(commandService);
            }
            else
            {
                commandService = LoadCommand(path);
            }

            return commandService;
        }

        /// <summary>
        /// Remove CommandService by Name
        /// </summary>
        /// <param name="name"></param>
        public void RemoveCommandService(string name)
        {
            if (CommandServices.TryGetValue(name, out CommandService commandService))
            {
                RemoveCommandService(commandService);
            }
        }

        /// <summary>
        /// LoadCommand by Full path and PreAligmentPath.
        /// </summary>
        /// <param name="path">Full filePath</param>
        /// <returns>Return a Tuple of an ExternalCommand. Item1 = Command, Item2 = Path.</returns>
        public CommandService LoadCommand(string path)
        {
            CommandService commandService = null;
            try
            {
                commandService = new CommandService(path);
                // If Add throws for a duplicate name, the constructed service is disposed and null
                // is returned; it is not registered and OnAddCommand is not raised.
                AddCommandService(commandService);
            }
            catch (Exception ex)
            {
                var fileLoadException = new FileLoadException("Error on file", path, ex);
                Error.WriteLine("Error. LoadCommand", fileLoadException, Error.ErrorLevel.ShowError);
                if (commandService != null && !CommandServices.ContainsValue(commandService))
                {
                    commandService.Dispose();
                    commandService = null;
                }
            }

            return commandService;
        }

        private CommandService AddCommandService(CommandService commandService)
        {
            CommandServices.Add(commandService.Name, commandService);
            OnAddCommand?.Invoke(commandService);
            return commandService;
        }

        private void UpdateCommandService(CommandService commandService)
        {
            // Update runs only when FileUpdated reports a change.
            if (commandService.FileUpdated())
            {
                try
                {
                    if (commandService.Update())
                    {
                        // Subscribers run inside RevitTask.Run instead of inline, because this
                        // method may be reached from a pool thread.
                        RevitTask.Run(() => 
                        {
                            OnUpdateCommand?.Invoke(commandService);
                        });
                    }
                }
                catch (Exception ex)
                {
                    // A failed update leaves the service registered.
                    Console.WriteLine($"Update {commandService.Name} {ex}");
                }
            }
        }

        private void RemoveCommandService(CommandService commandService)
        {
            // Subscribers to OnRemoveCommand receive a service that is already removed, disabled
            // and disposed.
            CommandServices.Remove(commandService.Name);
            commandService.Disable();
            commandService.Dispose();
            OnRemoveCommand?.Invoke(commandService);
        }
    }
}
