/*
 * Builds the alarm screen in code: a tab frame shown only for the "AHUGroup" ventilator group, a
 * bound alarm list, and bottom buttons driven by triggers and converters.
 */
namespace LastVersionUA.Views.Micra.Views {
    using global::LastVersionUA.Converters;
    using global::LastVersionUA.Renderers;
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;
    
    
    public partial class AlarmView : global::Xamarin.Forms.ContentView, global::LastVersionUA.Views.Vento.Views.IVentoView {
        private Button AccentPoint_Button, Client_Button, getMasterAddedButton, getMasterAddedButton1;
        private ListView ALARMs_listView;

        /// <summary>
        /// Both bottom buttons attach the same getMasterAddedButton_Clicked handler.
        /// </summary>
        private void InitializeComponent() {
            var wrapChange = new WrapChange();
            var allTrueConverter = new AllTrueMultiConverter();
            var rootLayout = new StackLayout();
            var tabsFrame = new CustomFrame();
            var tabsGrid = new Grid();
            var buttonsLayout = new StackLayout();

            AccentPoint_Button = new Button();
            Client_Button = new Button();
            ALARMs_listView = new ListView();
            getMasterAddedButton = new Button();
            getMasterAddedButton1 = new Button();

            var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("AccentPoint_Button", AccentPoint_Button);
            if (AccentPoint_Button.StyleId == null)
                AccentPoint_Button.StyleId = "AccentPoint_Button";
            nameScope.RegisterName("Client_Button", Client_Button);
            if (Client_Button.StyleId == null)
                Client_Button.StyleId = "Client_Button";
            nameScope.RegisterName("ALARMs_listView", ALARMs_listView);
            if (ALARMs_listView.StyleId == null)
                ALARMs_listView.StyleId = "ALARMs_listView";
            nameScope.RegisterName("getMasterAddedButton", getMasterAddedButton);
            if (getMasterAddedButton.StyleId == null)
                getMasterAddedButton.StyleId = "getMasterAddedButton";
            nameScope.RegisterName("getMasterAddedButton1", getMasterAddedButton1);
            if (getMasterAddedButton1.StyleId == null)
                getMasterAddedButton1.StyleId = "getMasterAddedButton1";

            this.Resources = new ResourceDictionary();
            this.Resources.Add("wrapChange", wrapChange);
            this.Resources.Add("allTrueConverter", allTrueConverter);

            rootLayout.VerticalOptions = LayoutOptions.FillAndExpand;

            tabsFrame.BackgroundColor = Color.White;
            tabsFrame.Margin = new Thickness(15, 15, 15, 15);
            tabsFrame.CornerRadius = 20f;
            tabsFrame.Padding = new Thickness(0);
            tabsFrame.IsVisible = false;
            tabsFrame.MinimumHeightRequest = 60;
            var groupTrigger = new DataTrigger(typeof(CustomFrame)) {
                Binding = new Binding("CurrentVentilator.Group"),
                Value = "AHUGroup",
            };
            groupTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = true });
            tabsFrame.Triggers.Add(groupTrigger);

