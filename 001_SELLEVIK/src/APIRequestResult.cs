/*
 * Holds the outcome of one API request: a status plus the error, warning, version and follow-up
 * access data taken from the server's answer or set locally. SetData parses the answer and applies
 * its parts in a fixed order, so each later part can override the status an earlier one set. The
 * Is* predicates and getters only read what Reset, SetData or the Set* methods stored.
 * GetActivityResponse and GetActivityRequest pick one activity's object out of the stored resData
 * and reqData.
 */
using System;
using System.Collections.Generic;

// The answer to one APIRequest. The server's answer is read as {"resData":{<activity>:{...}},
// "reqData":{<activity>:{...}}, "error":{"code","title","message","type"}, "warning":{"code",
// "title","message"}, "maintenance":{"type","message"}, "blocked":b, "applicationError":b,
// "version":{"application","masterData","assetBundle"} (the versions to update to), "additionalAccess":{"id",<params>}},
// activities named as APIRequest names them; each part but resData may be missing.
public class APIRequestResult
{
	public enum STATUS
	{
		NONE,
		SUCCESS,
		ERROR,
		MAINTENANCE,
		APPLICATION_ERROR,
		BLOCKED_USER,
		VERSION_UPDATE,
		UNDEF,
		PRECHECK_ERROR,
	}

	private STATUS m_eStatus;
	private JSONObject m_oResData;
	private JSONObject m_oReqData;
	private string m_strErrorCode;
	private string m_strErrorTitle;
	private string m_strErrorMessage;
	private int m_nErrorType;
	private string m_strWarningCode;
	private string m_strWarningTitle;
	private string m_strWarningMessage;
	private string m_strApplicationVersion;
	private int m_nMasterDataVersion;
	private int m_nAssetBundleVersion;
	private APIAccessId.ID m_nAdditionalAccessId;
	private APIAccessParameter m_oAdditionalAccessParam;

	public APIRequestResult()
	{
		// Starts at NONE with empty texts, so IsValid is false until a status is set.
		Reset();
	}

	public void Reset()
	{
		// SetData never calls this, so a reused instance keeps any field the next answer leaves
		// out.
		m_eStatus = STATUS.NONE;
		m_oResData = null;
		m_oReqData = null;
		m_strErrorCode = string.Empty;
		m_strErrorTitle = string.Empty;
		m_strErrorMessage = string.Empty;
		m_nErrorType = 0;
		m_strWarningCode = string.Empty;
		m_strWarningTitle = string.Empty;
		m_strWarningMessage = string.Empty;
		// The application version alone resets to null; empty and null both mean no update, as do
		// the zero data versions below.
		m_strApplicationVersion = null;
		m_nMasterDataVersion = 0;
		m_nAssetBundleVersion = 0;
		// With NON, IsAdditionalAccessValid is false until an answer carries an additionalAccess
		// part.
		m_nAdditionalAccessId = APIAccessId.ID.NON;
		m_oAdditionalAccessParam = null;
	}

	public bool IsValid()
	{
		return m_eStatus != STATUS.NONE;
	}

	public void SetStatus(STATUS status)
	{
		m_eStatus = status;
	}

	/// <summary>
	/// Like SetErrorForPrecheck and SetForUndef, this changes only the status and leaves every text
	/// and version as it was.
	/// </summary>
	public void SetSuccessForLocal()
	{
		m_eStatus = STATUS.SUCCESS;
	}

	public void SetErrorForPrecheck()
	{
		m_eStatus = STATUS.PRECHECK_ERROR;
	}

	// The request reached no answer.
	public void SetForUndef()
	{
		m_eStatus = STATUS.UNDEF;
	}

	public void SetError(string title, string message, string code)
	{
		m_eStatus = STATUS.ERROR;
		m_strErrorTitle = title;
		m_strErrorMessage = message;
		m_strErrorCode = code;
	}

	// The shop's age check refused the purchase.
	public void SetErrorForAgeCheck()
	{
		// The code is the request id's enum name, so callers can tell this refusal apart from a
		// server error code.
		SetError(string.Empty, string.Empty, APIRequest.REQUEST_ID.SHOP_CHECK_AGE.ToString());
	}

