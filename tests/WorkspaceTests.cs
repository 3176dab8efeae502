/*
 * Runs xUnit tests on DockableWindowWorkspace through CountingWorkspace, a subclass that counts
 * activations. Each test drives a fresh form, Window menu and SandDockManager that the constructor
 * builds and Dispose tears down. The Show helper shows a control and then fetches its window from
 * the workspace's Windows map. MenuItem finds a Window-menu entry by its text. Placement is
 * checked through window.Parent, which is the docked Panel or floating Form the window sits in.
 * Test parallelization is off for the assembly, so the tests that check focus run one at a time.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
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
        /// <summary>
        /// xUnit makes a new instance for each test, so these fields give every test its own form,
        /// menu item and manager.
        /// </summary>
        private Form form = new Form();
        private ToolStripMenuItem windowMenu = new ToolStripMenuItem("Window");
        private SandDockManager manager = new SandDockManager();
        private CountingWorkspace workspace;

        /// <summary>
        /// DockSystemContainer is set before the workspace opens any window, because docked windows
        /// add their Panel to it and floating forms take its form as owner. The form is shown
        /// because a control in a hidden form cannot take focus, and several tests assert Focused.
        /// </summary>
        public WorkspaceTests()
        {
            MenuStrip menuStrip = new MenuStrip();
            menuStrip.Items.Add(windowMenu);
            form.Controls.Add(menuStrip);
            form.Size = new Size(800, 600);
            manager.DockSystemContainer = form;
            form.Show();
            workspace = new CountingWorkspace(manager, windowMenu);
        }

        public void Dispose()
        {
            // Disposing the form also disposes its child controls, the docked containers among
            // them.
            form.Dispose();
        }

        /// <summary>
        /// Only Title is set; every other setting keeps the default that
        /// SmartPartInfoStartsAtItsDefaultValueAttributes checks.
        /// </summary>
        private static DockableWindowSmartPartInfo Info(string title)
        {
            DockableWindowSmartPartInfo info = new DockableWindowSmartPartInfo();
            info.Title = title;
            return info;
        }

        /// <summary>
        /// The Windows indexer throws KeyNotFoundException when the control has no window, so a
        /// failed Show surfaces here instead of as a null.
        /// </summary>
        private DockableWindow Show(Control control, ISmartPartInfo info)
        {
            workspace.Show(control, info);
            return workspace.Windows[control];
        }

        /// <summary>
        /// Returns the first drop-down item whose text matches, or null when none does. The foreach
        /// cast expects every drop-down item to be a ToolStripMenuItem.
        /// </summary>
        private ToolStripMenuItem MenuItem(string title)
        {
            foreach (ToolStripMenuItem item in windowMenu.DropDownItems)
            {
                if (item.Text == title)
                    return item;
            }

            return null;
        }

        /// <summary>
        /// Counts the activations the workspace carries out.
        /// </summary>
        private class CountingWorkspace : DockableWindowWorkspace
        {
            /// <summary>
            /// Counts calls that reach OnActivate. Workspace.Activate makes such a call directly,
            /// and Show makes one for a part that is already shown.
            /// </summary>
            public int Activations;

            public CountingWorkspace(SandDockManager sandDockManager, ToolStripMenuItem windowMenu)
                : base(sandDockManager, windowMenu)
            {
            }

            protected override void OnActivate(Control smartPart)
            {
                Activations++;
                base.OnActivate(smartPart);
            }
        }

        /// <summary>
        /// A Button that implements IDockableSmartPart with a Guid fixed at construction, so the
        /// test can compare it with the window's Guid.
        /// </summary>
        private class DockablePart : Button, IDockableSmartPart
        {
            private Guid guid = Guid.NewGuid();

            public Guid Guid
            {
                get { return guid; }
            }
        }

        /// <summary>
        /// With a left dock only the 180 width is used and the zero height is ignored. The test
        /// checks the chain of containment: the control fills the window, the window sits in a
        /// left-docked container, and that container sits on the form. Description becomes the
        /// tooltip, and AllowFloat reaches DockingRules.
        /// </summary>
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

        /// <summary>
        /// Setting FloatingLocation away from the stub's (-1, -1) default makes OpenFloating place
        /// the form manually at (40, 50). Its owner is the main form because OpenFloating passes
        /// DockSystemContainer.FindForm() to Show.
        /// </summary>
        [Fact]
        public void OpenFloatingShowsWindowInFormAtFloatingLocationAndSize()
        {
            DockableWindowSmartPartInfo info = Info("Properties");
            info.OpenFloating = true;
            info.FloatingLocation = new Point(40, 50);
            info.FloatingSize = new Size(300, 200);

            DockableWindow window = Show(new Panel(), info);
            Form floating = (Form)window.Parent;

            Assert.Same(form, floating.Owner);
            Assert.Equal("Properties", floating.Text);
            Assert.Equal(new Point(40, 50), floating.Location);
            Assert.Equal(new Size(300, 200), floating.ClientSize);
            Assert.True(window.IsOpen);
        }

        /// <summary>
        /// HideOnLoad still places the window in its bottom container but leaves it closed and
        /// hidden. The drop-down is opened before Checked is read, so the check state is read as a
        /// user would see it. Clicking the item reopens the window in the same container, since
        /// Open shows the existing host and does not build a new one.
        /// </summary>
        [Fact]
        public void HideOnLoadPlacesWindowClosedAndMenuReopensItInPlace()
        {
            Button control = new Button();
            DockableWindowSmartPartInfo info = Info("Output");
            info.DockLocation = ContainerDockLocation.Bottom;
            info.HideOnLoad = true;

            DockableWindow window = Show(control, info);
            Control container = window.Parent;
            windowMenu.ShowDropDown();

            Assert.False(window.IsOpen);
            Assert.False(container.Visible);
            Assert.False(MenuItem("Output").Checked);

            MenuItem("Output").PerformClick();

            Assert.True(window.IsOpen);
            Assert.Same(container, window.Parent);
            Assert.True(control.Visible);
        }

        /// <summary>
        /// Clicking the item of an open window closes it, and only that item loses its check mark.
        /// A second click reopens the same window object.
        /// </summary>
        [Fact]
        public void WindowMenuChecksOpenWindowsAndClosesOrReopensThem()
        {
            Button first = new Button();
            DockableWindow firstWindow = Show(first, Info("First"));
            Show(new Button(), Info("Second"));

            MenuItem("First").PerformClick();
            windowMenu.ShowDropDown();

            Assert.False(firstWindow.IsOpen);
            Assert.False(first.Visible);
            Assert.False(MenuItem("First").Checked);
            Assert.True(MenuItem("Second").Checked);

            MenuItem("First").PerformClick();

            Assert.True(firstWindow.IsOpen);
            Assert.True(first.Visible);
        }

        /// <summary>
        /// Hide here acts on the window control itself, not on its container. Activate must make
        /// the window visible again, focus the control and record it as ActiveSmartPart.
        /// </summary>
        [Fact]
        public void ActivateShowsWindowAndFocusesControl()
        {
            Button first = new Button();
            DockableWindow firstWindow = Show(first, Info("First"));
            Show(new Button(), Info("Second"));
            firstWindow.Hide();

            workspace.Activate(first);

            Assert.True(firstWindow.Visible);
            Assert.True(first.Focused);
            Assert.Same(first, workspace.ActiveSmartPart);
        }

        /// <summary>
        /// Focusing the control raises Enter on its DockControl, and OnEnter reports that to the
        /// manager's DockControlActivated event, which makes the control active. The count check
        /// shows that Activate(second) runs OnActivate exactly once: the activation event raised
        /// when second takes focus must not lead back into another Activate.
        /// </summary>
        [Fact]
        public void FocusEnteringWindowMakesItsControlActiveWithoutLoopingBack()
        {
            Button first = new Button();
            Button second = new Button();
            Show(first, Info("First"));
            Show(second, Info("Second"));

            first.Focus();

            Assert.Same(first, workspace.ActiveSmartPart);

            int activations = workspace.Activations;
            workspace.Activate(second);

            Assert.Equal(activations + 1, workspace.Activations);
        }

        [Fact]
        public void HideHidesWindow()
        {
            Button control = new Button();
            DockableWindow window = Show(control, Info("Tasks"));

            workspace.Hide(control);

            Assert.False(window.Visible);
        }

        /// <summary>
        /// Close disposes the window but leaves the control undisposed and detached, so the control
        /// can be shown again in a new window. A second part titled "Tasks" is then shown and
        /// closed, and the remaining item still points at the first window. That means items are
        /// matched by the window in their Tag, not by title. The item is also removed after a
        /// rename.
        /// </summary>
        [Fact]
        public void CloseDropsWindowAndMenuItemAndKeepsControl()
        {
            Button control = new Button();
            DockableWindow window = Show(control, Info("Tasks"));

            workspace.Close(control);

            Assert.Empty(windowMenu.DropDownItems);
            Assert.Null(control.Parent);
            Assert.False(control.IsDisposed);
            Assert.True(window.IsDisposed);
            Assert.Empty(manager.GetDockControls());
            Assert.Empty(workspace.Windows);
            Assert.Empty(workspace.SmartParts);

            DockableWindow again = Show(control, Info("Tasks"));

            Assert.Same(again, control.Parent);
            Assert.True(again.IsOpen);

            Button other = new Button();
            Show(other, Info("Tasks"));
            workspace.Close(other);

            Assert.Same(again, ((ToolStripItem)Assert.Single(windowMenu.DropDownItems)).Tag);

            workspace.ApplySmartPartInfo(control, Info("Renamed"));
            workspace.Close(control);

            Assert.Empty(windowMenu.DropDownItems);
        }

        /// <summary>
        /// Disposing the control alone is enough to drop its window, menu item and entries.
        /// </summary>
        [Fact]
        public void DisposingShownControlClosesIt()
        {
            Button control = new Button();
            DockableWindow window = Show(control, Info("Tasks"));

            control.Dispose();

            Assert.Empty(windowMenu.DropDownItems);
            Assert.True(window.IsDisposed);
            Assert.Empty(workspace.Windows);
            Assert.Empty(workspace.SmartParts);
        }

        [Fact]
        public void ApplySmartPartInfoSetsWindowSettings()
        {
            Button control = new Button();
            DockableWindow window = Show(control, Info("Tasks"));
            DockableWindowSmartPartInfo info = Info("Renamed");
            info.AllowClose = false;
            info.TabText = "R";

            workspace.ApplySmartPartInfo(control, info);

            Assert.Equal("Renamed", window.Text);
            Assert.False(window.AllowClose);
            Assert.Equal("R", window.TabText);
        }

        /// <summary>
        /// Windows built directly on the manager are adopted on the next Show: the panel they hold
        /// maps to them and they are opened. The menu gets two items, one for the adopted window
        /// and one for the new button. A control nested inside an adopted panel reuses that window
        /// instead of getting a new one. The same holds for a window made after the workspace
        /// already exists.
        /// </summary>
        [Fact]
        public void WindowsMadeOnManagerAreAdoptedAndControlsInsideReuseThem()
        {
            Panel adopted = new Panel();
            Label nested = new Label();
            adopted.Controls.Add(nested);
            DockableWindow existing = new DockableWindow(manager, adopted, "Existing");
            DockableWindowSmartPartInfo info = Info("Other");
            info.OpenMethod = WindowOpenMethod.OnScreen;

            workspace.Show(new Button(), info);

            Assert.Same(existing, workspace.Windows[adopted]);
            Assert.Contains(adopted, workspace.SmartParts);
            Assert.True(existing.IsOpen);
            Assert.Equal(2, windowMenu.DropDownItems.Count);

            workspace.Show(nested);

            Assert.Same(existing, workspace.Windows[nested]);

            Panel later = new Panel();
            Label inside = new Label();
            later.Controls.Add(inside);
            DockableWindow laterWindow = new DockableWindow(manager, later, "Later");

            workspace.Show(inside, Info("Inside"));

            Assert.Same(laterWindow, workspace.Windows[inside]);
            Assert.Same(laterWindow, MenuItem("Inside").Tag);
        }

        /// <summary>
        /// A plain SmartPartInfo goes through ConvertFrom, which copies only Title and Description.
        /// Docking then falls back to the right side, and the control ends up focused. Show with no
        /// info starts from a new DockableWindowSmartPartInfo and also docks right.
        /// </summary>
        [Fact]
        public void PlainSmartPartInfoIsConvertedWithDefaultDocking()
        {
            Button control = new Button();
            SmartPartInfo info = new SmartPartInfo();
            info.Title = "Plain";
            info.Description = "Plain info";

            DockableWindow window = Show(control, info);

            Assert.Equal("Plain", window.Text);
            Assert.Equal("Plain info", window.ToolTipText);
            Assert.Equal(DockStyle.Right, window.Parent.Dock);
            Assert.True(control.Focused);

            Button bare = new Button();
            workspace.Show(bare);

            Assert.Equal(DockStyle.Right, workspace.Windows[bare].Parent.Dock);
        }

        /// <summary>
        /// The part's Guid becomes the window's Guid, and its string form becomes the window's
        /// Name.
        /// </summary>
        [Fact]
        public void DockableSmartPartGivesItsGuidToWindow()
        {
            DockablePart control = new DockablePart();

            DockableWindow window = Show(control, Info("Guid"));

            Assert.Equal(control.Guid, window.Guid);
            Assert.Equal(control.Guid.ToString(), window.Name);
        }

        /// <summary>
        /// Windows holds one entry per shown control, keyed by the control and valued by its parent
        /// window, and it reports itself read-only through IDictionary.
        /// </summary>
        [Fact]
        public void WindowsMapsEachShownControlToItsWindowReadOnly()
        {
            Button first = new Button();
            Button second = new Button();
            workspace.Show(first);
            workspace.Show(second);

            Assert.Equal(2, workspace.Windows.Count);
            Assert.Same(first.Parent, workspace.Windows[first]);
            Assert.Same(second.Parent, workspace.Windows[second]);
            Assert.True(((IDictionary<Control, DockableWindow>)workspace.Windows).IsReadOnly);
        }

        /// <summary>
        /// Worked example: FloatingSize (0, 200) on a 150x120 panel gives (150, 200), so the zero
        /// width is replaced and the 200 is used. Applying (260, 0) afterwards gives (260, 200), so
        /// the zero height keeps the 200 set before.
        /// </summary>
        [Fact]
        public void FloatingSizeZeroComponentKeepsWindowsOwn()
        {
            Panel control = new Panel();
            control.Size = new Size(150, 120);
            DockableWindowSmartPartInfo info = Info("Floating");
            info.FloatingSize = new Size(0, 200);

            DockableWindow window = Show(control, info);

            Assert.Equal(new Size(150, 200), window.FloatingSize);

            info.FloatingSize = new Size(260, 0);
            workspace.ApplySmartPartInfo(control, info);

            Assert.Equal(new Size(260, 200), window.FloatingSize);
        }

        /// <summary>
        /// The same info object is shown twice with new buttons. The zero width for a left dock
        /// leaves the width unchanged, and the zero height for a bottom dock leaves the height
        /// unchanged.
        /// </summary>
        [Fact]
        public void DockedContainerSizeZeroComponentLeavesThatSideAsItWas()
        {
            DockableWindowSmartPartInfo info = Info("Left");
            info.DockLocation = ContainerDockLocation.Left;
            int width = Show(new Button(), info).Parent.Width;
            info.DockedContainerSize = new Size(0, 50);

            Assert.Equal(width, Show(new Button(), info).Parent.Width);

            info = Info("Bottom");
            info.DockLocation = ContainerDockLocation.Bottom;
            int height = Show(new Button(), info).Parent.Height;
            info.DockedContainerSize = new Size(300, 0);

            Assert.Equal(height, Show(new Button(), info).Parent.Height);
        }

        /// <summary>
        /// Center maps to DockStyle.Fill, and each other location maps to the DockStyle of the same
        /// name. Across the three open methods, only OnScreenActivate leaves the control focused.
        /// </summary>
        [Fact]
        public void EachDockLocationAndOpenMethodLandsWhereItsNameSays()
        {
            ContainerDockLocation[] locations = { ContainerDockLocation.Left, ContainerDockLocation.Right, ContainerDockLocation.Top, ContainerDockLocation.Bottom, ContainerDockLocation.Center };
            DockStyle[] styles = { DockStyle.Left, DockStyle.Right, DockStyle.Top, DockStyle.Bottom, DockStyle.Fill };

            for (int i = 0; i < locations.Length; i++)
            {
                DockableWindowSmartPartInfo info = Info(locations[i].ToString());
                info.DockLocation = locations[i];
                Assert.Equal(styles[i], Show(new Button(), info).Parent.Dock);
            }

            foreach (WindowOpenMethod method in Enum.GetValues(typeof(WindowOpenMethod)))
            {
                Button control = new Button();
                DockableWindowSmartPartInfo info = Info(method.ToString());
                info.OpenMethod = method;
                Show(control, info);
                Assert.Equal(method == WindowOpenMethod.OnScreenActivate, control.Focused);
            }
        }

        /// <summary>
        /// Reads each property's DefaultValueAttribute through TypeDescriptor. Properties without
        /// the attribute are skipped.
        /// </summary>
        [Fact]
        public void SmartPartInfoStartsAtItsDefaultValueAttributes()
        {
            DockableWindowSmartPartInfo info = new DockableWindowSmartPartInfo();

            foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(info))
            {
                DefaultValueAttribute attribute = (DefaultValueAttribute)property.Attributes[typeof(DefaultValueAttribute)];

                if (attribute != null)
                    Assert.Equal(attribute.Value, property.GetValue(info));
            }
        }

        /// <summary>
        /// Activate on a control that was never shown throws instead of adding it to the workspace.
        /// </summary>
        [Fact]
        public void ActivateOfControlNeverShownThrowsKeyNotFound()
        {
            Assert.Throws<KeyNotFoundException>(() => workspace.Activate(new Button()));
        }
    }
}
