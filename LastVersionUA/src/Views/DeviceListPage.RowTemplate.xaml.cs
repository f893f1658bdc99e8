/*
 * Builds in code the data template for one row of a device list and hands it back as a ViewCell
 * whose bindings resolve against the row's item. The row has two context menu actions, a stack
 * layout whose background follows the item's selection and check-mode flags, a check box, a type
 * icon picked by the item's group, name and ID labels, an alarm area, and a separator line. Taps,
 * clicks and check changes go to handlers on root. Resource lookups try root's own dictionary
 * first, then the application's.
 */
using LastVersionUA.Extensions;
using LastVersionUA.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;

namespace LastVersionUA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeviceListPage : ContentPage
    {
        private sealed partial class cp
        {
            /// <summary>
            /// Each call creates a new, independent tree of views, so every row gets its own
            /// controls and triggers and none are shared between cells.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var viewCell = new ViewCell();

                var editItem = new MenuItem();
                // The command and its parameter bind against the row's item, so the item must
                // expose EditDeviceCommand; the "." path passes the whole item as the parameter.
                editItem.SetBinding(MenuItem.CommandProperty, "EditDeviceCommand");
                editItem.Text = "         ";
                editItem.SetBinding(MenuItem.CommandParameterProperty, ".");
                // The Clicked handler is wired in addition to the bound command, so one tap can
                // reach both.
                editItem.Clicked += root.MenuItem_Clicked_1;
                viewCell.ContextActions.Add(editItem);

                var checkAllItem = new MenuItem();
                checkAllItem.IconImageSource = (ImageSource)new ImageSourceConverter().ConvertFromInvariantString("CheckBox_Image.png");
                checkAllItem.SetBinding(MenuItem.CommandProperty, "CheckAllCommand");
                checkAllItem.Text = "         ";
                checkAllItem.SetBinding(MenuItem.CommandParameterProperty, ".");
                // Marks this action with the platform's destructive style; it does not change what
                // the command does.
                checkAllItem.IsDestructive = true;
                checkAllItem.Clicked += root.MenuItem_Clicked;
                viewCell.ContextActions.Add(checkAllItem);

                var rowLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                // The background colour is driven only by these data triggers on IsSelected and
                // CheckMode; the layout sets no base colour of its own.
                var selectedTrigger = new DataTrigger(typeof(StackLayout))
                {
                    Binding = new Binding("IsSelected"),
                    Value = "True"
                };
                selectedTrigger.Setters.Add(new Setter
                {
                    Property = VisualElement.BackgroundColorProperty,
                    Value = FindResource("ComplementaryСolorApp")
                });
                rowLayout.Triggers.Add(selectedTrigger);

                var notSelectedTrigger = new DataTrigger(typeof(StackLayout))
                {
                    Binding = new Binding("IsSelected"),
                    Value = "False"
                };
                notSelectedTrigger.Setters.Add(new Setter
                {
                    Property = VisualElement.BackgroundColorProperty,
                    Value = Color.White
                });
                rowLayout.Triggers.Add(notSelectedTrigger);

                // In check mode this also sets a white background, which overlaps the IsSelected
                // triggers on the same property.
                var checkModeTrigger = new DataTrigger(typeof(StackLayout))
                {
                    Binding = new Binding("CheckMode"),
                    Value = "True"
                };
                checkModeTrigger.Setters.Add(new Setter
                {
                    Property = VisualElement.BackgroundColorProperty,
                    Value = Color.White
                });
                rowLayout.Triggers.Add(checkModeTrigger);

                // The tap recognizer sits on the whole row layout, so a tap anywhere in the row
                // that no child handles itself goes to this handler.
                var rowTap = new TapGestureRecognizer();
                rowTap.Tapped += root.TapGestureRecognizer_Tapped_1;
                rowLayout.GestureRecognizers.Add(rowTap);

                // Margin order is left, top, right, bottom: 5 on the left and 20 above and below
                // the content.
                var contentLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(5, 20, 0, 20)
                };

                var checkBox = new CheckBox();
                // A two-way binding, so ticking the box writes CheckedInCheckList back to the item
                // as well as raising CheckedChanged.
                checkBox.SetBinding(CheckBox.IsCheckedProperty, new Binding("CheckedInCheckList", BindingMode.TwoWay));
                checkBox.CheckedChanged += root.CheckBox_CheckedChanged;

                // Outside check mode the box is only made transparent, not removed, so it keeps
                // its place and the icon and labels do not shift between modes.
                var checkVisibleTrigger = new DataTrigger(typeof(CheckBox))
                {
                    Binding = new Binding("CheckMode"),
                    Value = "True"
                };
                checkVisibleTrigger.Setters.Add(new Setter
                {
                    Property = VisualElement.OpacityProperty,
                    Value = 1d
                });
                checkBox.Triggers.Add(checkVisibleTrigger);

                var checkHiddenTrigger = new DataTrigger(typeof(CheckBox))
                {
                    Binding = new Binding("CheckMode"),
                    Value = "False"
                };
                checkHiddenTrigger.Setters.Add(new Setter
                {
                    Property = VisualElement.OpacityProperty,
                    Value = 0d
                });
                checkBox.Triggers.Add(checkHiddenTrigger);
                contentLayout.Children.Add(checkBox);

                var typeIcon = new Icon();
                // This starting value stays only until a group trigger matches; items whose Group
                // is none of the listed values keep it.
                typeIcon.SetValue(Renderers.Icon.ResourceIdProperty, "");
                typeIcon.WidthRequest = 30;
                // The direct cast throws if the resource is not a Color.
                typeIcon.ColorLine = (Color)FindResource("ButtonColorApp");
                typeIcon.HorizontalOptions = LayoutOptions.Center;
                // Group values map to icons: for example, Group "4" shows the FAN icon, while "3",
                // "5" and "6" all share the VENTO icon and "0" shows NODETERMINATED.
                typeIcon.Triggers.Add(CreateGroupTrigger("1", "DeviceTypes.AHU.svg"));
                typeIcon.Triggers.Add(CreateGroupTrigger("2", "DeviceTypes.FRESHBOX.svg"));
                typeIcon.Triggers.Add(CreateGroupTrigger("3", "DeviceTypes.VENTO.svg"));
                typeIcon.Triggers.Add(CreateGroupTrigger("4", "DeviceTypes.FAN.svg"));
                typeIcon.Triggers.Add(CreateGroupTrigger("5", "DeviceTypes.VENTO.svg"));
                typeIcon.Triggers.Add(CreateGroupTrigger("6", "DeviceTypes.VENTO.svg"));
                typeIcon.Triggers.Add(CreateGroupTrigger("0", "DeviceTypes.NODETERMINATED.svg"));
                contentLayout.Children.Add(typeIcon);

                var textLayout = new StackLayout
                {
                    Padding = new Thickness(20, 0, 0, 0),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Center
                };

                var nameLabel = new Label();
                nameLabel.SetBinding(Label.TextProperty, "Name");
                nameLabel.FontSize = Xamarin.Forms.Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                nameLabel.VerticalOptions = LayoutOptions.Center;
                nameLabel.TextColor = Color.FromHex("#484848");
                nameLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
                textLayout.Children.Add(nameLabel);

                var idLabel = new Label();
                // StringFormat prefixes the value, so an Id of 42 is shown as "ID: 42".
                idLabel.SetBinding(Label.TextProperty, new Binding("Id", stringFormat: "ID: {0}"));
                idLabel.FontSize = Xamarin.Forms.Device.GetNamedSize(NamedSize.Small, typeof(Label));
                idLabel.VerticalOptions = LayoutOptions.End;
                idLabel.TextColor = Color.FromHex("#8B8B8B");
                textLayout.Children.Add(idLabel);
                contentLayout.Children.Add(textLayout);

                var alarmLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                // Visibility of the alarm area comes from the item's Id run through the converter
                // stored under the noIdConverter key.
                alarmLayout.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("Id", converter: (IValueConverter)FindResource("noIdConverter")));

                // The layout and the icon inside it each get their own recognizer bound to the
                // same handler, so a tap on the icon or on the space around it both reach
                // TapGestureRecognizer_Tapped_3.
                var alarmLayoutTap = new TapGestureRecognizer();
                alarmLayoutTap.Tapped += root.TapGestureRecognizer_Tapped_3;
                alarmLayout.GestureRecognizers.Add(alarmLayoutTap);

                var alarmIcon = new Icon();
                alarmIcon.ResourceId = (string)ImagePath("Allarms.svg");
                alarmIcon.WidthRequest = 25;
                alarmIcon.SetValue(Renderers.Icon.ColorLineProperty, Color.Red);
                alarmIcon.HorizontalOptions = LayoutOptions.CenterAndExpand;
                alarmIcon.VerticalOptions = LayoutOptions.CenterAndExpand;
                alarmIcon.Margin = new Thickness(5, 0, 20, 0);

                var alarmIconTap = new TapGestureRecognizer();
                alarmIconTap.Tapped += root.TapGestureRecognizer_Tapped_3;
                alarmIcon.GestureRecognizers.Add(alarmIconTap);
                alarmLayout.Children.Add(alarmIcon);
                contentLayout.Children.Add(alarmLayout);

                rowLayout.Children.Add(contentLayout);

                // The separator is a one-unit-high line inset 15 on each side and added last, so
                // it sits below the content in every row.
                var separator = new Icon();
                separator.ResourceId = (string)ImagePath("Line.svg");
                separator.HorizontalOptions = LayoutOptions.Fill;
                separator.HeightRequest = 1;
                separator.SetValue(Renderers.Icon.ColorLineProperty, Color.LightGray);
                separator.BackgroundColor = Color.LightGray;
                separator.Margin = new Thickness(15, 0, 15, 0);
                rowLayout.Children.Add(separator);

                viewCell.View = rowLayout;
                return viewCell;
            }

            /// <summary>
            /// Builds one trigger per group value; when the item's Group equals the given string,
            /// the icon's ResourceId is set to the path made from the image name.
            /// </summary>
            private static DataTrigger CreateGroupTrigger(string group, string imageSource)
            {
                var trigger = new DataTrigger(typeof(Icon))
                {
                    Binding = new Binding("Group"),
                    Value = group
                };
                trigger.Setters.Add(new Setter
                {
                    Property = Renderers.Icon.ResourceIdProperty,
                    Value = ImagePath(imageSource)
                });
                return trigger;
            }

            /// <summary>
            /// Uses the markup extension directly from code, calling ProvideValue with no service
            /// provider, so the extension has no XAML context to draw on.
            /// </summary>
            private static object ImagePath(string source)
            {
                var extension = new ImagePathExtensions();
                extension.Source = source;
                return ((IMarkupExtension)extension).ProvideValue(null);
            }

            /// <summary>
            /// Lookup order matters: a key in root's own Resources shadows the same key in the
            /// application dictionary.
            /// </summary>
            private object FindResource(string key)
            {
                if (root.Resources != null && root.Resources.TryGetValue(key, out var value))
                    return value;
                // The indexer throws when the key is absent from the application resources as
                // well.
                return Application.Current.Resources[key];
            }
        }
    }
}
