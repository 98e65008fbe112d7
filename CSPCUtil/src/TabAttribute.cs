using System;

namespace CSPCUtil
{
	/// <summary>
	/// Declares a tab page of programmable buttons: [assembly: Tab("Math")]. Pages are ordered
	/// by their text.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
	public sealed class TabAttribute : Attribute, IComparable
	{
		private string text;

		public TabAttribute(string text)
		{
			this.text = text;
		}

		public string Text
		{
			get { return text; }
		}

		public int CompareTo(object obj)
		{
			return String.Compare(text, ((TabAttribute) obj).text, StringComparison.CurrentCulture);
		}
	}
}
