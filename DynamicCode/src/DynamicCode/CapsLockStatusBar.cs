/*
 * A status bar showing only the Caps Lock indicator, without Num Lock.
 */
using System.Windows.Forms;

namespace DynamicCode
{
    public class CapsLockStatusBar : KSSB.KeyStatusStatusBar
    {
        public CapsLockStatusBar() : base(true, false)
        {
        }
    }
}
