using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;

namespace CatchTheDot.Phone {
	public partial class MainPage : PhoneApplicationPage {
		/// <summary>
		/// The page XAML declares no content.
		/// </summary>
		public MainPage() {
			InitializeComponent();
		}
	}
}
