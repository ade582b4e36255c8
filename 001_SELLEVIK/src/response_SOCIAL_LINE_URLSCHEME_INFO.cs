/*
 * Stores the LINE share templates for multiplayer, arena and brother invites, and fills in the
 * multi and brother templates. Each fill builds a ForceTransitSchemeData and encodes it into a c
 * query value. It then appends a t marker and substitutes the placeholders. The isValid methods
 * report whether a template and its scheme are both present.
 */
using System;


public class response_SOCIAL_LINE_URLSCHEME_INFO : responseBase
{
	private string multiLineUrlScheme;
	private string multiLineMessage;
    private string arenaLineUrlScheme;
    private string arenaLineMessage;
    private string brotherLineUrlScheme;
    private string brotherLineMessage;

	public response_SOCIAL_LINE_URLSCHEME_INFO(JSONObject json)
	{
		multiLineUrlScheme = json.GetString("multiLineUrlScheme", string.Empty);
		multiLineMessage = json.GetString("multiLineMessage", string.Empty);
        arenaLineUrlScheme = json.GetString("arenaLineUrlScheme", string.Empty);
        arenaLineMessage = json.GetString("arenaLineMessage", string.Empty);
        brotherLineUrlScheme = json.GetString("brotherLineUrlScheme", string.Empty);
        brotherLineMessage = json.GetString("brotherLineMessage", string.Empty);
	}

	/// <summary>
	/// Replaces {STAGE} with the area and stage names joined by a space: area Forest and stage Cave
	/// give "Forest Cave". {URL1} becomes the multi scheme followed by the pass code.
	/// </summary>
	public string getMultiLineMessageForShare(string hostUserCode, string stageName, string areaName, int stageId)
	{
		string message = this.multiLineMessage;

		ForceTransitSchemeData ftsData = new ForceTransitSchemeData();
		ftsData.initForMultiJoin(hostUserCode);
		// The query reads ?c= plus the encoded host data, then &t=m; the brother variant ends in
		// &t=a instead.
		string passcode = "?c=" + ForceTransitSchemeData.encodePassCode(ftsData);
		passcode += "&t=m";

		string mes = areaName + " " + stageName;

		message = message.Replace("{STAGE}", mes);
		message = message.Replace("{URL1}", this.multiLineUrlScheme + passcode);

		string endURLScheme = string.Empty;
		if (!string.IsNullOrEmpty(masterDataManager.Instance.inviteURL))
		{
			// Adding the int to the string turns it into text, so the link is the invite URL with
			// that digit appended. An empty invite URL replaces {URLINV} with nothing.
			endURLScheme = masterDataManager.Instance.inviteURL + 6;
		}
		message = message.Replace("{URLINV}", endURLScheme);

		return message;
	}

    /// <summary>
    /// Follows the same flow as the multi share, using the brother template and scheme, with no
    /// {STAGE} placeholder.
    /// </summary>
    public string getBrotherLineMessageForShare(string applyerUserCode)
    {
        string message = this.brotherLineMessage;

        ForceTransitSchemeData ftsData = new ForceTransitSchemeData();
        ftsData.initForBrotherApply(applyerUserCode);
        string passcode = "?c=" + ForceTransitSchemeData.encodePassCode(ftsData);
        passcode += "&t=a";

        message = message.Replace("{URL1}", this.brotherLineUrlScheme + passcode);

        string endURLScheme = string.Empty;
        if (!string.IsNullOrEmpty(masterDataManager.Instance.inviteURL))
        {
            endURLScheme = masterDataManager.Instance.inviteURL + 8;
        }
        message = message.Replace("{URLINV}", endURLScheme);

        return message;
    }

    /// <summary>
    /// Both the message and the URL scheme must be non-empty for the template to count as valid.
    /// </summary>
    public bool isValidLineMulti()
    {
        if (string.IsNullOrEmpty(this.multiLineMessage) || string.IsNullOrEmpty(this.multiLineUrlScheme))
        {
            return false;
        }
        return true;
    }

    public bool isValidLineBrother()
    {
        if (string.IsNullOrEmpty(this.brotherLineUrlScheme) || string.IsNullOrEmpty(this.brotherLineMessage))
        {
            return false;
        }
        return true;
    }
}
