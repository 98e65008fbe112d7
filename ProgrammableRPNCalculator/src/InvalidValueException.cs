/*
 * Application exception carrying a base message plus a separate, independently settable message
 * text.
 */
using System;

namespace Programmable_RPN_Calculator
{
	public class InvalidValueException : ApplicationException
	{
		private string messageText;
		public string MessageText
		{
			get
			{
				return messageText;
			}

			set
			{
				messageText = value;
			}
		}
		/// <summary>
		/// Only the base message is set here, so MessageText stays null until assigned.
		/// </summary>
		public InvalidValueException(string message) : base (message) { }
	}
}
