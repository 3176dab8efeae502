/*
 * Holds the per-smart-part settings that the docking workspace applies when it puts a control into
 * a SandDock pane. The two enums mirror SandDock enums and are converted to them by a plain
 * numeric cast. The settings class keeps every option in a field whose initializer is its default.
 * SetWindowProperties copies most of these options onto a DockableWindow each time a part is shown
 * or its info is reapplied. OpenFloating, DockLocation, OpenMethod, HideOnLoad and
 * DockedContainerSize are read only in ShowWindow, when a window is opened.
 */
using System.ComponentModel;
using System.Drawing;
using Microsoft.Practices.CompositeUI.SmartParts;
using TD.SandDock;

namespace CabDockableWindowWorkspace
{
    /// <summary>
    /// SandDockLocation converts these members by integer cast, so each value must equal the
    /// matching TD.SandDock.ContainerDockLocation value; renumbering one changes where windows
    /// dock.
    /// </summary>
    public enum ContainerDockLocation
    {
        /// <summary>
        /// Docked on the left side of the docking area.
        /// </summary>
        Left = 1,
        /// <summary>
        /// Docked on the right side of the docking area.
        /// </summary>
        Right = 2,
        /// <summary>
        /// Docked at the top of the docking area.
        /// </summary>
        Top = 3,
        /// <summary>
        /// Docked at the bottom of the docking area.
        /// </summary>
        Bottom = 4,
        /// <summary>
        /// Docked in the center of the docking area
        /// </summary>
        Center = 5
    }
    /// <summary>
    /// Converted to TD.SandDock.WindowOpenMethod by integer cast in SandOpenMethod and used only
    /// when a window opens docked, not floating.
    /// </summary>
    public enum WindowOpenMethod
    {
        OnScreen = 1,
        OnScreenSelect = 2,
        OnScreenActivate = 3
    }

    /// <summary>
    /// The field initializers are the defaults and must agree with the DefaultValue attributes,
    /// which the designer uses to decide what to reset and serialize.
    /// </summary>
    public class DockableWindowSmartPartInfo : SmartPartInfo
    {
        bool _bAllowClose = true;
        bool _bAllowCollapse = true;
        bool _bAllowDockBottom = true;
        bool _bAllowDockLeft = true;
        bool _bAllowDockRight = true;
        bool _bAllowDockTop = true;
        bool _bAllowTab = false;
        bool _bAllowFloat = true;
        bool _bCollapsed = false;
        bool _bShowOptions = true;
        bool _bOpenFloating = false;
        string _sTabText = string.Empty;
        Image _tabImage = null;
        /// <summary>
        /// Copied as is to window.FloatingLocation; SetWindowProperties does not special-case this
        /// default.
        /// </summary>
        Point _floatingLocation = new Point(-1, -1);
        /// <summary>
        /// A zero width or height keeps the window's current floating width or height instead of
        /// overwriting it.
        /// </summary>
        Size _floatingSize = Size.Empty;
        bool _bPersistState = true;
        ContainerDockLocation _dockLocation = ContainerDockLocation.Right;
        WindowOpenMethod _openMethod = WindowOpenMethod.OnScreenActivate;
        bool _hideOnLoad = false;
        /// <summary>
        /// Null leaves the docked container at the size SandDock gives it.
        /// </summary>
        Size? _dockedContainerSize;

        public DockableWindowSmartPartInfo()
        {
        }

        [DefaultValue(true), Category("Docking")]
        public bool AllowClose
        {
            get { return _bAllowClose; }
            set { _bAllowClose = value; }
        }
        [DefaultValue(true), Category("Docking")]
        public bool AllowCollapse
        {
            get { return _bAllowCollapse; }
            set { _bAllowCollapse = value; }
        }
        [DefaultValue(true), Category("Docking")]
        public bool AllowDockBottom
        {
            get { return _bAllowDockBottom; }
            set { _bAllowDockBottom = value; }
        }
        [DefaultValue(true), Category("Docking")]
        public bool AllowDockLeft
        {
            get { return _bAllowDockLeft; }
            set { _bAllowDockLeft = value; }
        }
        [DefaultValue(true), Category("Docking")]
        public bool AllowDockRight
        {
            get { return _bAllowDockRight; }
            set { _bAllowDockRight = value; }
        }
        [DefaultValue(true), Category("Docking")]
        public bool AllowDockTop
        {
            get { return _bAllowDockTop; }
            set { _bAllowDockTop = value; }
        }
        [DefaultValue(false), Category("Docking")]
        public bool AllowTab
        {
            get { return _bAllowTab; }
            set { _bAllowTab = value; }
        }

