// Stand-in for Microsoft.WindowsCE.Forms.InputPanel, the Pocket PC's soft keyboard (a device
// that is not to be had here). It keeps the geometry of the 240x320 screen that frmMain is laid
// out for: a 26 pixel title bar, a 26 pixel menu bar, and an 80 pixel panel just above the menu.
using System;
using System.Drawing;

namespace Microsoft.WindowsCE.Forms
{
    public class InputPanel
    {
        const int ScreenWidth = 240;
        const int ScreenHeight = 320;
        const int TitleBarHeight = 26;
        const int MenuBarHeight = 26;
        const int PanelHeight = 80;

        private bool enabled;

        public event EventHandler EnabledChanged;

        // True while the panel is up.
        public bool Enabled
        {
            get { return enabled; }
            set
            {
                if (enabled == value) return;
                enabled = value;
                if (EnabledChanged != null) EnabledChanged(this, EventArgs.Empty);
            }
        }

        public Rectangle Bounds
        {
            get { return new Rectangle(0, ScreenHeight - MenuBarHeight - PanelHeight, ScreenWidth, PanelHeight); }
        }

        // The desktop between the title bar and the menu bar, less the panel while it is up.
        public Rectangle VisibleDesktop
        {
            get
            {
                int height = ScreenHeight - TitleBarHeight - MenuBarHeight - (enabled ? PanelHeight : 0);
                return new Rectangle(0, TitleBarHeight, ScreenWidth, height);
            }
        }
    }
}
