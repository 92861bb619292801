using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VersionSystem
{
    public delegate void VersionResult(bool result);
    /// <summary>
    /// This placeholder means the local version has not been read yet, and it is replaced on first
    /// use.
    /// </summary>
    static string VersionString = "-1.-1.-1";
    private const string VersionFileName = "Version";

    private const string URL = "http://versions.example/game/";
    private const string OnlineVersionUrl = "http://versions.example/game/Version.txt";

	private static void CheckLocalVersion()
	{
	    if(VersionString.Equals("-1.-1.-1"))
	    {
	        TextAsset VersionAsset = Resources.Load<TextAsset>(VersionFileName);
	        // The version is read once from the Resources text asset and cached for later calls.
	        VersionString = VersionAsset.text;
	    }
	}

	public static string GetVersion()
	{
	    CheckLocalVersion();
	    return VersionString;
	}

	public static IEnumerator CheckForNewVersion(VersionResult vr)
	{
	    CheckLocalVersion();
        string[] localVersionParts = VersionString.Split(new string[] { "." }, System.StringSplitOptions.RemoveEmptyEntries);
        using WWW versionRequest = new WWW(OnlineVersionUrl);
        yield return versionRequest; // Wait until the download is done
        Debug.Log(versionRequest.text);
        string [] onlineVersionParts = versionRequest.text.Split(new string[] { "." }, System.StringSplitOptions.RemoveEmptyEntries);
        bool newer = false;
        // Compares the first three dot-separated parts as integers, most significant first, and
        // the first difference decides. Local 1.2.9 against online 1.3.0 reports newer, and equal
        // versions report false. A failed download reports false, and a shorter online version
        // compares only the parts it has.
        for (int i = 0; i < 3 && string.IsNullOrEmpty(versionRequest.error) && i < onlineVersionParts.Length; i++)
        {
            int localPart = int.Parse(localVersionParts[i]);
            int onlinePart = int.Parse(onlineVersionParts[i]);
            if (localPart != onlinePart)
            {
                newer = localPart < onlinePart;
                break;
            }
        }
		if(newer)
		{
			vr(true);
		}
		else
		{
			vr(false);
		}
	}
}
