/*
 * Page code-behind that only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;

namespace CatchTheDot.Phone {
	public partial class MainPage : PhoneApplicationPage {
		public MainPage() {
			// Creates the page's XAML-declared elements.
			InitializeComponent();
		}
	}
}
