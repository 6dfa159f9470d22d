/*
 * Contract for event payloads: error and response text, plus a string-keyed dictionary read as
 * strings or ints.
 */
using System.Collections.Generic;

public interface IEventData
{
	string ErrorText { get; set; }

	string ResponseText { get; set; }

	void setVal(string key, string obj);

	string getVal(string key);

	int getValAsInt(string key);

	Dictionary<string, string> Data { get; set; }
}
