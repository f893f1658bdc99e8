/*
 * Developer console view that binds to itself and logs device byte arrays as bracketed decimal
 * text. The constructor subscribes to the ventilator's property changes and to the device's
 * SendedPaket event. When EnableReceive is true, received parameter arrays are logged; otherwise,
 * packets from SendedPaket are logged when their transport flag matches IsUDP. Each logged array
 * replaces the ReceiveParametrs text and, when EnableRecord is on, is also added to Pakets. A
 * picker sets the page name on CallPage and shows that page's parameter list in the same format.
 */
using LastVersionUA.ViewModels;
using LastVersionUA.Views.Device.ViewModels;
using LastVersionUA.Views.Vento.Views;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LastVersionUA.Views.ContentViews
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DeveloperConsoleView : ContentView, IVentoView
	{
        private string selectedPage;
        private string listParametrPage;
        private string receiveParametrs;
        public string SelectedPage { get => selectedPage; set {if (selectedPage != value) { selectedPage = value; OnPropertyChanged("SelectedPage"); } } }
        public string ListParametrPage { get => listParametrPage; set {if (listParametrPage != value) { listParametrPage = value; OnPropertyChanged("ListParametrPage"); } } }
        public string ReceiveParametrs { get => receiveParametrs;  set { if (receiveParametrs != value) { receiveParametrs = value; OnPropertyChanged("ReceiveParametrs"); }; } }

        private bool enableReceive = true;
        public bool EnableReceive { get => enableReceive; set { if (enableReceive != value) { enableReceive = value; OnPropertyChanged("EnableReceive"); } } }

        private bool enableRecord = true;
        public bool EnableRecord { get => enableRecord; set { if (enableRecord != value) { enableRecord = value; OnPropertyChanged("EnableRecord"); } } }

        private bool isUDP = true;
        public bool IsUDP { get => isUDP; set { if (isUDP != value) { isUDP = value; OnPropertyChanged("IsUDP");  } } }


        public ObservableCollection<Paket> Pakets { get; set; }


        BaseDeviceViewModel viewModel = new BaseDeviceViewModel();


        object locker = new object();
        public DeveloperConsoleView()
		{
            Pakets = new ObservableCollection<Paket>();
            BindingContext = this;
            viewModel.CurrentVentilator.PropertyChanged += CurrentVentilator_PropertyChanged;
            viewModel.CurrentVentilator.CurrentDevice.SendedPaket += CurrentDevice_SendedPaket;
            InitializeComponent ();
            
        }
        /// <summary>
        /// Logs only while EnableReceive is false, so the console shows either received parameters
        /// or these packets, not both. A packet is accepted when isUdp equals IsUDP: IsUDP false
        /// with isUdp false logs it, while IsUDP true with isUdp false skips it.
        /// </summary>
        private void CurrentDevice_SendedPaket(byte[] obj , bool isUdp)
        {
            if (! EnableReceive)
            {
                if (IsUDP & isUdp) AddPaket(obj);
                else if (!IsUDP & !isUdp) AddPaket(obj);
            }
        }
        /// <summary>
        /// Reacts only to LastReceiveParametrs changes and reads the array from the view model
        /// rather than from the event arguments.
        /// </summary>
        private void CurrentVentilator_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            
            if(e.PropertyName == "LastReceiveParametrs")
            {
                // Serializes received-data notifications so that AddPaket runs for one array at a
                // time from this handler.
                lock(locker)
                {
                    if(EnableReceive)
                    {
                        
                        AddPaket(viewModel.CurrentVentilator.LastReceiveParametrs);
                        
                    }
                }
            }
        }

       /// <summary>
       /// Writes each byte in decimal inside brackets, followed by " | ", so {1, 255} becomes "[1]
       /// | [255] | ". The text is always shown, but it is only recorded when EnableRecord is on.
       /// Any exception, including one from a null array, is swallowed and nothing is logged.
       /// </summary>
       void AddPaket(byte[] vs)
        {
            try
            {
                string str = "";
                for (int i = 0; i < vs.Length; i++)
                {
                    str += $"[{vs[i]}] | ";
                }
                var paket = new Paket(vs, DateTime.Now, str);
                ReceiveParametrs = str;
                if (EnableRecord) Pakets.Add(paket);
            }
            catch (Exception)
            {
            }
        }


        public BaseDevicePage CallPage { get; set; }
        /// <summary>
        /// Requires CallPage to be set. Stores the chosen page name, rebuilds the static parameter
        /// list, and then formats each entry, cast to byte, the same way AddPaket does.
        /// </summary>
        private void Picker_SelectedIndexChanged(object sender, EventArgs e)
        {
            CallPage.viewModel.NamePage = (string)(sender as Picker).SelectedItem;
            BaseModelDevice.SetNewListParametrsPage();
            SelectedPage  =CallPage.viewModel.NamePage;
            string str = "";
            for (int i = 0;  i<BaseModelDevice.ListParametrsPage.Length ; i++)
            {
                str += $"[{(byte)BaseModelDevice.ListParametrsPage[i]}] | ";
            }
            ListParametrPage = str;
         
        }

        /// <summary>
        /// Clears only the recorded list; the last ReceiveParametrs text stays visible.
        /// </summary>
        private void Button_Clicked(object sender, EventArgs e)
        {
            Pakets.Clear();
        }

        /// <summary>
        /// Nothing needs loading, so the task completes immediately.
        /// </summary>
        public Task InitializeAsync()
        {
            return Task.CompletedTask;
        }


        /// <summary>
        /// Holds the array reference as passed, its capture time, and its preformatted text for
        /// display.
        /// </summary>
        public class Paket
        {
            public string MasInString { get; set; }
            public byte[] Masive { get; set; }
            public DateTime DateTime { get; set; }
            public Paket(byte[] masive, DateTime dateTime,string str)
            {
                Masive = masive;
                DateTime = dateTime;
                MasInString = str;
            }
        }
    }
}
