using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Core;
using UnityEngine;


public delegate void ScreenLayerDelegate(string layerName, string eventName, string param);

/// <summary>
/// Count is the number of layers above it, not a layer itself.
/// </summary>
public enum ScreenLayerType
{
    Scene,          //background tile game play images & anim
    UI,             //game menu
    Count,
};
