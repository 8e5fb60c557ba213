/*
 * Static folder paths; IgaworksIOSFolder is computed from RootFolder once, at type initialization,
 * so later changes to RootFolder don't reach it.
 */
using UnityEngine;

public class V2RPlugins
{
    public static string RootFolder = "_V2R_Plugins/";
    public static string IgaworksIOSFolder = RootFolder + "IgaworksUnityIOS/";
}
