/*
 * Represents one chat log entry, built from a server JSON record, from locally entered text or an
 * emotion, from explicit values, or from a list of monster ids. Type decides what HasValidMessage
 * checks.
 */
using System;
using System.Text;
using UnityEngine;

public class ChatLogData
{
   public enum LogType
	{
		MESSAGE,
		EMOTION,
		SYSTEM,
		DECK,
		ACTIVITY,
		PROFILE,
		QUEST
	}
   public long Id
   {
      get; private set;
   }
   public int UserId
   {
      get; private set;
   }
   public string Msg
   {
      get; private set;
   }
   public string Name
   {
      get; set;
   }
   public int LeaderMonster
   {
      get;
      set;
   }
   public int EmotionId
   {
      get; private set;
   }
   public DateTime Time
   {
      get; private set;
   }
   public LogType Type
   {
      get; private set;
   }
   /// <summary>
   /// A message needs non-empty text, and an emotion needs a positive id. Every other type returns
   /// false.
   /// </summary>
   public bool HasValidMessage()
   {
      if (this.Type == LogType.MESSAGE)
      {
         if (string.IsNullOrEmpty(this.Msg))
         {
            return false;
         }
         if (this.Msg.Length == 0)
         {
            return false;
         }
         return true;
      }
      else if (this.Type == LogType.EMOTION)
      {
         if (this.EmotionId <= 0)
         {
            return false;
         }
         return true;
      }
      return false;
   }
   public ChatLogData(JSONObject json)
   {
      // The id arrives as a string and is converted to a long, which throws if the text is not
      // numeric.
      this.Id = Convert.ToInt64(json.GetString("id", "0"));
      this.UserId = json.GetInt("uId", 0);
      this.Msg = json.GetString("m", string.Empty);
      this.Name = json.GetString("nn", string.Empty);
      this.LeaderMonster = json.GetInt("mId", 0);

      this.Time = UIUtil.ConvertUnixTimeToDateTime((double)json.GetInt("ut", 0));
      // "mt" defaults to 1, which means a message. For 2, the emotion id is read from the same "m"
      // key that fills Msg. Any other value leaves Type at its default, MESSAGE.
      int type = json.GetInt("mt", 1);
      if (type == 1)
      {
         this.Type = ChatLogData.LogType.MESSAGE;
         this.EmotionId = 0;
      }
      else if (type == 2)
      {
         this.EmotionId = json.GetInt("m", 0);
         this.Type = ChatLogData.LogType.EMOTION;
      }
   }

   /// <summary>
   /// Trims the text and removes newlines. A positive emotion id makes the entry an emotion;
   /// otherwise it is a message.
   /// </summary>
   public ChatLogData(string _msg, int _emotionId = 0)
   {
      this.Msg = _msg;
      if (!string.IsNullOrEmpty (this.Msg)) {
         this.Msg = this.Msg.Trim ();
         this.Msg = this.Msg.Replace ("\n", string.Empty);
      }
      this.EmotionId = (byte)_emotionId;
      if (_emotionId > 0) {
         Type = LogType.EMOTION;
      } else {
         Type = LogType.MESSAGE;
      }
   }

   public ChatLogData(long _id, UInt32 _userId, string _msg, int _leader, string name, int _emotionId, DateTime _time, LogType _type)
   {
      this.Id = _id;
      this.UserId = (int)_userId;
      this.LeaderMonster = _leader;
      this.Msg = _msg;
      this.Name = name;
      this.EmotionId = _emotionId;
      this.Time = _time;
      this.Type = _type ;
   }
   public ChatLogData(string _msg, LogType type)
   {
      this.Msg = _msg;
      this.Time = DateTime.Now;
      this.Type = type;
   }

   /// <summary>
   /// Joins the ids with commas, so {3, 5, 9} becomes "3,5,9" and an empty array gives an empty
   /// string. The time is the local clock.
   /// </summary>
   public ChatLogData(int[] monsterList)
   {
      StringBuilder sb = new StringBuilder();
      for (int i = 0; i < monsterList.Length; i++)
      {
         sb.Append(monsterList[i].ToString());
         if (i < monsterList.Length - 1)
         {
            sb.Append(",");
         }
      }
      this.Msg = sb.ToString ();
      this.Type = ChatLogData.LogType.DECK;
      this.Time = DateTime.Now;
   }
}
