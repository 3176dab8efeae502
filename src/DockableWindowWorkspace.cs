/*
 * Hosts CAB smart part controls inside SandDock DockableWindow panes and keeps a menu of items
 * that open and close those panes. Showing a part creates or reuses a pane, records it in the
 * windows dictionary, applies the settings, opens the pane, adds a menu item and watches the
 * control for disposal. Activate, Hide, Close and ApplySmartPartInfo look the pane up in that
 * dictionary by indexer, so the part must already have been shown. Most overrides first call
 * PopulateWindows, which once adopts panes already in the manager that the workspace does not
 * track yet. The fireActivatedFromWindow flag stops activation from bouncing back from SandDock
 * while the workspace itself activates a pane.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.BuilderStrategies;
using Microsoft.Practices.CompositeUI.Utility;
using Microsoft.Practices.CompositeUI.SmartParts;
using TD.SandDock;

namespace CabDockableWindowWorkspace
{
    /// <summary>
    /// Marker interface indicating a smart part
    /// can be dockable as an individual pane.
    /// </summary>
    public interface IDockableSmartPart
    {
        /// <summary>
        /// Returns unique identifier of the SmartPart.
        /// </summary>
        Guid Guid { get; }
    }

    /// <summary>
    /// The CAB base class drives the overrides below, and ConvertFrom turns any ISmartPartInfo into
    /// DockableWindowSmartPartInfo.
    /// </summary>
    public class DockableWindowWorkspace : Workspace<Control, DockableWindowSmartPartInfo>
    {
        #region Private Members

        private ToolStripMenuItem windowMenu;
        /// <summary>
        /// True only while PopulateWindows is showing an adopted control; PopulateWindows skips
        /// adoption while it is set.
        /// </summary>
        private bool populatingWindows;
        /// <summary>
        /// Makes PopulateWindows run once; it is set before the scan, so Show calls made during
        /// adoption re-enter PopulateWindows and return at once.
        /// </summary>
        private bool initialized;
        /// <summary>
        /// Keyed by smart part control; entries are added in GetOrCreateWindow and removed in
        /// OnClose.
        /// </summary>
        private Dictionary<Control, DockableWindow> windows = new Dictionary<Control, DockableWindow>();
        private SandDockManager sandDockManager;
        /// <summary>
        /// Cleared only during OnActivate so the DockControlActivated event that Show and
        /// BringToFront can raise does not call Activate again.
        /// </summary>
        private bool fireActivatedFromWindow = true;

        #endregion

        /// <summary>
        /// Constructor. Subscribes to the SandDockManager activation and window menu opening events.
        /// </summary>
        public DockableWindowWorkspace(SandDockManager sandDockManager, ToolStripMenuItem windowMenu)
        {
            this.sandDockManager = sandDockManager;
            this.sandDockManager.DockControlActivated += new DockControlEventHandler(SandDockManager_DockControlActivated);

            this.windowMenu = windowMenu;
            this.windowMenu.DropDownOpening += new EventHandler(OnDropDownOpening);

        }

        #region Exposed Properties

        [Browsable(false)]
        public ReadOnlyDictionary<Control, DockableWindow> Windows
        {
            get { return new ReadOnlyDictionary<Control, DockableWindow>(windows); }
        }

        #endregion
        #region Event Handlers

        /// <summary>
        /// Refreshes each item's check mark from its pane's IsOpen every time the menu opens; items
        /// without a DockableWindow tag are left alone.
        /// </summary>
        private void OnDropDownOpening(object sender, EventArgs e)
        {
            foreach (object item in ((ToolStripDropDownItem)sender).DropDownItems)
            {
                ToolStripMenuItem menu = item as ToolStripMenuItem;
                DockableWindow window = menu != null ? menu.Tag as DockableWindow : null;

                if (window != null)
                    menu.Checked = window.IsOpen;
            }
        }
        private void OnWindowMenuItemClick(object sender, EventArgs e)
        {
            DockableWindow window = (DockableWindow)((ToolStripMenuItem)sender).Tag;

            if (window.IsOpen)
                window.Close();
            else
            {
                window.Open();
                // The Closing handler hid the hosted control, so it has to be shown again after
                // reopening.
                window.Controls[0].Show();
            }
        }
        private void SandDockManager_DockControlActivated(object sender, DockControlEventArgs e)
        {
            DockableWindow window = e.DockControl as DockableWindow;

            if (window != null)
            {                
                Control smartPart = GetControlFromWindow(window);

                // Only a control shown in this workspace is activated. The ActiveSmartPart check and
                // the flag keep activation from looping between the workspace and SandDock.
                if (smartPart != null && windows.ContainsKey(smartPart) && fireActivatedFromWindow && ActiveSmartPart != smartPart)
                    Activate(smartPart);
            }
        }
        /// <summary>
        /// With CloseAction HideOnly the pane is only hidden, so the control stays registered and
        /// can be reopened from the menu.
        /// </summary>
        private void DockableWindow_Closing(object oSender, DockControlClosingEventArgs e)
        {
            DockableWindow window = (DockableWindow)e.DockControl;
            Control control = GetControlFromWindow(window);

            if (control != null)
                control.Hide();
        }

        #endregion
        #region Private Methods


        /// <summary>
        /// For example, an info FloatingSize of (0, 300) with a current window floating size of
        /// (250, 200) gives (250, 300).
        /// </summary>
        protected void SetWindowProperties(DockableWindow window, DockableWindowSmartPartInfo smartPartInfo)
        {
            window.Text = smartPartInfo.Title;
            window.ToolTipText = smartPartInfo.Description;
            window.AllowClose = smartPartInfo.AllowClose;
            window.AllowCollapse = smartPartInfo.AllowCollapse;
            window.DockingRules.AllowDockBottom = smartPartInfo.AllowDockBottom;
            window.DockingRules.AllowDockLeft = smartPartInfo.AllowDockLeft;
            window.DockingRules.AllowDockRight = smartPartInfo.AllowDockRight;
            window.DockingRules.AllowDockTop = smartPartInfo.AllowDockTop;
            window.DockingRules.AllowTab = smartPartInfo.AllowTab;
            window.DockingRules.AllowFloat = smartPartInfo.AllowFloat;
            window.Collapsed = smartPartInfo.Collapsed;
            window.ShowOptions = smartPartInfo.ShowOptions;
            window.TabImage = smartPartInfo.TabImage;
            window.TabText = smartPartInfo.TabText;
            window.FloatingLocation = smartPartInfo.FloatingLocation;
            window.PersistState = smartPartInfo.PersistState;

            int width = smartPartInfo.FloatingSize.Width == 0 ? window.FloatingSize.Width : smartPartInfo.FloatingSize.Width;
            int height = smartPartInfo.FloatingSize.Height == 0 ? window.FloatingSize.Height : smartPartInfo.FloatingSize.Height;

            window.FloatingSize = new Size(width, height);
        }
        private DockableWindow[] GetWindows()
        {
            List<DockableWindow> docks = new List<DockableWindow>();

            foreach (DockableWindow window in sandDockManager.GetDockControls())
            {
                docks.Add(window);
            }

            return docks.ToArray();
        }
        /// <summary>
        /// Walks up the control's parents to reuse a pane it already sits in; otherwise it wraps
        /// the control in a new pane.
        /// </summary>
        protected DockableWindow GetOrCreateWindow(Control smartPart)
        {
            DockableWindow window = null;

            for (Control control = smartPart.Parent; control != null; control = control.Parent)
            {
                window = control as DockableWindow;

                if (window != null)
                    break;
            }

            if (window == null)
            {
                //get current size before reparenting
                Size size = smartPart.Size;

                window = new DockableWindow(sandDockManager, smartPart, string.Empty);

                // For example, a 300x200 control floats at 300x200 unless the info's FloatingSize
                // overrides a component.
                if (size != Size.Empty)
                    window.FloatingSize = size;

                //set dock style to fill
                smartPart.Dock = DockStyle.Fill;
            }
         

            // Only the first registration sets the Guid and wires Closing, so a reused pane is not
            // subscribed twice.
            if (!windows.ContainsKey(smartPart))
            {
                windows.Add(smartPart, window);

                IDockableSmartPart dockableContent = smartPart as IDockableSmartPart;

                if (dockableContent != null)
                    window.Guid = dockableContent.Guid;

                // The Name is the menu item key that OnClose passes to RemoveByKey; without
                // IDockableSmartPart the pane keeps the Guid it already had.
                window.Name = window.Guid.ToString();
                WireUpWindow(window);

            }

            return window;
        }
        private void AddWindowsMenuItem(DockableWindow window)
        {
            // The menu item's text comes from the window's title and its key from the window's
            // Name; OnClose removes the item by that same key.
            ToolStripMenuItem item = new ToolStripMenuItem(window.Text);
            item.Tag = window;
            item.Name = window.Name;
            item.Click += new EventHandler(OnWindowMenuItemClick);
            windowMenu.DropDownItems.Add(item);
        }
        private void WireUpWindow(DockableWindow window)
        {
            // Closing hides the pane rather than disposing it, so it can be reopened from the
            // menu.
            window.CloseAction = DockControlCloseAction.HideOnly;
            window.Closing += new DockControlClosingEventHandler(DockableWindow_Closing);
        }
        private void RemoveEntry(Control smartPart)
        {
            windows.Remove(smartPart);
        }
        /// <summary>
        /// Adopts panes that exist in the manager, but not in windows, by showing their hosted
        /// control with a default settings object, which opens them docked on the right with
        /// OnScreenActivate.
        /// </summary>
        private void PopulateWindows()
        {
            if (initialized)
            {
                return;
            }

            initialized = true;

            DockableWindow[] docks = GetWindows();

            // A count mismatch is the cheap signal that at least one pane in the manager is not
            // tracked.
            if (!populatingWindows && windows.Count != docks.Length)
            {
                foreach (DockableWindow window in docks)
                {
                    if (!windows.ContainsValue(window))
                    {
                        Control control = GetControlFromWindow(window);

                        // Controls that CAB already lists as smart parts are skipped so they are
                        // not shown twice.
                        if (control != null && !SmartParts.Contains(control))
                        {
                            DockableWindowSmartPartInfo info = new DockableWindowSmartPartInfo();

                            populatingWindows = true;
                            try
                            {
                                Show(control, info);
                            }
                            finally
                            {
                                populatingWindows = false;
                            }

                        }
                    }
                }
            }
        }
        /// <summary>
        /// Controls that are not tracked, or were already closed, are ignored; OnClose removes this
        /// handler.
        /// </summary>
        private void ControlDisposed(object sender, EventArgs e)
        {
            Control control = sender as Control;

            if (control != null && windows.ContainsKey(control))
            {
                CloseInternal(control);
            }
        }
        /// <summary>
        /// The smart part is the pane's first child, because the DockableWindow constructor
        /// receives it as the content; an empty pane gives null.
        /// </summary>
        private Control GetControlFromWindow(DockableWindow window)
        {
            if (window.Controls.Count > 0)
                return window.Controls[0];

            return null;
        }
        private void ShowWindow(DockableWindow window, DockableWindowSmartPartInfo smartPartInfo)
        {
            // Properties are applied before opening so the open uses the current title, rules and
            // floating size.
            SetWindowProperties(window, smartPartInfo);

            if (smartPartInfo.OpenFloating)
                window.OpenFloating();
            else
            {
                window.OpenDocked(smartPartInfo.SandDockLocation, smartPartInfo.SandOpenMethod);

                // The parent is resized only after OpenDocked has placed the pane in its docked
                // container.
                if (smartPartInfo.DockedContainerSize.HasValue)
                {
                    Size containerSize = smartPartInfo.DockedContainerSize.Value;

                    if(containerSize.Height != 0)
                        window.Parent.Height = containerSize.Height;
                    if(containerSize.Width != 0)
                        window.Parent.Width = containerSize.Width;
                }
            }

            if (smartPartInfo.HideOnLoad)
            {
                window.Close();
            }
            else
            {
                window.BringToFront();
            }
        }
        #endregion
        #region Protected Members

        /// <summary>
        /// The finally block restores the flag even when the indexer throws for a part that was
        /// never shown.
        /// </summary>
        protected override void OnActivate(Control smartPart)
        {
            PopulateWindows();

            try
            {
                fireActivatedFromWindow = false;

                Control win = windows[smartPart];

                win.Show();
                win.BringToFront();
                smartPart.Focus();
            }
            finally
            {
                fireActivatedFromWindow = true;
            }
        }

        /// <summary>
        /// Only updates the pane's properties; it does not reopen, move or resize a docked
        /// container.
        /// </summary>
        protected override void OnApplySmartPartInfo(Control smartPart, DockableWindowSmartPartInfo smartPartInfo)
        {
            PopulateWindows();

            DockableWindow window = windows[smartPart];

            SetWindowProperties(window, smartPartInfo);

        }

        /// <summary>
        /// Disposed is unsubscribed first and the smart part is removed from the pane before the
        /// pane is disposed; a WinForms control disposes its child controls, so this order keeps
        /// the smart part alive and stops ControlDisposed from running during the close.
        /// </summary>
        protected override void OnClose(Control smartPart)
        {
            PopulateWindows();

            DockableWindow window = windows[smartPart];

            smartPart.Disposed -= new EventHandler(ControlDisposed);
            windowMenu.DropDownItems.RemoveByKey(window.Name);
            window.Controls.Remove(smartPart);
            window.Dispose();
            windows.Remove(smartPart);
        }

        /// <summary>
        /// Hides the pane, not the control, and does nothing when the control is already invisible.
        /// </summary>
        protected override void OnHide(Control smartPart)
        {
            if (smartPart.Visible)
            {
                PopulateWindows();
                windows[smartPart].Hide();
            }
        }

        protected override void OnShow(Control smartPart, DockableWindowSmartPartInfo smartPartInfo)
        {
            PopulateWindows();

            DockableWindow window = GetOrCreateWindow(smartPart);

            ShowWindow(window, smartPartInfo);
            AddWindowsMenuItem(window);

            smartPart.Show();
            // Disposing the smart part then runs ControlDisposed, which passes it to
            // CloseInternal.
            smartPart.Disposed += new EventHandler(ControlDisposed);
        }
        #endregion
        #region base override
        protected override DockableWindowSmartPartInfo ConvertFrom(ISmartPartInfo source)
        {
            return SmartPartInfo.ConvertTo<DockableWindowSmartPartInfo>(source);
        }

        #endregion
    }
}
