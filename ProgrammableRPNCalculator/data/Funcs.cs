// Functions of the programmable buttons. Each public method marked [Button(tab, caption)]
// becomes a button on the named tab page; its arguments come from the stack (the top item
// is the last argument) and its result is pushed. Edit them with "Edit Functions...".
using System;
using CSPCUtil;

[assembly: Tab("Math")]

namespace UserFunctions
{
	public class MathFunctions
	{
		[Button("Math", "Pi")]
		public double Pi()
		{
			return Math.PI;
		}

		[Button("Math", "Hypotenuse")]
		public double Hyp(double a, double b)
		{
			return Math.Sqrt(a * a + b * b);
		}

		[Button("Math", "")]
		public double Factorial(int n)
		{
			double result = 1;
			for (int i = 2; i <= n; i++)
				result *= i;
			return result;
		}
	}
}
