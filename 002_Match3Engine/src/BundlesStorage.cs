/*
 * Keeps a name-keyed table of asset bundle parameters, loaded from and saved to a JSON manifest
 * named after the major bundle version. LoadFromFile reads the file through GetDataFromFile and
 * passes the text to Deserialize. Deserialize clears the table, parses each entry under data and
 * computes its download URL and full version. Serialize produces text in the same shape, and
 * SaveToFile writes it to the path GetFilePath returns. Subclasses can change how the file is
 * read, what counts as a contained bundle and what happens when loading fails.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Text;
using System.IO;
using System;
using SimpleJSON;
using UnityEngine.Networking;

public class BundlesStorage {
	public const string BUNDLES_FILENAME_FORMAT = "bundles_{0}.json";
	public const string BUNDLE_FULLNAME_FORMAT = "{0}{1}{2}/gv{3}/v{4}/{5}.bundle";
	public const string SAVE_PATH_FORMAT = "{0}/{1}";
	protected Dictionary<string, BundleParams> _bundles = new Dictionary<string, BundleParams>();

	public BundlesStorage(string destinationPath,int bundleVersion)
	{
		Path = destinationPath;
		MajorBundleVersion = bundleVersion;
	}

	public string Path{ get; protected set;}
	public int MajorBundleVersion{ get; protected set;}

	public Dictionary<string,BundleParams> Bundles{get{return _bundles;}}

	public void AddBundleParams(BundleParams bp)
	{
		// Keeps the first entry for a name and ignores later duplicates.
		if(!_bundles.ContainsKey(bp.name))
		{
			_bundles.Add(bp.name, bp);
        }
	}

	public void RemoveBundleParams(string bpName) 
	{ 
		if (_bundles.ContainsKey(bpName))
		{
			_bundles.Remove(bpName);
		}
	}

	public void ExistBundleParams(string bpName, bool exist)
	{
		if (_bundles.ContainsKey(bpName))
		{
			// Writes the value back so the change lands in the dictionary even if BundleParams is
			// a value type.
			BundleParams bp = _bundles[bpName];
			bp.isExist = exist;
			_bundles[bpName] = bp;
		}
	}

	public virtual bool IsContainsBundle(string bundleName)
	{
		return _bundles.ContainsKey(bundleName);
	}

	public bool EqualCRC(string bundleName,UInt32 crc)
	{
		// Goes through the virtual check, so a subclass that hides non-existing bundles also makes
		// their CRC comparison fail.
		if(!IsContainsBundle(bundleName))
			return false;
		return GetBundleParams(bundleName).crc == crc;
	}

	public BundleParams GetBundleParams(string bundleName)
	{
		// Throws KeyNotFoundException for an unknown name, so callers need IsContainsBundle first.
		return _bundles[bundleName];
	} 

	public void Clear()
	{
		_bundles.Clear();
	}

	public bool IsLoaded()
	{
		return _bundles.Count > 0;
	}

	public string GetFilePath()
	{
		// For Path "/data" and version 3 this gives "/data/bundles_3.json".
		string fileName = string.Format(BUNDLES_FILENAME_FORMAT, MajorBundleVersion);
		return string.Format(SAVE_PATH_FORMAT,Path,fileName);
	}

	public virtual byte[] GetDataFromFile()
	{
		string filePath = GetFilePath();
		if (!File.Exists (filePath)) {
			Debug.LogErrorFormat ("Bundles {1} file not exists, at path {0}", filePath, MajorBundleVersion);
			return null;
		}
		byte[] data = File.ReadAllBytes (filePath);
		return data;
	}

	public virtual bool LoadFromFile()
	{
		byte[] data = GetDataFromFile();
		// A missing file (null) or one of at most one byte calls OnFailLoadFromFile. A parse
		// failure only returns false and does not call it.
		if(data != null && data.Length > 1) {
			string resultString = System.Text.Encoding.UTF8.GetString (data);
			return Deserialize (resultString);
		} else {
			OnFailLoadFromFile();
		}
		return false;
	}

	public virtual void OnFailLoadFromFile()
	{
		Caching.ClearCache();
	}

	public bool Deserialize(string resultString)
	{
		// Clearing first means old and new manifests are never mixed, but entries added before an
		// exception stay in the table.
		Clear();
		
		JSONNode json = null;
		
		int count = 0;
		
		try
		{
			json = SimpleJSON.JSONNode.Parse(resultString);
			JSONClass bundles = json.AsObject["data"] as JSONClass;
			foreach (var bundle in bundles)
			{
				BundleParams bp = new BundleParams();
                KeyValuePair<string, JSONNode>? optBundle = (KeyValuePair<string, JSONNode>?)bundle;
				bp.name = optBundle.Value.Key;
				JSONNode n = optBundle.Value.Value;
				// An entry is either an object with v, fs, crc and isExist, whose AsInt is 0, or a
				// bare number that is used as the version.
				if (n.AsInt == 0) {
                    bp.version = n["v"].AsInt;
                    bp.filesize = n["fs"].AsInt;
                    // A missing or non-numeric crc throws here, which makes the whole load return
                    // false.
                    bp.crc = UInt32.Parse(n["crc"]);
                    bp.isExist = n["isExist"].AsBool;
                    } else {
					bp.version = optBundle.Value.Value.AsInt;
				}
				// With major version 3 and version 42, fullVersion is 3*100000+42 = 300042.
				bp.fullVersion = GetFullBundleVersion(bp.version);
				// The URL is the base URL, then v2-bundles/, the bundle type and
				// /gv{major}/v{version}/{name}.bundle, for example
				// ...v2-bundles/android/gv3/v42/name.bundle.
				bp.fileName = string.Format(BUNDLE_FULLNAME_FORMAT,ConstantsNetwork.GetBaseURL(), ConstantsNetwork.BUNDLES_PATH, ConstantsNetwork.GetBundleType(),MajorBundleVersion.ToString(),bp.version,bp.name);
				count++;
				AddBundleParams(bp);
			}
		}
		catch (Exception ex){
			Debug.LogFormat("Exception reading bundles json {0}",ex.Message);
			return false;
		}
		
		// An empty data object counts as a failure.
		if (count == 0) {
			return false;
		}
		return true;
	}

	public string Serialize()
	{
		string result = string.Empty;
		JSONClass _json = new JSONClass();
		_json.Add("status", "ok");
		JSONClass bundles = new JSONClass();
		foreach(BundleParams bundle in _bundles.Values)
		{
			BundleParams bp = bundle;
			JSONClass jbp = new JSONClass();
			JSONData jV = new JSONData(bp.version);
			jbp.Add("v",jV);
            JSONData jFS = new JSONData(bp.filesize);
            jbp.Add("fs",jFS);
            JSONData jCRC = new JSONData(bp.crc.ToString());
            jbp.Add("crc",jCRC);
            bundles.Add(bp.name,jbp);

            // crc and isExist are written as strings, which Deserialize reads back with
            // UInt32.Parse and AsBool.
            JSONData jisExist = new JSONData(bp.isExist.ToString());
            jbp.Add("isExist", jisExist);
            bundles.Add(bp.name, jbp);
        }
		_json.Add("data", bundles);
		result = _json.ToString();
		return result;
	}

	public bool SaveToFile(string responce)
	{
		var data = System.Text.Encoding.UTF8.GetBytes(responce);
		// Only an empty string is rejected, and File.Create overwrites any existing manifest.
		if(data.Length < 1) 
		{
			return false;
		}
		
		string filename = string.Format(BUNDLES_FILENAME_FORMAT,MajorBundleVersion);
		Directory.CreateDirectory(Path);
		using (var stream = File.Create(string.Format(SAVE_PATH_FORMAT, Path, filename)))
		{
			stream.Write(data, 0, data.Length);
		}
		
		return true;
	}

	private int GetFullBundleVersion(int version)
	{
		return MajorBundleVersion*100000 + version;
	}
}
