/*
 * Adds the queued analytics entries to a friend invite request, but only when some are queued, and
 * then empties the queue.
 */
using UnityEngine;
using System.Collections.Generic;

public class APIAccessForAnarize
{
    public APIAccessForAnarize()
    {
    }

    //from APIAccessOnline
    public static void setRequestOnline_FRIEND_INVITE(APIRequest request, APIAccessParameter param)
    {
        if (AnalyzeQueue.GetInstance().Count() > 0)
        {
            request.AddRequestParam("actionType", (int)ACTION_TYPE.ANARIZE_INVITE);
            Dictionary<string, string> stack = AnalyzeQueue.GetInstance().GetStack();

            Dictionary<string, Dictionary<string, string>> dataParam = new Dictionary<string, Dictionary<string, string>>();
            foreach (KeyValuePair<string, string> tmp in stack)
            {
                Dictionary<string, string> maped = new Dictionary<string, string>();

                // Values look like "a=1-b=2", which gives {a:1, b:2}. Pieces without "=" are
                // skipped, "a=1=2" keeps only a:1, and a repeated key makes Dictionary.Add throw.
                string[] splited = tmp.Value.Split('-');
                for(int i = 0; i < splited.Length; i++){
                    string[] splited2 = splited[i].Split('=');
                    if(splited2.Length >= 2)
                        maped.Add(splited2[0], splited2[1]);
                }
                dataParam.Add(tmp.Key, maped);
            }

            request.AddRequestParam("data", dataParam);
            // The queue is cleared after copying, so each entry is sent once. The request ID is
            // added only when something was queued.
            AnalyzeQueue.GetInstance().Clear();
            request.SetRequestId(APIRequest.REQUEST_ID.ANARIZE_FRIEND_INVITE);
        }
    }

    // API 連動種別 
    private enum ACTION_TYPE
    {
        ANARIZE_INVITE = 1,
    }
}
