using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Programmable_RPN_Calculator
{
	/// <summary>
	/// This list box manages a calculator stack.
	/// </summary>
	public class StackListBox : ListBox
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Reference to the value text box so we don't have to use a .NET 1.1
		/// delegate to match the 1.0 version of the runtime library
		/// </summary>
		private TextBox valueText = null;

		public StackListBox()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Save a reference to the value textbox
		/// </summary>
		/// <param name="valueText">Value text box reference</param>
		/// <remarks>
		/// I could have used a .NET 1.1 delegate to match the functionality
		/// we have in VB.NET 2003.
		/// </remarks>
		public void SetTextBox(TextBox valueText)
		{
			// Must be called before any method that reads the text box, since every such method
			// dereferences it.
			this.valueText = valueText;
		}

		/// <summary>
		/// Gets the effective stack depth, i.e. the visual depth as the user
		/// sees it on-screen which consists of the Items collection and the
		/// value textbox
		/// </summary>
		public int EffectiveStackDepth()
		{
			int result = this.Items.Count;

			// A non-empty text box counts as one entry even if its text is not a number. For
			// example, 3 items plus typed text gives a depth of 4.
			if (this.valueText.Text.Length > 0)
				++result;

			return result;
		}

		/// <summary>
		/// Get a double value from the potentially mixed-type values in the
		/// calculator stack.
		/// </summary>
		/// <param name="index">the calculator stack index from 0 - top</param>
		public double GetDoubleValue(int index)
		{
			// Index 0 is the top. Int, Single, the signed integer types, Byte and Decimal are
			// widened. Any other type, such as Null, reaches the Double unboxing and throws
			// InvalidCastException, which StackItemsAreNumeric relies on.
			object theObject = this.Items[index];
			double theValue;
			if (theObject is Int)
				theValue = ((Int) theObject).IntValue;
			else if (theObject is Single)
				theValue = (Single) theObject;
			else if (theObject is Int16 || theObject is Int32 ||
				theObject is Int64 || theObject is Byte || theObject is SByte)
				theValue = Double.Parse(theObject.ToString());
			else if (theObject is Decimal)
				theValue = double.Parse(theObject.ToString());
			else
				theValue = (Double) theObject;

			return theValue;
		}

		/// <summary>
		/// Check whether x and y are numeric (support traditional calculator
		/// functionality)
		/// </summary>
		public bool StackItemsAreNumeric(int numberOfItems)
		{
			// Checks at most x and y. Typed text counts as x, so with text "5" and numberOfItems 2
			// only Items[0] is read from the list. With empty text, Items[0] and Items[1] are
			// read. Too few items gives false.
			bool stackOK = true;

			int itemCount = 0;

			// Check out textbox
			string valueTextValue = this.valueText.Text.Trim();
			if (valueTextValue.Length > 0)
			{
				try
				{
					Double.Parse(valueTextValue);
				}
				catch (FormatException)
				{
					stackOK = false;
				}

				itemCount++;
			}

			// Check listbox
			if (numberOfItems > itemCount)
			{
				// Verify x and y are each either an Int or a Double
				if (stackOK)
				{
					try
					{
						GetDoubleValue(0);
						++itemCount;
						if (numberOfItems > itemCount)
							GetDoubleValue(1);
					}
					catch (ArgumentOutOfRangeException)
					{
						stackOK = false;
					}
					catch (InvalidCastException)
					{
						stackOK = false;
					}
				}
			}

			return stackOK;
		}

		/// <summary>
		/// Get the value at the top of the stack given the possibility
		/// that the value text box is filled in.
		/// </summary>
		public string EffectiveTopOfStackValue()
		{
			string result = "";

			// Returns the raw typed text, unparsed. With an empty text box and an empty list,
			// Items[0] throws ArgumentOutOfRangeException.
			if (this.valueText.Text.Length > 0)
				result = this.valueText.Text;
			else
				result = this.Items[0].ToString();

			return result;
		}

		/// <summary>
		/// Insert an object at the top of the display stack.
		/// </summary>
		/// <param name="value"></param>
		public void PushObjectOnStack(object value)
		{
			// Rebuilds the list so the new value lands at index 0, the top, and every older item
			// moves down one.
			object [] stack = new object[this.Items.Count];
			this.Items.CopyTo(stack, 0);

			this.Items.Clear();

			this.Items.Add(value);
			this.Items.AddRange(stack);
		}

		/// <summary>
		/// Checks whether the value text box holds a valid number or nothing.
		/// </summary>
		/// <returns>True if the value is valid, i.e. a double value of nothing</returns>
		public bool ValueIsValid()
		{
			bool isValid = true;

			string value = this.valueText.Text.Trim();

			if (value.Length > 0)
			{
				try
				{
					Double.Parse(value);
				}
				catch (FormatException)
				{
					isValid = false;
				}
			}

			return isValid;
		}

		/// <summary>
		/// Push the contents of the value text box on the stack. If the
		/// value is valid, update the calculator stack.
		/// </summary>
		public void PushValueOnStack()
		{
			string value = this.valueText.Text.Trim();

			bool hadException = false;
			if (value.Length > 0)
			{
				try
				{
					// The catch takes every parse failure. The text is then kept so the user can
					// correct it.
					double newValue = double.Parse(value);
					this.PushObjectOnStack(newValue);
				}
				catch
				{
					MessageBox.Show("Invalid value:  " + value,
						Application.ProductName,
						MessageBoxButtons.OK, MessageBoxIcon.Error);
					hadException = true;
				}
			}

			// The box is cleared both after a push and when it held only blanks.
			if (!hadException)
				this.valueText.Text = "";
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
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.StackListBox_DrawItem);
		}
		#endregion

		private void StackListBox_DrawItem(object sender,
			System.Windows.Forms.DrawItemEventArgs e)
		{
			// A negative index arrives when an empty list is drawn, so nothing is painted then.
			if (e.Index >= 0 && e.Index < this.Items.Count)
			{
				// translate ListBox item state to render item state
				bool selected = (e.State & DrawItemState.Selected) !=
					DrawItemState.None;

				Brush backgroundBrush = (selected) ? SystemBrushes.Highlight :
					SystemBrushes.Window;

				Brush textBrush = (selected) ? SystemBrushes.HighlightText :
					SystemBrushes.WindowText;

				// background is window color if not selected,
				// highlight if selected
				e.Graphics.FillRectangle(backgroundBrush, e.Bounds);

				string displayValue;
				try
				{
					displayValue = String.Format(Globals.TheMainForm.
						FullDisplayFormat, Items[e.Index]);
				}
				catch
				{
					// Fall back to the plain text of the item if it cannot
					// be formatted
					displayValue = Items[e.Index].ToString();
				}

				// paint the item value as text
				e.Graphics.DrawString(displayValue, this.Font, textBrush,
					e.Bounds);

				// The focus rectangle is drawn last so it sits over the text.
				if ((e.State & DrawItemState.Focus) != DrawItemState.None)
					e.DrawFocusRectangle();
			}
		}
	}
}
