/*
 * Switches which guide object and which Xiaoman object is active, picking each by GameObject name
 * from two inspector arrays. At most one of each stays active, and the previous ones are turned
 * off on every call. The name lookup dictionaries are built lazily on first use. A hand prefab is
 * cloned on first need and moved onto the chosen guide object's Finger child.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UserGuideUIController : UIControllerBase
{
    /// <summary>
    /// Prefab bound from a project asset path with InProject range; handObj clones it once.
    /// </summary>
    [UnbindDependence]
    [AutoBind("Assets/ArtistAssets/Prefabs/UI/Effect/PropertyHandPrefab.prefab", BindRange.InProject)]
    public GameObject bindHandObj;
    private GameObject _handObj;
    /// <summary>
    /// Clones on first read and again if the clone was destroyed, since Unity's == null is also
    /// true for destroyed objects.
    /// </summary>
    private GameObject handObj
    {
        get
        {
            if (_handObj == null)
            {
                _handObj = UnityEngine.Object.Instantiate(bindHandObj) as GameObject;
            }
            return _handObj;
        }
    }

    public GameObject[] UserGuideObjList;
    private Dictionary<string, GameObject> _userGuideObjDic = null;
    /// <summary>
    /// Built on first read from UserGuideObjList, keyed by GameObject name; a duplicate name makes
    /// Add throw, and later changes to the array are not seen.
    /// </summary>
    private Dictionary<string, GameObject> userGuideObjDic
    {
        get
        {
            if (this._userGuideObjDic == null)
            {
                this._userGuideObjDic = new Dictionary<string, GameObject>();
                foreach (var o in UserGuideObjList)
                {
                    this._userGuideObjDic.Add(o.name, o);
                }
            }
            return this._userGuideObjDic;
        }
    }

    public GameObject[] XiaomanObjList;
    private Dictionary<string, GameObject> _xiaomanObjDic = null;
    /// <summary>
    /// Same lazy name map as userGuideObjDic, built from XiaomanObjList.
    /// </summary>
    private Dictionary<string, GameObject> xiaomanObjDic
    {
        get
        {
            if (this._xiaomanObjDic == null)
            {
                this._xiaomanObjDic = new Dictionary<string, GameObject>();
                foreach (var o in XiaomanObjList)
                {
                    this._xiaomanObjDic.Add(o.name, o);
                }
            }
            return this._xiaomanObjDic;
        }
    }

    private GameObject currUsedGuideUIObj = null;
    private GameObject currUsedXiaomanObj = null;

    void Awake()
    {
    }

    /// <summary>
    /// For example, ("GuideA", null) turns off both old objects, shows GuideA if the array has it,
    /// and leaves no Xiaoman object active; an unknown name leaves that slot empty.
    /// </summary>
    public void SetUserGuideUI(string userGuideUIName, string xiaomanUIName)
    {
        if (currUsedGuideUIObj != null)
        {
            this.currUsedGuideUIObj.SetActive(false);
            this.currUsedGuideUIObj = null;
        }
        if (currUsedXiaomanObj != null)
        {
            this.currUsedXiaomanObj.SetActive(false);
            this.currUsedXiaomanObj = null;
        }

        GameObject guideObj = null;
        if (!string.IsNullOrEmpty(userGuideUIName) && this.userGuideObjDic.TryGetValue(userGuideUIName, out guideObj))
        {
            guideObj.SetActive(true);
            currUsedGuideUIObj = guideObj;
        }
        GameObject xiaomanObj = null;
        if (!string.IsNullOrEmpty(xiaomanUIName) && this.xiaomanObjDic.TryGetValue(xiaomanUIName, out xiaomanObj))
        {
            xiaomanObj.SetActive(true);
            currUsedXiaomanObj = xiaomanObj;
        }

        // With no guide object chosen, the hand keeps its previous state and position.
        if (currUsedGuideUIObj != null)
        {
            // FindChild looks only at direct children, so Finger must sit right under the guide
            // object.
            Transform tempFingerTrans = currUsedGuideUIObj.transform.FindChild("Finger");
            if (tempFingerTrans != null)
            {
                GameObject fingerObj = tempFingerTrans.gameObject;
                // The hand takes Finger's parent, local position and rotation, so it replaces the
                // finger on screen at unit scale.
                handObj.transform.parent = fingerObj.transform.parent;
                handObj.transform.localPosition = fingerObj.transform.localPosition;
                handObj.transform.localScale = Vector3.one;
                handObj.transform.localRotation = fingerObj.transform.localRotation;
                handObj.transform.FindChild("Hand").GetComponent<UISprite>().depth = 10;
                handObj.SetActive(true);
            }
            else
            {
                handObj.SetActive(false);
            }
        }
    }
}
