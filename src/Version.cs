/*
 * Stores the app's version and build number as static strings.
 */
using UnityEngine;

public static class Version{
	public static string strVersionNumber = "1.2.2";
	public static string strBuildNumber =  "17071901";
}
