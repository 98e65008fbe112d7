using System;
using System.Drawing;
using System.Windows.Forms;

namespace Programmable_RPN_Calculator
{
	/// <summary>
	/// A calculator key. While the pointer is over it, its StatusBarText is shown in the main
	/// form's status bar.
	/// </summary>
	public class CalculatorButton : Button
	{
		/// <summary>
		/// Hint shown in the status bar
		/// </summary>
		private string statusBarText = "";

		public string StatusBarText
		{
			get { return statusBarText; }
			set { statusBarText = value; }
		}

		public CalculatorButton()
		{
			this.MouseEnter += new EventHandler(this.CalculatorButton_MouseEnter);
		}

		/// <summary>
		/// The wide keys of the main form; the designer writes Size only for the narrow ones.
		/// </summary>
		protected override Size DefaultSize
		{
			get { return new Size(88, 23); }
		}

		/// <summary>
		/// The form's scaling moves the key but keeps its height: Mono draws no caption on a key
		/// scaled below the height of its text.
		/// </summary>
		protected override void ScaleCore(float dx, float dy)
		{
			int height = Height;
			base.ScaleCore(dx, dy);
			Height = height;
		}

		private void CalculatorButton_MouseEnter(object sender, EventArgs e)
		{
			// Calculator keys sit directly on the main form.
			MainForm mainForm = (MainForm) Parent;
			mainForm.TheStatusBar.Panels[0].Text = statusBarText;
		}
	}
}
