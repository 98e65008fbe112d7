using System;
using System.Drawing;
using System.Windows.Forms;

namespace Programmable_RPN_Calculator
{
	/// <summary>
	/// Fills a tab page with a fixed grid of programmable button slots. The slots are added in
	/// reverse order, so Controls[Count-1] is the first slot (top left). An empty slot has no
	/// text and stays hidden until MainForm.AddButtonToTab fills it. A Panel, not a container
	/// control, so that a clicked slot becomes the form's ActiveControl and MainForm.WndProc
	/// takes the focus back from it.
	/// </summary>
	public class ButtonControl : Panel
	{
		/// <summary>
		/// Grid dimensions
		/// </summary>
		private const int Columns = 4;
		private const int Rows = 10;
		private const int Gap = 6;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ButtonControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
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
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.SuspendLayout();
			for (int i = Columns * Rows - 1; i >= 0; i--)
			{
				ProgrammableButton slot = new ProgrammableButton();
				slot.Name = "slot" + i.ToString();
				slot.TabIndex = i;
				slot.Visible = false;
				this.Controls.Add(slot);
			}
			this.Name = "ButtonControl";
			this.Resize += new System.EventHandler(this.ButtonControl_Resize);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Spreads the slots over the control, row by row.
		/// </summary>
		private void ButtonControl_Resize(object sender, System.EventArgs e)
		{
			int width = (ClientSize.Width - Gap) / Columns - Gap;
			int height = (ClientSize.Height - Gap) / Rows - Gap;
			for (int i = 0; i < Columns * Rows; i++)
			{
				Control slot = Controls[Controls.Count - 1 - i];
				slot.Bounds = new Rectangle(Gap + (i % Columns) * (width + Gap),
					Gap + (i / Columns) * (height + Gap), width, height);
			}
		}
	}
}
