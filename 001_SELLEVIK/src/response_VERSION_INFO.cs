/*
 * Reads four integer fields from a version info response, each one defaulting to 0 when its key is
 * absent.
 */
using UnityEngine;

public class response_VERSION_INFO : responseBase
{
	public int versionManagerId;
	public int versionManagerType;
	public int osType;
	public int version;

	public response_VERSION_INFO(JSONObject json){
		versionManagerId = json.GetInt("versionManagerId",0);
		versionManagerType = json.GetInt("versionManagerType",0);
		osType = json.GetInt("osType",0);
		version = json.GetInt("version",0);
	}
}
