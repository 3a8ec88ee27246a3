using System.Windows;

namespace DCSStart
{
    /// <summary>
    /// Interaction logic for WaitWindow.xaml
    /// </summary>
    public partial class WaitWindow : Window
    {
        public WaitWindow()
        {
            this.InitializeComponent();
        }
    }
}
