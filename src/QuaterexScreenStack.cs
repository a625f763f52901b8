/*
 * Keeps one root screen layer and realigns a list of layers against the screen edges. Push makes a
 * layer the root and raises its PushScreenStack event, and Pop notifies the root and clears it.
 * Reposition maps each layer's input rectangle into world space, shifts that layer's UI camera
 * back inside the chosen edges and stacks camera depths above the given UI camera.
 */
using System;
using System.Collections;
using UnityEngine;
using Quaterex.ProjectM.Core;

internal class QuaterexScreenStack
{
  /// <summary>
  /// The flags combine: All sets every edge, and each edge is tested by its own bit.
  /// </summary>
  [Flags]
  internal enum WindowBumper
  {
    None=0,
    Left=1,
    Right=2,
    Top=4,
    Bottom=8,
    All = Left | Right | Top | Bottom,
  };
  ArrayList items = new ArrayList();
  Plane window;

  internal QuaterexScreenLayer root = null;

  internal int count
  {
    get { return items.Count; }
  }

  internal QuaterexScreenLayer this[int index]
  {
    get
    {
      return (QuaterexScreenLayer)items[index];
    }
  }
  internal void Reset()
  {
    window = new Plane(new Vector3(0f, 0f, 10f), 20f);
  }

  internal void Push(QuaterexScreenLayer layer)
  {
    if (layer == null) return;
    // Only one root is kept; a new push replaces it without notifying the old one.
    root = layer;
    layer.NotifyPushScreenStack();
  }

  internal void Pop()
  {
    if (root == null) return;

    root.NotifyPopScreenStack();
    root = null;
  }

  internal void Reposition(Camera uiCamera, WindowBumper windowBumperOption)
  {
    var wp2c = QuaterexUtility.ProjectWindowPointsToCamera(new Plane(new Vector3(0f, 0f, 10f), 20f), uiCamera, windowBumperOption == WindowBumper.None);
    var pm2w = QuaterexUtility.WindowPointsPlaneMap2WorldPointsPlane(Camera.main, uiCamera);
    for (int i = 0; i < items.Count; ++i)
    {

      QuaterexScreenLayer layer = (QuaterexScreenLayer)items[i];
      var rect = layer.inputRange;
      // The corners run counterclockwise from bottom-left. Their bounds are taken after window
      // points are mapped through the UI camera into world points.
      var pts = new Vector3[] { new Vector3(rect.left, rect.bottom, 0), new Vector3(rect.right, rect.bottom, 0), new Vector3(rect.right, rect.top, 0), new Vector3(rect.left, rect.top, 0) };
      var rangeBoundsWindow = QuaterexUtility.GetBoundsFromPoints(pm2w.GetWorldPointsFromWindowPoints(wp2c.GetCameraPositionsFromWindowPoints(pts)));
      float offsetX = 0;
      float offsetY = 0;
      if ((windowBumperOption & WindowBumper.Left) > 0)
      {
        // Example: bounds with min.x of -5 against a screen left of -4 give a delta of -1, so
        // offsetX becomes 1. Only overhang counts, so a positive delta leaves offsetX at 0.
        float delta = rangeBoundsWindow.min.x - QuaterexUtility.GetOwnRectByGivenAspectRatio(0f).left;
        if (delta < 0)
          offsetX = offsetX - delta;
      }
      if ((windowBumperOption & WindowBumper.Bottom) > 0)
      {
        float delta = rangeBoundsWindow.min.y - QuaterexUtility.GetOwnRectByGivenAspectRatio(0f).bottom;
        if (delta < 0)
          offsetY = offsetY - delta;
      }
      if ((windowBumperOption & WindowBumper.Right) > 0)
      {
        float delta = rangeBoundsWindow.max.x - QuaterexUtility.GetOwnRectByGivenAspectRatio(0f).right;
        if (delta > 0)
          offsetX = offsetX - delta;
      }
      if ((windowBumperOption & WindowBumper.Top) > 0)
      {
        float delta = rangeBoundsWindow.max.y - QuaterexUtility.GetOwnRectByGivenAspectRatio(0f).top;
        if (delta > 0)
          offsetY = offsetY - delta;
      }
      if (layer.uiCamera != null)
      {
        // Subtracting (offsetX, offsetY) moves the camera by -offsetX in x and by -offsetY in y.
        layer.uiCamera.transform.localPosition -= new Vector3(offsetX, offsetY, 0);
      }

      // Example: a UI camera at depth 10 gives the layers depths 11, 12 and so on by list index,
      // so later items render on top. Each assignment runs the layer's camera update.
      layer.cameraDepth = (int)uiCamera.depth + i + 1;
    }
  }
}
