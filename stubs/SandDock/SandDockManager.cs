// Stand-in for SandDock's SandDockManager, its events and enums: only the members that
// CabDockableWindowWorkspace and its callers use, docking with plain Windows Forms containers.
using System.Collections.Generic;
using System.Windows.Forms;

namespace TD.SandDock
{
    public enum ContainerDockLocation
    {
        Left = 1,
        Right = 2,
        Top = 3,
        Bottom = 4,
        Center = 5
    }
    public enum WindowOpenMethod
    {
        OnScreen = 1,
        OnScreenSelect = 2,
        OnScreenActivate = 3
    }
    public enum DockControlCloseAction
    {
        Dispose,
        HideOnly
    }

    public class DockControlEventArgs : System.EventArgs
    {
        private DockControl dockControl;

        public DockControlEventArgs(DockControl dockControl)
        {
            this.dockControl = dockControl;
        }

        public DockControl DockControl
        {
            get { return dockControl; }
        }
    }
    public class DockControlClosingEventArgs : DockControlEventArgs
    {
        public DockControlClosingEventArgs(DockControl dockControl)
            : base(dockControl)
        {
        }
    }
    public delegate void DockControlEventHandler(object sender, DockControlEventArgs e);
    public delegate void DockControlClosingEventHandler(object sender, DockControlClosingEventArgs e);

    /// <summary>
    /// Keeps the windows made on it and docks them into DockSystemContainer.
    /// </summary>
    public class SandDockManager
    {
        internal List<DockControl> dockControls = new List<DockControl>();
        private Control dockSystemContainer;

        public event DockControlEventHandler DockControlActivated;

        public Control DockSystemContainer
        {
            get { return dockSystemContainer; }
            set { dockSystemContainer = value; }
        }

        /// <summary>
        /// Every window made on this manager and not disposed.
        /// </summary>
        public DockControl[] GetDockControls()
        {
            return dockControls.ToArray();
        }

        internal void OnDockControlActivated(DockControl dockControl)
        {
            if (DockControlActivated != null)
                DockControlActivated(this, new DockControlEventArgs(dockControl));
        }
    }
}
