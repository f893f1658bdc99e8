/*
 * Handles the manual-mode switch. Most device types hand the parameter to the ventilator's own
 * switch command. The fantester type instead builds a raw write itself and sends it between focus
 * and unfocus calls.
 */
using Newtonsoft.Json;
using System.Windows.Input;
using IxleNo;
using IxleNo.ParametrInterfaces;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace LastVersionUA.Views.FAN.ViewModels
{
    public class WorkModeViewModel : BaseViewModeliFAN
    {
        /// <summary>
        /// A new Command is created on every read of this property.
        /// </summary>
        public ICommand P_MANUAL_MODE_SwitchCommand { get => new Command(P_MANUAL_MODE_Switch); }

        private void P_MANUAL_MODE_Switch(object obj)
        {
            if (CurrentVentilator.DeviceType != IxleNo.Device.TypeDevice.fantester)
            {
                CurrentVentilator.SwitchCommand?.Execute(obj);
            }
            else
            {
                if (obj is IParametr)
                {
                    var p = obj as IParametr;
                    CurrentVentilator.FocusElementCommand?.Execute(p);
                    p.Device = this.CurrentVentilator;
                    // The parameter's value must be a boxed bool here; true becomes 0xff and false
                    // 0x00.
                    byte b = ((bool)p.Value == true) ? (byte)0xff : (byte)0x00;
                    ushort code = ParametrList.GetConstValue(p);
                    // The sent text is the page selector for the parameter's code, followed by the
                    // code and then the byte value, each as one char.
                    LastVersionUA.ViewModels.BaseModelDevice.SentReadWriteCommand(string.Concat(BGCP.SetPage(BGCP.GetPage(code)), ((char)code).ToString(), ((char)b).ToString()));
                    CurrentVentilator.UnFocusElementCommand?.Execute(p);
                }
            }
        }
    }
}
