/*
 * Turns a control's value change into a command call. When TapedValueChange is on and the owning
 * ISendValue has both a command and a parameter, the new value from toggle, value-changed or
 * checked-changed event args is written into an IParametr parameter. SendCommand is then executed
 * with that parameter.
 */
using System;
using IxleNo;
using Xamarin.Forms;

namespace LastVersionUA.Renderers
{
    public class SendValueController : ISendValueControler
    {
        public SendValueController(ISendValue sendValue)
        {
            SendValue = sendValue;
        }
        /// <summary>
        /// Turned off by owners during updates from code, so that no command is sent for them.
        /// </summary>
        public bool TapedValueChange { get; set; } = true;
        public void ValueChanged(object sender, EventArgs e)
        {
            if (TapedValueChange && SendValue.CommandParametr != null && SendValue.SendCommand != null)
            {
                if (SendValue.CommandParametr is IParametr parametr)
                {
                    if (e is ToggledEventArgs toggledEventArgs)
                    {
                        parametr.Value = toggledEventArgs.Value;
                    }
                    else if (e is ValueChangedEventArgs valueChangedEventArgs)
                    {
                        parametr.Value = valueChangedEventArgs.NewValue;
                    }
                    else if (e is CheckedChangedEventArgs checkedChangedEventArgs)
                    {
                        parametr.Value = checkedChangedEventArgs.Value;
                    }
                }
                SendValue.SendCommand?.Execute(SendValue.CommandParametr);
            }
        }
        public ISendValue SendValue { get; set; }
    }
}