	// APIAgent's debug switches (all off) make these.
	public void SetDummyError()
	{
		SetError("DUMMY", "DUMMY", "DUMMY");
	}

	public void SetDummyWarning()
	{
		m_strWarningCode = "DUMMY";
		m_strWarningTitle = "DUMMY";
		m_strWarningMessage = "DUMMY";
	}

	public void SetDummyMaintenance()
	{
		m_eStatus = STATUS.MAINTENANCE;
		m_nErrorType = 1;
	}

	public void SetDummyVersionUpdateForApplication(string version)
	{
		m_eStatus = STATUS.VERSION_UPDATE;
		m_strApplicationVersion = version;
	}

	public void SetDummyVersionUpdateForMasterData(int version)
	{
		m_eStatus = STATUS.VERSION_UPDATE;
		m_nMasterDataVersion = version;
	}

	public void SetDummyVersionUpdateForAssetBundle(int version)
	{
		m_eStatus = STATUS.VERSION_UPDATE;
		m_nAssetBundleVersion = version;
	}

	// Reads the server's answer; one that is no JSON object counts as no answer.
	public void SetData(string text)
	{
		// A null or empty text, or JSON that is not an object (an array, for instance), becomes
		// UNDEF with nothing else read.
		JSONObject json = string.IsNullOrEmpty(text) ? null : new JSONObject(text);
		if (json == null || json.type != JSONObject.Type.OBJECT)
		{
			SetForUndef();
			return;
		}
		// Success is only the starting point; later parts override it with this precedence:
		// blocked, then applicationError, then maintenance, then a version update, then error.
		m_eStatus = STATUS.SUCCESS;
		m_oResData = json.GetJSONObject("resData");
		m_oReqData = json.GetJSONObject("reqData");

		JSONObject warning = json.GetJSONObject("warning");
		if (warning != null)
		{
			m_strWarningCode = warning.GetString("code", string.Empty);
			m_strWarningTitle = warning.GetString("title", string.Empty);
			m_strWarningMessage = warning.GetString("message", string.Empty);
		}
		JSONObject additional = json.GetJSONObject("additionalAccess");
		if (additional != null)
		{
			// Enum.TryParse sets the default enum value when the text names no member.
			Enum.TryParse<APIAccessId.ID>(additional.GetString("id", "NON"), out m_nAdditionalAccessId);
			m_oAdditionalAccessParam = new APIAccessParameter();
			for (int i = 0; i < additional.Count; i++)
			{
				// Every other key becomes a string parameter, and a repeated key keeps the value
				// read last.
				if (additional.keys[i] != "id")
				{
					m_oAdditionalAccessParam.m_parameterDictionary[additional.keys[i]] = additional[i].ToString();
				}
			}
		}

		JSONObject error = json.GetJSONObject("error");
		if (error != null)
		{
			SetError(error.GetString("title", string.Empty), error.GetString("message", string.Empty), error.GetString("code", string.Empty));
			// The type is read after SetError; a maintenance part below overwrites both the type
			// and the message.
			m_nErrorType = error.GetInt("type", 0);
		}
		JSONObject version = json.GetJSONObject("version");
		if (version != null)
		{
			m_strApplicationVersion = version.GetString("application", null);
			m_nMasterDataVersion = version.GetInt("masterData", 0);
			m_nAssetBundleVersion = version.GetInt("assetBundle", 0);
			// For example, application "", masterData 0 and assetBundle 0 leave the status as it
			// was, while masterData 5 makes it VERSION_UPDATE.
			if (!string.IsNullOrEmpty(m_strApplicationVersion) || m_nMasterDataVersion > 0 || m_nAssetBundleVersion > 0)
			{
				m_eStatus = STATUS.VERSION_UPDATE;
			}
		}
		JSONObject maintenance = json.GetJSONObject("maintenance");
		if (maintenance != null)
		{
			m_eStatus = STATUS.MAINTENANCE;
			m_nErrorType = maintenance.GetInt("type", 0);
			// The maintenance text goes into the error message field, so GetErrorMessage returns
			// it.
			m_strErrorMessage = maintenance.GetString("message", string.Empty);
		}
		// Only the exact text "true" counts; any other value, or a missing key, leaves the status
		// unchanged.
		if (json.GetString("applicationError", "false") == "true")
		{
			m_eStatus = STATUS.APPLICATION_ERROR;
		}
		if (json.GetString("blocked", "false") == "true")
		{
			m_eStatus = STATUS.BLOCKED_USER;
		}
	}

