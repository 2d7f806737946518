/*
 * Backs the shared modal options window. CreateSolutionViewModel fills Models with named options
 * and Set prefills the company and authors entries. Show opens the window and reports whether it
 * was applied, and GetOptions flattens the edited entries. Each close clears Window, so every Show
 * builds a fresh window.
 */
using zalrator.AppLoader.Properties;
using zalrator.AppLoader.Services;
using zalrator.AppLoader.Views;
using zalrator.Revit.Mvvm;
using zalrator.Revit.UI;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace zalrator.AppLoader.ViewModels
{
    public class OptionsViewModel : ObservableObject
    {
        public static OptionsViewModel ViewModel { get; } = new OptionsViewModel();

        public ObservableCollection<IDotNetOptionsModel> Models { get; } =
            new ObservableCollection<IDotNetOptionsModel>();

        public object Icon { get; } = ResourcesUtils.zalrator.GetBitmapSource();
        public string Title { get; set; } = "[Project.Name]";

        public OptionsView Window { get; private set; }

        /// <summary>
        /// Returns true only when the dialog ends with DialogResult true, as OnOK sets; cancelling
        /// or closing the window gives false.
        /// </summary>
        public bool Show()
        {
            if (Window is null)
            {
                Window = new OptionsView();
                Window.DataContext = this;
                Window.SetAutodeskOwner();
                Window.Closed += OnClosed;
            }

            var showDialog = Window.ShowDialog();
            if (!(showDialog is null) && showDialog.Value)
            {
                return true;
            }

            return false;
        }

        public void Set(string company, string authors)
        {
            // Names are compared with ordinal Equals; a missing entry is skipped and left
            // unchanged.
            var setCompany = Models.FirstOrDefault(e => e.Name.Equals(Constant.CompanyPropertyName));
            if (!(setCompany is null)) setCompany.Value = company;
            var setAuthors = Models.FirstOrDefault(e => e.Name.Equals(Constant.AuthorsPropertyName));
            if (!(setAuthors is null)) setAuthors.Value = authors;
        }

        public object[] GetOptions()
        {
            // Flattens the models into alternating names and values, so two models give a
            // four-element array [name1, value1, name2, value2].
            return Models.SelectMany(e => new object[] { e.Name, e.Value }).ToArray();
        }

        private void OnOK()
        {
            if (!(Window is null))
            {
                // Setting DialogResult closes the dialog, so ShowDialog in Show returns true, and
                // OnClosed has already cleared Window when Close is reached.
                Window.DialogResult = true;
                Window?.Close();
            }
        }

        private void OnCancel()
        {
            Window?.Close();
        }

        private void OnClosed(object sender, EventArgs e)
        {
            Window = null;
        }

        private void Refresh()
        {

        }

        /// <summary>
        /// Each read of these properties builds a new RelayCommand over the same handler.
        /// </summary>
        public IRelayCommand CommandApply => new RelayCommand(OnOK);
        public IRelayCommand CommandCancel => new RelayCommand(OnCancel);
    }
}
