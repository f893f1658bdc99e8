/*
 * Holds the visibility of a string-entry dialog. Its close command hides the dialog, while its
 * confirm command is left for the owning view model to assign.
 */
using Xamarin.Forms;

namespace LastVersionUA.ViewModels
{
    public class GetStringViewModel : ViewModelBase
    {
        private bool isVisible;
        public bool IsVisible
        {
            get => isVisible;
            set
            {
                if (isVisible != value)
                {
                    isVisible = value;
                    OnPropertyChanged(nameof(IsVisible));
                }
            }
        }
        /// <summary>
        /// The getter builds a new Command on every read.
        /// </summary>
        public Command CloseWindowCommand => new Command(CloseVindow);
        void CloseVindow(object obj)
        {
            IsVisible = false;
        }
        public Command ConfirmActionCommand { get; set; }
    }
}
