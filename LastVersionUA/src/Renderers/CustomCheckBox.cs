using Xamarin.Forms;

namespace LastVersionUA.Renderers
{
    /// <summary>
    /// The app's check box, coloured by the App.xaml style.
    /// </summary>
    public class CustomCheckBox : CheckBox
    {
    }
}
