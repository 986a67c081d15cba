/*
 * Edits a text note in a dialog: the existing note prefills the text box, and only the OK handler
 * copies the text into Note and sets DialogResult true.
 */
using System.Windows;
using System.Windows.Controls;

namespace らくカレ
{
    public partial class NoteDialog : Window
    {
        /// <summary>
        /// Stays null after Cancel, because only the OK handler assigns it.
        /// </summary>
        public string Note { get; private set; }

        public NoteDialog(string existingNote = "")
        {
            InitializeComponent();
            NoteTextBox.Focus();
            NoteTextBox.Text = existingNote;
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            Note = NoteTextBox.Text;
            DialogResult = true;
            Close();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
    }
}