        [DefaultValue(true), Category("Docking")]
        public bool AllowFloat
        {
            get { return _bAllowFloat; }
            set { _bAllowFloat = value; }
        }
        /// <summary>
        /// Hidden from the designer and never serialized, yet still copied to window.Collapsed on
        /// every SetWindowProperties call.
        /// </summary>
        [DefaultValue(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
         Browsable(false)]
        public bool Collapsed
        {
            get { return _bCollapsed; }
            set { _bCollapsed = value; }
        }
        [DefaultValue(true), Category("Appearance")]
        public bool ShowOptions
        {
            get { return _bShowOptions; }
            set { _bShowOptions = value; }
        }
        
        [DefaultValue(typeof(Image), null), AmbientValue(typeof(Image), null),  Category("Appearance")]
        public Image TabImage
        {
            get { return _tabImage; }
            set { _tabImage = value; }
        }
        /// <summary>
        /// Has no DefaultValue attribute, so the designer always treats the initial empty string as
        /// a set value.
        /// </summary>
        [Localizable(true), Category("Appearance")]
        public string TabText
        {
            get { return _sTabText; }
            set { _sTabText = value; }
        }
        [DefaultValue(typeof(Point), "-1, -1"), Browsable(false)]
        public Point FloatingLocation
        {
            get { return _floatingLocation; }
            set { _floatingLocation = value; }
        }

        [DefaultValue(typeof(Size), "0, 0"), Category("Layout")]
        public Size FloatingSize
        {
            get { return _floatingSize; }
            set { _floatingSize = value; }
        }

        /// <summary>
        /// When true, ShowWindow calls OpenFloating and ignores DockLocation, OpenMethod and
        /// DockedContainerSize.
        /// </summary>
        [DefaultValue(false), Category("Layout")]
        public bool OpenFloating
        {
            get { return _bOpenFloating; }
            set { _bOpenFloating = value; }
        }

        [DefaultValue(typeof(ContainerDockLocation), "Right"), Category("Layout")]
        public ContainerDockLocation DockLocation
        {
            get { return _dockLocation; }
            set { _dockLocation = value; }
        }

        [DefaultValue(typeof(WindowOpenMethod), "OnScreenActivate"), Category("Layout")]
        public WindowOpenMethod OpenMethod
        {
            get { return _openMethod; }
            set { _openMethod = value; }
        }

        /// <summary>
        /// Copied to window.PersistState by SetWindowProperties.
        /// </summary>
        [DefaultValue(true), Category("Behavior")]
        public bool PersistState
        {
            get
            {
                return _bPersistState;
            }
            set
            {
                _bPersistState = value;
            }
        }

        /// <summary>
        /// For example, DockLocation Top (3) becomes whatever SandDock member has the value 3.
        /// </summary>
        [Browsable(false)]
        internal TD.SandDock.ContainerDockLocation SandDockLocation
        {
            get
            {
                return (TD.SandDock.ContainerDockLocation)DockLocation;
            }
        }

        [Browsable(false)]
        internal TD.SandDock.WindowOpenMethod SandOpenMethod
        {
            get
            {
                return (TD.SandDock.WindowOpenMethod)OpenMethod;
            }
        }

        /// <summary>
        /// When true, ShowWindow opens the window and closes it again at once; the close action is
        /// HideOnly, so the window stays registered and keeps its menu item.
        /// </summary>
        public bool HideOnLoad
        {
            get
            {
                return _hideOnLoad;
            }
            set
            {
                _hideOnLoad = value;
            }
        }


        /// <summary>
        /// Applied to the docked window's parent after OpenDocked, and a zero component is skipped;
        /// for example, new Size(0, 250) sets only the parent's height to 250.
        /// </summary>
        public Size? DockedContainerSize
        {
            get
            {
                return _dockedContainerSize;
            }
            set
            {
                _dockedContainerSize = value;
            }
        }
    }
}
