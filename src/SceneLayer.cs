/*
 * A screen layer of the Scene type with a settable input range, plus a component that lists itself
 * while enabled.
 */
using Quaterex.ProjectM.Core;
using System.Collections.Generic;
using UnityEngine;

internal class QuaterexSceneLayer : QuaterexScreenLayer
{
  public override ScreenLayerType layerType
  {
    get { return ScreenLayerType.Scene; }
  }
  public override Rect inputRange { get; set; }
  private void OnStart()
  {

  }

}

public class QuaterexSceneRoot : MonoBehaviour
{
  public static List<QuaterexSceneRoot> list = new List<QuaterexSceneRoot>();

  protected virtual void OnEnable()
  {
    // The static list tracks enabled roots in the order they were enabled.
    list.Add(this);
  }

  protected virtual void OnDisable()
  {
    list.Remove(this);
  }
}
