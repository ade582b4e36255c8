/*
 * Parses a JSON array of marquee messages into MarqueeMessage objects, each split into
 * MarqueeObject segments that are either plain text or name text. Name segments take frame and
 * title ids in order from parallel arrays, so the nth name segment in a message pairs with the nth
 * frame id.
 */
using System;
using System.Collections.Generic;

public class MarqueeData
{
    public MarqueeMessage[] MarqueeMessages;

    public MarqueeData() 
    { 

    }

    /// <summary>
    /// Null input, or an array whose first element is missing or null, leaves MarqueeMessages null.
    /// A null element later in the array leaves a null slot at that index.
    /// </summary>
    public MarqueeData(JSONObject json)
    {
        if (json == null)
        {
            return;
        }

        if (json.IsArray && json[0] != null && !json[0].IsNull)
        {
            //レスポンスからデータを設定する
            MarqueeMessages = new MarqueeMessage[json.Count];
            for (int i = 0; i < json.Count; ++i)
            {
                JSONObject messageJson = json[i];

                if (messageJson == null)
                {
                    continue;
                }

                MarqueeMessage message = new MarqueeMessage();
                message.marqueeType = messageJson.GetInt("marqueeType", 0);
                message.titleId = messageJson.GetInt("titleId", 0);

                string[] messageList = messageJson.GetStringArray("messageList");
                int[] frameIdList = messageJson.GetIntArray("frameIdList");
                int[] titleIdList = messageJson.GetIntArray("titleIdList");

                int frameIndex = 0;

                foreach (string messageStr in messageList)
                {
                    MarqueeObject obj = new MarqueeObject();
                    // The two-character sequence backslash n becomes a real newline, and all
                    // double quotes are removed before the text is classified.
                    string replaceMessage = messageStr.Replace("\\n", "\n");
                    replaceMessage = replaceMessage.Replace("\"", string.Empty);
                    // An @ anywhere marks a name segment, and its text drops the first character,
                    // so "@abc" yields "abc".
                    if (replaceMessage.Contains("@"))
                    {
                        obj.Text = replaceMessage.Substring(1);
                        obj.IsName = true;
                        // Frame and title ids share frameIndex. Once frame ids run out, further
                        // name segments keep the default id 0, and a title id is taken only when a
                        // frame id was; plain segments get -1 for both.
                        if (frameIndex < frameIdList.Length)
                        {
                            obj.FrameId = frameIdList[frameIndex];
                            if (frameIndex < titleIdList.Length)
                            {
                                obj.TitleId = titleIdList[frameIndex];
                            }
                            frameIndex++;
                        }
                    }
                    else
                    {
                        obj.Text = replaceMessage;
                        obj.IsName = false;
                        obj.FrameId = -1;
                        obj.TitleId = -1;
                    }

                    message.MarqueeObjectList.Add(obj);
                }


                MarqueeMessages[i] = message;
            }
        }
    }
}

public class MarqueeMessage
{
    public enum MarqueeType
    {
        BrotherNotHave       = 1,
        BrotherHave          = 2,
        TopRankerHave        = 3,
        TopRankerHaveNoTitle = 4
    }

    /// <summary>
    /// マーキータイプ
    /// </summary>
    public int marqueeType;

    /// <summary>
    /// 称号ID
    /// </summary>
    public int titleId;

    /// <summary>
    /// メッセージリスト
    /// </summary>
    public List<MarqueeObject> MarqueeObjectList = new List<MarqueeObject>();

    
}

public class MarqueeObject
{
    /// <summary>
    /// テキスト
    /// </summary>
    public string Text;

    /// <summary>
    /// 名前かどうか
    /// </summary>
    public bool IsName;

    /// <summary>
    /// フレームID
    /// </summary>
    public int FrameId;

    public int TitleId;
}
