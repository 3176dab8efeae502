using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.SmartParts;
using TD.SandDock;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CabDockableWindowWorkspace.Tests
{
    /// <summary>
    /// Drives the workspace as a caller does: a shown Form with a Window menu in its MenuStrip and
    /// a SandDockManager docking into it.
    /// </summary>
    public class WorkspaceTests : IDisposable
    {
        private Form form = new Form();
        private ToolStripMenuItem windowMenu = new ToolStripMenuItem("Window");
        private SandDockManager manager = new SandDockManager();
        private DockableWindowWorkspace workspace;

        public WorkspaceTests()
        {
            MenuStrip menuStrip = new MenuStrip();
            menuStrip.Items.Add(windowMenu);
            form.Controls.Add(menuStrip);
            form.Size = new Size(800, 600);
            manager.DockSystemContainer = form;
            form.Show();
            workspace = new DockableWindowWorkspace(manager, windowMenu);
        }

        public void Dispose()
        {
            form.Dispose();
        }

        private static DockableWindowSmartPartInfo Info(string title)
        {
            DockableWindowSmartPartInfo info = new DockableWindowSmartPartInfo();
            info.Title = title;
            return info;
        }

        private DockableWindow Show(Control control, ISmartPartInfo info)
        {
            workspace.Show(control, info);
            return workspace.Windows[control];
        }

        private ToolStripMenuItem MenuItem(string title)
        {
            return (ToolStripMenuItem)windowMenu.DropDownItems[title];
        }

        [Fact]
        public void ShowDocksControlInWindowWithSettingsAndMenuItem()
        {
            Button control = new Button();
            DockableWindowSmartPartInfo info = Info("Tasks");
            info.Description = "Open tasks";
            info.DockLocation = ContainerDockLocation.Left;
            info.DockedContainerSize = new Size(180, 0);
            info.AllowFloat = false;

            DockableWindow window = Show(control, info);

            Assert.Same(window, control.Parent);
            Assert.Equal(DockStyle.Fill, control.Dock);
            Assert.Equal(DockStyle.Left, window.Parent.Dock);
            Assert.Same(form, window.Parent.Parent);
            Assert.Equal(180, window.Parent.Width);
            Assert.True(window.IsOpen);
            Assert.Equal("Tasks", window.Text);
            Assert.Equal("Open tasks", window.ToolTipText);
            Assert.False(window.DockingRules.AllowFloat);
            Assert.NotNull(MenuItem("Tasks"));
        }
    }
}
