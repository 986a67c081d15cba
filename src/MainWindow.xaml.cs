/*
 * Shows a month grid of day buttons for a Japanese calendar, with per-day text notes, holiday and
 * weekend colouring, and a message line. Notes live in the notes dictionary keyed by date. The
 * constructor loads them from the Notes application setting, click handlers edit them, and
 * UpdateCalendar rebuilds every cell from the dictionary and the current month after each change.
 * The dictionary is written back to the setting only by SaveNotesToSettings, which runs on close
 * and before text export. Plain-text and iCalendar import/export, window position, theme and an
 * optional external program launched at startup or from a menu all read from the same settings
 * object.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace らくカレ
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Any date inside the month being displayed. Only its Year and Month are used, and the
        /// arrow handlers step it by whole months.
        /// </summary>
        private DateTime currentMonth;
        /// <summary>
        /// Notes keyed by date at midnight. A date with no entry has no note, because blank notes
        /// are removed rather than stored.
        /// </summary>
        private Dictionary<DateTime, string> notes;

        public MainWindow()
        {
            InitializeComponent();

            // Title and window position come from settings, and OnClosed writes the position back,
            // so the window reopens where it was closed.
            AppMainWindow.Title = らくカレ.Properties.Settings.Default.AppName;
            this.Left = らくカレ.Properties.Settings.Default.Left;
            this.Top = らくカレ.Properties.Settings.Default.Top;

            currentMonth = DateTime.Today;
            notes = new Dictionary<DateTime, string>();

            // Notes must be loaded before the first UpdateCalendar, which reads them into the day
            // cells.
            LoadNotesFromSettings();
            UpdateCalendar();

            // With an empty name the menu keeps the header set in the markup.
            if (らくカレ.Properties.Settings.Default.ExtensionMenuName != "")
            {
                ExtensionMenu.Header = らくカレ.Properties.Settings.Default.ExtensionMenuName;
            }

            // Theme "0" selects the light colours and any other value selects the dark ones. Day
            // cells keep their own fixed colours in either theme.
            if (らくカレ.Properties.Settings.Default.Theme == "0")
            {
                AppMainWindow.Background = new SolidColorBrush(Colors.White);
                AppMainWindow.Foreground = new SolidColorBrush(Colors.Black);
                Menu.Background = new SolidColorBrush(Colors.White);
                Menu.Foreground = new SolidColorBrush(Colors.Black);
                MenuItemHeader.Background = new SolidColorBrush(Colors.White);
                MenuItemHeader.Foreground = new SolidColorBrush(Colors.Black);
                MoveButtons.Background = new SolidColorBrush(Colors.White);
            }
            else { 
                AppMainWindow.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#1E1E1E"));
                AppMainWindow.Foreground = new SolidColorBrush(Colors.LightGray);
                Menu.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#1E1E1E"));
                Menu.Foreground = new SolidColorBrush(Colors.LightGray);
                MenuItemHeader.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#1E1E1E"));
                MenuItemHeader.Foreground = new SolidColorBrush(Colors.LightGray);
                MoveButtons.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#1E1E1E"));
            }

            // When a startup program is configured, it is launched each time this window is
            // constructed, using the stored parameter string.
            if (らくカレ.Properties.Settings.Default.StartupPath != "") {
                string appPath = らくカレ.Properties.Settings.Default.StartupPath;
                string appPar = らくカレ.Properties.Settings.Default.StartupParameter;
                if (appPath == "") { return; }
                try
                {
                    // The working directory is switched to the program's folder so the program
                    // starts there, then set back once Process.Start returns. A failure only shows
                    // a message and does not stop the window from opening.
                    string originalDirectory = Environment.CurrentDirectory;
                    Environment.CurrentDirectory = Path.GetDirectoryName(appPath);
                    Process.Start(appPath, appPar);
                    Environment.CurrentDirectory = originalDirectory;
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Failed to open App: " + ex.Message);
                }
            }
        }

        private void PreviousMonth_Click(object sender, RoutedEventArgs e)
        {
            currentMonth = currentMonth.AddMonths(-1);
            UpdateCalendar();
        }

        private void NextMonth_Click(object sender, RoutedEventArgs e)
        {
            currentMonth = currentMonth.AddMonths(1);
            UpdateCalendar();
        }

        /// <summary>
        /// Rebuilds the whole grid on every call: it clears the children, adds blank cells, then
        /// adds one button per day. Every month change or note edit therefore redraws all cells.
        /// </summary>
        private void UpdateCalendar()
        {
            CalendarGrid.Children.Clear();
            MonthTextBlock.Text = currentMonth.ToString("yyyy年 MMMM", CultureInfo.GetCultureInfo("ja-JP"));

            var firstDayOfMonth = new DateTime(currentMonth.Year, currentMonth.Month, 1);
            // DayOfWeek counts Sunday as 0, so this many blank cells shift day 1 to its weekday
            // position. For March 2024 the 1st is a Friday, which gives 5 blanks.
            int startDay = (int)firstDayOfMonth.DayOfWeek;
            int daysInMonth = DateTime.DaysInMonth(currentMonth.Year, currentMonth.Month);

            // 空白セル（1日前の空白を追加）
            for (int i = 0; i < startDay; i++)
            {
                CalendarGrid.Children.Add(new TextBlock());
            }

            // 祝日リストを作成
            var holidays = new List<Holiday>
            {
                new Holiday { Date = new DateTime(currentMonth.Year, 1, 1), Remark = "元日" },
                new Holiday { Date = new DateTime(currentMonth.Year, 2, 11), Remark = "建国記念の日" },
                new Holiday { Date = new DateTime(currentMonth.Year, 2, 23), Remark = "天皇誕生日" },
                new Holiday { Date = new DateTime(currentMonth.Year, 3, (int)(20.8431 + 0.242194 * (currentMonth.Year - 1980)) - (currentMonth.Year - 1980) / 4), Remark = "春分の日" },
                new Holiday { Date = new DateTime(currentMonth.Year, 4, 29), Remark = "昭和の日" },
                new Holiday { Date = new DateTime(currentMonth.Year, 5, 3), Remark = "憲法記念日" },
                new Holiday { Date = new DateTime(currentMonth.Year, 5, 4), Remark = "みどりの日" },
                new Holiday { Date = new DateTime(currentMonth.Year, 5, 5), Remark = "こどもの日" },
                new Holiday { Date = GetNthMonday(currentMonth.Year, 7, 3), Remark = "海の日" },
                new Holiday { Date = new DateTime(currentMonth.Year, 8, 11), Remark = "山の日" },
                new Holiday { Date = GetNthMonday(currentMonth.Year, 9, 3), Remark = "敬老の日" },
                new Holiday { Date = new DateTime(currentMonth.Year, 9, (int)(23.2488 + 0.242194 * (currentMonth.Year - 1980)) - (currentMonth.Year - 1980) / 4), Remark = "秋分の日" },
                new Holiday { Date = GetNthMonday(currentMonth.Year, 10, 2), Remark = "スポーツの日" },
                new Holiday { Date = new DateTime(currentMonth.Year, 11, 3), Remark = "文化の日" },
                new Holiday { Date = new DateTime(currentMonth.Year, 11, 23), Remark = "勤労感謝の日" },
                new Holiday { Date = GetSecondMondayOfJanuary(currentMonth.Year), Remark = "成人の日" }
            };

            // The holiday list above is rebuilt for the displayed year on every call, so only that
            // year's dates can match. The spring and autumn days come from the arithmetic shown.
            // For 2024, 20.8431 + 0.242194 × 44 truncates to 31, minus 44 / 4 = 11, which gives
            // March 20; the autumn line gives 33 − 11, which is September 22.
            for (int day = 1; day <= daysInMonth; day++)
            {
                var currentDate = new DateTime(currentMonth.Year, currentMonth.Month, day);
                // Days without an entry get an empty note, which leaves the third line of the cell
                // empty.
                string note = notes.ContainsKey(currentDate) ? notes[currentDate] : "";

                // Default look for a weekday. The checks below overwrite these colours, and the
                // last matching check wins.
                var button = new Button
                {
                    Margin = new Thickness(1),
                    Background = Brushes.LightYellow,
                    Foreground = Brushes.Black,
                    VerticalAlignment = VerticalAlignment.Top,
                    Height = 80,Width = 80
                };

                // Only the first holiday with this exact date supplies the red caption. Substitute
                // holidays get the colouring but no caption.
                var holiday = holidays.FirstOrDefault(h => h.Date == currentDate);
                string holidayRemark = holiday != null ? holiday.Remark : "";

                // Each cell stacks three fixed-height lines: day number, holiday name, and the
                // note in the font family and size from settings.
                button.Content = new StackPanel
                {
                    VerticalAlignment = VerticalAlignment.Top,
                    Children =
                    {
                        new TextBlock { Text = day.ToString(), FontWeight = FontWeights.Bold, FontSize = 10, TextAlignment = TextAlignment.Center,VerticalAlignment = VerticalAlignment.Top,TextWrapping = TextWrapping.Wrap ,Height = 15,Margin = new Thickness(0, 0, 0, 0) },
                        new TextBlock { Text = holidayRemark, FontWeight = FontWeights.Bold, FontSize = 8, Foreground = Brushes.Red, TextAlignment = TextAlignment.Center,VerticalAlignment = VerticalAlignment.Top,TextWrapping = TextWrapping.Wrap,Height = 15,Margin = new Thickness(0, 0, 0, 0) },                       
                        new TextBlock { Text = string.IsNullOrWhiteSpace(note) ? "" : note, FontFamily= new FontFamily(らくカレ.Properties.Settings.Default.FontFamily), FontSize= らくカレ.Properties.Settings.Default.FontSize, Foreground = Brushes.Black,VerticalAlignment = VerticalAlignment.Top,TextAlignment = TextAlignment.Center,TextWrapping = TextWrapping.Wrap ,Height = 50,Margin = new Thickness(0, 0, 0, 0) }
                    }
                };

                // Order matters here. The Sunday, holiday and substitute checks come after the
                // Saturday check, so a Saturday holiday ends up pink with red text.
                if (currentDate.DayOfWeek == DayOfWeek.Saturday)
                {
                    button.Background = Brushes.LightBlue;
                    button.Foreground = Brushes.Blue;
                }

                if (currentDate.DayOfWeek == DayOfWeek.Sunday)
                {
                    button.Background = Brushes.LightPink;
                    button.Foreground = Brushes.Red;
                }

                if (holidays.Any(h => h.Date == currentDate))
                {
                    button.Background = Brushes.LightPink;
                    button.Foreground = Brushes.Red;
                }

                // Substitute days are judged only against the displayed year's list, so a holiday
                // in the previous year cannot make an early January day qualify.
                if (IsSubstituteHoliday(currentDate, holidays))
                {
                    button.Background = Brushes.LightPink;
                    button.Foreground = Brushes.Red;
                }

                // Today overrides only the background, so a Sunday or holiday that is today keeps
                // its red text on the highlight colour.
                if (currentMonth.Year == DateTime.Today.Year)
                    if (currentMonth.Month == DateTime.Today.Month)
                        if (day == DateTime.Today.Day)
                        {
                            button.Background = Brushes.GreenYellow;
                        }

                // currentDate is declared inside the loop, so each handler captures its own date
                // rather than the last one.
                button.Click += (sender, e) => DayButton_Click(currentDate);
                CalendarGrid.Children.Add(button);
            }

            // 今月のメッセージ
            DateTime today = DateTime.Today;
            // The message is chosen by today's month, not the displayed month, so paging through
            // months leaves it unchanged.
            string key = today.Month.ToString();
            var monthlyMessages = new Dictionary<string, string>
{
    { "1", "1日 年賀・初詣で  2日 初荷、初夢、書き始め  5日 小寒\r\n6日 官庁御用始め  7日 七草\r\n11日 鏡開き・蔵開き  17日 土用・防災ボランティアの日  20日 大寒" },
    { "2", "2日 節分・豆まき  3日 立春  14日 聖バレンタインデー" },
    { "3", "1日 全国火災予防運動 3日 ひな祭り、耳の日  7日 消防記念日  8日 国際女性デー  22日 放送記念日 23日 世界気象デー 25日 電気記念日" },
    { "4", "4/1 エイプリルフール" },
    { "5", "日本語検定の日、笑顔の日、ふたごの日、プロ野球の日\r\n八幡製鉄所が操業" },
    { "6", "海苔の日、抹茶の日" },
    { "7", "7/7 七夕" },
    { "8", "〒マークの日、御事始め、ニワトリの日" },
    { "9", "ホワイトデー" },
    { "10", "ハロウィン" },
    { "11", "七五三の祝い" },
    { "12", "クリスマス" }
};

            // Keys are month numbers without leading zeros, matching Month.ToString, for example
            // "3" for March.
            if (monthlyMessages.TryGetValue(key, out string monthlyMessage))
            {
                MessageArea.Text = monthlyMessage;
            }
            else
            {
                MessageArea.Text = "";
            }
        }

        /// <summary>
        /// Edits one day's note through a modal dialog prefilled with the existing text or an empty
        /// string. Cancelling leaves notes untouched. Confirming with blank or whitespace text
        /// deletes the entry; any other text replaces it. Changes stay in memory until
        /// SaveNotesToSettings runs.
        /// </summary>
        private void DayButton_Click(DateTime selectedDate)
        {
            var noteDialog = new NoteDialog(notes.ContainsKey(selectedDate) ? notes[selectedDate] : string.Empty);
            if (noteDialog.ShowDialog() == true)
            {
                string newNote = noteDialog.Note;
                if (string.IsNullOrWhiteSpace(newNote))
                {
                    notes.Remove(selectedDate);
                }
                else
                {
                    notes[selectedDate] = newNote;
                }

                // Redraws so the edited cell shows the new note.
                UpdateCalendar();
            }
        }

        /// <summary>
        /// Replaces the dictionary with the contents of the Notes setting, discarding any unsaved
        /// edits. ImportButton_Click relies on this to swap in a file's notes wholesale.
        /// </summary>
        private void LoadNotesFromSettings()
        {
            notes = new Dictionary<DateTime, string>();

            string savedNotes = らくカレ.Properties.Settings.Default.Notes;
            if (!string.IsNullOrEmpty(savedNotes))
            {
                // The format is one note per line, written as yyyy-MM-dd|text. Empty lines are
                // dropped.
                string[] lines = savedNotes.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var line in lines)
                {
                    // Limiting the split to 2 parts keeps any '|' inside the note text. Lines with
                    // no '|' or with an unparsable date are skipped without error, and if a date
                    // repeats, the later line wins.
                    string[] parts = line.Split('|', 2);
                    if (parts.Length == 2 && DateTime.TryParseExact(parts[0], "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date))
                    {
                        // Reverses the escaping done in SaveNotesToSettings, turning a backslash
                        // followed by n back into a line break.
                        notes[date] = parts[1].Replace("\\n", "\n");
                    }
                }
            }
        }

        private void SaveNotesToSettings()
        {

            string serializedNotes = string.Join("\n", notes.Select(note => $"{note.Key:yyyy-MM-dd}|{note.Value.Replace("\r", "").Replace("\n", "\\n")}"));

            らくカレ.Properties.Settings.Default.Notes = serializedNotes;
            // Save persists the setting immediately, not only at close.
            らくカレ.Properties.Settings.Default.Save();
        }

        /// <summary>
        /// The dialog is modal. Theme and title are read only in the constructor, but the note font
        /// is read on every UpdateCalendar, so font changes appear on the next redraw.
        /// </summary>
        private void SettingsButton_Click(object sender, RoutedEventArgs e)
        {
            var messageBox = new TextBox();
            var settingsWindow = new SettingsWindow(messageBox);
            settingsWindow.ShowDialog();
        }

        private void PrivacyPolicyButton_Click(object sender, RoutedEventArgs e)
        {
            var privacyPolicyWindow = new PrivacyPolicyWindow();
            privacyPolicyWindow.ShowDialog();
        }

        private void VersionInfoButton_Click(object sender, RoutedEventArgs e)
        {
            var aboutWindow = new AboutWindow();
            // Owner ties the about window to this window.
            aboutWindow.Owner = this;
            aboutWindow.ShowDialog();

        }

        private void ExitButton_Click(object sender, RoutedEventArgs e)
        {
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Saves notes and position after the base close handling. SaveNotesToSettings already
        /// calls Save, and the second Save stores the position.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            SaveNotesToSettings();
            らくカレ.Properties.Settings.Default.Left = this.Left;
            らくカレ.Properties.Settings.Default.Top = this.Top;
            らくカレ.Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Checks two cases against the given year's list. For a non-Sunday date, it walks back
        /// over consecutive holidays until it reaches a Sunday or a non-holiday; if it stops on a
        /// Sunday holiday, the date counts. In 2026, May 3 is a Sunday holiday and May 4 and 5 are
        /// holidays, so for May 6 the walk goes 5, 4, 3 and returns true.
        /// </summary>
        private bool IsSubstituteHoliday(DateTime date, List<Holiday> holidays)
        {
            if (date.DayOfWeek != DayOfWeek.Sunday)
            {
                var previousDay = date.AddDays(-1);
                while (previousDay.DayOfWeek != DayOfWeek.Sunday && holidays.Any(h => h.Date == previousDay))
                {
                    previousDay = previousDay.AddDays(-1);
                }
                if (holidays.Any(h => h.Date == previousDay) && previousDay.DayOfWeek == DayOfWeek.Sunday)
                {
                    return true;
                }
            }

            // Second case: a date right after a Saturday holiday returns true. Sundays reach this
            // check too, since they skip the first block.
            if (holidays.Any(h => h.Date == date.AddDays(-1)))
            {
                if (date.AddDays(-1).DayOfWeek == DayOfWeek.Saturday)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Finds the first Monday on or after 1 January and adds a week. For 2026, 1 January is a
        /// Thursday (4), so 1 − 4 = −3 wraps to 4, giving 5 January and then 12 January.
        /// </summary>
        private DateTime GetSecondMondayOfJanuary(int year)
        {
            DateTime firstDayOfJanuary = new DateTime(year, 1, 1);
            DayOfWeek firstDayOfWeek = firstDayOfJanuary.DayOfWeek;
            int daysUntilFirstMonday = (int)DayOfWeek.Monday - (int)firstDayOfWeek;
            if (daysUntilFirstMonday < 0)
            {
                daysUntilFirstMonday += 7;
            }
            return firstDayOfJanuary.AddDays(daysUntilFirstMonday + 7);
        }

        private DateTime GetNthMonday(int year, int month, int n)
        {
            DateTime firstDayOfMonth = new DateTime(year, month, 1);
            // Adding 7 before the modulo keeps the offset in 0–6 without a branch. July 2024
            // starts on a Monday, so the offset is 0, and n = 3 gives day 1 + 14, which is 15
            // July.
            int daysUntilFirstMonday = ((int)DayOfWeek.Monday - (int)firstDayOfMonth.DayOfWeek + 7) % 7;
            return firstDayOfMonth.AddDays(daysUntilFirstMonday + 7 * (n - 1));
        }

        /// <summary>
        /// Writes the Notes setting rather than the dictionary. Callers must run
        /// SaveNotesToSettings first, as ExportButton_Click does, or recent edits would be missing
        /// from the file.
        /// </summary>
        private void SaveNotesToFile()
        {
            var saveFileDialog = new SaveFileDialog
            {
                Title = "メモを保存",
                Filter = "テキストファイル (*.txt)|*.txt|すべてのファイル (*.*)|*.*",
                DefaultExt = "txt",
                FileName = "Notes.txt"
            };

            if (saveFileDialog.ShowDialog() == true)
            {
                try
                {
                    string serializedNotes = らくカレ.Properties.Settings.Default.Notes;
                    File.WriteAllText(saveFileDialog.FileName, serializedNotes);
                    MessageBox.Show("エクスポートが完了しました！", "成功", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                catch (Exception ex)
                {
                    MessageBox.Show($"エクスポートにエラーが発生しました:\n{ex.Message}", "エラー", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        /// <summary>
        /// The file's text becomes the Notes setting verbatim and is parsed by
        /// LoadNotesFromSettings, replacing every current note; lines not in that format are
        /// dropped. The setting is not saved here, but OnClosed saves the reloaded notes.
        /// </summary>
        private void ImportButton_Click(object sender, RoutedEventArgs e)
        {
            var openFileDialog = new OpenFileDialog
            {
                Title = "メモをインポート",
                Filter = "テキストファイル (*.txt)|*.txt|すべてのファイル (*.*)|*.*",
                DefaultExt = "txt"
            };

            if (openFileDialog.ShowDialog() == true)
            {
                try
                {
                    string fileContent = File.ReadAllText(openFileDialog.FileName);
                    らくカレ.Properties.Settings.Default.Notes = fileContent;
                    LoadNotesFromSettings();  
                    UpdateCalendar();  
                    MessageBox.Show("インポートが完了しました！", "成功", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                catch (Exception ex)
                {
                    MessageBox.Show($"インポート中にエラーが発生しました:\n{ex.Message}", "エラー", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        /// <summary>
        /// Writes each note as an event. DTSTART is the note's date at 00:00 with a Z suffix, and
        /// SUMMARY uses the same newline escaping as the settings format. Nothing is written if the
        /// dialog is cancelled.
        /// </summary>
        private void ExportToICalendar()
        {
            var saveDialog = new SaveFileDialog
            {
                Filter = "iCalendar Files (*.ics)|*.ics",
                Title = "エクスポート"
            };

            if (saveDialog.ShowDialog() == true)
            {
                StringBuilder Calendar = new StringBuilder();
                Calendar.AppendLine("BEGIN:VCALENDAR");
                Calendar.AppendLine("VERSION:2.0");
                Calendar.AppendLine("PRODID:-//Mironex//Calendar App//EN");

                foreach (var note in notes)
                {
                    Calendar.AppendLine("BEGIN:VEVENT");
                    Calendar.AppendLine($"DTSTART:{note.Key:yyyyMMdd}T000000Z");
                    Calendar.AppendLine($"SUMMARY:{note.Value.Replace("\r", "").Replace("\n", "\\n")}");
                    Calendar.AppendLine("END:VEVENT");
                }

                Calendar.AppendLine("END:VCALENDAR");

                File.WriteAllText(saveDialog.FileName, Calendar.ToString(), Encoding.UTF8);
                MessageBox.Show("エクスポート完了", "成功", MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }

        /// <summary>
        /// Merges events into the existing notes instead of replacing them, overwriting any date
        /// already present. For each line, BEGIN resets the pending event, DTSTART reads the eight
        /// digits after the colon, and SUMMARY unescapes \n. END stores the event only if a date
        /// was parsed.
        /// </summary>
        private void ImportFromICalendar()
        {
            var openDialog = new OpenFileDialog
            {
                Filter = "iCalendar Files (*.ics)|*.ics",
                Title = "インポート"
            };

            if (openDialog.ShowDialog() == true)
            {
                var lines = File.ReadAllLines(openDialog.FileName);
                DateTime? currentDate = null;
                string currentSummary = "";

                foreach (var line in lines)
                {
                    if (line.StartsWith("BEGIN:VEVENT"))
                    {
                        currentDate = null;
                        currentSummary = "";
                    }
                    else if (line.StartsWith("DTSTART:"))
                    {
                        // Only the exact DTSTART: prefix matches, so a date written with
                        // parameters, such as DTSTART;VALUE=DATE:, is not read and that event is
                        // dropped.
                        if (DateTime.TryParseExact(line.Substring(8, 8), "yyyyMMdd", null, DateTimeStyles.None, out DateTime date))
                        {
                            currentDate = date;
                        }
                    }
                    else if (line.StartsWith("SUMMARY:"))
                    {
                        currentSummary = line.Substring(8).Replace("\\n", "\n");
                    }
                    else if (line.StartsWith("END:VEVENT") && currentDate.HasValue)
                    {
                        // An event with no SUMMARY line is stored with an empty note, which shows
                        // as an empty cell.
                        notes[currentDate.Value] = currentSummary;
                    }
                }

                MessageBox.Show("インポート完了", "成功", MessageBoxButton.OK, MessageBoxImage.Information);
                // Imported notes reach the setting only when SaveNotesToSettings runs, at close or
                // on text export.
                UpdateCalendar();
            }
        }
        /// <summary>
        /// Copies the dictionary into the setting before SaveNotesToFile reads it.
        /// </summary>
        private void ExportButton_Click(object sender, RoutedEventArgs e)
        {
            SaveNotesToSettings();
            SaveNotesToFile();
        }
        private void ImportICalendarButton_Click(object sender,RoutedEventArgs e)
        {
            ImportFromICalendar();
        }
        private void ExportICalendarButton_Click(object sender,RoutedEventArgs e)
        {
            ExportToICalendar();
        }

        /// <summary>
        /// Launches the configured extension program with its parameter string, and does nothing
        /// when no path is set. As with the startup launch in the constructor, the working
        /// directory is switched to the program's folder around the launch.
        /// </summary>
        private void ExtensionMenuButton_Click(object sender, RoutedEventArgs e)
        {
            string appPath = らくカレ.Properties.Settings.Default.ExtensionMenuAppPath;
            string appPar = らくカレ.Properties.Settings.Default.ExtensionMenuAppParameter;
            if (appPath == "") { return; }
            try
            {
                string originalDirectory = Environment.CurrentDirectory;
                Environment.CurrentDirectory = Path.GetDirectoryName(appPath);
                Process.Start(appPath, appPar);
                Environment.CurrentDirectory = originalDirectory;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to open App: " + ex.Message);
            }
        }
    }

    /// <summary>
    /// A plain date and caption pair. Dates are built without a time, so they compare equal to the
    /// day-cell dates at midnight.
    /// </summary>
    public class Holiday
    {
        public DateTime Date { get; set; }
        public string Remark { get; set; }
    }
}
