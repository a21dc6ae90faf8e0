/*
 * Adds a right-click menu entry for .pdf files in Windows Explorer that runs PdfSplitter on each
 * selected file with a 10 MB size cap and shows one message box listing any per-file failures.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using PdfSplitter;
using PdfShellExtension.Properties;
using SharpShell.Attributes;
using SharpShell.SharpContextMenu;
using System.Drawing;

namespace PdfShellExtension
{
    [ComVisible(true)]
    [COMServerAssociation(AssociationType.ClassOfExtension, ".pdf")]
    public class PdfShellExtension : SharpContextMenu
    {
        protected override Boolean CanShowMenu()
        {
            // Always true, so the entry appears for every .pdf selection, including several files
            // at once.
            return true;
        }

        protected override ContextMenuStrip CreateMenu()
        {
            Bitmap menuIcon = new Bitmap(Resources.menuicon);
            // The top-left pixel's color is taken as the background and made transparent across
            // the whole icon.
            menuIcon.MakeTransparent(menuIcon.GetPixel(0, 0));

            var menu = new ContextMenuStrip();
            var item1 = new ToolStripMenuItem()
            {
                Text = "Splits in bestanden van 10 MB",
                Image = menuIcon,
            };
            item1.Click += OnMenuSplitBy10MbClicked;
            menu.Items.Add(item1);

            return menu;
        }

        private void OnMenuSplitBy10MbClicked(object sender, EventArgs e)
        {
            SplitSelectedFilesByMB(10);
        }

        private void SplitSelectedFilesByMB(Int32 sizeMB)
        {
            var errors = new StringBuilder();
            errors.AppendLine(String.Format("Error summary:{0}", Environment.NewLine));
            // The header length marks the empty state: the summary is shown only if some file
            // appended an error beyond it.
            int headerLength = errors.Length;

            foreach (var filePath in SelectedItemPaths)
            {
                try
                {
                    using (PdfSplitter.PdfSplitter splitter = new PdfSplitter.PdfSplitter(filePath))
                    {
                        splitter.SetMaxFileSizeMB(sizeMB);
                        splitter.Verbose = false;
                        splitter.Split();
                    }
                }
                catch (Exception ex)
                {
                    // A failure on one file is recorded here and the loop goes on to the next
                    // selected file.
                    errors.AppendLine(String.Format("Error in {0}: {1}", filePath, ex.Message));
                    errors.AppendLine(Environment.NewLine);
                }
            }

            if (errors.Length > headerLength)
            {
                MessageBox.Show(errors.ToString());
            }
        }
    }
}
