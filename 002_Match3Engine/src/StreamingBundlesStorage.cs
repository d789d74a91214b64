/*
 * Reads the bundle manifest through WWW instead of File, so GetFilePath can be a path or a URL. A
 * bundle counts as present only when its isExist flag is set.
 */
using UnityEngine;

using UnityEngine.Networking;

public class StreamingBundlesStorage : BundlesStorage {

	public StreamingBundlesStorage(string destinationPath, int bundleVersion) : base(destinationPath,bundleVersion) {

	}

	public override bool IsContainsBundle(string bundleName)
	{
		return _bundles.ContainsKey(bundleName) && _bundles[bundleName].isExist;
	}

	public override void OnFailLoadFromFile()
	{
		// nothing, StreamingBundlesStorage has no cache to clear
	}

	public override bool LoadFromFile()
	{
		var www = new WWW(GetFilePath());
		// Loops until the request finishes, which blocks the calling thread. Empty text returns
		// false without calling OnFailLoadFromFile.
		while(!www.isDone) {
		}
		string resultString = www.text;
		if(!string.IsNullOrEmpty(resultString)) {
			return Deserialize(resultString);
		}

		return false;
	}
}
