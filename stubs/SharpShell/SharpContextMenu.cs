// Stand-in for the SharpShell library, which no registry here serves: only the members that
// PdfShellExtension uses, and GetMenu, the call through which the host (Explorer on Windows, the
// example program here) hands over the selected files and asks for the menu.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace SharpShell.Attributes
{
    public enum AssociationType
    {
        ClassOfExtension
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class COMServerAssociationAttribute : Attribute
    {
        public COMServerAssociationAttribute(AssociationType associationType, params string[] associations)
        {
        }
    }
}

namespace SharpShell.SharpContextMenu
{
    public abstract class SharpContextMenu
    {
        public IEnumerable<string> SelectedItemPaths { get; private set; }

        protected abstract bool CanShowMenu();

        protected abstract ContextMenuStrip CreateMenu();

        public ContextMenuStrip GetMenu(IEnumerable<string> selectedItemPaths)
        {
            SelectedItemPaths = selectedItemPaths;
            return CanShowMenu() ? CreateMenu() : null;
        }
    }
}
