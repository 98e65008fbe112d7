using System.Windows.Forms;
using KSSB;

namespace Programmable_RPN_Calculator
{
	/// <summary>
	/// This StatusBar displays an indicator for the NumLock keyboard key.
	/// </summary>
	public class NumLockStatusBar : KeyStatusStatusBar
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public NumLockStatusBar() : base(false, true)
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used. Dispose releases the designer components only on
		/// explicit disposal. The base call runs on both paths and must stay last.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			// let base class dispose of the event handlers etc.
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
