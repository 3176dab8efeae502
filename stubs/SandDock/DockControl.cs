// Stand-in for SandDock's DockControl, DockableWindow and DockingRules: only the members that
// CabDockableWindowWorkspace and its callers use. Docking is done with plain Windows Forms
// containers and forms; the drawing and dragging settings are only stored.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TD.SandDock
{
    public class DockingRules
    {
        public bool AllowDockBottom { get; set; }
        public bool AllowDockLeft { get; set; }
        public bool AllowDockRight { get; set; }
        public bool AllowDockTop { get; set; }
        public bool AllowTab { get; set; }
        public bool AllowFloat { get; set; }
    }

    /// <summary>
    /// A window that sits in a container of its own docked into the manager's control, or in a
    /// floating form of its own.
    /// </summary>
    public class DockControl : ContainerControl
    {
        /// <summary>
        /// Indexed by ContainerDockLocation.
        /// </summary>
        private static readonly DockStyle[] dockStyles = { DockStyle.None, DockStyle.Left, DockStyle.Right, DockStyle.Top, DockStyle.Bottom, DockStyle.Fill };

        private SandDockManager manager;
        private DockingRules dockingRules = new DockingRules();
        /// <summary>
        /// The docked container or floating form the window sits in; null until it is opened.
        /// </summary>
        private Control host;
        private bool isOpen;

        public event DockControlClosingEventHandler Closing;

        protected DockControl(SandDockManager manager, Control control, string text)
        {
            this.manager = manager;
            Guid = Guid.NewGuid();
            FloatingLocation = new Point(-1, -1);
            FloatingSize = new Size(250, 300);
            Text = text;
            Controls.Add(control);
            manager.dockControls.Add(this);
        }

        public string ToolTipText { get; set; }
        public bool AllowClose { get; set; }
        public bool AllowCollapse { get; set; }
        public bool Collapsed { get; set; }
        public bool ShowOptions { get; set; }
        public Image TabImage { get; set; }
        public string TabText { get; set; }
        public bool PersistState { get; set; }
        public Guid Guid { get; set; }
        public Point FloatingLocation { get; set; }
        public Size FloatingSize { get; set; }
        public DockControlCloseAction CloseAction { get; set; }

        public DockingRules DockingRules
        {
            get { return dockingRules; }
        }
        public bool IsOpen
        {
            get { return isOpen; }
        }

        public void OpenDocked(ContainerDockLocation dockLocation, WindowOpenMethod openMethod)
        {
            Panel container = new Panel();
            container.Dock = dockStyles[(int)dockLocation];
            SetHost(container);
            manager.DockSystemContainer.Controls.Add(container);

            // Docking lays out the front of the z-order last: the container docks inside the
            // form's own docked controls, and the Center containers fill what the sides leave.
            container.BringToFront();
            foreach (DockControl dockControl in manager.dockControls)
            {
                if (dockControl.Parent != null && dockControl.Parent.Dock == DockStyle.Fill)
                    dockControl.Parent.BringToFront();
            }

            isOpen = true;

            if (openMethod != WindowOpenMethod.OnScreen)
                BringToFront();
            if (openMethod == WindowOpenMethod.OnScreenActivate)
                Select();
        }
        public void OpenFloating()
        {
            Form form = new Form();
            form.Text = Text;
            form.ClientSize = FloatingSize;

            if (FloatingLocation != new Point(-1, -1))
            {
                form.StartPosition = FormStartPosition.Manual;
                form.Location = FloatingLocation;
            }

            form.FormClosing += new FormClosingEventHandler(FloatingForm_FormClosing);
            SetHost(form);
            form.Show(manager.DockSystemContainer.FindForm());
            isOpen = true;
        }
        /// <summary>
        /// Opens the window again where it was last.
        /// </summary>
        public void Open()
        {
            host.Show();
            isOpen = true;
        }
        public void Close()
        {
            if (Closing != null)
                Closing(this, new DockControlClosingEventArgs(this));

            isOpen = false;

            if (CloseAction == DockControlCloseAction.HideOnly)
                host.Hide();
            else
                Dispose();
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            manager.OnDockControlActivated(this);
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                manager.dockControls.Remove(this);
                SetHost(null);
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The user closing the floating form closes the window as Close does.
        /// </summary>
        private void FloatingForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Close();
            }
        }
        /// <summary>
        /// Moves the window into its new container or form, and disposes the one it leaves.
        /// </summary>
        private void SetHost(Control newHost)
        {
            Control oldHost = host;
            host = newHost;

            if (newHost != null)
            {
                Dock = DockStyle.Fill;
                newHost.Controls.Add(this);
            }
            else
                Parent = null;

            if (oldHost != null && !oldHost.Disposing)
                oldHost.Dispose();
        }
    }

    public class DockableWindow : DockControl
    {
        public DockableWindow(SandDockManager manager, Control control, string text)
            : base(manager, control, text)
        {
        }
    }
}
