using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace KSSB
{
    public class KeyStatusStatusBar : System.Windows.Forms.StatusBar
    {
        private System.Windows.Forms.StatusBarPanel CapsLockPanel = null;
        private System.Windows.Forms.StatusBarPanel NumLockPanel = null;
        private System.Windows.Forms.StatusBarPanel MessagePanel;

        /// <summary>
        /// The low-order bit of the returned state is the toggle bit for lock keys; the high-order
        /// bit is set while the key is held down.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "GetKeyState", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Auto)]         public static extern short GetKeyState(int keyCode); 
        
        /// <summary>
        /// Text is redirected to the message panel, so setting it never touches the key-status
        /// panels.
        /// </summary>
        public override string Text
        {
            get
            {
                return MessagePanel.Text;
            }
            set
            {
                MessagePanel.Text = value;
            }
        }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Panels are added message first, then caps, then num, so the message panel is always
        /// leftmost. A lock panel field stays null when its flag is false, which OnIdle relies on.
        /// </summary>
        public KeyStatusStatusBar(bool CapsLock, bool NumLock)
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            MessagePanel = new System.Windows.Forms.StatusBarPanel();

            if (CapsLock) {
                CapsLockPanel = new System.Windows.Forms.StatusBarPanel();
            }

            if (NumLock) {
                NumLockPanel = new System.Windows.Forms.StatusBarPanel();
            }

            this.Panels.Add(MessagePanel);

            if (CapsLock) {
                this.Panels.Add(CapsLockPanel);
            }

            if (NumLock) {
                this.Panels.Add(NumLockPanel);
            }


            ShowPanels = true;
            Size = new System.Drawing.Size(292, 22);
            // Spring lets the message panel take the width left over after the fixed 40-pixel lock
            // panels.
            MessagePanel.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
            MessagePanel.Width = 10;

            if (CapsLock) {
                CapsLockPanel.Width = 40;
            }

            if (NumLock) {
                NumLockPanel.Width = 40;
            }

            // The static Idle event keeps a reference to this control until Dispose removes the
            // handler.
            System.Windows.Forms.Application.Idle += new EventHandler(OnIdle);
        }

        public KeyStatusStatusBar()
            : this(true, true) // Both are true by default
        {
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                System.Windows.Forms.Application.Idle -= new EventHandler(OnIdle);
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Polls the key state on every idle pass and updates only the panels that exist.
        /// </summary>
        private void OnIdle(object sender, EventArgs e)
        {
            // Masking with 1 keeps the toggle bit, so this is true while the lock is on, whether
            // or not the key is held down.
            bool caps = (GetKeyState((int) System.Windows.Forms.Keys.CapsLock) & 1) != 0;
            bool num = (GetKeyState((int) System.Windows.Forms.Keys.NumLock) & 1) != 0;
            // A panel is written only when its text changes: under Mono every write repaints the
            // bar, which starts another idle pass and starves the painting of the other controls.
            if (CapsLockPanel != null && CapsLockPanel.Text != (caps ? "CAP" : "")) 
            {
                CapsLockPanel.Text = caps ? "CAP" : "";
            }
            if (NumLockPanel != null && NumLockPanel.Text != (num ? "NUM" : "")) 
            {
                NumLockPanel.Text = num ? "NUM" : "";
            }
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container ();
        }
    }
}
