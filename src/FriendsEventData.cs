using System.Collections.Generic;

/// <summary>
/// Payload of a FriendsEvent: string values by key, with error and response text.
/// </summary>
public class FriendsEventData : IEventData
{
	public string ErrorText { get; set; }

	public string ResponseText { get; set; }

	public Dictionary<string, string> Data { get; set; }

	public FriendsEventData()
	{
		Data = new Dictionary<string, string>();
	}

	public void setVal(string key, string obj)
	{
		Data[key] = obj;
	}

	/// <summary>
	/// Null where the key is not there.
	/// </summary>
	public string getVal(string key)
	{
		string val;
		Data.TryGetValue(key, out val);
		return val;
	}

	/// <summary>
	/// 0 where the key is missing or its value is not a number.
	/// </summary>
	public int getValAsInt(string key)
	{
		int val;
		int.TryParse(getVal(key), out val);
		return val;
	}
}