            tabsGrid.Padding = new Thickness(0);
            tabsGrid.Margin = new Thickness(0);
            tabsGrid.ColumnSpacing = 0;
            tabsGrid.VerticalOptions = LayoutOptions.Fill;
            tabsGrid.HorizontalOptions = LayoutOptions.Fill;
            tabsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            tabsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            AccentPoint_Button.CornerRadius = 20;
            AccentPoint_Button.Padding = new Thickness(10);
            Grid.SetColumn(AccentPoint_Button, 0);
            AccentPoint_Button.SetBinding(Button.TextProperty, "Resources[Current_alarms]");
            AccentPoint_Button.BackgroundColor = Color.White;
            AccentPoint_Button.Clicked += AccentPoint_Button_Clicked;
            AccentPoint_Button.VerticalOptions = LayoutOptions.Center;
            AccentPoint_Button.HorizontalOptions = LayoutOptions.FillAndExpand;
            AccentPoint_Button.HeightRequest = 40;
            var currentAlarmsTrigger = new DataTrigger(typeof(Button)) {
                Binding = new Binding("ClientEnabled"),
                Value = "False",
            };
            currentAlarmsTrigger.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromHex("#7BCEF4") });
            AccentPoint_Button.Triggers.Add(currentAlarmsTrigger);
            tabsGrid.Children.Add(AccentPoint_Button);

            Client_Button.CornerRadius = 20;
            Client_Button.Padding = new Thickness(10);
            Client_Button.BackgroundColor = Color.White;
            Grid.SetColumn(Client_Button, 1);
            Client_Button.SetBinding(Button.TextProperty, "Resources[Alarms_history]");
            Client_Button.Clicked += Client_Button_Clicked;
            Client_Button.VerticalOptions = LayoutOptions.FillAndExpand;
            Client_Button.HorizontalOptions = LayoutOptions.FillAndExpand;
            Client_Button.HeightRequest = 40;
            var historyTrigger = new DataTrigger(typeof(Button)) {
                Binding = new Binding("ClientEnabled"),
                Value = "True",
            };
            historyTrigger.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromHex("#7BCEF4") });
            Client_Button.Triggers.Add(historyTrigger);
            tabsGrid.Children.Add(Client_Button);

            tabsFrame.Content = tabsGrid;
            rootLayout.Children.Add(tabsFrame);

            ALARMs_listView.SetBinding(ListView.ItemsSourceProperty, "ALARMs");
            ALARMs_listView.VerticalOptions = LayoutOptions.FillAndExpand;
            ALARMs_listView.HasUnevenRows = true;
            ALARMs_listView.ItemSelected += ListView_ItemSelected;
            ALARMs_listView.SeparatorVisibility = SeparatorVisibility.None;
            ALARMs_listView.SetBinding(VisualElement.IsVisibleProperty, "ALARMs.Count");
            ALARMs_listView.Margin = new Thickness(15);
            var itemTemplateLoader = new AlarmItemTemplateLoader { root = this };
            var itemTemplate = new DataTemplate(itemTemplateLoader.LoadDataTemplate);
            itemTemplateLoader.parentValues = new object[] { itemTemplate, ALARMs_listView, rootLayout, this };
            ALARMs_listView.ItemTemplate = itemTemplate;
            rootLayout.Children.Add(ALARMs_listView);

            buttonsLayout.VerticalOptions = LayoutOptions.CenterAndExpand;

            getMasterAddedButton.SetBinding(Button.TextProperty, "Resources[No_alarms_and_warnings]");
            getMasterAddedButton.Clicked += getMasterAddedButton_Clicked;
            getMasterAddedButton.Margin = new Thickness(15, 0, 15, 15);
            getMasterAddedButton.Style = (Style)Application.Current.Resources["mainButton"];
            getMasterAddedButton.VerticalOptions = LayoutOptions.CenterAndExpand;
            getMasterAddedButton.IsEnabled = false;
            getMasterAddedButton.BackgroundColor = (Color)Application.Current.Resources["ButtonDisabledApp"];
            var noAlarmsVisibility = new MultiBinding { Converter = allTrueConverter };
            noAlarmsVisibility.Bindings.Add(new Binding("ClientEnabled"));
            noAlarmsVisibility.Bindings.Add(new Binding("ALARMs.Count", converter: wrapChange, converterParameter: typeof(bool)));
            getMasterAddedButton.SetBinding(VisualElement.IsVisibleProperty, noAlarmsVisibility);
            buttonsLayout.Children.Add(getMasterAddedButton);

            getMasterAddedButton1.SetBinding(Button.TextProperty, "Resources[Reset_the_alarms]");
            getMasterAddedButton1.Clicked += getMasterAddedButton_Clicked;
            getMasterAddedButton1.Margin = new Thickness(15);
            getMasterAddedButton1.Style = (Style)Application.Current.Resources["mainButton"];
            getMasterAddedButton1.VerticalOptions = LayoutOptions.CenterAndExpand;
            getMasterAddedButton1.SetBinding(VisualElement.IsVisibleProperty, new Binding("ClientEnabled", converter: wrapChange));
            getMasterAddedButton1.BorderColor = Color.Red;
            var resetDisabledTrigger = new DataTrigger(typeof(Button)) {
                Binding = new Binding("ResetButtonIsEnabled"),
                Value = "False",
            };
            resetDisabledTrigger.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Application.Current.Resources["ButtonDisabledApp"] });
            resetDisabledTrigger.Setters.Add(new Setter { Property = VisualElement.IsEnabledProperty, Value = false });
            getMasterAddedButton1.Triggers.Add(resetDisabledTrigger);
            var noAlarmsTrigger = new DataTrigger(typeof(Button)) {
                Binding = new Binding("ALARMs.Count"),
                Value = "0",
            };
            noAlarmsTrigger.Setters.Add(new Setter { Property = Button.TextProperty, Value = new Binding("Resources[No_alarms_and_warnings]") });
            getMasterAddedButton1.Triggers.Add(noAlarmsTrigger);
            buttonsLayout.Children.Add(getMasterAddedButton1);

            rootLayout.Children.Add(buttonsLayout);
            this.Content = rootLayout;
        }
    }
}
