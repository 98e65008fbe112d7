using System;

namespace CSPCUtil
{
	/// <summary>
	/// Marks a method of the user's code as a programmable button. TabText names the tab page
	/// the button goes on; ButtonText is its caption, and an empty one shows the method name.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
	public sealed class ButtonAttribute : Attribute
	{
		private string tabText;
		private string buttonText;

		public ButtonAttribute(string tabText, string buttonText)
		{
			this.tabText = tabText;
			this.buttonText = buttonText;
		}

		public string TabText
		{
			get { return tabText; }
		}

		public string ButtonText
		{
			get { return buttonText; }
		}
	}
}
