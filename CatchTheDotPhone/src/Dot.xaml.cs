/*
 * A tappable dot control whose Hide collapses it, so it no longer shows or takes up layout space.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
namespace CatchTheDot.Phone {
	public partial class Dot : UserControl {
		public Dot() {
			InitializeComponent();
		}
		internal void Hide() {
			this.Visibility = System.Windows.Visibility.Collapsed;
		}
	}
}
