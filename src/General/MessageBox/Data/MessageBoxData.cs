/*
 * Texts for one message box: the caption, the body and the two button labels.
 */
namespace General.MessageBox.Data
{
    public class MessageBoxData
    {
        public string Caption { get; set; }
        public string Message { get; set; }
        public string ActionButtonText { get; set; }
        public string CancelButtonText { get; set; }
    }
}
