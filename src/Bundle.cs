/*
 * A string-keyed store of mixed values. The typed Put methods box values into one dictionary, and
 * the typed Get methods unbox them, returning a default when the key is missing or holds null.
 * CommandBundle extends it to carry a listener, and panels use plain Bundles to send results back.
 */
using System.Collections.Generic;

public class Bundle {

	protected Dictionary<string,object> map ;

	public Bundle( ) : this( 0 ){
	}
	
	/// <summary>
	/// A capacity of zero or less uses the dictionary's default size; only a positive value is
	/// passed on as the initial capacity.
	/// </summary>
	public Bundle(int capacity)
	{
		map = capacity > 0 ? new Dictionary<string, object>(capacity) : new Dictionary<string, object>();
	}	
	
	
	/// <summary>
	/// The Put methods use Add, so writing a key that already exists throws instead of replacing
	/// the value.
	/// </summary>
	public void PutString(string key , string value){
		map.Add(key, value);
	}	
	public void PutInt(string key , int value){
		map.Add(key, value);
	}
	public void PutFloat(string key, float value ){
		map.Add(key, value);
	}
	public void PutBoolean(string key, bool value ){
		map.Add(key, value);
	}
	
	/// <summary>
	/// Copies every entry of the other bundle and overwrites matching keys; the key argument is not
	/// used.
	/// </summary>
	public void PutAll(string key, Bundle bundle) {
		foreach (KeyValuePair<string, object> pair in bundle.map) {
			map[pair.Key] = pair.Value;
		}
	}
	public void PutNodeData(string key, NodeData nodeData) {
		map.Add(key,nodeData);
	}
	
	public string GetString( string key){
		return GetString( key , "" );
	}
	
	/// <summary>
	/// A value stored by another Put method fails the cast, so a float under this key throws here
	/// instead of returning the default.
	/// </summary>
	public string GetString(string key,string defaultValue){
		
		object o;
		if( !map.TryGetValue(key, out o) || o == null  ){
			return defaultValue;
		}
		return (string) o;
	}	

	public int GetInt( string key){
		return GetInt( key , 0 );
	}
	
	/// <summary>
	/// Unboxing needs the exact stored type, so a value put with PutFloat makes this throw.
	/// </summary>
	public int GetInt(string key,int defaultValue){
		object o;
		if( !map.TryGetValue(key, out o) || o == null  ){
			return defaultValue;
		}
		return (int) o;
	}	

	public float GetFloat( string key ){
		return GetFloat( key , 0);
	}
	
	public float GetFloat(string key,float defaultValue){
		object o;
		if( !map.TryGetValue(key, out o) || o == null  ){
			return defaultValue;
		}
		return (float) o;
	}
	
	/// <summary>
	/// Uses the indexer, so a missing key throws instead of returning null.
	/// </summary>
	public NodeData GetNodeData(string key)
	{
		return (NodeData) map[key];
	}
	public bool GetBoolean(string key )
	{
		return GetBoolean( key, false );
	}
	
	public bool GetBoolean(string key,bool defaultValue)
	{
		object o;
		if(!map.TryGetValue(key, out o) || o==null)
		{
			return defaultValue;
		}
		return (bool)o;
	}

	public bool ContainsKey(string key){
		return map.ContainsKey( key );
	}
	
}
