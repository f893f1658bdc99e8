/*
 * Adds nothing of its own; the firmware screen uses only what BaseViewModelVento provides.
 */
using LastVersionUA.Models;
using LastVersionUA.Views.AHU.ViewModels;
using NLog;
using System.Windows;
using Xamarin.Forms;

namespace LastVersionUA.Views.Vento.ViewModels
{
    public class FirmwareViewModel : BaseViewModelVento
    {
        public FirmwareViewModel():base()
        {  
        }
    }
}
