/*
 * Sets up the Micra start page by swapping in a Micra base view model, reusing the alarm command,
 * wiring the temperature wheel drag commands and hiding the work mode.
 */
using LastVersionUA.Views.Vento.ViewModels;
using Newtonsoft.Json;
using System.Timers;
using Xamarin.Forms;
using LastVersionUA.Models;
using LastVersionUA.ViewModels;
using LastVersionUA.Views.Micra.ViewModels;
using LastVersionUA.Views.Vento.Views;
using IxleNo;

namespace LastVersionUA.Views.Micra.ViewModels
{
    public class StartViewModel : StartPageViewModel
    {
        public StartViewModel() : base()
        {
            BaseModelVithVentilator = new BaseViewModelMicra(); 
            MiniAlarm_Command = Alarm_Command;
            TemperaturCutWhellDragStarteCommand = new Command(() => TemperaturCutWhellDragStarte());
            TemperaturCutWhellDragFinishedCommand = new Command(() => TemperaturCutWhellDragFinished());
            WorkModeIsVisible = false;
        }
        
        
        
 
 
      
   /// <summary>
   /// Empty override, so the speed-mode check does nothing on this page.
   /// </summary>
   public override void CheckSpeedMode()
        {}

    }
}
