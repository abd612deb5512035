/*
 * Holds the version name, version code and server type as compile-time string constants.
 */
using UnityEngine;

public class AuthSettings
{	
	public const string VersionName = "3.0.121";
	public const string VersionCode  = "153";
	public const string ServerType  = "0";
}
