/*
 * Drives the add-in manager window. It holds the loaded applications and wraps them in a filtered
 * collection. It opens the view either modelessly (Show) or as a blocking dialog (ShowForConfig),
 * and wires close, file-drop and Shift-key handlers onto it. Dropped folders and files are passed
 * to AddInManagerFactory, which inserts applications. Closing the window clears the cached view so
 * the next Show builds a fresh one, and saves each application's name, path and expanded state
 * through CommandFileService. Executing a command closes with a true result: a dialog caller then
 * reads CommandModelResult, while a modeless window runs the command itself through
 * AddInManagerController.
 */
using zalrator.AppLoader.Controller;
using zalrator.AppLoader.Models;
using zalrator.AppLoader.Repository;
using zalrator.AppLoader.Services;
using zalrator.AppLoader.Utils;
using zalrator.AppLoader.ViewModels.ObjectModel;
using zalrator.AppLoader.Views;
using zalrator.Revit.Mvvm;
using zalrator.Revit.UI;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace zalrator.AppLoader.ViewModels
{
    public class AddInManagerViewModel : ObservableObject
    {
        /// <summary>
        /// Source list for FilteredApplications; the filtered view is built over this same
        /// collection the first time ShowView runs.
        /// </summary>
        private ObservableCollection<ApplicationModel> _applications = new ObservableCollection<ApplicationModel>();

        private object selectedItem;
        /// <summary>
        /// Plain setter with no change notification; CommandModelResult reads it only at the moment
        /// a command is executed.
        /// </summary>
        public object SelectedItem { get => this.selectedItem; set => this.selectedItem = value; }
        public ObservableCollection<ApplicationModel> Applications => _applications;

        /// <summary>
        /// Null when the current selection is an application rather than a command.
        /// </summary>
        public CommandModel CommandModelResult => SelectedItem as CommandModel;

        private string title = "AppLoader - " + TargetFramework.Version;
        public string Title => title;

        private object icon = Properties.ResourcesUtils.zalrator.GetBitmapSource();
        public object Icon => icon;

        /// <summary>
        /// Cached window; non-null only while a window is open, because OnClosed resets it.
        /// </summary>
        private AddInManagerView addInManageView = null;

        private FilteredObservableCollection<ApplicationModel, bool> filteredApplications;

        private void ShowView()
        {
            // Created once and reused across reopenings, so the filter state lives here and
            // outlasts each window.
            if (FilteredApplications == null)
            {
                FilteredApplications = new FilteredObservableCollection<ApplicationModel, bool>(Applications,
                    FilteredApplicationView,
                    ApplicationFilter);
            }

            // An already open window is brought to the front instead of building a second one.
            if (addInManageView != null)
            {
                addInManageView.Show();
                addInManageView.Activate();
                return;
            }

            addInManageView = new AddInManagerView();
            addInManageView.DataContext = this;

            AutodeskExtension.SetAutodeskOwner(addInManageView);

            // Clean Memory on Close window
            addInManageView.Closed += OnClosed;
            // Handlers run in subscription order: OnClosed clears the view reference first, then
            // OnCommandFileUpdate saves the list.
            addInManageView.Closed += OnCommandFileUpdate;

            AddInputBinding(addInManageView);

            // Set Files for Drop
            addInManageView.AllowDrop = true;
            addInManageView.Drop += AddInManageView_Drop;

            Applications.OrderBy(f => f.Name);
            // Starts with the filter off, which shows only applications whose folder is not empty
            // (see FilteredApplicationView).
            ApplicationFilter = false;

            SetupKeyShortcuts();
            addInManageView.Show();
        }

        #region Public
        /// <summary>
        /// Show
        /// </summary>
        public void Show()
        {
            ShowView();
        }
        #endregion
        #region ShowForConfig
        /// <summary>
        /// ShowForConfig
        /// </summary>
        /// <returns>return true, false</returns>
        internal bool ShowForConfig()
        {
            // Always builds a new window, unlike ShowView. It does not create
            // FilteredApplications, so if ShowView has never run, setting ApplicationFilter below
            // is ignored.
            addInManageView = new AddInManagerView();
            addInManageView.DataContext = this;

            addInManageView.Closed += OnClosed;
            addInManageView.Closed += OnCommandFileUpdate;

            AddInputBinding(addInManageView);

            // Set Files for Drop
            addInManageView.AllowDrop = true;
            // Uses the sender/DragEventArgs overload of OnPathChange, which behaves the same as
            // AddInManageView_Drop.
            addInManageView.Drop += OnPathChange;
            ApplicationFilter = false;

            SetupKeyShortcuts();
            // Blocks until the window closes; a DialogResult that was never set counts as false.
            return addInManageView.ShowDialog().GetValueOrDefault();
        }

        #region SetupKeyShortcuts

        void SetupKeyShortcuts()
        {
            addInManageView.KeyDown += AddInManageView_KeyDown;
        }

        private void AddInManageView_KeyDown(object sender, KeyEventArgs e)
        {
            // The three checks are independent. Modifiers must equal exactly Shift, so
            // Ctrl+Shift+C, for example, does nothing.
            if (e.Key == Key.C && Keyboard.Modifiers == ModifierKeys.Shift)
            {
                zalrator.AppLoader.Services.AssemblyLoaderFactory.ForceToUseContextSwap();
            }

            if (e.Key == Key.S && Keyboard.Modifiers == ModifierKeys.Shift)
            {
                zalrator.AppLoader.Services.AssemblyLoaderFactory.Show();
            }

            if (e.Key == Key.D && Keyboard.Modifiers == ModifierKeys.Shift)
            {
                zalrator.AppLoader.Services.AssemblyLoaderFactory.DebugShow();
            }
        }

        #endregion

        private void OnPathChange(string[] paths)
        {
            // Create addins.
            foreach (var path in paths)
            {
                // Folders are scanned for add-in layouts; any other path is handed over as a
                // single file.
                if (IsDirectory(path))
                {
                    CreateAddins(path);
                }
                else
                {
                    CreateAddin(path);
                }
            }
        }

        private void CreateAddins(string path)
        {
            var directoryInfo = new DirectoryInfo(path);
            // The dropped folder itself is tried first, then each immediate subfolder; deeper
            // levels are not searched.
            TryToAdd(directoryInfo);
            var directories = directoryInfo.GetDirectories();
            foreach (var directory in directories)
            {
                TryToAdd(directory);
            }
        }

        private void TryToAdd(DirectoryInfo directoryInfo)
        {
            var name = directoryInfo.Name;
            var path = directoryInfo.FullName;
            // Example: a folder named Foo is expected to contain a Foo subfolder, with the
            // manifest named Naming.AddIn + "Foo" + Naming.Manifest inside it.
            var directoryBin = Path.Combine(path, name ?? Naming.Folder.BIN);
            var pathAddinManifest = Path.Combine(directoryBin, $"{Naming.AddIn}{name}{Naming.Manifest}");
            // Folders without that subfolder are skipped without notice.
            if (!Directory.Exists(directoryBin))
                return;

            var directoryX64 = Path.Combine(path, name + Naming.Folder.X64);
            var pathAddinManifestX64 = Path.Combine(directoryX64, $"{Naming.AddIn}{name}{Naming.Manifest.X64}");
            // When the X64 folder exists, its manifest path replaces the plain one; the manifest
            // file itself is not checked here.
            if (Directory.Exists(directoryX64))
                pathAddinManifest = pathAddinManifestX64;

            AddInManagerFactory.InsertLoadApplicationModelWithPathAsync(pathAddinManifest, true);
        }

        private void CreateAddin(string path)
        {
            // Paths that no longer exist by the time the drop is handled are ignored.
            if (File.Exists(path))
            {
                AddInManagerFactory.InsertLoadApplicationModelWithPathAsync(path, true);
            }
        }
        private static bool IsDirectory(string path)
        {
            return (File.GetAttributes(path) & FileAttributes.Directory) == FileAttributes.Directory;
        }
        private void AddContextMenu(Window window)
        {
            var Menu = new ContextMenu();

            var MenuItemAddin = new MenuItem();
            MenuItemAddin.Header = "Add Addin";
            MenuItemAddin.Command = CommandLoad;
            Menu.Items.Add(MenuItemAddin);
            var MenuItemExecute = new MenuItem();
            MenuItemExecute.Header = "Execute";
            MenuItemExecute.Command = CommandExecute;
            MenuItemExecute.CommandParameter = new Binding(nameof(SelectedItem));
            Menu.Items.Add(MenuItemExecute);

            var MenuItemExecuteClose = new MenuItem();
            MenuItemExecuteClose.Header = "Close UI";
            MenuItemExecuteClose.Command = CommandExecute;
            Menu.Items.Add(MenuItemExecuteClose);

            window.ContextMenu = Menu;
        }

        private void OnCommandFileUpdate(object sender, EventArgs e)
        {
            CommandFileService commandFileService = new CommandFileService();
            // Only name, path and expanded state are written, taken from the list as it stands
            // when the window closes.
            commandFileService.Update(Applications.Select(a => new ApplicationJsonData
            {
                Name = a.Name,
                Path = a.Path,
                IsExpanded = a.IsExpanded
            }));
        }

        /// <summary>
        /// Setting DialogResult throws on a window opened with Show(); the catch treats that as the
        /// modeless case and runs the selected command directly when dialogResult is true. On a
        /// dialog it closes the window, and OnClosed clears addInManageView before Close.
        /// </summary>
        public void Close(bool dialogResult = false)
        {
            // With no open window there is nothing to close or execute.
            if (addInManageView == null)
                return;
            try
            {
                addInManageView.DialogResult = dialogResult;
            }
            catch
            {
                if (dialogResult)
                {
                    new AddInManagerController().ExecuteTaskName(CommandModelResult.Name, CommandModelResult.Path);
                }
            }

            addInManageView?.Close();
        }

        private void OnClosed(object sender, EventArgs e)
        {
            addInManageView = null;
        }

        private void AddInManageView_Drop(object sender, DragEventArgs e)
        {
            // Create addins.
            if (e.Data.GetDataPresent(DataFormats.FileDrop, true))
            {
                var paths = (string[])e.Data.GetData(DataFormats.FileDrop, true);
                OnPathChange(paths);
            }
        }

        private void OnPathChange(object sender, DragEventArgs e)
        {
            // Create addins.
            if (e.Data.GetDataPresent(DataFormats.FileDrop, true))
            {
                var paths = (string[])e.Data.GetData(DataFormats.FileDrop, true);
                OnPathChange(paths);
            }
        }

        private void RelayCommandClose()
        {
            Close();
        }

        /// <summary>
        /// Close the window with the Escape key.
        /// </summary>
        /// <param name="window"></param>
        private void AddInputBinding(Window window)
        {
            // Closing through the routed command raises the same Closed handlers as any other way
            // of closing.
            var commandBindingClose = new CommandBinding(ApplicationCommands.Close, (sender, e) => { if (sender is Window senderWindow) senderWindow.Close(); });
            window.CommandBindings.Add(commandBindingClose);

            // Escape maps to ApplicationCommands.Close, which the binding above handles.
            var inputBindingClose = new InputBinding(ApplicationCommands.Close, new KeyGesture(Key.Escape));
            window.InputBindings.Add(inputBindingClose);
        }

        #endregion Public

        #region IRelayCommand

        /// <summary>
        /// Every read of these properties constructs a new RelayCommand instance.
        /// </summary>
        public IRelayCommand CommandApplicationFilter => new RelayCommand(RelayCommandApplicationFilter);
        public IRelayCommand CommandCreateSolution => new RelayCommand(RelayCommandCreateSolution);
        public IRelayCommand CommandLoad => new RelayCommand(RelayCommandLoad);
        /// <summary>
        /// Disabled while nothing or a non-command is selected. The parameter is only checked;
        /// execution itself works from SelectedItem through Close(true).
        /// </summary>
        public IRelayCommand CommandExecute => new RelayCommand<CommandModel>(RelayCommandExecute, RelayCommandCanExecute);
        public IRelayCommand CommandOpenFolder => new RelayCommand<ApplicationModel>(RelayCommandOpenFolder, RelayCommandCanOpenFolder);
        public IRelayCommand CommandClearFolder => new RelayCommand<ApplicationModel>(RelayCommandClearFolder, RelayCommandCanClearFolder);
        public IRelayCommand CommandOpenSolution => new RelayCommand<ApplicationModel>(RelayCommandOpenSolution, RelayCommandCanOpenSolution);
        public IRelayCommand CommandRemove => new RelayCommand<ApplicationModel>(RelayCommandRemove);

        /// <summary>
        /// Has no CanExecute check, so a double-click calls Close(true) even when the parameter is
        /// null.
        /// </summary>
        public IRelayCommand CommandMouseDoubleClick => new RelayCommand<CommandModel>(RelayCommandExecute);
        public IRelayCommand CommandClose => new RelayCommand(RelayCommandClose);

        private void RelayCommandCreateSolution()
        {
            // Disables the manager while the modal wizard is open. On success the manager closes
            // without being re-enabled; otherwise it is re-enabled.
            addInManageView.IsEnabled = false;
            var dialogResult = new CreateSolutionViewModel().ShowDialog().GetValueOrDefault();
            if (dialogResult)
            {
                Close(false);
                return;
            }

            addInManageView.IsEnabled = true;
        }

        public FilteredObservableCollection<ApplicationModel, bool> FilteredApplications
        {
            get => filteredApplications;
            private set => filteredApplications = value;
        }

        private bool FilteredApplicationView(ApplicationModel application, bool argument)
        {
            // A true argument shows every application; false hides those whose folder is empty.
            if (argument) return true;
            return application.IsFolderNotEmpty;
        }

        public bool ApplicationFilter
        {
            // Reads true (unfiltered) until the filtered collection exists, and writes made before
            // then are dropped.
            get => FilteredApplications?.FilterArgument ?? true;
            set
            {
                if (FilteredApplications != null)
                    FilteredApplications.FilterArgument = value;
            }
        }

        private void RelayCommandApplicationFilter()
        {
            ApplicationFilter = !ApplicationFilter;
        }

        private bool RelayCommandCanExecute(CommandModel commandModel)
        {
            return commandModel != null;
        }

        private void RelayCommandExecute(CommandModel commandModel)
        {
            Close(true);
        }

        private void RelayCommandOpenFolder(ApplicationModel application)
        {
            new OpenService().OpenFolder(application.Path);
        }

        private bool RelayCommandCanOpenFolder(ApplicationModel application)
        {
            return application != null && new OpenService().IsExistsFolder(application.Path);
        }

        private void RelayCommandClearFolder(ApplicationModel application)
        {
            // Clears the folder on disk first, then resets the model so the bound state matches.
            new OpenService().ClearFolderAndTargetFramework(application.Path);
            application.Clear();
        }

        private bool RelayCommandCanClearFolder(ApplicationModel application)
        {
            return application != null && new OpenService().IsFolderNotEmpty(application.Path);
        }

        private void RelayCommandOpenCsproj(ApplicationModel application)
        {
            new OpenService().OpenCsproj(application.Path);
        }

        private void RelayCommandOpenSolution(ApplicationModel application)
        {
            new OpenService().OpenSolution(application.Path);
        }

        private bool RelayCommandCanOpenSolution(ApplicationModel application)
        {
            if (application == null)
                return false;
            return new OpenService().IsExistsSolution(application.Path);
        }

        private bool RelayCommandCanEnableDisable(ApplicationModel application)
        {
            return application != null;
        }

        public ICommand CommandEnableDisable => new RelayCommand<ApplicationModel>(RelayCommandRevert, RelayCommandCanEnableDisable);

        private void RelayCommandRevert(ApplicationModel application)
        {
            AddInManagerFactory.Revert(application);
        }

        private void RelayCommandLoad()
        {
            var filePathService = new FilePathService();
            var filePath = filePathService.GetPathDll();
            // An empty string from the file picker means no file was chosen.
            if (filePath != string.Empty)
                AddInManagerFactory.InsertLoadApplicationModelWithPathAsync(filePath, true);
        }

        private void RelayCommandRemove(ApplicationModel application)
        {
            AddInManagerFactory.RemoveApplicationModelAsync(application);
        }

        #endregion IRelayCommand
    }

}
