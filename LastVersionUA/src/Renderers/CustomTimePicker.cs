/*
 * Bindable properties carry the focus and unfocus commands, their common parameter and the text
 * alignment. The constructor hooks both focus events to the commands, and each event reads the
 * properties when it fires rather than when it is wired.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace LastVersionUA.Renderers
{
    /// <summary>
    /// TimePicker that runs FocusCommand and UnFocusCommand with FocusParametr when it gains and
    /// loses focus, so polling leaves the edited parameter alone meanwhile.
    /// </summary>
    public class CustomTimePicker : TimePicker
    {
        /// <summary>
        /// Because the lambdas read FocusCommand and UnFocusCommand at event time, bindings that
        /// are applied later still take effect. A command that is left null is ignored.
        /// </summary>
        public CustomTimePicker()
        {
            Focused += (sender, e) => FocusCommand?.Execute(FocusParametr);
            Unfocused += (sender, e) => UnFocusCommand?.Execute(FocusParametr);
        }

        /// <summary>
        /// Created without a default value, so the command is null and focusing does nothing until
        /// a binding supplies it.
        /// </summary>
        public static readonly BindableProperty FocusCommandProperty =
            BindableProperty.Create(nameof(FocusCommand), typeof(ICommand), typeof(CustomTimePicker));
        public ICommand FocusCommand
        {
            get { return (ICommand)GetValue(FocusCommandProperty); }
            set { SetValue(FocusCommandProperty, value); }
        }

        public static readonly BindableProperty UnFocusCommandProperty =
            BindableProperty.Create(nameof(UnFocusCommand), typeof(ICommand), typeof(CustomTimePicker));
        public ICommand UnFocusCommand
        {
            get { return (ICommand)GetValue(UnFocusCommandProperty); }
            set { SetValue(UnFocusCommandProperty, value); }
        }

        /// <summary>
        /// One-way, so the control never writes the parameter back. Both commands receive this same
        /// object, which keeps a focus and its matching unfocus about the same parameter.
        /// </summary>
        public static readonly BindableProperty FocusParametrProperty =
            BindableProperty.Create(nameof(FocusParametr), typeof(object), typeof(CustomTimePicker), null, BindingMode.OneWay);
        public object FocusParametr
        {
            get { return GetValue(FocusParametrProperty); }
            set { SetValue(FocusParametrProperty, value); }
        }

        // Text placement the device pages give the picker (drawn by the platform renderer)
        public static readonly BindableProperty HorizontalTextAlignmentProperty =
            BindableProperty.Create(nameof(HorizontalTextAlignment), typeof(TextAlignment), typeof(CustomTimePicker), TextAlignment.Start);
        /// <summary>
        /// These are stored values only, with Start as the horizontal default and Center as the
        /// vertical one. No code in this class uses them.
        /// </summary>
        public TextAlignment HorizontalTextAlignment
        {
            get { return (TextAlignment)GetValue(HorizontalTextAlignmentProperty); }
            set { SetValue(HorizontalTextAlignmentProperty, value); }
        }

        public static readonly BindableProperty VerticalTextAlignmentProperty =
            BindableProperty.Create(nameof(VerticalTextAlignment), typeof(TextAlignment), typeof(CustomTimePicker), TextAlignment.Center);
        public TextAlignment VerticalTextAlignment
        {
            get { return (TextAlignment)GetValue(VerticalTextAlignmentProperty); }
            set { SetValue(VerticalTextAlignmentProperty, value); }
        }
    }
}
