/*
 * Stand-in for the DevExpress XtraMessageBox, which no package registry here serves: it shows the
 * same box with System.Windows.Forms.MessageBox.
 */
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public static class XtraMessageBox
    {
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, caption, buttons, icon);
        }
    }
}
