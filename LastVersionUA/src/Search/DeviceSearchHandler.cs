/*
 * Drives the shell search box over the device list of the current DeviceListPage. Construction and
 * focus prefill the query with the selected device's name. Each query change rebuilds the
 * suggestions: the whole list when blank, otherwise a case-insensitive name filter.
 */
using LastVersionUA.ViewModels;
using LastVersionUA.Views;
using System;
using System.Linq;
using Xamarin.Forms;

namespace LastVersionUA.Search
{
    public class DeviceSearchHandler : SearchHandler
    {
        public DeviceSearchHandler()
        {
            Focused += DeviceSearchHandler_Focused;
            // Items reads DeviceListPage.Current, so the prefill runs only once that page exists;
            // with nothing selected, Query becomes null.
            if (DeviceListPage.Current != null)
                Query = Items.FirstOrDefault(x => x.IsSelected)?.Name;
            
        }
        private void DeviceSearchHandler_Focused(object sender, EventArgs e)
        {
            Query = Items.FirstOrDefault(x => x.IsSelected)?.Name;
        }

        public System.Collections.ObjectModel.ObservableCollection<DeviceViewModel> Items => DeviceListPage.Current.viewModel.Items;

        public Type SelectedItemNavigationTarget { get; set; }

        protected override void OnQueryChanged(string oldValue, string newValue)
        {
            base.OnQueryChanged(oldValue, newValue);

            // With no current page there is no list to show, so suggestions are cleared.
            if (DeviceListPage.Current == null)
            {
                ItemsSource = null;
                return;
            }


            if (string.IsNullOrWhiteSpace(newValue))
            {
                ItemsSource = Items;
            }
            else
            {
                // Lowercasing both sides makes "PI" match a device named "Pixel 4".
                ItemsSource = Items.Where(animal =>
                    animal.Name.ToLower().Contains(newValue.ToLower())).ToList();
            }
        }


        protected override async void OnItemSelected(object item)
        {
            base.OnItemSelected(item);
        }
        



        protected override void OnFocused()
        {
            base.OnFocused();

            Query = Items.FirstOrDefault(x => x.IsSelected)?.Name;

        }
    }
}
