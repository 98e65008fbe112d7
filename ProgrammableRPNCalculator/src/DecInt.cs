using System;

namespace Programmable_RPN_Calculator
{
	/// <summary>
	/// An integer shown as a decimal number, made by Hex2Dec.
	/// </summary>
	public class DecInt : Int
	{
		public DecInt(string text) : base(Int64.Parse(text))
		{
		}

		public override string ToString()
		{
			return IntValue.ToString();
		}
	}
}
