using System;
using System.Reflection;
using System.Windows.Forms;

using ICSPCAPI;

namespace Programmable_RPN_Calculator
{
	/// <summary>
	/// This class bundles public static methods formerly present in MainForm,
	/// RuntimeForm and the RunWithCancel class.
	/// </summary>
	public sealed class MethodUtils
	{
		private MethodUtils()
		{
		}

		/// <summary>
		/// Determine the function declaration for this method
		/// </summary>
		/// <param name="methodInfo">The .NET method info</param>
		/// <returns>The function declaration as text</returns>
		public static string GetFunctionDeclaration(MethodInfo methodInfo)
		{
			// Returns an empty string when methodInfo is null, so a button with no method shows a
			// blank declaration.
			string functionDeclaration = "";

			if (methodInfo != null)
			{
				string signature = "";
				ParameterInfo [] parametersInfo = methodInfo.GetParameters();
				for (int i = 0; i < parametersInfo.Length; ++i)
				{
					// Type.ToString gives full type names, e.g. "System.Int32 x, System.Double y".
					signature += parametersInfo[i].ParameterType.ToString() +
						" " + parametersInfo[i].Name;
					if (i < parametersInfo.Length - 1)
						signature += ", ";
				}

				functionDeclaration = methodInfo.ReturnType.ToString() + " " +
					methodInfo.Name + "(" + signature + ")";
			}

			return functionDeclaration;
		}

		/// <summary>
		/// Truncates a float value
		/// </summary>
		/// <param name="theObject">an object tat should be a float</param>
		/// <returns>Either the original object or a truncated float</returns>
		private static object Truncate(object theObject)
		{
			object result = theObject;

			// Only double and float are cut toward zero: 2.7 gives 2 and -2.7 gives -2. The result
			// is a double, and any other type passes through unchanged.
			if (theObject.GetType() == typeof(double) ||
				theObject.GetType() == typeof(float))
			{
				double theValue = System.Convert.ToDouble(theObject);
				int multiplier = Math.Sign(theValue);
				result = Math.Floor(Math.Abs(theValue)) * multiplier;
			}

			return result;
		}

		/// <summary>
		/// Converts an object value to a type expected by a method argument
		/// </summary>
		/// <param name="theObject">An object value as entered onto the stack.
		/// </param>
		/// <param name="expectedType">Expected .NET type, traditionally known
		/// as 'int' or 'float', but now extended because of CLR typing.</param>
		/// <returns>An object converted to the expected value.</returns>
		private static object ConvertArgumentToExpectedType(
			object theObject, Type expectedType)
		{
			object result = theObject;

			// Integer targets are truncated first because Convert rounds a double to the nearest
			// even value (2.5 gives 2, 3.5 gives 4). With truncation, 3.9 gives 3. Out-of-range
			// values throw OverflowException. Types not listed are returned unchanged.
			if (expectedType == typeof(byte))
				result = System.Convert.ToByte(Truncate(theObject));

			else if (expectedType == typeof(sbyte))
				result = System.Convert.ToSByte(Truncate(theObject));

			else if (expectedType == typeof(short))
				result = System.Convert.ToInt16(Truncate(theObject));

			else if (expectedType == typeof(ushort))
				result = System.Convert.ToUInt16(Truncate(theObject));

			else if (expectedType == typeof(int))
				result = System.Convert.ToInt32(Truncate(theObject));

			else if (expectedType == typeof(uint))
				result = System.Convert.ToUInt32(Truncate(theObject));

			else if (expectedType == typeof(long))
				result = System.Convert.ToInt64(Truncate(theObject));

			else if (expectedType == typeof(ulong))
				result = System.Convert.ToUInt64(Truncate(theObject));

			else if (expectedType == typeof(float))
				result = System.Convert.ToSingle(theObject);

			else if (expectedType == typeof(double))
				result = System.Convert.ToDouble(theObject);

			else if (expectedType == typeof(decimal))
				result = System.Convert.ToDecimal(theObject);

			return result;
		}

		/// <summary>
		/// Gets the method arguments as an array of objects to be passed to
		/// the method's Invoke function.
		/// </summary>
		/// <param name="methodInfo">Reflection method information.</param>
		/// <param name="stackListBox">The calculator stack.</param>
		/// <param name="errorMessage">Output error message.</param>
		public static object [] GetMethodArguments(MethodInfo methodInfo,
			ListBox stackListBox, out string errorMessage)
		{
			object [] arguments = null;
			errorMessage = "";

			try
			{
				// allocate arguments array
				object [] objArguments =
					new object[methodInfo.GetParameters().Length];

				// for method arguments in reverse order
				ParameterInfo [] parameterInfoArr = methodInfo.GetParameters();
				// Items[0] is the top of the stack and feeds the last parameter. For f(a, b) with
				// 5 on top and 3 below, a is 3 and b is 5. Too few items throws
				// ArgumentOutOfRangeException, and items already removed are not put back.
				for (int i = parameterInfoArr.Length - 1; i >= 0; --i)
				{
					// initialize from stack list object
					objArguments[i] = stackListBox.Items[0];
					// remove from stack
					stackListBox.Items.RemoveAt(0);
				}

				for (int i = 0; i < objArguments.Length; ++i)
				{
					// Int is unwrapped first so the conversion below works on a plain number.
					if (objArguments[i] is Int)
						objArguments[i] = ((Int) objArguments[i]).IntValue;

					objArguments[i] = ConvertArgumentToExpectedType(
						objArguments[i], parameterInfoArr[i].ParameterType);

					// Null becomes a real null only after conversion, so a Null reaching a numeric
					// parameter makes Convert throw.
					if (objArguments[i] is Null)
						objArguments[i] = null;
				}

				arguments = objArguments;
			}
			catch (Exception ex)
			{
				// On any failure the method returns null with the message set, so callers must
				// check for null.
				errorMessage = ex.Message;
			}

			return arguments;
		}
	}
}
