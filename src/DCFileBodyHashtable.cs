/*
 * Merges a newer Hashtable into a held one by replacing it, adding only missing keys, or adding
 * missing keys and dropping keys the new data lacks.
 */
using System.Security.Cryptography;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

public class DCFileBodyHashtable{

	public Hashtable fileBody;

	public DCFileBodyHashtable (Hashtable body)
	{
		fileBody = body;
	}

	public void versionOverwrite(Hashtable newData){
		// Clearing also empties the table passed to the constructor, which fileBody shares.
		fileBody.Clear();
		fileBody = DCUtility.DeepCopy( newData );
	}

	public void versionAppend(Hashtable newData){
		if( fileBody == null || newData == null ) return;

		foreach( string s in newData.Keys ){
			if( !fileBody.ContainsKey(s) ){
				fileBody[s] = newData[s];
			}
		}
	}

	public void versionUpdate( Hashtable newData ){
		List<string> removeStrings = new List<string>();
		if( fileBody == null || newData == null ) return;
		foreach( string s in newData.Keys ){
			if( !fileBody.ContainsKey(s) ){
				fileBody[s] = newData[s];
			}
		}

		// Removals are deferred because changing the table while enumerating its Keys throws;
		// {a:1,b:2} updated with {b:9,c:3} gives {b:2,c:3}.
		foreach( string s in fileBody.Keys ){
			if( !newData.ContainsKey(s) ){
				removeStrings.Add( s );
			}
		}
			
		foreach( string r in removeStrings ){
			fileBody.Remove( r );
		}

		removeStrings.Clear();
	}


}
