// Stand-in for Microsoft.WindowsAPICodePack.Dialogs, which no package registry here serves:
// only the members MainWindow calls, handing on to System.Windows.Forms.FolderBrowserDialog.
using System.Windows.Forms;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public enum CommonFileDialogResult
    {
        Ok,
        Cancel
    }

    public class CommonOpenFileDialog
    {
        private string _title;

        /// <summary>
        /// Ignored in this stub, which always picks a folder, while the real dialog picks files
        /// unless this is true.
        /// </summary>
        public bool IsFolderPicker { get; set; }
        public string FileName { get; private set; }

        public CommonOpenFileDialog(string title)
        {
            this._title = title;
            this.FileName = "";
        }

        public CommonFileDialogResult ShowDialog()
        {
            using (var dialog = new FolderBrowserDialog())
            {
                dialog.Description = this._title;
                if (dialog.ShowDialog() != DialogResult.OK)
                    return CommonFileDialogResult.Cancel;
                this.FileName = dialog.SelectedPath;
                return CommonFileDialogResult.Ok;
            }
        }
    }
}
