/*
 * Drives a single bundle-install window. Show opens the window or re-activates it and wires file
 * drop, and a dropped file sets BundlePath. CommandInstall runs InstallAsync, which reads the
 * bundle name and version, creates a per-user plugins folder for it and downloads the bundle there
 * while Message reports progress. Closing the window clears the stored reference, so the next Show
 * builds a new one.
 */
using zalrator.AppLoader.Properties;
using zalrator.AppLoader.Services;
using zalrator.AppLoader.Views;
using zalrator.AppLoader.Services.Bundle;
using zalrator.Revit.Mvvm;
using zalrator.Revit.UI;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;

namespace zalrator.AppLoader.ViewModels
{
    public class BundleViewModel : ObservableObject, IDataErrorInfo, INotifyDataErrorInfo
    {
        /// <summary>
        /// One shared instance is created when the type is initialized, and Instance always returns
        /// it, so BundlePath and the window reference live on that single object.
        /// </summary>
        private static readonly BundleViewModel instance = new BundleViewModel();
        public static BundleViewModel Instance => instance;
        public string Title { get; } = BundleView.DefaultTitle;
        public object Icon { get; } = ResourcesUtils.zalrator.GetBitmapSource();

        [System.ComponentModel.DataAnnotations.StringEndsWith("bundle.zip", StringComparison.InvariantCultureIgnoreCase, true, ErrorMessage = "Only '.bundle.zip' is allowed.")]
        public string BundlePath { get; set; }

        public string Message { get; private set; }

        public IRelayCommand CommandCancel { get; }
        public IAsyncRelayCommand CommandInstall { get; }

        private Window _Window = null;

        /// <summary>
        /// Creates the commands and joins the validation to this view model.
        /// </summary>
        public BundleViewModel()
        {
            CommandCancel = new RelayCommand(OnCancel);
            CommandInstall = new AsyncRelayCommand(InstallAsync);
            ValidationTemplate = new System.ComponentModel.DataAnnotations.ValidationTemplate(this);
        }

        public void Show()
        {
            // Only one window exists at a time: a new one is built only after OnClosed has cleared
            // the field, otherwise the open window is just activated.
            if (_Window is null)
            {
                _Window = new BundleView();
                _Window.DataContext = this;
                _Window.Closed += OnClosed;
                _Window.AllowDrop = true;
                _Window.Drop += OnDropFile;
                _Window.Show();
            }
            _Window?.Activate();
        }
        private async Task InstallAsync()
        {
            try
            {
                Message = "Loading...";
                await Task.Delay(100);

                // Copied to a local so that a file dropped during the awaits below cannot make the
                // name lookup and the download use different paths.
                var bundlePath = BundlePath;
                var bundleName = ApplicationBundleUtils.GetBundleName(bundlePath, out var bundleVersion);
                // An unreadable bundle ends the install here, but the finally block still runs,
                // turning "Loading..." into "Loading.......Restarting".
                if (string.IsNullOrEmpty(bundleName))
                    return;

                var path = ApplicationPluginsUtils.CreateApplicationPluginsFolder(bundleName,
                    ApplicationPluginsUtils.ApplicationPluginsFolder.CurrentUser);
                // Trim drops the trailing space when the version is empty, so a bundle with no
                // version shows just its name.
                Message = $"{bundleName} {bundleVersion}".Trim();

                Console.WriteLine($"[Bundle] {bundleName} {bundleVersion} <Path> {path}");

                await Task.Delay(1000);

                var success = await ApplicationBundleUtils.DownloadAsync(path, bundlePath);
                var message = success ? "Success" : "Failure";

                Console.WriteLine($"[Bundle] {message}");
                Message = message;
            }
            finally
            {
                // Runs after success, failure, early return and exception alike, appending to
                // whatever Message last held, so "Success" becomes "Success....Restarting"; an
                // exception still propagates afterwards.
                Message = $"{Message}....Restarting";
            }
        }

        private void OnCancel()
        {
            _Window?.Close();
        }
        private void OnClosed(object sender, EventArgs e)
        {
            _Window = null;
        }
        private void OnDropFile(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                var files = (string[])e.Data.GetData(DataFormats.FileDrop);
                // Only the first path of a multi-file drop is used; its extension is not checked
                // here but by the attribute on BundlePath.
                if (files.Length > 0)
                    BundlePath = files[0];
            }
        }

        #region Validation

        /// <summary>
        /// These interface members are explicit and forward to ValidationTemplate, which the
        /// constructor builds over this instance.
        /// </summary>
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

        #endregion Validation
    }
}
