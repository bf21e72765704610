// Replacement for StrangeIoC's instance provider interface: something that hands out instances by type (the injection binder, or a pool's own provider).
using System;

namespace strange.framework.api
{
	public interface IInstanceProvider
	{
		T GetInstance<T>();

		object GetInstance(Type key);
	}
}
