using UnityEngine;

namespace Soomla.Traceback.Singletons
{
	/// <summary>
	/// Base class for singletons that will be generated at runtime.
	/// </summary>
	public abstract class CodeGeneratedSingleton : UnitySingleton
	{}
}
