/*
 * Builds and reads a socket message held as a JSON tree with top-level "type", "command" and
 * "content" fields, where content holds a "msg" object and an "activityList" keyed by id. Writers
 * walk down the path and create missing objects, and most of them accumulate values: the first
 * value for a key is stored as a string, and a second turns the field into an array holding both.
 * SetType, SetCommand, SetData, the private SetData and AddContent create the root when it is
 * null. The other writers and the msg queries index jsonObject directly, so it must already be
 * set, for example by FromString.
 */
using System;
using System.Collections.Generic;

public class MultiplayerSocketMessage
{
	public JSONObject GetContent()
	{
		if (this.jsonObject != null)
		{
			return this.jsonObject["content"];
		}
		return null;
	}

	/// <summary>
	/// Once the root is set, content must exist. Returns content[key], or null when the root is
	/// null.
	/// </summary>
	public JSONObject GetContent(string key)
	{
		if (this.jsonObject != null)
		{
			JSONObject jsonobject = this.jsonObject["content"];
			return jsonobject[key];
		}
		return null;
	}

	public void SetType(string t)
	{
		if (this.jsonObject == null)
		{
			this.jsonObject = new JSONObject();
		}
		if (this.jsonObject != null)
		{
			// SetField overwrites, so the last SetType wins, unlike SetCommand and SetActivity,
			// which keep the first value.
			this.jsonObject.SetField("type", new JSONObject
			{
				type = JSONObject.Type.STRING,
				str = t
			});
		}
	}

	/// <summary>
	/// Overwrites the string of an existing content.msg[key]. Content, msg and the key must all
	/// already exist, because nothing here creates them.
	/// </summary>
	public void repraceData(string key, string val)
	{
		JSONObject jsonobject = this.jsonObject["content"];
		JSONObject jsonobject2 = jsonobject["msg"];
		jsonobject2[key].str = val;
	}

	/// <summary>
	/// Replaces content[key] with a fresh object holding obj[key], so obj is expected to carry the
	/// same key at its top level. Any earlier value under that key is dropped.
	/// </summary>
	public void repraceContent(string key, JSONObject obj)
	{
		JSONObject jsonobject = this.jsonObject["content"];
		if (jsonobject == null)
		{
			jsonobject = new JSONObject(JSONObject.Type.OBJECT);
			this.jsonObject.AddField("content", jsonobject);
		}
		JSONObject jsonobject2 = jsonobject[key];
		if (jsonobject2 != null)
		{
			jsonobject.RemoveField(key);
		}
		jsonobject.AddField(key, new JSONObject
		{
			type = JSONObject.Type.OBJECT
		});
		jsonobject[key].Add(obj[key]);
	}

	/// <summary>
	/// Discards the whole content node and rebuilds it around obj, so any msg or activityList built
	/// earlier is lost.
	/// </summary>
	public void repraceContent(JSONObject obj)
	{
		this.jsonObject.RemoveField("content");
		this.jsonObject.AddField("content", new JSONObject
		{
			type = JSONObject.Type.OBJECT
		});
		this.jsonObject["content"].Add(obj);
	}

	/// <summary>
	/// Rebuilds content from two other messages. The sent message's content is kept only if it has
	/// a "to" field, while the response's content is added whenever res is given. Both messages'
	/// roots and content nodes must exist.
	/// </summary>
	public void connectMessage(MultiplayerSocketMessage send, MultiplayerSocketMessage res)
	{
		this.jsonObject.RemoveField("content");
		this.jsonObject.AddField("content", new JSONObject
		{
			type = JSONObject.Type.OBJECT
		});
		if (send != null)
		{
			JSONObject jsonobject = send.jsonObject["content"];
			if (jsonobject["to"] != null)
			{
				this.jsonObject["content"].Add(send.jsonObject["content"]);
			}
		}
		if (res != null)
		{
			this.jsonObject["content"].Add(res.jsonObject["content"]);
		}
	}

