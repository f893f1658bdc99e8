/*
 * Holds a list of PeriodViewModel items for binding; it starts empty and may be replaced.
 */
using LastVersionUA.Views.Vento.ViewModels;
using System.Collections.Generic;

namespace LastVersionUA.ViewModels
{
    public class PeriodListViewModel : ViewModelBase
    {
        public List<PeriodViewModel> Periods { get; set; }

        public PeriodListViewModel()
        {
            Periods = new List<PeriodViewModel>();
        }
    }
}
