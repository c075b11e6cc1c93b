/*
 * Builds a pivot that lists the app's test pages by category and opens the one the user taps.
 * CreateTestPivot scans this assembly for types under a ".Tests" namespace and groups them into
 * one ListBox per sub-namespace. Each group then becomes a PivotItem. The tap handler maps the
 * chosen type's full name to a relative XAML path and navigates with the service stored during the
 * scan, so CreateTestPivot must run before any tap.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using System.Windows.Controls.Primitives;
using System.Reflection;

namespace TestUi
{
    public class TestHelper
    {
        private NavigationService _navigationService;

        public Microsoft.Phone.Controls.Pivot CreateTestPivot(NavigationService navigationService)
        {
            _navigationService = navigationService;
            Microsoft.Phone.Controls.Pivot pivot = new Microsoft.Phone.Controls.Pivot();
            Dictionary<string, ListBox> items = new Dictionary<string, ListBox>();

            foreach (var type in Assembly.GetExecutingAssembly().GetTypes())
            {
                if (type.Namespace.Contains(".Tests"))
                {
                    // The sub-namespace starts 7 characters after ".Test", which is the length of
                    // ".Tests.". For "TestUi.Tests.Controls", idx is 6 + 7 = 13, which gives
                    // "Controls". A namespace ending in ".Tests" puts idx past the end and is
                    // skipped.
                    int idx = type.Namespace.IndexOf(".Test") + 7;
                    if (idx < type.Namespace.Length)
                    {
                        string cat = type.Namespace.Substring(idx);
                        ListBox box = null;
                        if (items.ContainsKey(cat))
                            box = items[cat];
                        else
                        {
                            // A box is created for each category before the page check, so a
                            // category with no pages still gets an empty pivot item.
                            box = new ListBox();
                            box.SelectionChanged += new SelectionChangedEventHandler(lb_SelectionChanged);

                            items.Add(cat, box);
                        }
                        // ignore compiler-generated types and helpers such as DrawPathControl: only pages can be opened
                        if (!type.Name.StartsWith("<>") && typeof(Microsoft.Phone.Controls.PhoneApplicationPage).IsAssignableFrom(type))
                        {
                            TextBlock tb = new TextBlock();
                            tb.Tag = type;
                            tb.Text = type.Name;
                            tb.FontSize = 40;
                            tb.Margin = new Thickness(10);

                            box.Items.Add(tb);
                        }
                    }
                }
            }

            // Tabs appear in key order, so Controls comes before Logic.
            foreach(var category in items.OrderBy(i => i.Key))
            {
                Microsoft.Phone.Controls.PivotItem pi = new Microsoft.Phone.Controls.PivotItem();
                pi.Header = category.Key;
                pi.Content = category.Value;
                pivot.Items.Add(pi);
            }



            return pivot;
        }

        void lb_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBox lb = sender as ListBox;
            object selectedItem = lb.SelectedItem;
            // Clearing the selection below comes back here with no item.
            if (selectedItem == null) return;
            TextBlock tb = selectedItem as TextBlock;
            Type t = tb.Tag as Type;

            // For TestUi.Tests.Controls.TestHighscores this gives
            // "/Tests/Controls/TestHighscores.xaml", so the XAML file must sit at the path that
            // matches its namespace.
            string navString = t.FullName.Replace('.','/').Replace("TestUi","") + ".xaml";
            Uri uri = new Uri(navString,UriKind.Relative);
            // Cleared so the same entry can be opened again after Back.
            lb.SelectedIndex = -1;
            _navigationService.Navigate(uri);
        }
    }
}
