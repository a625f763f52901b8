/*
 * A screen layer that reports its type as Scene and keeps its input rectangle in a plain settable
 * property.
 */
using UnityEngine;
using EventHelper;
using Quaterex;


class QuaterexUILayer : QuaterexScreenLayer
{
    public QuaterexUILayer()
    {
    }

    public override ScreenLayerType layerType
    {
        get
        {
            return ScreenLayerType.Scene;
        }
    }

    public override Rect inputRange
    { get; set; }

    private void OnStart()
    {

    }

}
