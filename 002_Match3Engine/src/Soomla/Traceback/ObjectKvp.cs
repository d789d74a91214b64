using System;

namespace Soomla.Traceback
{
	[Serializable]
	public sealed class ObjectKvp : UnityEngine.Soomla.Traceback.UnityNameValuePair<string>
	{
        #pragma warning disable 0108
		public string value;
        #pragma warning restore 0108

		/// <summary>
		/// The base constructor assigns Value, and the override setter sends it into the value
		/// field.
		/// </summary>
		public ObjectKvp(string key, string value) : base(key, value)
		{
		}

		public override string Value {
            get { return value; }
            set { this.value = value; }
        }
	}
}
