/*
 * Builds a main form with a Window menu and docks a SandDockManager into it. A
 * DockableWindowWorkspace gets that manager and menu, and four labelled panes are shown through it
 * with different DockableWindowSmartPartInfo settings. The message loop then runs. ShowPane wraps
 * each title in a new Label, so each call shows a new smart part instead of re-applying settings
 * to one already shown.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TD.SandDock;

namespace CabDockableWindowWorkspace.Example
{
    /// <summary>
    /// A main form with a Window menu, and a few panes shown in a DockableWindowWorkspace on it.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            Form form = new Form();
            form.Text = "Dockable window workspace";
            form.Size = new Size(900, 600);
            MenuStrip menuStrip = new MenuStrip();
            ToolStripMenuItem windowMenu = new ToolStripMenuItem("Window");
            menuStrip.Items.Add(windowMenu);
            form.Controls.Add(menuStrip);
            form.MainMenuStrip = menuStrip;
            form.Show();

            // DockSystemContainer is set before any pane is shown, since docked panes add their
            // containers to it and floating panes are owned by its form.
            SandDockManager manager = new SandDockManager();
            manager.DockSystemContainer = form;
            DockableWindowWorkspace workspace = new DockableWindowWorkspace(manager, windowMenu);

            DockableWindowSmartPartInfo info = new DockableWindowSmartPartInfo();
            info.Title = "Explorer: docked left, 220 wide";
            info.DockLocation = ContainerDockLocation.Left;
            // Only the width counts for a left dock; a zero component leaves that side of the
            // container as it was.
            info.DockedContainerSize = new Size(220, 0);
            ShowPane(workspace, info);

            // A fresh info for each pane, so settings such as DockLocation or OpenFloating do not
            // carry over from the previous pane.
            info = new DockableWindowSmartPartInfo();
            info.Title = "Output: docked at the bottom";
            info.DockLocation = ContainerDockLocation.Bottom;
            ShowPane(workspace, info);

            info = new DockableWindowSmartPartInfo();
            info.Title = "Properties: floating";
            info.OpenFloating = true;
            info.FloatingLocation = new Point(560, 120);
            info.FloatingSize = new Size(260, 180);
            ShowPane(workspace, info);

            info = new DockableWindowSmartPartInfo();
            info.Title = "Notes: docked right, hidden until opened from the Window menu";
            info.HideOnLoad = true;
            ShowPane(workspace, info);

            Application.Run(form);
        }

        /// <summary>
        /// Shows a pane that names itself by the title.
        /// </summary>
        private static void ShowPane(DockableWindowWorkspace workspace, DockableWindowSmartPartInfo info)
        {
            Label pane = new Label();
            pane.Text = info.Title;
            pane.BorderStyle = BorderStyle.FixedSingle;
            workspace.Show(pane, info);
        }
    }
}