	public bool IsSuccess()
	{
		return m_eStatus == STATUS.SUCCESS;
	}

	// An answer with an error code, or any answer that is not a success.
	public bool IsError()
	{
		// NONE is not an error, but every other status besides SUCCESS is, including
		// VERSION_UPDATE, MAINTENANCE, UNDEF and PRECHECK_ERROR.
		return m_eStatus != STATUS.SUCCESS && m_eStatus != STATUS.NONE;
	}

	public bool IsAnyError()
	{
		// Also true when a later part has replaced ERROR: an answer with both error and
		// maintenance parts has status MAINTENANCE but keeps its error code.
		return IsError() || !string.IsNullOrEmpty(m_strErrorCode);
	}

	public bool IsWarning()
	{
		return !string.IsNullOrEmpty(m_strWarningCode);
	}

	public bool IsMaintenance()
	{
		return m_eStatus == STATUS.MAINTENANCE;
	}

	public bool IsApplicationError()
	{
		return m_eStatus == STATUS.APPLICATION_ERROR;
	}

	public bool IsBlockedUser()
	{
		return m_eStatus == STATUS.BLOCKED_USER;
	}

	public bool IsApplicationVersionUpdated()
	{
		// Version data stored under an overriding status such as MAINTENANCE still reads as no
		// update here and in the two checks below.
		return m_eStatus == STATUS.VERSION_UPDATE && !string.IsNullOrEmpty(m_strApplicationVersion);
	}

	public bool IsMasterDataVersionUpdated()
	{
		return m_eStatus == STATUS.VERSION_UPDATE && m_nMasterDataVersion > 0;
	}

	public bool IsAssetBundleVersionUpdated()
	{
		return m_eStatus == STATUS.VERSION_UPDATE && m_nAssetBundleVersion > 0;
	}

	public bool IsAdditionalAccessValid()
	{
		return m_nAdditionalAccessId != APIAccessId.ID.NON;
	}

	public APIAccessId.ID GetAdditionalAccessId()
	{
		return m_nAdditionalAccessId;
	}

	public APIAccessParameter GetAdditionalAccessParam()
	{
		return m_oAdditionalAccessParam;
	}

	public string GetErrorCode()
	{
		return m_strErrorCode;
	}

	public string GetErrorTitle()
	{
		return m_strErrorTitle;
	}

	public string GetErrorMessage()
	{
		return m_strErrorMessage;
	}

	public int GetErrorType()
	{
		return m_nErrorType;
	}

	public string GetWarningCode()
	{
		return m_strWarningCode;
	}

	public string GetWarningTitle()
	{
		return m_strWarningTitle;
	}

	public string GetWarningMessage()
	{
		return m_strWarningMessage;
	}

	public int GetMasterDataVersion()
	{
		return m_nMasterDataVersion;
	}

	public int GetAssetBundleVersion()
	{
		return m_nAssetBundleVersion;
	}

	// What the server answered for one activity, or null.
	public JSONObject GetActivityResponse(APIRequest.REQUEST_ID id)
	{
		// The key is the enum's name; for example, SHOP_CHECK_AGE looks up resData's
		// "SHOP_CHECK_AGE" object.
		return m_oResData == null ? null : m_oResData.GetJSONObject(id.ToString());
	}

	// The parameters the server took for one activity, or null.
	public JSONObject GetActivityRequest(APIRequest.REQUEST_ID id)
	{
		return m_oReqData == null ? null : m_oReqData.GetJSONObject(id.ToString());
	}
}
