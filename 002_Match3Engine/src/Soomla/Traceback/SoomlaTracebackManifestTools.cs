/*
 * Declares an empty class in the Soomla.Traceback namespace.
 */
namespace Soomla.Traceback {
	public class SoomlaTracebackManifestTools{
	}

}
