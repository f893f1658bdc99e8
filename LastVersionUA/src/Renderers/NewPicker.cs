/*
 * A picker that reports selection changes through a SendValueController and lets a bound
 * ChangeValue set the selected index. A user or code change to SelectedIndex raises
 * SelectedIndexChanged, and any index other than -1 goes to the controller's ValueChanged. Setting
 * ChangeValue runs ChangeValueIsTogled, which clears TapedValueChange, moves the selection through
 * SetNewValue and sets the flag back. Focus and unfocus events separately run FocusCommand and
 * UnFocusCommand with FocusParametr.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace LastVersionUA.Renderers
{
    public class NewPicker : Picker,ISendValue
    {



        public NewPicker()
        {
            // Focus handlers only forward to the bindable commands below. They have no link to the
            // value path.
            Focused += CustomPicker_Focused;
            Unfocused += CustomPicker_Unfocused;

            // The controller is created before SelectedIndexChanged is hooked, so the handler
            // never sees a null controller.
            SendValueController = new SendValueController(this);

            SelectedIndexChanged += NewPicker_SelectedIndexChanged;
        }

        private void NewPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            // -1 means nothing is selected, for example after the selection is cleared, and is not
            // reported.
            if(SelectedIndex!= -1)
            {
                // The previous index is not kept, so the old and new values are both the current
                // SelectedIndex.
                SendValueController.ValueChanged(sender, new ValueChangedEventArgs(SelectedIndex, SelectedIndex));
            }
        }



        #region отправка нового значения
        public static readonly BindableProperty SendCommandProperty =
      BindableProperty.Create(nameof(SendCommand), typeof(Command), typeof(NewPicker));
        public ICommand SendCommand
        {
            get { return (Command)GetValue(SendCommandProperty); }
            set { SetValue(SendCommandProperty, value); }
        }

        public static readonly BindableProperty CommandParametrProperty =
        BindableProperty.Create(nameof(CommandParametr), typeof(object), typeof(NewPicker), null, BindingMode.OneWay);
        public object CommandParametr
        {
            get { return GetValue(CommandParametrProperty); }
            set { SetValue(CommandParametrProperty, value); }
        }

        public static readonly BindableProperty ChangeValueProperty =
                BindableProperty.Create(nameof(ChangeValue), typeof(object), typeof(NewPicker), null, BindingMode.OneWay, propertyChanged: ChangeValueIsTogled);

        /// <summary>
        /// Because SetNewValue assigns SelectedIndex, a real change raises SelectedIndexChanged
        /// during this call. The value therefore reaches SendValueController.ValueChanged while
        /// TapedValueChange is still false.
        /// </summary>
        public static void ChangeValueIsTogled(BindableObject bindable, object oldvalue, object newvalue)
        {
            if (bindable is ISendValue)
            {
                var slp = bindable as ISendValue;
                slp.SendValueController.TapedValueChange = false;
                slp.SetNewValue(newvalue);
                slp.SendValueController.TapedValueChange = true;
            }
        }

        public object ChangeValue
        {
            get { return GetValue(ChangeValueProperty); }
            set
            {
                SetValue(ChangeValueProperty, value);
            }
        }
        #endregion

        #region Свойства для установки новых данных от источника


        public ISendValueControler SendValueController { get; set; }
        public void SetNewValue(object newvalue)
        {
            // The value is used directly as an index, so 3 selects the fourth item. A null value
            // and unlisted types leave the selection as it is.
            switch (newvalue?.GetType().Name)
            {
                case "Byte":
                    SelectedIndex = ((byte)newvalue);
                    break;
                case "SByte":
                    // A signed byte of -1 becomes index -1, which clears the selection.
                    double swc9 = Convert.ToDouble((sbyte)newvalue);
                    SelectedIndex = (int)swc9;
                    break;

                case "Int16":
                case "Int32":
                case "Int64":
                    // Convert.ToInt32 throws OverflowException for an Int64 outside the Int32
                    // range.
                    SelectedIndex = Convert.ToInt32(newvalue);
                    break;

                case "Double":
                    // The cast truncates toward zero, so 2.9 selects index 2.
                    SelectedIndex = (int)((double)newvalue);
                    break;
                case "UInt16":
                    double swc = Convert.ToDouble((UInt16)newvalue);
                    // A UInt16 of 3 becomes double 3.0 and then index 3.
                    SelectedIndex = (int)swc;
                    break;
                case "UInt32":
                case "UInt64":
                case "UIntPtr":
                    double swc1 = Convert.ToDouble((UInt32)newvalue);
                    SelectedIndex = (int)swc1;
                    break;
            }
        }
        #endregion


        #region События фокуса 
        /// <summary>
        /// A null UnFocusCommand is skipped; otherwise it runs with the same FocusParametr used on
        /// focus.
        /// </summary>
        void CustomPicker_Unfocused(object sender, FocusEventArgs e)
        {
            UnFocusCommand?.Execute(FocusParametr);
        }

        private void CustomPicker_Focused(object sender, FocusEventArgs e)
        {
            // The command is executed without checking CanExecute.
            FocusCommand?.Execute(FocusParametr);
        }


        public static readonly BindableProperty FocusCommandProperty =
          BindableProperty.Create(nameof(FocusCommand), typeof(Command), typeof(CustomDatePicker));
        public ICommand FocusCommand
        {
            get
            {
                return (Command)GetValue(FocusCommandProperty);
            }
            set
            {
                SetValue(FocusCommandProperty, value);
            }
        }

        public static readonly BindableProperty UnFocusCommandProperty =
                BindableProperty.Create(nameof(UnFocusCommand), typeof(Command), typeof(CustomDatePicker));


        public ICommand UnFocusCommand
        {
            get
            {
                return (Command)GetValue(UnFocusCommandProperty);
            }
            set
            {
                SetValue(UnFocusCommandProperty, value);
            }
        }

        /// <summary>
        /// A single parameter is shared by FocusCommand and UnFocusCommand.
        /// </summary>
        public static readonly BindableProperty FocusParametrProperty =
        BindableProperty.Create(nameof(FocusParametr), typeof(object), typeof(CustomDatePicker), null, BindingMode.OneWay);
        public object FocusParametr
        {
            get { return GetValue(FocusParametrProperty); }
            set { SetValue(FocusParametrProperty, value); }
        }
        #endregion
    }
}
