/*
 * Runs a settings dialog that loads the persisted application settings into its controls, colors
 * every control for a light or dark theme, and writes the edited values back when the user applies
 * them. The constructor reads Settings.Default to fill the text boxes and combo selections and
 * picks a palette from the Theme string. It also builds the font-size and theme option lists and
 * hooks container-generation events, so drop-down entries get theme colors once WPF creates them.
 * The apply handler copies control values into Settings.Default, pushes font family and size
 * straight onto the TextBox passed in by the caller, saves, and closes. Theme is only read while
 * controls are being colored, so applying a new theme recolors nothing at that moment, which is
 * why the closing message asks for a restart.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using らくカレ.Properties;

namespace らくカレ
{
    public partial class SettingsWindow : Window
    {
        /// <summary>
        /// Editor text box owned by the caller; the apply handler changes its font family and size
        /// directly, so those two settings take effect without a restart.
        /// </summary>
        private readonly TextBox _textBox;

        /// <summary>
        /// The whole setup runs once per window instance, so changes made to Settings.Default
        /// elsewhere while the dialog is open are not reflected in its controls.
        /// </summary>
        public SettingsWindow(TextBox textBox)
        {
            // Must run first, because every named control used below is created by it; touching
            // one earlier would hit a null field.
            InitializeComponent();

            _textBox = textBox;

            // Text boxes are filled from the stored strings as they are, so an empty stored value
            // just shows an empty box.
            AppName.Text = Settings.Default.AppName; 

            // Selection works only if an item in the family list yields a selected value equal to
            // the stored string; otherwise nothing is selected and the apply handler leaves the
            // font family alone.
            FontFamilyComboBox.SelectedValue = Settings.Default.FontFamily;

            // Set the text box values to the current settings.
            ExtensionMenuName.Text = Settings.Default.ExtensionMenuName;
            ExtensionMenuAppPath.Text = Settings.Default.ExtensionMenuAppPath;
            ExtensionMenuAppParameter.Text = Settings.Default.ExtensionMenuAppParameter;
            StartupPath.Text = Settings.Default.StartupPath;
            StartupParameter.Text = Settings.Default.StartupParameter;

            // Apply the theme to the settings window.
            if (Settings.Default.Theme == "0")  // Light theme.
            {
                // Apply the theme to the appearance settings.
                AppSettingsWindow.Background = new SolidColorBrush(Colors.White);
                // Only the exact string "0" reaches this light branch; each control gets its own
                // new brush pair.
                AppSettingsWindow.Foreground = new SolidColorBrush(Colors.Black);
                AppNameLabel.Background = new SolidColorBrush(Colors.White);
                AppNameLabel.Foreground = new SolidColorBrush(Colors.Black);
                AppName.Background = new SolidColorBrush(Colors.White);
                AppName.Foreground = new SolidColorBrush(Colors.Black);
                FontFamilyComboBoxLabel.Background = new SolidColorBrush(Colors.White);
                FontFamilyComboBoxLabel.Foreground = new SolidColorBrush(Colors.Black);
                FontSizeComboBoxLabel.Background = new SolidColorBrush(Colors.White);
                FontSizeComboBoxLabel.Foreground = new SolidColorBrush(Colors.Black);
                ThemeLabel.Background = new SolidColorBrush(Colors.White);
                ThemeLabel.Foreground = new SolidColorBrush(Colors.Black);
                FontFamilyComboBox.Background = new SolidColorBrush(Colors.White);
                FontFamilyComboBox.Foreground = new SolidColorBrush(Colors.Black);
                FontSizeComboBox.Background = new SolidColorBrush(Colors.White);
                FontSizeComboBox.Foreground = new SolidColorBrush(Colors.Black);
                ThemeComboBox.Background = new SolidColorBrush(Colors.White);
                ThemeComboBox.Foreground = new SolidColorBrush(Colors.Black);

                // Apply the theme to the extension settings.
                ExtensionMenuNameLabel.Background = new SolidColorBrush(Colors.White);
                ExtensionMenuNameLabel.Foreground = new SolidColorBrush(Colors.Black);
                ExtensionMenuAppPathLabel.Background = new SolidColorBrush(Colors.White);
                ExtensionMenuAppPathLabel.Foreground = new SolidColorBrush(Colors.Black);
                ExtensionMenuAppParameterLabel.Background = new SolidColorBrush(Colors.White);
                ExtensionMenuAppParameterLabel.Foreground = new SolidColorBrush(Colors.Black);
                ExtensionMenuName.Background = new SolidColorBrush(Colors.White);
                ExtensionMenuName.Foreground = new SolidColorBrush(Colors.Black);
                ExtensionMenuAppPath.Background = new SolidColorBrush(Colors.White);
                ExtensionMenuAppPath.Foreground = new SolidColorBrush(Colors.Black);
                ExtensionMenuAppParameter.Background = new SolidColorBrush(Colors.White);
                ExtensionMenuAppParameter.Foreground = new SolidColorBrush(Colors.Black);

                // Apply the theme to the startup settings.
                StartupPathLabel.Background = new SolidColorBrush(Colors.White);
                StartupPathLabel.Foreground = new SolidColorBrush(Colors.Black);
                StartupPath.Background = new SolidColorBrush(Colors.White);
                StartupPath.Foreground = new SolidColorBrush(Colors.Black);
                StartupParameterLabel.Background = new SolidColorBrush(Colors.White);
                StartupParameterLabel.Foreground = new SolidColorBrush(Colors.Black);
                StartupParameter.Background = new SolidColorBrush(Colors.White);
                StartupParameter.Foreground = new SolidColorBrush(Colors.Black);
            }
            else
            {
                // Apply the theme to the appearance settings.
                AppSettingsWindow.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#1E1E1E"));
                // Any other Theme value, including an empty or unrecognized string, lands here, so
                // the dark palette is the fallback; the same hex color string is parsed again for
                // every control.
                AppSettingsWindow.Foreground = new SolidColorBrush(Colors.LightGray);
                AppNameLabel.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#1E1E1E"));
                AppNameLabel.Foreground = new SolidColorBrush(Colors.LightGray);
                AppName.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#1E1E1E"));
                AppName.Foreground = new SolidColorBrush(Colors.LightGray);
                FontFamilyComboBoxLabel.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#1E1E1E"));
                FontFamilyComboBoxLabel.Foreground = new SolidColorBrush(Colors.LightGray);
                FontSizeComboBoxLabel.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#1E1E1E"));
                FontSizeComboBoxLabel.Foreground = new SolidColorBrush(Colors.LightGray);
                ThemeLabel.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#1E1E1E"));
                ThemeLabel.Foreground = new SolidColorBrush(Colors.LightGray);
                FontFamilyComboBox.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#1E1E1E"));
                FontFamilyComboBox.Foreground = new SolidColorBrush(Colors.LightGray);
                FontSizeComboBox.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#1E1E1E"));
                FontSizeComboBox.Foreground = new SolidColorBrush(Colors.LightGray);
                ThemeComboBox.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#1E1E1E"));
                ThemeComboBox.Foreground = new SolidColorBrush(Colors.LightGray);

                // Apply the theme to the extension settings.
                ExtensionMenuNameLabel.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#1E1E1E"));
                ExtensionMenuNameLabel.Foreground = new SolidColorBrush(Colors.LightGray);
                ExtensionMenuAppPathLabel.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#1E1E1E"));
                ExtensionMenuAppPathLabel.Foreground = new SolidColorBrush(Colors.LightGray);
                ExtensionMenuAppParameterLabel.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#1E1E1E"));
                ExtensionMenuAppParameterLabel.Foreground = new SolidColorBrush(Colors.LightGray);
                ExtensionMenuName.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#1E1E1E"));
                ExtensionMenuName.Foreground = new SolidColorBrush(Colors.LightGray);
                ExtensionMenuAppPath.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#1E1E1E"));
                ExtensionMenuAppPath.Foreground = new SolidColorBrush(Colors.LightGray);
                ExtensionMenuAppParameter.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#1E1E1E"));
                ExtensionMenuAppParameter.Foreground = new SolidColorBrush(Colors.LightGray);

                // Apply the theme to the startup settings.
                StartupPathLabel.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#1E1E1E"));
                StartupPathLabel.Foreground = new SolidColorBrush(Colors.LightGray);
                StartupPath.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#1E1E1E"));
                StartupPath.Foreground = new SolidColorBrush(Colors.LightGray);
                StartupParameterLabel.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#1E1E1E"));
                StartupParameterLabel.Foreground = new SolidColorBrush(Colors.LightGray);
                StartupParameter.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#1E1E1E"));
                StartupParameter.Foreground = new SolidColorBrush(Colors.LightGray);
            }

            // Another way to populate a combo box's items with a separate Foreground for each item.
            if (Settings.Default.Theme == "0")
            {
                // The option list is rebuilt from scratch on every construction, so it holds
                // exactly three sizes; a stored size outside them cannot be selected.
                FontSizeComboBox.ItemsSource = new ObservableCollection<ComboOption>
                {
                    // Item 1.
                    new() { DisplayName = "8", Value = "8", 
                        Foreground = new SolidColorBrush(Colors.Black), Background = new SolidColorBrush(Colors.White) },

                    new() { DisplayName = "10", Value = "10", 
                        Foreground = new SolidColorBrush(Colors.Black), Background = new SolidColorBrush(Colors.White) },

                   new() { DisplayName = "12", Value = "12", 
                        Foreground = new SolidColorBrush(Colors.Black), Background = new SolidColorBrush(Colors.White) }
                };
            }
            else
            {
                // Per-item brushes are picked here for the dark case, but the generated containers
                // are recolored by the StatusChanged handler below once the drop-down builds them.
                FontSizeComboBox.ItemsSource = new ObservableCollection<ComboOption>
                {
                    // Item 1.
                    new() { DisplayName = "8", Value = "8",
                        Foreground = new SolidColorBrush(Colors.Black), Background = new SolidColorBrush(Colors.White) },

                    new() { DisplayName = "10", Value = "10",
                        Foreground = new SolidColorBrush(Colors.LightGray), Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#1E1E1E")) },

                   new() { DisplayName = "12", Value = "12",
                        Foreground = new SolidColorBrush(Colors.LightGray), Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#1E1E1E")) }
                };
            }

            // Set after ItemsSource so a matching item exists. Example: stored FontSize 12.0
            // becomes "12" and selects the third item. A stored 11.0 becomes "11", matches
            // nothing, and leaves the combo empty, so FontSizeComboBox.Text stays unparsable and
            // the apply handler keeps the current size.
            FontSizeComboBox.SelectedValue = Settings.Default.FontSize.ToString();
            // Requests a redraw so the selection set in code shows before the user interacts with
            // the combo.
            FontSizeComboBox.InvalidateVisual();

            // Containers for drop-down entries are generated lazily, typically when the list first
            // opens, so colors can only be set on them from this event, not during construction.
            FontSizeComboBox.ItemContainerGenerator.StatusChanged += (sender, e) =>
            {
                // StatusChanged also fires for other generator states, so work is done only once
                // containers actually exist.
                if (FontSizeComboBox.ItemContainerGenerator.Status == GeneratorStatus.ContainersGenerated)
                {
                    // Access each ComboBoxItem and set its properties.
                    foreach (var item in FontSizeComboBox.ItemsSource)
                    {
                        // ContainerFromItem returns null for items that have no container yet, and
                        // those are skipped by the check below.
                        var comboBoxItem = FontSizeComboBox.ItemContainerGenerator.ContainerFromItem(item) as ComboBoxItem;
                        if (comboBoxItem != null)
                        {
                            // The theme is read when the event fires, not captured at
                            // construction, so it reflects whatever Settings.Default holds at that
                            // moment.
                            if (Settings.Default.Theme == "0")
                            {
                                comboBoxItem.Foreground = new SolidColorBrush(Colors.Black); // Set the item's foreground color.
                                comboBoxItem.Background = new SolidColorBrush(Colors.White); // Set the item's background color.
                            }
                            else
                            {
                                comboBoxItem.Foreground = new SolidColorBrush(Colors.LightGray); // Set the item's foreground color.
                                comboBoxItem.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#1E1E1E")); // Set the item's background color.
                            }
                        }
                    }
                }
            };

            // Same container coloring as for the font sizes, applied to the font-family list; the
            // loop walks ItemsSource, so this relies on that list being supplied through
            // ItemsSource rather than Items, or the foreach meets a null collection.
            FontFamilyComboBox.ItemContainerGenerator.StatusChanged += (sender, e) =>
            {
                if (FontFamilyComboBox.ItemContainerGenerator.Status == GeneratorStatus.ContainersGenerated)
                {
                    // Access each ComboBoxItem and set its properties.
                    foreach (var item in FontFamilyComboBox.ItemsSource)
                    {
                        // The item-to-container lookup depends on each item in ItemsSource being
                        // the same object the generator wrapped.
                        var comboBoxItem = FontFamilyComboBox.ItemContainerGenerator.ContainerFromItem(item) as ComboBoxItem;
                        if (comboBoxItem != null)
                        {
                            if (Settings.Default.Theme == "0")
                            {
                                comboBoxItem.Foreground = new SolidColorBrush(Colors.Black); // Set the item's foreground color.
                                comboBoxItem.Background = new SolidColorBrush(Colors.White); // Set the item's background color.
                            }
                            else
                            {
                                comboBoxItem.Foreground = new SolidColorBrush(Colors.LightGray); // Set the item's foreground color.
                                comboBoxItem.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#1E1E1E")); // Set the item's background color.
                            }
                        }
                    }
                }
            };

            if (Settings.Default.Theme == "0")
            {
                // Values "0" and "1" are the exact strings stored in Settings.Default.Theme, and
                // "0" is what the palette checks above treat as light.
                ThemeComboBox.ItemsSource = new ObservableCollection<ComboOption>
                {
                    // Item 1.
                    new() { DisplayName = "ライト", Value = "0", 
                        Foreground = new SolidColorBrush(Colors.LightGray), Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#1E1E1E")) }, 

                    new() { DisplayName = "ダーク", Value = "1",
                        Foreground = new SolidColorBrush(Colors.LightGray), Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#1E1E1E")) },
                };
            }
            else
            {
                // Whatever brushes are given here, the theme combo's generated containers are
                // recolored by the handler below according to the current theme.
                ThemeComboBox.ItemsSource = new ObservableCollection<ComboOption>
                {
                    // Item 1.
                    new() { DisplayName = "ライト", Value = "0",
                        Foreground = new SolidColorBrush(Colors.Black), Background = new SolidColorBrush(Colors.White) }, 

                    new() { DisplayName = "ダーク", Value = "1",
                        Foreground = new SolidColorBrush(Colors.Black), Background = new SolidColorBrush(Colors.White) },
                };
            }

            // Third copy of the container-coloring handler; editing the palette means changing it
            // here, in the two handlers above and in both constructor branches.
            ThemeComboBox.ItemContainerGenerator.StatusChanged += (sender, e) =>
            {
                if (ThemeComboBox.ItemContainerGenerator.Status == GeneratorStatus.ContainersGenerated)
                {
                    // Access each ComboBoxItem and set its properties.
                    foreach (var item in ThemeComboBox.ItemsSource)
                    {
                        var comboBoxItem = ThemeComboBox.ItemContainerGenerator.ContainerFromItem(item) as ComboBoxItem;
                        if (comboBoxItem != null)
                        {
                            // Light containers get black on white, and every other theme value
                            // gets light gray on the dark background, matching the window
                            // branches.
                            if (Settings.Default.Theme == "0")
                            {
                                comboBoxItem.Foreground = new SolidColorBrush(Colors.Black); // Set the item's foreground color.
                                comboBoxItem.Background = new SolidColorBrush(Colors.White); // Set the item's background color.
                            }
                            else
                            {
                                comboBoxItem.Foreground = new SolidColorBrush(Colors.LightGray); // Set the item's foreground color.
                                comboBoxItem.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#1E1E1E")); // Set the item's background color.
                            }
                        }
                    }
                }
            };

            // Selects "ライト" or "ダーク" when the stored theme is "0" or "1"; any other stored string
            // leaves the combo empty, and the apply handler then keeps the stored theme unchanged.
            ThemeComboBox.SelectedValue = Settings.Default.Theme;
            ThemeComboBox.InvalidateVisual();
        }

        /// <summary>
        /// Copies every field into Settings.Default, then persists them with a single Save, so
        /// nothing is written if the handler throws before Save.
        /// </summary>
        private void ApplyButton_Click(object sender, RoutedEventArgs e)
        {
            // Save the text box values to the settings.
            Settings.Default.AppName = AppName.Text;

            // With no selection the font family is left untouched in both the text box and the
            // settings.
            if (FontFamilyComboBox.SelectedItem is not null)
            {
                // The chosen value is turned into a new FontFamily and applied to the caller's
                // text box right away.
                _textBox.FontFamily = new FontFamily(FontFamilyComboBox.SelectedValue.ToString());
                // The stored string is read back from the FontFamily just built, so settings and
                // text box hold the same family name.
                Settings.Default.FontFamily = _textBox.FontFamily.ToString();
            }

            // Reads the displayed text rather than SelectedValue. TryParse uses the current
            // culture; for "10" it yields 10.0, while empty text fails and leaves both the text
            // box and the stored size unchanged.
            if (double.TryParse(FontSizeComboBox.Text, out double fontSize))
            {
                _textBox.FontSize = fontSize;
                // Stored as a double, which the constructor turns back into a string to reselect
                // the matching item.
                Settings.Default.FontSize = fontSize;
            }
            
            // The theme is only written when an entry is selected, so a stored value with no
            // matching item survives an apply.
            if (ThemeComboBox.SelectedItem is not null)
            {
                Settings.Default.Theme = ThemeComboBox.SelectedValue.ToString();
            }
            
            // Text fields are copied unconditionally, so clearing a box stores an empty string.
            Settings.Default.ExtensionMenuName = ExtensionMenuName.Text;
            Settings.Default.ExtensionMenuAppPath = ExtensionMenuAppPath.Text;
            Settings.Default.ExtensionMenuAppParameter = ExtensionMenuAppParameter.Text;
            Settings.Default.StartupPath = StartupPath.Text;
            Settings.Default.StartupParameter = StartupParameter.Text;
            
            // Writes all the assigned values to the settings store in one step; values assigned
            // above live only in memory until this call.
            Settings.Default.Save();

            // Shown on every apply, whether or not the theme changed, asking the user to restart
            // so a theme change takes effect.
            MessageBox.Show("テーマを変更した場合、設定を反映させるために再起動してください！");

            // Closing right after saving means the window's own colors are never rebuilt with the
            // new theme.
            Close();
        }
    }

    /// <summary>
    /// Item type for the font-size and theme option lists; DisplayName is the visible text and
    /// Value is the string compared with stored settings.
    /// </summary>
    public class ComboOption
    {
        public string DisplayName { get; set; }
        public string Value { get; set; }
        /// <summary>
        /// Typed as object and settable only within the assembly, so only code such as the option
        /// lists above assigns it.
        /// </summary>
        public object Background { get; internal set; }
        /// <summary>
        /// Settable only within the assembly, like Background; the option lists above set it when
        /// they create each item.
        /// </summary>
        public SolidColorBrush Foreground { get; internal set; }
    }
}
