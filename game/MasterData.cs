/*
 * Holds ID, Name and Desc for a master entry, and loads a Resources/Data text asset of
 * semicolon-separated key=value pairs into a Hashtable.
 */
using UnityEngine;
using System.Collections;

public class MasterData {
	
	public int ID;
	public string Name;
	public string Desc;
	
	
	
	public MasterData() {
	}
	
	public static Hashtable LoadMasterDataFile(string path) {
		Hashtable ht = new Hashtable();
		
		TextAsset asset = (TextAsset)Resources.Load("Data/"+path);
		
		// Line breaks and tabs are removed before splitting, so "a=1;\nb=2;" yields a→"1" and
		// b→"2".
		string[] lines = asset.text.Replace("\r", string.Empty).Replace("\n", string.Empty).Replace("\t", string.Empty).Split(';');
		
		foreach(string line in lines)
		{
			string[] keyvalue = line.Split('=');
			
			// Entries with no '=' or more than one are skipped, and a repeated key keeps its last
			// value.
			if(2==keyvalue.Length)
			{
				ht[keyvalue[0]] = keyvalue[1];
			}
		}
		
		return ht;
	}
	
}
