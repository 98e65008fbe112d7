using System;

namespace Programmable_RPN_Calculator
{
	/// <summary>
	/// An integer stack item. Its IntValue takes part in arithmetic and in method arguments;
	/// the derived classes decide how it is shown.
	/// </summary>
	public abstract class Int
	{
		private long intValue;

		protected Int(long intValue)
		{
			this.intValue = intValue;
		}

		public long IntValue
		{
			get { return intValue; }
		}
	}
}
