using System;
using System.Reflection;
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace らくカレ
{
    /// <summary>
    /// AboutWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class AboutWindow : Window
    {
        public AboutWindow()
        {
            // This must run before anything else, because it creates the named controls such as
            // textVersion and AppGrid that the rest of the constructor writes to.
            InitializeComponent();

            // アセンブリ情報を取得
            Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
            AssemblyName assemblyName = assembly.GetName();
            // Version is nullable, so the null-conditional calls below pass null along instead of
            // throwing when no version is present.
            Version? version = assemblyName.Version;

            // コンソールに出力
            Console.WriteLine("アセンブリ名: " + assemblyName.Name);
            Console.WriteLine("バージョン: " + version?.ToString());

            textVersion.Text = version?.ToString();

            // アセンブリカスタム属性でタイトルを取得
            foreach (object attribute in assembly.GetCustomAttributes(false))
            {
                // タイトルを取得
                System.Reflection.AssemblyTitleAttribute? assemblyTitleAttribute
                    = attribute as System.Reflection.AssemblyTitleAttribute;
                // Each attribute is tried against every attribute type, and an object can match at
                // most one of them. A text block whose attribute is absent keeps whatever text the
                // XAML gave it.
                if (assemblyTitleAttribute != null)
                {
                    Console.WriteLine("タイトル: " + assemblyTitleAttribute.Title);
                    // The title attribute's presence triggers this assignment, but the text shown
                    // is the assembly's simple name; the title itself only reaches the console.
                    textAppName.Text = assemblyName.Name;
                }

                // 説明文を取得
                System.Reflection.AssemblyDescriptionAttribute? assemblyDescriptionAttribute
                    = attribute as AssemblyDescriptionAttribute;
                if (assemblyDescriptionAttribute != null)
                {
                    textDescription.Text = assemblyDescriptionAttribute.Description;
                }

                // 会社名を取得
                System.Reflection.AssemblyCompanyAttribute? assemblyCompanyAttribute
                    = attribute as AssemblyCompanyAttribute;
                if (assemblyCompanyAttribute != null)
                {
                    textCompanyName.Text = assemblyCompanyAttribute.Company;
                }

                // 製品を取得
                System.Reflection.AssemblyProductAttribute? assemblyProductAttribute
                    = attribute as AssemblyProductAttribute;
                if (assemblyProductAttribute != null)
                {
                    // The product name is only logged and is not shown in the window.
                    Console.WriteLine("製品: " + assemblyProductAttribute.Product);
                }

                // 著作権を取得
                System.Reflection.AssemblyCopyrightAttribute? assemblyCopyrightAttribute
                    = attribute as AssemblyCopyrightAttribute;
                if (assemblyCopyrightAttribute != null)
                {
                    textAuthor.Text = assemblyCopyrightAttribute.Copyright;
                }
            }

            // ダークモード対応
            if (Properties.Settings.Default.Theme == "0")
            {
                // ライトモード
                this.AppAboutWindow.Background = new SolidColorBrush(Colors.White);
                // Only the exact string "0" selects light mode. Any other stored value, including
                // an empty one, falls through to the dark branch.
                this.AppAboutWindow.Foreground = new SolidColorBrush(Colors.Black);
                AppGrid.Background = new SolidColorBrush(Colors.White);
                textAppName.Background = new SolidColorBrush(Colors.White);
                textAppName.Foreground = new SolidColorBrush(Colors.Black);
                textVersion.Background = new SolidColorBrush(Colors.White);
                textVersion.Foreground = new SolidColorBrush(Colors.Black);
                textAuthor.Background = new SolidColorBrush(Colors.White);
                textAuthor.Foreground = new SolidColorBrush(Colors.Black);
                textCompanyName.Background = new SolidColorBrush(Colors.White);
                textCompanyName.Foreground = new SolidColorBrush(Colors.Black);
                textDescription.Background = new SolidColorBrush(Colors.White);
                textDescription.Foreground = new SolidColorBrush(Colors.Black);
            }

            else
            {
                // ダークモード
                this.AppAboutWindow.Foreground = new SolidColorBrush(Colors.LightGray);
                // In dark mode the background and the window, grid and text blocks all get the
                // same #1E1E1E color, with light gray text. The colors are set per control here in
                // code.
                this.AppAboutWindow.Background
                    = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#1E1E1E"));
                AppGrid.Background
                    = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#1E1E1E"));
                textAppName.Background
                    = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#1E1E1E"));
                textAppName.Foreground = new SolidColorBrush(Colors.LightGray);
                textVersion.Background
                    = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#1E1E1E"));
                textVersion.Foreground = new SolidColorBrush(Colors.LightGray);
                textAuthor.Background
                    = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#1E1E1E"));
                textAuthor.Foreground = new SolidColorBrush(Colors.LightGray);
                textCompanyName.Background
                    = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#1E1E1E"));
                textCompanyName.Foreground = new SolidColorBrush(Colors.LightGray);
                textDescription.Background
                    = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#1E1E1E"));
                textDescription.Foreground = new SolidColorBrush(Colors.LightGray);
            }

        }

        // 閉じるボタンをクリックした場合
        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            // This closes only the About window; the rest of the application keeps running.
            this.Close(); // 終了
        }
    }
}
