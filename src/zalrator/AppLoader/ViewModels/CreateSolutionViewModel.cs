/*
 * Gathers the inputs for generating a new add-in solution from a dotnet template and runs the
 * generation. The constructor loads the available templates, selects the first one, fills in a
 * default location, project name, company and authors, and builds the commands. ShowDialog checks
 * the installed SDK before showing the modal dialog. Both create commands close the dialog with a
 * true result and generate the solution; the options variant first collects values through the
 * shared OptionsViewModel. They then show the service's result text and start CreateSolutionAsync
 * without awaiting it, which registers and opens the new add-in file.
 */
using zalrator.AppLoader.Properties;
using zalrator.AppLoader.Services;
using zalrator.AppLoader.Views;
using zalrator.Revit.Mvvm;
using zalrator.Revit.UI;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace zalrator.AppLoader.ViewModels
{
    public class CreateSolutionViewModel : ObservableObject, IDataErrorInfo, INotifyDataErrorInfo
    {
        private readonly ObservableCollection<DotnetModel> _solutions = new ObservableCollection<DotnetModel>();
        public ObservableCollection<DotnetModel> Solutions => _solutions;
        public DotnetModel SolutionSelected { get; set; }

        [System.ComponentModel.DataAnnotations.Required]
        public string Authors { get; set; }
        [System.ComponentModel.DataAnnotations.Required]
        public string Company { get; set; }

        /// <summary>
        /// The attribute is given the name of the Location property alongside this value.
        /// </summary>
        [System.ComponentModel.DataAnnotations.DirectoryFolderUnique("Location", ErrorMessage = "Project name already exists.")]
        public string ProjectName { get; set; }
        [System.ComponentModel.DataAnnotations.DirectoryExists(ErrorMessage = "Directory not exists.")]
        public string Location { get; set; }

        public IRelayCommand CommandClose { get; }
        public IRelayCommand CommandSelectLocation { get; }

        public IRelayCommand CommandCreateSolution { get; }
        public IRelayCommand CommandReinstall { get; }
        public IRelayCommand CommandUninstall { get; }
        public IRelayCommand CommandCreateSolutionOptions { get; }

        private Window _dialog;

        private async Task CreateSolutionAsync()
        {
            // The layout is Location/ProjectName/(ProjectName +
            // Constant.ApplicationPluginsFolder), and the add-in file inside it is named
            // ProjectName + Constant.AddinFileExtension.
            var solutionPath = Path.Combine(Location, ProjectName, $"{ProjectName}{Constant.ApplicationPluginsFolder}");
            var applicationAddinPath = Path.Combine(solutionPath, $"{ProjectName}{Constant.AddinFileExtension}");

            // The folder must exist before the add-in path under it is registered and opened;
            // CreateDirectory does nothing if the folder is already there.
            Directory.CreateDirectory(solutionPath);

            await AddInManagerFactory.InsertLoadApplicationModelWithPathAsync(applicationAddinPath, true);

            var openService = new OpenService();
            openService.OpenSolution(applicationAddinPath);
        }

        private void OnSelectLocation()
        {
            var pathFolderService = new FilePathService();
            Location = pathFolderService.GetPathFolder(Location);
        }

        public bool? ShowDialog()
        {
            var dotnetSdkService = new DotnetSdkService();
            // The SDK check runs first because its result decides both the prefix of the
            // no-template message and whether a warning is shown once the dialog loads.
            bool hasSdkVersion = dotnetSdkService.HasDotnetSdkVersionGreater(new Version(Template.Sdk.MajorVersion, 0));

            // With no templates the dialog is never created and false is returned; when the SDK is
            // also too old, the SDK notice is placed in front of the message.
            if (Solutions.Count == 0)
            {
                string message = Resources.DotnetNotFoundMessage;
                if (!hasSdkVersion)
                {
                    message = Resources.DotnetSdkVersionNotFoundMessage + message;
                }
                DirectoryExistsMessage(message);
                return false;
            }

            _dialog = new CreateSolutionView();

            _dialog.DataContext = this;
            if (!hasSdkVersion)
            {
                // The warning is raised from Loaded because ShowDialog blocks until the dialog
                // closes, so nothing after it could show the warning over the open dialog.
                _dialog.Loaded += DialogView_Loaded;
            }

            return _dialog.ShowDialog();
        }

        private void DialogView_Loaded(object sender, RoutedEventArgs e)
        {
            string message = Resources.DotnetSdkVersionNotFoundMessage;
            Message(message);
        }

        private void DirectoryExistsMessage(string message)
        {
            new MessageService().ShowMessageAutoClose(message, 10 * 1000);
        }

        private void Message(string message)
        {
            var service = new MessageService();
            var window = service.ShowMessage(message);
            // Topmost keeps the warning above the modal dialog that is open at this point.
            window.Topmost = true;
        }

        private void OnClose(bool dialogResult = false)
        {
            if (_dialog is null) return;
            // Setting DialogResult on a modal WPF window is what ShowDialog returns; closing
            // without it, as CommandClose does, makes ShowDialog return false.
            _dialog.DialogResult = dialogResult;
            _dialog.Close();
        }

        private void Refresh()
        {
            var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "source", Constant.ProjectsAddinFolder);
            Location = path;
            ProjectName = "MyNamespaceAddIn";
            // Defaults come from the OS account name. A UserService user with a non-empty Name
            // replaces both Authors and Company, and a non-empty Company then overrides Company
            // alone, so a user with a Name but no Company gets the Name for both.
            Company = Environment.UserName;
            Authors = Environment.UserName;

            var user = UserService.User;
            if (!(user is null))
            {
                if (!string.IsNullOrEmpty(user.Name))
                {
                    Authors = user.Name;
                    Company = user.Name;
                }
                if (!string.IsNullOrEmpty(user.Company))
                {
                    Company = user.Company;
                }
            }
        }

        public CreateSolutionViewModel()
        {
            var solutionService = new SolutionDotnetService();
            var templateService = new TemplateDotnetService();
            foreach (var solution in solutionService.GetList())
            {
                Solutions.Add(solution);
            }
            // This is null when no templates were found, in which case ShowDialog refuses to open.
            SolutionSelected = Solutions.FirstOrDefault();
            Refresh();
            ValidationTemplate = new System.ComponentModel.DataAnnotations.ValidationTemplate(this);

            CommandClose = new RelayCommand(() => { _dialog?.Close(); });
            CommandSelectLocation = new RelayCommand(OnSelectLocation);

            CommandCreateSolution = new RelayCommand(() =>
            {
                // Closing with a true result first means the ShowDialog caller sees true, even
                // though generation and registration follow.
                OnClose(true);
                var result = solutionService.Create(SolutionSelected, Location, ProjectName, Company, Authors);
                DirectoryExistsMessage(result);
                // Not awaited, so the command handler returns while registration and opening
                // continue.
                CreateSolutionAsync().Forget();
            });
            CommandReinstall = new RelayCommand(() =>
            {
                _dialog?.Close();
                templateService.Install(true);
            });
            CommandUninstall = new RelayCommand(() =>
            {
                _dialog?.Close();
                templateService.Uninstall(true);
            });
            CommandCreateSolutionOptions = new RelayCommand(() =>
            {
                // The options view model is a shared singleton, so its Models are cleared before
                // this template's decoded options are added.
                var viewModel = OptionsViewModel.ViewModel;
                viewModel.Title = $"{About.GetNameVersion()} - {Constant.SolutionFileExtension} - {SolutionSelected.Solution}";
                viewModel.Models.Clear();
                var models = solutionService.Decode(SolutionSelected);
                foreach (var model in models)
                {
                    viewModel.Models.Add(model);
                }
                // Called after Models is filled, because Set only updates entries that are already
                // present.
                viewModel.Set(Company, Authors);
                // Cancelling the options window leaves this dialog open and creates nothing.
                if (!viewModel.Show())
                    return;

                OnClose(true);
                // GetOptions yields alternating names and values, which are passed in place of the
                // separate company and authors arguments.
                var result = solutionService.CreateOptions(SolutionSelected, Location, ProjectName, viewModel.GetOptions());
                DirectoryExistsMessage(result);
                CreateSolutionAsync().Forget();
            });
        }

        #region Validation ErrorProvider

        string IDataErrorInfo.Error => ((IDataErrorInfo)ValidationTemplate).Error;
        string IDataErrorInfo.this[string columnName] => ((IDataErrorInfo)ValidationTemplate)[columnName];
        event EventHandler<DataErrorsChangedEventArgs> INotifyDataErrorInfo.ErrorsChanged
        {
            add => ((INotifyDataErrorInfo)ValidationTemplate).ErrorsChanged += value;
            remove => ((INotifyDataErrorInfo)ValidationTemplate).ErrorsChanged -= value;
        }
        bool INotifyDataErrorInfo.HasErrors => ((INotifyDataErrorInfo)ValidationTemplate).HasErrors;
        System.Collections.IEnumerable INotifyDataErrorInfo.GetErrors(string propertyName)
        {
            return ((INotifyDataErrorInfo)ValidationTemplate).GetErrors(propertyName);
        }

        private readonly System.ComponentModel.DataAnnotations.ValidationTemplate ValidationTemplate;

        #endregion Validation ErrorProvider
    }
}
