// Replacement for StrangeIoC's injection exception: thrown when an injection finds no binding or cannot create an instance.
using System;

namespace strange.extensions.injector.api
{
	public class InjectionException : Exception
	{
		public InjectionException(string message) : base(message)
		{
		}
	}
}
