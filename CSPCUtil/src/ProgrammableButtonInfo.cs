using System.Reflection;

namespace CSPCUtil
{
	/// <summary>
	/// A method of the user's compiled code and its ButtonAttribute (null when it has none).
	/// </summary>
	public class ProgrammableButtonInfo
	{
		private MethodInfo methodInfo;
		private ButtonAttribute buttonAttribute;

		public ProgrammableButtonInfo(MethodInfo methodInfo, ButtonAttribute buttonAttribute)
		{
			this.methodInfo = methodInfo;
			this.buttonAttribute = buttonAttribute;
		}

		public MethodInfo MethodInfo
		{
			get { return methodInfo; }
		}

		public ButtonAttribute ButtonAttribute
		{
			get { return buttonAttribute; }
		}
	}
}
