/*
 * Presents an editor for a Wi-Fi IP address, subnet mask and gateway, each split into four numeric
 * entry fields. The constructor builds the view model, binds it, loads the XAML and then sets up
 * every field's keyboard, length limit, alignment and handlers. UpdateEntry fills the fields from
 * the view model's stored addresses while the notChecked flag turns off the text-change logic. As
 * the user types, each field is held to a byte value and focus jumps ahead after three characters.
 * The save button joins the fields back into dotted strings on the view model's CallModelView and
 * then clears Activated, while the tap handler clears Activated without writing anything.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LastVersionUA.Views.Device.Views;
using LastVersionUA.Views.Vento.ViewModels;
using System.Linq;
using NLog.Fluent;
using NLog;

namespace LastVersionUA.Views.Vento.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditWiFiIpView : ContentView
    {
        private readonly NLog.Logger CustomLogger = LogManager.GetCurrentClassLogger();
        public Page CallPage { get; set; }
        public EditWiFiIpViewModel viewModel { get; set; }

        /// <summary>
        /// When true, MainCustomEntry_TextChanged does nothing, so the program can set field text
        /// without clamping or focus jumps. UpdateEntry raises it around its assignments.
        /// </summary>
        private bool notChecked;

        public EditWiFiIpView()
        {
            // The view model gets a reference back to this view before binding, so it can reach
            // the view from its side.
            viewModel = new EditWiFiIpViewModel()
            {
                CallView = this
            };

            this.BindingContext = viewModel;

            // Runs before StartInitialization because the named entry fields exist only after the
            // XAML is loaded.
            InitializeComponent();

            StartInitialization();
        }

        private void StartInitialization()
        {
            try
            {
                IP_Entry1.Keyboard = Keyboard.Numeric;
                IP_Entry2.Keyboard = Keyboard.Numeric;
                IP_Entry3.Keyboard = Keyboard.Numeric;
                IP_Entry4.Keyboard = Keyboard.Numeric;

                Subnet_Entry1.Keyboard = Keyboard.Numeric;
                Subnet_Entry2.Keyboard = Keyboard.Numeric;
                Subnet_Entry3.Keyboard = Keyboard.Numeric;
                Subnet_Entry4.Keyboard = Keyboard.Numeric;

                Getaway_Entry1.Keyboard = Keyboard.Numeric;
                Getaway_Entry2.Keyboard = Keyboard.Numeric;
                Getaway_Entry3.Keyboard = Keyboard.Numeric;
                Getaway_Entry4.Keyboard = Keyboard.Numeric;

                // Only the first IP field gets the Unfocused handler; the other eleven fields are
                // left as they are when emptied.
                IP_Entry1.TextChanged += MainCustomEntry_TextChanged;
                IP_Entry1.Unfocused += IP_Entry1_Unfocused;
                IP_Entry2.TextChanged += MainCustomEntry_TextChanged;
                IP_Entry3.TextChanged += MainCustomEntry_TextChanged;
                IP_Entry4.TextChanged += MainCustomEntry_TextChanged;
                Subnet_Entry1.TextChanged += MainCustomEntry_TextChanged;
                Subnet_Entry2.TextChanged += MainCustomEntry_TextChanged;
                Subnet_Entry3.TextChanged += MainCustomEntry_TextChanged;
                Subnet_Entry4.TextChanged += MainCustomEntry_TextChanged;
                Getaway_Entry1.TextChanged += MainCustomEntry_TextChanged;
                Getaway_Entry2.TextChanged += MainCustomEntry_TextChanged;
                Getaway_Entry3.TextChanged += MainCustomEntry_TextChanged;
                Getaway_Entry4.TextChanged += MainCustomEntry_TextChanged;

                // With three characters as the limit, the length check in the text handler fires
                // exactly when a field is full.
                IP_Entry1.MaxLength = 3;
                IP_Entry2.MaxLength = 3;
                IP_Entry3.MaxLength = 3;
                IP_Entry4.MaxLength = 3;

                Subnet_Entry1.MaxLength = 3;
                Subnet_Entry2.MaxLength = 3;
                Subnet_Entry3.MaxLength = 3;
                Subnet_Entry4.MaxLength = 3;

                Getaway_Entry1.MaxLength = 3;
                Getaway_Entry2.MaxLength = 3;
                Getaway_Entry3.MaxLength = 3;
                Getaway_Entry4.MaxLength = 3;

                IP_Entry1.HorizontalTextAlignment = TextAlignment.Center;
                IP_Entry2.HorizontalTextAlignment = TextAlignment.Center;
                IP_Entry3.HorizontalTextAlignment = TextAlignment.Center;
                IP_Entry4.HorizontalTextAlignment = TextAlignment.Center;

                Subnet_Entry1.HorizontalTextAlignment = TextAlignment.Center;
                Subnet_Entry2.HorizontalTextAlignment = TextAlignment.Center;
                Subnet_Entry3.HorizontalTextAlignment = TextAlignment.Center;
                Subnet_Entry4.HorizontalTextAlignment = TextAlignment.Center;

                Getaway_Entry1.HorizontalTextAlignment = TextAlignment.Center;
                Getaway_Entry2.HorizontalTextAlignment = TextAlignment.Center;
                Getaway_Entry3.HorizontalTextAlignment = TextAlignment.Center;
                Getaway_Entry4.HorizontalTextAlignment = TextAlignment.Center;
            }
            catch (Exception Ex)
            {
                CustomLogger.Error($"{Ex}");
            }
        }

        /// <summary>
        /// Puts "0" into the field when it loses focus while empty. Null text is not equal to ""
        /// and is left unchanged.
        /// </summary>
        private void IP_Entry1_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                var main = (Entry)sender;

                if (main.Text == "")
                {
                    main.Text = 0.ToString();
                }
            }
            catch (Exception Ex)
            {
                CustomLogger.Error($"{Ex}");
            }
        }

        /// <summary>
        /// Shared by all twelve fields. Any non-empty text that is not a byte is replaced by "255":
        /// "300" or "-1" becomes "255". That assignment raises this handler again, and "255" then
        /// parses and has three characters, so focus moves on. Empty text fails the parse but is
        /// left empty.
        /// </summary>
        private void MainCustomEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (!notChecked)
                {
                    var main = (Entry)sender;

                    if (!byte.TryParse(e.NewTextValue, out byte num))
                    {
                        if (main.Text != "")
                        {
                            ((Entry)sender).Text = 255.ToString();
                        }
                    }
                    else
                    {
                        // A value such as "007" also counts as full here, since only the length is
                        // checked.
                        if (e.NewTextValue.Length >= 3)
                        {
                            // Focus moves within the field's parent Grid, so the fields must sit
                            // in a Grid for this step.
                            var parent = (sender as Entry).Parent as Grid;

                            var current = parent.Children;

                            var currentIndex = current.IndexOf(main);

                            // Skips one child, so the next field is two places ahead in the Grid.
                            // For example, a field at index 0 moves to index 2. A field at index 6
                            // in a grid of 7 children gives 8, which is out of range, so the index
                            // becomes 0 and focus stays where it is.
                            var nextIndex = currentIndex + 2 >= current.Count ? 0 : currentIndex + 2;

                            if (nextIndex != 0)
                            {
                                var nextEntry = (Entry)current.ElementAt(nextIndex);

                                nextEntry?.Focus();

                                if (nextEntry != null)
                                {
                                    // Puts the cursor after any text already in the next field.
                                    nextEntry.CursorPosition = nextEntry.Text.Length;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                CustomLogger.Error($"{Ex}");
            }
        }

        public void IpCheck()
        {
        }

        /// <summary>
        /// Turns null or empty field text into "0" so that each dotted string always has four
        /// parts.
        /// </summary>
        private static string Octet(string text)
        {
            return string.IsNullOrEmpty(text) ? "0" : text;
        }

        /// <summary>
        /// Fills all twelve fields from the view model's three stored addresses. Each GetIp result
        /// is read at indexes 0 to 3, so it must hold at least four parts.
        /// </summary>
        public void UpdateEntry()
        {
            try
            {
                // Raised first so that the assignments below bypass the byte check and focus
                // jumps.
                notChecked = true;

                var LocIP = WiFiSettingsView.GetIp(viewModel.P_SetWIFI_IP);

                IP_Entry1.Text = LocIP[0].ToString();
                IP_Entry2.Text = LocIP[1].ToString();
                IP_Entry3.Text = LocIP[2].ToString();
                IP_Entry4.Text = LocIP[3].ToString();

                var SubMask = WiFiSettingsView.GetIp(viewModel.P_WIFI_SubnetMASK);

                Subnet_Entry1.Text = SubMask[0].ToString();
                Subnet_Entry2.Text = SubMask[1].ToString();
                Subnet_Entry3.Text = SubMask[2].ToString();
                Subnet_Entry4.Text = SubMask[3].ToString();

                var WIFIIP = WiFiSettingsView.GetIp(viewModel.P_WIFI_GATEWAY);

                Getaway_Entry1.Text = WIFIIP[0].ToString();
                Getaway_Entry2.Text = WIFIIP[1].ToString();
                Getaway_Entry3.Text = WIFIIP[2].ToString();
                Getaway_Entry4.Text = WIFIIP[3].ToString();

                notChecked = false;
            }
            catch (Exception Ex)
            {
                CustomLogger.Error($"{Ex}");
            }
        }

        /// <summary>
        /// Clears Activated without copying any field values to CallModelView, unlike
        /// Button_Clicked.
        /// </summary>
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                viewModel.Activated = false;
            }
            catch (Exception Ex)
            {
                CustomLogger.Error($"{Ex}");
            }
        }

        /// <summary>
        /// Saves the three addresses and then clears Activated.
        /// </summary>
        private async void Button_Clicked(object sender, EventArgs e)
        {
            try
            {
                await Task.Run(() =>
                {
                    try
                    {
                        // The dotted strings are built from field text, with an empty octet written
                        // as "0". These run on a worker thread via
                        // Task.Run and read the Entry controls from there.
                        viewModel.CallModelView.CurWIGIIP = Octet(IP_Entry1.Text) + "." + Octet(IP_Entry2.Text) + "." + Octet(IP_Entry3.Text) + "." + Octet(IP_Entry4.Text);
                        viewModel.CallModelView.SubnetMask = Octet(Subnet_Entry1.Text) + "." + Octet(Subnet_Entry2.Text) + "." + Octet(Subnet_Entry3.Text) + "." + Octet(Subnet_Entry4.Text);
                        // The gateway fields are written to the WIFIIP property, and the IP fields
                        // above to CurWIGIIP.
                        viewModel.CallModelView.WIFIIP = Octet(Getaway_Entry1.Text) + "." + Octet(Getaway_Entry2.Text) + "." + Octet(Getaway_Entry3.Text) + "." + Octet(Getaway_Entry4.Text);
                    }
                    catch (Exception Ex)
                    {
                        // Errors inside the task are logged here, so the await does not throw and
                        // Activated is still cleared afterwards.
                        CustomLogger.Error($"{Ex}");
                    }
                });

                // Runs only after the task has finished, so the new values are stored before
                // Activated changes.
                viewModel.Activated = false;
            }
            catch (Exception Ex)
            {
                CustomLogger.Error($"{Ex}");
            }
        }
    }
}
