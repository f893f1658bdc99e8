/*
 * Builds the row template for an alarm list in code. Each row is a ViewCell whose labels bind to
 * the item's Code, DateTime, ClientEnabled and Type and to localized Resources entries. Labels
 * start red, and a trigger from CreateNotificationTrigger turns each one black when Type equals
 * "Notification". The loader holds its owning view and a set of parent elements, which
 * FindResource searches, together with application resources, for the converter on the wrapped
 * code label.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using LastVersionUA.ViewModels;
using LastVersionUA.Views.Micra;
using LastVersionUA.Views.Vento.Views;
using LastVersionUA.Extensions;
using LastVersionUA.Renderers;

namespace LastVersionUA.Views.Micra.Views
{
    public partial class AlarmView : ContentView, IVentoView
    {
        private sealed partial class AlarmItemTemplateLoader
        {
            internal AlarmView root;
            /// <summary>
            /// Searched in array order by FindResource; may be null, in which case only application
            /// resources are consulted.
            /// </summary>
            internal object[] parentValues;

            /// <summary>
            /// Returns a ViewCell holding a vertical stack: a content stack (header row, wrapped
            /// code label, alarm text) followed by a one-unit-high gray separator.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var codeLabel = new Label {
                    TextColor = Color.Red,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    FormattedText = CreateCodeText()
                };
                codeLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("ClientEnabled"));
                // Each label gets its own trigger instance from a fresh call, so no trigger object
                // is attached to two elements.
                codeLabel.Triggers.Add(CreateNotificationTrigger());

                var dateText = new FormattedString();
                var dateSpan = new Span();
                // Both format items read the same DateTime value, showing the date and the time of
                // day separated by " - ".
                dateSpan.SetBinding(Span.TextProperty, new Binding("DateTime", stringFormat: "{0:dd.MM.yyyy} - {0:HH:mm:ss}"));
                dateText.Spans.Add(dateSpan);

                var dateLabel = new Label {
                    TextColor = Color.Red,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    FormattedText = dateText
                };
                dateLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("ClientEnabled"));
                dateLabel.Triggers.Add(CreateNotificationTrigger());

                var header = new StackLayout { Orientation = StackOrientation.Horizontal };
                header.Children.Add(codeLabel);
                header.Children.Add(dateLabel);

                var wrappedCodeLabel = new Label {
                    TextColor = Color.Red,
                    FormattedText = CreateCodeText()
                };
                // Visibility of this second code label runs ClientEnabled through the "wrapChange"
                // converter; if that key is in neither the parents nor the application resources,
                // FindResource throws and building the template fails.
                wrappedCodeLabel.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("ClientEnabled", converter: (IValueConverter)FindResource("wrapChange")));
                wrappedCodeLabel.Triggers.Add(CreateNotificationTrigger());

                var alarmLabel = new Label { TextColor = Color.Red };
                // Default text for codes that no trigger below matches, including any code above
                // 52.
                alarmLabel.SetBinding(Label.TextProperty, new Binding("Resources[Alarm0]"));
                alarmLabel.Triggers.Add(CreateNotificationTrigger());
                // Adds one trigger per code from 1 to 52, compared as strings; for example Code
                // "7" makes the setter bind Text to Resources[Alarm7].
                for (int code = 1; code <= 52; code++) {
                    var codeTrigger = new DataTrigger(typeof(Label)) {
                        Binding = new Binding("Code"),
                        Value = code.ToString()
                    };
                    codeTrigger.Setters.Add(new Setter {
                        Property = Label.TextProperty,
                        Value = new Binding("Resources[Alarm" + code + "]")
                    });
                    alarmLabel.Triggers.Add(codeTrigger);
                }

                var content = new StackLayout { Margin = new Thickness(0) };
                content.Children.Add(header);
                content.Children.Add(wrappedCodeLabel);
                content.Children.Add(alarmLabel);

                var separator = new Icon {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0, 15, 0, 15),
                    HeightRequest = 1,
                    BackgroundColor = Color.LightGray
                };
                Grid.SetRow(separator, 3);
                Grid.SetColumn(separator, 1);
                // The image path comes from the markup extension evaluated directly with no
                // service provider.
                separator.ResourceId = (string)((IMarkupExtension)new ImagePathExtensions { Source = "Line.svg" }).ProvideValue(null);
                separator.SetValue(Icon.ColorLineProperty, Color.LightGray);

                var root = new StackLayout {
                    Margin = new Thickness(0),
                    Spacing = 0
                };
                root.Children.Add(content);
                root.Children.Add(separator);

                return new ViewCell { View = root };
            }

            private static FormattedString CreateCodeText()
            {
                var text = new FormattedString();

                var nameSpan = new Span();
                // Together with the next span this renders as "<localized Code>: <code>", e.g. a
                // Code of 12 shows the localized word, a colon, a space and 12.
                nameSpan.SetBinding(Span.TextProperty, new Binding("Resources[Code]", stringFormat: "{0}:"));
                text.Spans.Add(nameSpan);

                var codeSpan = new Span();
                codeSpan.SetBinding(Span.TextProperty, new Binding("Code", stringFormat: " {0}"));
                text.Spans.Add(codeSpan);

                return text;
            }

            private static DataTrigger CreateNotificationTrigger()
            {
                var trigger = new DataTrigger(typeof(Label)) {
                    Binding = new Binding("Type"),
                    Value = "Notification"
                };
                trigger.Setters.Add(new Setter {
                    Property = Label.TextColorProperty,
                    Value = Color.Black
                });
                return trigger;
            }

            /// <summary>
            /// The first VisualElement in parentValues whose Resources holds the key wins; elements
            /// of other types and null Resources are skipped.
            /// </summary>
            private object FindResource(string key)
            {
                if (parentValues != null) {
                    foreach (var parent in parentValues) {
                        if (parent is VisualElement element && element.Resources != null
                            && element.Resources.TryGetValue(key, out var value))
                            return value;
                    }
                }
                // Application resources are only a fallback, reached after every parent fails to
                // supply the key.
                if (Application.Current != null && Application.Current.Resources != null
                    && Application.Current.Resources.TryGetValue(key, out var applicationValue))
                    return applicationValue;
                throw new KeyNotFoundException("StaticResource not found for key " + key);
            }
        }
    }
}
