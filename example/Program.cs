// Example host: does Explorer's part for the .pdf context menu, which can't run here. It hands the
// files named on the command line to the extension, prints the menu entry and clicks it.
using System;
using System.Windows.Forms;

namespace PdfShellExtensionExample
{
    class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            ContextMenuStrip menu = new PdfShellExtension.PdfShellExtension().GetMenu(args);
            ToolStripItem item = menu.Items[0];
            Console.WriteLine(item.Text);
            item.PerformClick();
        }
    }
}
