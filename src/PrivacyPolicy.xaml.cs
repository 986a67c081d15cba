/*
 * Shows the privacy policy window and colours it from the saved Theme setting: "0" gives a white
 * background with black text, and any other value gives a #1E1E1E background with light gray text.
 */
using System.Windows;

namespace らくカレ
{
    public partial class PrivacyPolicyWindow : Window
    {
        public PrivacyPolicyWindow()
        {
            InitializeComponent();

            // Theme is compared as a string, so only exactly "0" picks the light colours; an
            // empty, missing or different value falls through to the dark ones.
            if(Properties.Settings.Default.Theme == "0")
            {
                this.PrivacyPolicyAppWindow.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
                this.PrivacyPolicyAppWindow.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
                this.textDescription.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
                this.textDescription.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
            }
            else
            {
                // ConvertFromString returns object, so the cast to Color is needed before the
                // brush can be built.
                this.PrivacyPolicyAppWindow.Background = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#1E1E1E"));
                this.PrivacyPolicyAppWindow.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.LightGray);
                this.textDescription.Background = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#1E1E1E"));
                this.textDescription.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.LightGray);
            }
        }
    }
}
