// Stand-in for ExitGames.Client.Photon.Hashtable (Photon's property table: missing keys read as null, foreach yields DictionaryEntry).
namespace ExitGames.Client.Photon
{
	using System.Collections;
	using System.Collections.Generic;

	public class Hashtable : Dictionary<object, object>
	{
		public new object this[object key]
		{
			get { object v; return key != null && TryGetValue(key, out v) ? v : null; }
			set { base[key] = value; }
		}

		public new IEnumerator<DictionaryEntry> GetEnumerator()
		{
			foreach (KeyValuePair<object, object> e in (Dictionary<object, object>)this)
				yield return new DictionaryEntry(e.Key, e.Value);
		}
	}
}
