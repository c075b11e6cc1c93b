/*
 * Builds the test browser when the page loads: TestHelper turns the app's test pages into a pivot
 * added to LayoutRoot, and gets this page's NavigationService so it can open them.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System.Windows.Controls.Primitives;

namespace TestUi
{
    /// <summary>
    /// Framework and other tests
    /// </summary>
    public partial class MainPage : PhoneApplicationPage
    {
        private bool _init;

        /// <summary>
        /// ctor
        /// </summary>
        public MainPage()
        {
            _init = false;
            InitializeComponent();

            Loaded += (s, e) =>
            {
                // Loaded fires again on returning to this page, and the flag stops a second pivot
                // from being added.
                if (!_init)
                {
                    TestHelper test = new TestHelper();

                    LayoutRoot.Children.Add(test.CreateTestPivot(NavigationService));
                    _init = true;
                }
            };


        }
    }
}
