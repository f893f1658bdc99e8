/*
 * Hosts the settings menu: binds a SettingsViewModel, pushes the hosting device page to that view
 * model and to the embedded engineer password view whenever the page changes, and turns list taps
 * into a menu selection followed by navigation.
 */
using LastVersionUA.ViewModels;
using LastVersionUA.Views.AHU.Views;
using LastVersionUA.Views.Vento.ViewModels;
using LastVersionUA.Views.Vento.Views;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MenuItem = LastVersionUA.Views.Vento.ViewModels.MenuItem;

namespace LastVersionUA.Views.Device.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsView : ContentView, IVentoView
    {
        public delegate void CallPageUpdateDelegate(Page page);
        public event CallPageUpdateDelegate CallPageUpdate;

        private BaseDevicePage callPage;
        public BaseDevicePage CallPage
        {
            get { return callPage; }
            set
            {
                // Null and same-page assignments are ignored, so CallPageUpdate fires only on a
                // real change of page.
                if (value != null)
                {
                    if (callPage != value)
                    {
                        callPage = value;

                        CallPageUpdate?.Invoke(callPage);
                    }
                }
            }
        }

        public SettingsViewModel viewModel { get; set; }

        public SettingsView(bool isIngenerMenu = false)
        {
            viewModel = new SettingsViewModel(this, isIngenerMenu);
            BindingContext = viewModel;
            InitializeComponent();

            CallPageUpdate += FirmwareView_CallPageUpdate;

            // At this point callPage still holds its default, so the password view gets the same
            // value until CallPage is first set.
            ingenerPaswordView.CallPage = CallPage;
            IngenerPasswordView = ingenerPaswordView;
        }

        public IngenerPasswordView IngenerPasswordView { get; set; }

        /// <summary>
        /// Keeps the view model and the password view pointing at the same page on every change.
        /// </summary>
        private void FirmwareView_CallPageUpdate(Page page)
        {
            viewModel.CallPage = page;
            ingenerPaswordView.CallPage = CallPage;
        }

        private void TestList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (SettingsViewModel.SelectMenuItem == null)
            {
                // The selection command runs first, and SelectMenuItem is read only afterwards, so
                // the navigation command receives the item the selection just stored.
                viewModel.MenuItemSelected.Execute((MenuItem)e.Item);

                viewModel.NextPageCommand.Execute(SettingsViewModel.SelectMenuItem);
            }
            else
            {
                if (BaseModelDevice.CallPage.viewModel.NamePage == "StartView")
                {
                    viewModel.MenuItemSelected.Execute((MenuItem)e.Item);

                    viewModel.NextPageCommand.Execute(SettingsViewModel.SelectMenuItem);
                }
                else
                {
                    viewModel.MenuItemSelected.Execute((MenuItem)e.Item);

                    viewModel.NextPageCommand.Execute(SettingsViewModel.SelectMenuItem);
                }
            }
        }

        private void TestList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clears the row highlight after each selection, so the list holds no selected item.
            TestList.SelectedItem = null;
        }

        public Task InitializeAsync()
        {
            // Nothing to load, so callers that await this continue immediately.
            return Task.CompletedTask;
        }
    }
}
