/*
 * Holds an Activated flag for the download screen and a StopCommand that clears it. The command
 * sets the flag inside Task.Run, so the PropertyChanged notification is raised on a thread-pool
 * thread. Any exception there is logged through NLog instead of propagating.
 */
using LastVersionUA.Models;
using LastVersionUA.Views.AHU.ViewModels;
using NLog;
using System;
using System.Threading.Tasks;
using System.Windows;
using Xamarin.Forms;

namespace LastVersionUA.Views.Vento.ViewModels
{
    public class DownloadViewModel: BaseViewModelVento
    {
        private bool activated;
        public bool Activated
        {
            get
            {
                return activated;
            }
            set
            {
                // Notification fires only on an actual change.
                if (activated != value)
                {

                    activated = value;

                    OnPropertyChanged(nameof(Activated));
                }
            }
        }

        public Command StopCommand { get; set; }

        private NLog.Logger CustomLogger = LogManager.GetCurrentClassLogger();

        public DownloadViewModel():base()
        {
            StopCommand = new Command(async () => {
                await Task.Run(() => {
                    try
                    {
                        Activated = false;
                    }
                    catch (Exception ex)
                    {
                        CustomLogger.Error($"{ex}");
                    }
                });
            });
        }
    }

}
