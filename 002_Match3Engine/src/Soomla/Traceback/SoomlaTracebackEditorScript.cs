using Soomla.Traceback;
#if UNITY_EDITOR
using UnityEditor;
#endif
using UnityEngine;

namespace Soomla.Traceback {
	public class SoomlaTracebackEditorScript : ScriptableObject {

        private const string soomlaTracebackSettingsAssetName = "SoomlaTracebackEditorScript";

        private const string soomSettingsPath = "SoomlaTraceback/Resources";
        private const string soomSettingsAssetExtension = ".asset";

        [SerializeField]
        public ObjectDictionary TracebackSettings;

        private static SoomlaTracebackEditorScript instance;

		public static SoomlaTracebackEditorScript Instance
		{
			get
			{
				if (instance == null)
				{
					instance = Resources.Load(soomlaTracebackSettingsAssetName) as SoomlaTracebackEditorScript;
					if (instance == null)
					{
						instance = CreateInstance<SoomlaTracebackEditorScript>();
					}
				}
				return instance;
			}
		}

		public static JSONObject versionJson;
		public static WWW www;

		public static GUILayoutOption FieldWidth = GUILayout.Width(120);
        public static GUILayoutOption SpaceWidth = GUILayout.Width(24);
        public static GUILayoutOption FieldHeight = GUILayout.Height(16);
        
        public static GUIContent EmptyContent = new GUIContent(string.Empty);

		public static void DirtyEditor() {
#if UNITY_EDITOR
            EditorUtility.SetDirty(Instance);
#endif
        }

        public static void SetConfigValue(string prefix, string key, string value) {
            PlayerPrefs.SetString("Soomla.Traceback." + prefix + "." + key, value); // just in case
            Instance.TracebackSettings["Soomla.Traceback." + prefix + "." + key] = value;
            PlayerPrefs.Save();
        }

		public static string GetConfigValue(string prefix, string key) {
            string value;
            if (Instance.TracebackSettings.TryGetValue("Soomla.Traceback." + prefix + "." + key, out value)
                && value.Length > 0)
				return value;

            value = PlayerPrefs.GetString("Soomla.Traceback." + prefix + "." + key);
            SetConfigValue(prefix, key, value);
            return value.Length > 0? value : null;
        }
	}

}