	public void SetCommand(string key, string val)
	{
		if (this.jsonObject == null)
		{
			this.jsonObject = new JSONObject();
		}
		JSONObject jsonobject = this.jsonObject["command"];
		if (jsonobject == null)
		{
			jsonobject = new JSONObject(JSONObject.Type.OBJECT);
			this.jsonObject.AddField("command", jsonobject);
		}
		JSONObject jsonobject2 = jsonobject[key];
		// The first value wins: a key that already exists under command is left unchanged.
		if (jsonobject2 == null)
		{
			jsonobject.SetField(key, new JSONObject
			{
				type = JSONObject.Type.STRING,
				str = val
			});
		}
	}

	/// <summary>
	/// Returns true when content.msg has a "re" field, whatever its value; any missing level gives
	/// false.
	/// </summary>
	public bool isResponseMessage()
	{
		JSONObject jsonobject = this.jsonObject["content"];
		if (jsonobject != null)
		{
			JSONObject jsonobject2 = jsonobject["msg"];
			if (jsonobject2 != null)
			{
				JSONObject jsonobject3 = jsonobject2["re"];
				return jsonobject3 != null;
			}
		}
		return false;
	}

	/// <summary>
	/// Uses the same walk as isResponseMessage, but tests for content.msg.from.
	/// </summary>
	public bool isExistFromID()
	{
		JSONObject jsonobject = this.jsonObject["content"];
		if (jsonobject != null)
		{
			JSONObject jsonobject2 = jsonobject["msg"];
			if (jsonobject2 != null)
			{
				JSONObject jsonobject3 = jsonobject2["from"];
				return jsonobject3 != null;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns the string of content.msg.msgID, or an empty string when any level of the path is
	/// missing.
	/// </summary>
	public string getMessageID()
	{
		JSONObject jsonobject = this.jsonObject["content"];
		if (jsonobject != null)
		{
			JSONObject jsonobject2 = jsonobject["msg"];
			if (jsonobject2 != null)
			{
				JSONObject jsonobject3 = jsonobject2["msgID"];
				if (jsonobject3 != null)
				{
					return jsonobject2["msgID"].str;
				}
			}
		}
		return string.Empty;
	}

	/// <summary>
	/// Example: SetData("to","a") stores msg.to as "a"; SetData("to","b") then turns it into
	/// ["a","b"], and a third call appends to that array.
	/// </summary>
	public void SetData(string key, string val)
	{
		if (this.jsonObject == null)
		{
			this.jsonObject = new JSONObject();
		}
		JSONObject jsonobject = this.jsonObject["content"];
		if (jsonobject == null)
		{
			jsonobject = new JSONObject(JSONObject.Type.OBJECT);
			this.jsonObject.AddField("content", jsonobject);
		}
		JSONObject jsonobject2 = jsonobject["msg"];
		if (jsonobject2 == null)
		{
			jsonobject2 = new JSONObject(JSONObject.Type.OBJECT);
			jsonobject.AddField("msg", jsonobject2);
		}
		JSONObject jsonobject3 = jsonobject2[key];
		if (jsonobject3 == null)
		{
			jsonobject2.SetField(key, new JSONObject
			{
				type = JSONObject.Type.STRING,
				str = val
			});
		}
		else
		{
			// Only a plain value needs converting; an existing array is appended to directly. The
			// old string is read before the field is replaced, so it survives as the first
			// element.
			if (jsonobject3.type != JSONObject.Type.ARRAY)
			{
				string str = jsonobject3.str;
				jsonobject3 = new JSONObject(JSONObject.Type.ARRAY);
				jsonobject2.SetField(key, jsonobject3);
				JSONObject jsonobject4 = new JSONObject(JSONObject.Type.STRING);
				jsonobject4.str = str;
				jsonobject3.Add(jsonobject4);
			}
			JSONObject jsonobject5 = new JSONObject(JSONObject.Type.STRING);
			jsonobject5.str = val;
			jsonobject3.Add(jsonobject5);
		}
	}

	/// <summary>
	/// Writes dicData as content.msg[key].{entry}, accumulating repeated entries into arrays
	/// through the private SetData.
	/// </summary>
	public void SetMsgData(string key, Dictionary<string, string> dicData)
	{
		this.SetData(key, "msg", dicData);
	}

	/// <summary>
	/// Needs the root set. Creates content and activityList if they are missing and, like
	/// SetCommand, keeps an existing value for key.
	/// </summary>
	public void SetActivity(string key, string val)
	{
		JSONObject jsonobject = this.jsonObject["content"];
		if (jsonobject == null)
		{
			jsonobject = new JSONObject(JSONObject.Type.OBJECT);
			this.jsonObject.AddField("content", jsonobject);
		}
		JSONObject jsonobject2 = jsonobject["activityList"];
		if (jsonobject2 == null)
		{
			jsonobject2 = new JSONObject(JSONObject.Type.OBJECT);
			jsonobject.AddField("activityList", jsonobject2);
		}
		JSONObject jsonobject3 = jsonobject2[key];
		if (jsonobject3 == null)
		{
			jsonobject2.SetField(key, new JSONObject
			{
				type = JSONObject.Type.STRING,
				str = val
			});
		}
	}

	/// <summary>
	/// Same as SetMsgData, but under content.activityList[key].
	/// </summary>
	public void SetActivityData(string key, Dictionary<string, string> dicData)
	{
		this.SetData(key, "activityList", dicData);
	}

	/// <summary>
	/// Adds each item through AddActivityContent, so content.activityList[id_str] must already
	/// exist. With ["a","b"] the field becomes "a" and then ["a","b"].
	/// </summary>
	public void SetActivityData(string id_str, string key, List<string> list)
	{
		for (int i = 0; i < list.Count; i++)
		{
			this.AddActivityContent(id_str, key, list[i]);
		}
	}

	/// <summary>
	/// Same as the string list, with each number written as its decimal text.
	/// </summary>
	public void SetActivityData(string id_str, string key, List<int> list)
	{
		for (int i = 0; i < list.Count; i++)
		{
			this.AddActivityContent(id_str, key, list[i].ToString());
		}
	}

	/// <summary>
	/// Builds content.activityList[id_str][key] and adds one child per dictionary key, named by the
	/// int's text and holding the inner dictionary as numeric fields (Dictionary2Json type 1).
	/// </summary>
	public void SetActivityData(string id_str, string key, Dictionary<int, Dictionary<string, int>> dict)
	{
		JSONObject jsonobject = this.jsonObject["content"];
		if (jsonobject == null)
		{
			jsonobject = new JSONObject(JSONObject.Type.OBJECT);
			this.jsonObject.AddField("content", jsonobject);
		}
		JSONObject jsonobject2 = jsonobject["activityList"];
		if (jsonobject2 == null)
		{
			jsonobject2 = new JSONObject(JSONObject.Type.OBJECT);
			jsonobject.AddField("activityList", jsonobject2);
		}
		JSONObject jsonobject3 = jsonobject2[id_str];
		if (jsonobject3 == null)
		{
			jsonobject3 = new JSONObject(JSONObject.Type.OBJECT);
			jsonobject2.AddField(id_str, jsonobject3);
		}
		JSONObject jsonobject4 = jsonobject3[key];
		if (jsonobject4 == null)
		{
			jsonobject4 = new JSONObject(JSONObject.Type.OBJECT);
			jsonobject3.AddField(key, jsonobject4);
		}
		foreach (int num in dict.Keys)
		{
			jsonobject4.AddField(num.ToString(), this.Dictionary2Json(dict[num], 1));
		}
	}

	/// <summary>
	/// Type 0 writes every value as a string and type 1 as a number; any other type returns an
	/// empty object.
	/// </summary>
	public JSONObject Dictionary2Json(Dictionary<string, int> dict, int type)
	{
		JSONObject jsonobject = new JSONObject(JSONObject.Type.OBJECT);
		foreach (string text in dict.Keys)
		{
			if (type == 0)
			{
				jsonobject.SetField(text, new JSONObject
				{
					type = JSONObject.Type.STRING,
					str = dict[text].ToString()
				});
			}
			else if (type == 1)
			{
				jsonobject.SetField(text, dict[text]);
			}
		}
		return jsonobject;
	}

	/// <summary>
	/// Indexes content.activityList[id] without creating anything, so that path must already exist;
	/// the key then accumulates values the same way SetData does.
	/// </summary>
	public void AddActivityContent(string id, string key, string val)
	{
		JSONObject jsonobject = this.jsonObject["content"]["activityList"][id];
		JSONObject jsonobject2 = jsonobject[key];
		if (jsonobject2 == null)
		{
			jsonobject.SetField(key, new JSONObject
			{
				type = JSONObject.Type.STRING,
				str = val
			});
		}
		else
		{
			if (jsonobject2.type != JSONObject.Type.ARRAY)
			{
				string str = jsonobject2.str;
				jsonobject2 = new JSONObject(JSONObject.Type.ARRAY);
				jsonobject.SetField(key, jsonobject2);
				JSONObject jsonobject3 = new JSONObject(JSONObject.Type.STRING);
				jsonobject3.str = str;
				jsonobject2.Add(jsonobject3);
			}
			JSONObject jsonobject4 = new JSONObject(JSONObject.Type.STRING);
			jsonobject4.str = val;
			jsonobject2.Add(jsonobject4);
		}
	}

	/// <summary>
	/// Creates the path down to content.activityList[id][key] as an object, then appends val to it
	/// as a child string rather than setting a named field.
	/// </summary>
	public void AddActivityContentAsObject(string id, string key, string val)
	{
		JSONObject jsonobject = this.jsonObject["content"];
		if (jsonobject == null)
		{
			jsonobject = new JSONObject(JSONObject.Type.OBJECT);
			this.jsonObject.AddField("content", jsonobject);
		}
		JSONObject jsonobject2 = jsonobject["activityList"];
		if (jsonobject2 == null)
		{
			jsonobject2 = new JSONObject(JSONObject.Type.OBJECT);
			jsonobject.AddField("activityList", jsonobject2);
		}
		JSONObject jsonobject3 = jsonobject2[id];
		if (jsonobject3 == null)
		{
			jsonobject3 = new JSONObject(JSONObject.Type.OBJECT);
			jsonobject2.AddField(id, jsonobject3);
		}
		JSONObject jsonobject4 = jsonobject3[key];
		if (jsonobject4 == null)
		{
			jsonobject4 = new JSONObject(JSONObject.Type.OBJECT);
			jsonobject3.AddField(key, jsonobject4);
		}
		jsonobject4.Add(new JSONObject
		{
			type = JSONObject.Type.STRING,
			str = val
		});
	}

	/// <summary>
	/// For each int key, stores the value's text under the key's text inside
	/// content.activityList[id][key], creating missing levels; a value already there turns into an
	/// array. Example: {3:7} gives {"3":"7"}, and a later {3:9} gives {"3":["7","9"]}.
	/// </summary>
	public void AddActivityContent(string id, string key, Dictionary<int, int> dicData)
	{
		JSONObject jsonobject = this.jsonObject["content"];
		if (jsonobject == null)
		{
			jsonobject = new JSONObject(JSONObject.Type.OBJECT);
			this.jsonObject.AddField("content", jsonobject);
		}
		JSONObject jsonobject2 = jsonobject["activityList"];
		if (jsonobject2 == null)
		{
			jsonobject2 = new JSONObject(JSONObject.Type.OBJECT);
			jsonobject.AddField("activityList", jsonobject2);
		}
		JSONObject jsonobject3 = jsonobject2[id];
		if (jsonobject3 == null)
		{
			jsonobject3 = new JSONObject(JSONObject.Type.OBJECT);
			jsonobject2.AddField(id, jsonobject3);
		}
		JSONObject jsonobject4 = jsonobject3[key];
		if (jsonobject4 == null)
		{
			jsonobject4 = new JSONObject(JSONObject.Type.OBJECT);
			jsonobject3.AddField(key, jsonobject4);
		}
		foreach (int num in dicData.Keys)
		{
			// The existing entry is looked up by the key's text, so a repeated key is found by name.
			JSONObject jsonobject5 = jsonobject4[num.ToString()];
			if (jsonobject5 == null)
			{
				jsonobject4.SetField(num.ToString(), new JSONObject
				{
					type = JSONObject.Type.STRING,
					str = dicData[num].ToString()
				});
			}
			else
			{
				if (jsonobject5.type != JSONObject.Type.ARRAY)
				{
					string str = jsonobject5.str;
					jsonobject5 = new JSONObject(JSONObject.Type.ARRAY);
					jsonobject4.SetField(num.ToString(), jsonobject5);
					JSONObject jsonobject6 = new JSONObject(JSONObject.Type.STRING);
					jsonobject6.str = str;
					jsonobject5.Add(jsonobject6);
				}
				JSONObject jsonobject7 = new JSONObject(JSONObject.Type.STRING);
				jsonobject7.str = dicData[num].ToString();
				jsonobject5.Add(jsonobject7);
			}
		}
	}

	/// <summary>
	/// Shared by SetMsgData and SetActivityData. conField picks the content child ("msg" or
	/// "activityList"), key picks a sub-object under it, and each dictionary entry accumulates the
	/// same way SetData does.
	/// </summary>
	private void SetData(string key, string conField, Dictionary<string, string> dicData)
	{
		if (this.jsonObject == null)
		{
			this.jsonObject = new JSONObject();
		}
		JSONObject jsonobject = this.jsonObject["content"];
		if (jsonobject == null)
		{
			jsonobject = new JSONObject(JSONObject.Type.OBJECT);
			this.jsonObject.AddField("content", jsonobject);
		}
		JSONObject jsonobject2 = jsonobject[conField];
		if (jsonobject2 == null)
		{
			jsonobject2 = new JSONObject(JSONObject.Type.OBJECT);
			jsonobject.AddField(conField, jsonobject2);
		}
		JSONObject jsonobject3 = jsonobject2[key];
		if (jsonobject3 == null)
		{
			jsonobject3 = new JSONObject(JSONObject.Type.OBJECT);
			jsonobject2.AddField(key, jsonobject3);
		}
		foreach (string key2 in dicData.Keys)
		{
			JSONObject jsonobject4 = jsonobject3[key2];
			if (jsonobject4 == null)
			{
				jsonobject3.SetField(key2, new JSONObject
				{
					type = JSONObject.Type.STRING,
					str = dicData[key2]
				});
			}
			else
			{
				if (jsonobject4.type != JSONObject.Type.ARRAY)
				{
					string str = jsonobject4.str;
					jsonobject4 = new JSONObject(JSONObject.Type.ARRAY);
					jsonobject3.SetField(key2, jsonobject4);
					JSONObject jsonobject5 = new JSONObject(JSONObject.Type.STRING);
					jsonobject5.str = str;
					jsonobject4.Add(jsonobject5);
				}
				JSONObject jsonobject6 = new JSONObject(JSONObject.Type.STRING);
				jsonobject6.str = dicData[key2];
				jsonobject4.Add(jsonobject6);
			}
		}
	}

	/// <summary>
	/// Uses the same accumulate rule as SetData, but directly under content instead of under msg.
	/// </summary>
	public void AddContent(string key, string val)
	{
		if (this.jsonObject == null)
		{
			this.jsonObject = new JSONObject();
		}
		JSONObject jsonobject = this.jsonObject["content"];
		if (jsonobject == null)
		{
			jsonobject = new JSONObject(JSONObject.Type.OBJECT);
			this.jsonObject.AddField("content", jsonobject);
		}
		JSONObject jsonobject2 = jsonobject[key];
		if (jsonobject2 == null)
		{
			jsonobject.SetField(key, new JSONObject
			{
				type = JSONObject.Type.STRING,
				str = val
			});
		}
		else
		{
			if (jsonobject2.type != JSONObject.Type.ARRAY)
			{
				string str = jsonobject2.str;
				jsonobject2 = new JSONObject(JSONObject.Type.ARRAY);
				jsonobject.SetField(key, jsonobject2);
				JSONObject jsonobject3 = new JSONObject(JSONObject.Type.STRING);
				jsonobject3.str = str;
				jsonobject2.Add(jsonobject3);
			}
			JSONObject jsonobject4 = new JSONObject(JSONObject.Type.STRING);
			jsonobject4.str = val;
			jsonobject2.Add(jsonobject4);
		}
	}

	/// <summary>
	/// Parses msg into the root; the content and commands fields stay null.
	/// </summary>
	public static MultiplayerSocketMessage FromString(string msg)
	{
		return new MultiplayerSocketMessage
		{
			jsonObject = new JSONObject(msg)
		};
	}

	/// <summary>
	/// Returns the separate content string field, not a serialisation of jsonObject.
	/// </summary>
	public override string ToString()
	{
		return this.content;
	}

	public JSONObject jsonObject;

	public Dictionary<string, string> commands;

	public string content;
}
