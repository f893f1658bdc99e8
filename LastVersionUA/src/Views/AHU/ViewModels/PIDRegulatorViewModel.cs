/*
 * Supports an AHU PID settings screen where tapping a label opens an editor for one device
 * parameter. OnLabelClickCommand hands the tapped IParametr to the attached EditPropertyView,
 * loads its value as text (empty when null) and sets EditEnable. MinValue and MaxValue hold an
 * editing range, 0 to 1000 by default, and each raises PropertyChanged only on change.
 */
using Xamarin.Forms;
using LastVersionUA.Renderers;
using LastVersionUA.ViewModels;
using IxleNo;
using LastVersionUA.Views.AHU.Views;
using IxleNo.ParametrInterfaces;
using static IxleNo.ParametrInterfaces.ParametrInterfaceCreator;

namespace LastVersionUA.Views.AHU.ViewModels
{
    public class PIDRegulatorViewModel: BaseAHUViewModel
    {
        /// <summary>
        /// The owning view must set this before taps have any effect. While it is null,
        /// OnLabelClick ignores every tap, and so does any argument that is not an IParametr.
        /// </summary>
        public EditPropertyView editPropertyView;
        private bool editEnable;
        public bool EditEnable
        {
            get => editEnable;
            set
            {
                if (editEnable != value)
                {
                    editEnable = value;
                    OnPropertyChanged(nameof(EditEnable));
                }
            }
        }
        public Command OnLabelClickCommand { get; }
        public PIDRegulatorViewModel()
        {
            OnLabelClickCommand = new Command((obj) => OnLabelClick(obj));
        }

        private void OnLabelClick(object obj)
        {
            if (editPropertyView != null)
            {
                if (obj is IParametr parametr)
                {
                    editPropertyView.CustomEntry.Text = parametr.Value?.ToString() ?? "";
                    editPropertyView.CurrentParametr = parametr;
                    EditEnable = true;
                }
            }
        }

        /// <summary>
        /// The two bounds are independent, and nothing here keeps MinValue below MaxValue.
        /// </summary>
        private int maxVal = 1000;
        private int minVal;
        public int MinValue
        {
            get => minVal;
            set
            {
                if (minVal != value)
                {
                    minVal = value;
                    OnPropertyChanged(nameof(MinValue));
                }
            }
        }
        public int MaxValue
        {
            get => maxVal;
            set
            {
                if (maxVal != value)
                {
                    maxVal = value;
                    OnPropertyChanged(nameof(MaxValue));
                }
            }
        }
    }
}
