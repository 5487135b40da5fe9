/*
 * Attached property that lets a WebBrowser show HTML supplied by binding. Each change to Body is
 * handed to the change callback, which renders the new string in the browser.
 */
using System.Windows;
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.StartUpViews
{
    public class WebBrowserBehavior
    {
        public static readonly DependencyProperty BodyProperty =
            DependencyProperty.RegisterAttached("Body", typeof(string), typeof(WebBrowserBehavior),
                new PropertyMetadata(OnChanged));

        public static string GetBody(DependencyObject dependencyObject)
        {
            return (string)dependencyObject.GetValue(BodyProperty);
        }

        public static void SetBody(DependencyObject dependencyObject, string body)
        {
            dependencyObject.SetValue(BodyProperty, body);
        }

        private static void OnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The cast restricts the property to WebBrowser elements; setting it on any other type
            // throws.
            var control = (WebBrowser)d;
            // WPF calls this only when the value actually changes, so assigning the same string
            // again does not render it again.
            control.NavigateToString((string)e.NewValue);
        }
    }
}
