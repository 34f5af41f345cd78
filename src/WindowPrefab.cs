/*
 * Serializable pair of name and type strings, both set by the constructor.
 */
using System;

[Serializable]
public class WindowPrefab {
	public string name;
	public string type;

	public WindowPrefab(string name, string type){
		this.name = name;
		this.type = type;
	}
}
