/*
 * ScriptableObject holding client settings that are edited as an asset. They cover editor
 * asset-loading switches, log and patch options, a server address override, service URLs, version
 * strings, test PvE ids, SDK and analytics toggles, and localized status texts and sound names.
 * The class has no behaviour of its own; other code reads its public fields. The static
 * defaultClientPrefPath places the asset under a Resources folder.
 */
using UnityEngine;

using System;
using Quaterex;

public class ClientPref : ScriptableObject
{
    public bool LoadAssetFromBundleInEditorPlayModeFromBuildPath;
    public bool LoadAssetFromBundleInEditorPlayModeFromDownloadPath;
    public bool LoadAssetFromResourcesInEditorPlayMode;
    public bool RestoreDependenceInLoadAssetFromResource;
    public bool WorkWithPreRestoreRes;

    public bool DisableUnityEngineLog;

    public bool ForceValidateConfigMD5;
    public bool SkipUpdatePatchFiles;

    public bool UsePrefIPPort;
    public string ServerIP;
    public int ServerPort;

    public bool AnySDKTestApp;

    public bool UseNewcomerGuide;

    public string DownloadRootURL;
    public string LoginAgentUrl;
    public string ServerListUrl;
    /// <summary>
    /// A value saved in the asset overrides this field initializer when Unity deserializes it.
    /// </summary>
    public string ForumURL = "www.baidu.com";
    public string iOSAppstoreBillingUrl;

    public string ClientVersion;
    public string ClientVersionSeq;

    public int TestPveLevelId;
    public int TestPveMonsterLevel;

    public bool WorkWithPlatformSDK;
    public bool WorkWithDataEye;
    public bool UseDataEyeTestAppId;

    public string StrCheckingForUpdate;
    public string StrCheckingForUpdateFail;
    public string StrDownloadingDataFiles;
    public string StrDownloadingDataFilesFail;
    public string StrDownloadingServerList;
    public string StrDownloadingServerListFail;
    public string StrLogining;
    public string StrConfigMD5CheckFail;
    public string StrInitlizeForGameStart;
    public string StrInitlizeForGameStartFail;
    public string StrSDKLoginAgentFail;
    public string ProductName;

    public string NotLogin;

    public string StrMainSceneBackground;
    public string StrCommonButtonSound;
    public string StrFunctionButtonSound;
    public string StrCancelButtonSound;
    /// <summary>
    /// Both push fields start from the same initializer text; values saved in the asset replace
    /// them.
    /// </summary>
    public string CocosPushIOS = "BlackJack";
    public string CocosPushID = "BlackJack";

    /// <summary>
    /// HideInInspector only hides these public fields in the Inspector, and Unity still serializes
    /// them into the asset.
    /// </summary>
    [HideInInspector] public string DataEyeAppID = String.Empty;
    [HideInInspector] public string DataEyeAppIDTest = String.Empty;


    public bool UseConfigDataLoaderOptimize;

    /// <summary>
    /// Static fields are not serialized into the asset. This is a project path, not a name that
    /// Resources.Load accepts.
    /// </summary>
    public static string defaultClientPrefPath = "Assets/Resources/ClientPref.asset";
}
