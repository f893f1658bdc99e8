/*
 * Bindable properties carry the send command, its parameter and the device value. A
 * SendValueController built in the constructor receives every CheckedChanged event, and
 * SetNewValue turns an incoming value into IsChecked.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace LastVersionUA.Renderers
{
    /// <summary>
    /// CheckBox that shows the bound device value (ChangeValue, 1 or more = checked) and, when the
    /// user changes it, sends CommandParametr through SendCommand, like NewSwitch.
    /// </summary>
    public class NewCheckBox : CheckBox, ISendValue
    {
        public static readonly BindableProperty SendCommandProperty =
            BindableProperty.Create("SendCommand", typeof(ICommand), typeof(NewCheckBox), default(ICommand), BindingMode.OneWay, null);
        public ICommand SendCommand
        {
            get { return (ICommand)GetValue(SendCommandProperty); }
            set { SetValue(SendCommandProperty, value); }
        }

        public static readonly BindableProperty CommandParametrProperty =
            BindableProperty.Create("CommandParametr", typeof(object), typeof(NewCheckBox), (object)null, BindingMode.OneWay, null);
        public object CommandParametr
        {
            get { return GetValue(CommandParametrProperty); }
            set { SetValue(CommandParametrProperty, value); }
        }

        /// <summary>
        /// ChangeValue uses NewSwitch's property-changed callback, so a new device value is handled
        /// the same way as on NewSwitch.
        /// </summary>
        public static readonly BindableProperty ChangeValueProperty =
            BindableProperty.Create("ChangeValue", typeof(object), typeof(NewCheckBox), default(object), BindingMode.OneWay, null, NewSwitch.ChangeValueIsTogled);
        public object ChangeValue
        {
            get { return GetValue(ChangeValueProperty); }
            set { SetValue(ChangeValueProperty, value); }
        }

        public ISendValueControler SendValueController { get; set; }

        public NewCheckBox()
        {
            SendValueController = new SendValueController(this);
            // The handler is wired right after the controller is created, so the first change
            // already reaches it. Setting IsChecked from SetNewValue also raises CheckedChanged
            // whenever the value differs.
            CheckedChanged += SendValueController.ValueChanged;
        }

        /// <summary>
        /// A bool is used as it is. Any other convertible value is rounded to an integer and checks
        /// the box at 1 or more, so 0.6 checks it and 0.4 does not. Null or a non-convertible value
        /// leaves IsChecked unchanged.
        /// </summary>
        public void SetNewValue(object newvalue)
        {
            if (newvalue is bool isChecked)
                IsChecked = isChecked;
            else if (newvalue is IConvertible)
                IsChecked = Convert.ToInt64(newvalue) >= 1;
        }
    }
}
