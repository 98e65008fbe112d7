using System;

namespace Programmable_RPN_Calculator
{
	/// <summary>
	/// The class exists to work around a Double sliced to an Object value of 0
	/// as long as the stack is not empty.
	/// </summary>
	public class Null
	{
		/// <summary>
		/// Stands in for null on the stack; method arguments receive real null.
		/// </summary>
		public Null()
		{
		}

		public override string ToString()
		{
			return "null";
		}
	}
}
