using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Typed values kept in PlayerPrefs under prefix + index. They are read when made and written by
/// Save; the indexer returns a boxed bool, int or float by the slot's type.
/// </summary>
public class PrefsParameters {
	readonly string prefix;
	readonly List<PrefsParameterType> specs;
	readonly object[] values;

	public PrefsParameters(string prefix, List<PrefsParameterType> specs) {
		this.prefix = prefix;
		this.specs = specs;
		values = new object[specs.Count];
		for (int i = 0; i < values.Length; i++) {
			string key = prefix + i;
			switch (specs[i]) {
			case PrefsParameterType.Bool:
				values[i] = PlayerPrefs.GetInt(key, 0) == 1;
				break;
			case PrefsParameterType.Integer:
				values[i] = PlayerPrefs.GetInt(key, 0);
				break;
			default:
				values[i] = PlayerPrefs.GetFloat(key, 0);
				break;
			}
		}
	}

	public object this[int index] {
		get { return values[index]; }
		set { values[index] = value; }
	}

	public void Save() {
		for (int i = 0; i < values.Length; i++) {
			string key = prefix + i;
			switch (specs[i]) {
			case PrefsParameterType.Bool:
				PlayerPrefs.SetInt(key, (bool)values[i] ? 1 : 0);
				break;
			case PrefsParameterType.Integer:
				PlayerPrefs.SetInt(key, (int)values[i]);
				break;
			default:
				PlayerPrefs.SetFloat(key, (float)values[i]);
				break;
			}
		}
	}

	public static List<PrefsParameterType> ListTypes(params PrefsParameterType[] types) {
		return new List<PrefsParameterType>(types);
	}
}
