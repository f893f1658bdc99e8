/*
 * Sets up a password prompt: the entry becomes a masked field of at most 30 characters with an
 * image and a resource-based placeholder, and the confirm button's command receives the typed
 * text.
 */
using LastVersionUA.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LastVersionUA.Views.ContentViews
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class GetStringView : ContentView
	{
		public Label enter_engineering_password_Label { get; set; }
		public MainEntryView passwordEntry { get; set; }

		public GetStringView()
		{
			InitializeComponent();
			// These properties give outside code access to the XAML-named elements.
			this.enter_engineering_password_Label = Enter_engineering_password_Label;
			this.passwordEntry = PasswordEntry;

			this.PasswordEntry.PasswordStacLayout.IsVisible = true;
			this.PasswordEntry.PasswordStacLayout.IsEnabled = true;
			this.PasswordEntry.MainCustomEntry.IsPassword = true;

			this.PasswordEntry.MainCustomEntry.MaxLength = 30;
			this.PasswordEntry.MainCustomEntry.Keyboard = Keyboard.Default;
			// StringFormat puts the resource text after "1-30", matching the MaxLength above.
			this.PasswordEntry.MainCustomEntry.SetBinding(Entry.PlaceholderProperty, new Binding() { Source = this.BindingContext, Path = $"Resources[CountSymbols]", StringFormat = "1-30 {0}" });

			this.PasswordEntry.FirstImage.ResourceId = ImageResourceExtension.ProvideValue("BlockLogo.svg");

			// The bound parameter gives the command the entry's text as it is when the button is
			// pressed.
			confirmButton.SetBinding(Button.CommandParameterProperty, new Binding() { Source = this.PasswordEntry.MainCustomEntry, Path = "Text" });
		}
	}
}
