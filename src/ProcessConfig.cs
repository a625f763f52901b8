/*
 * ScriptableObject that implements IProcessDataLoader. It holds static paths for its own asset and
 * for ProcessData.json in the client data root and in shared client and server config folders.
 */
using Quaterex.ProjectM;
using Quaterex.Serialization;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.BattleSimulater.Process;
using Quaterex.ProjectM.BattleSimulater.Process.ProcessHandler;
using UnityEngine;

public class ProcessConfig : ScriptableObject, IProcessDataLoader
{
    #region Staff

    public static string processConfigAssetPath = "Assets/WorkingAssets/ProcessConfigs/ProcessConfig.asset";
    public static string processDataPath = "DataRoot/ConfigData/ProcessData.json";

    public static string commonClientProcessDataPath =
        "../../Config/Client/Data/ProcessData.json";

    public static string commonServerProcessDataPath =
        "../../Config/Server/Data/ProcessData.json";

    #endregion

    #region IProcessDataLoader

    /// <summary>
    /// Returns null for every animation name and process type, so callers asking through
    /// IProcessDataLoader get no process data from this asset.
    /// </summary>
    public ProcessData GetProcessData(string animationName, FightProcessType processType)
    {
        return null;
    }

    #endregion
}
