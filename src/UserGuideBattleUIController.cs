/*
 * Shows and hides battle tutorial overlays whose objects are found by hierarchy path, in one of
 * two modes. In Xiaoman mode ShowXiaomanGuide picks a guide root by id, fills labelList with its
 * labels and shows the first. Each tap on touchCollider, wired in Awake, then steps to the next
 * label through OnTouchColliderClick, and a tap on the last label raises EventOnGuideEnd. In
 * TouchGuide mode ShowTouchGuide shows a root and aims its hand tween between two given points,
 * with no label stepping. The Hide methods deactivate the roots and reset the shared labelList,
 * currLabelIndex pair.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UserGuideBattleUIController : UIControllerBase {

	#region 引导1结点
	
	/// <summary>
	/// Each field below carries its hierarchy path in AutoBind, using the default InChildren range
	/// and not optional; each numbered root groups its labels with a hand, arrow or border object.
	/// </summary>
	[AutoBind("Root/BattleUserGuide1")]
	public GameObject userGuide01;

	[AutoBind("Root/BattleUserGuide1/BGRoot1")]
	public GameObject  guide01BGRoot;

	[AutoBind("Root/BattleUserGuide1/LabelRoot/Label1")]
	public UILabel labelGuide011;

	[AutoBind("Root/BattleUserGuide1/LabelRoot/Label2")]
	public UILabel labelGuide012;

	[AutoBind("Root/BattleUserGuide1/LabelRoot/Label3")]
	public UILabel labelGuide013;

	[AutoBind("Root/BattleUserGuide1/LabelRoot/Label4")]
	public UILabel labelGuide014;

	#endregion

	#region 引导2结点

	[AutoBind("Root/BattleUserGuide2")]
	public GameObject userGuide02;

	/// <summary>
	/// ShowTouchGuide rewrites this hand's TweenPosition endpoints for id 102; the same holds for
	/// the other Hand1 fields and their ids.
	/// </summary>
	[AutoBind("Root/BattleUserGuide2/Hand1")]
	public GameObject guide02Hand;

	[AutoBind("Root/BattleUserGuide2/LabelRoot/Label1")]
	public UILabel labelGuide021;

	#endregion

	#region 引导3结点

	[AutoBind("Root/BattleUserGuide3")]
	public GameObject userGuide03;

	[AutoBind("Root/BattleUserGuide3/Hand1")]
	public GameObject guide03Hand;

	[AutoBind("Root/BattleUserGuide3/LabelRoot/Label1")]
	public UILabel labelGuide031;

	#endregion

	#region 引导4结点

	/// <summary>
	/// Shown for id 105 with no tween set, so its hand keeps whatever motion the prefab gives it.
	/// </summary>
	[AutoBind("Root/BattleUserGuide4")]
	public GameObject userGuide04;

	[AutoBind("Root/BattleUserGuide4/Hand1")]
	public GameObject guide04Hand;

	[AutoBind("Root/BattleUserGuide4/LabelRoot/Label1")]
	public UILabel labelGuide041;

	#endregion

	#region 引导5结点

	[AutoBind("Root/BattleUserGuide5")]
	public GameObject userGuide05;

	/// <summary>
	/// Its TweenPosition is re-aimed at the mark position when ShowXiaomanGuide runs with id 205.
	/// </summary>
	[AutoBind("Root/BattleUserGuide5/ArrowRoot1")]
	public GameObject guide05ArrowRoot;

	[AutoBind("Root/BattleUserGuide5/LabelRoot/Label1")]
	public UILabel labelGuide051;

	[AutoBind("Root/BattleUserGuide5/LabelRoot/Label2")]
	public UILabel labelGuide052;

	[AutoBind("Root/BattleUserGuide5/LabelRoot/Label3")]
	public UILabel labelGuide053;

	#endregion

	#region 引导6结点

	[AutoBind("Root/BattleUserGuide6")]
	public GameObject userGuide06;

	[AutoBind("Root/BattleUserGuide6/Hand1")]
	public GameObject guide06Hand;

	[AutoBind("Root/BattleUserGuide6/LabelRoot/Label1")]
	public UILabel labelGuide061;

	#endregion

	#region 引导7结点

	[AutoBind("Root/BattleUserGuide7")]
	public GameObject userGuide07;

	[AutoBind("Root/BattleUserGuide7/ArrowRoot1")]
	public GameObject guide07ArrowRoot;

	[AutoBind("Root/BattleUserGuide7/LabelRoot/Label1")]
	public UILabel labelGuide071;

	[AutoBind("Root/BattleUserGuide7/LabelRoot/Label2")]
	public UILabel labelGuide072;

	[AutoBind("Root/BattleUserGuide7/LabelRoot/Label3")]
	public UILabel labelGuide073;

	#endregion

	#region 引导8结点

	[AutoBind("Root/BattleUserGuide8")]
	public GameObject userGuide08;

	[AutoBind("Root/BattleUserGuide8/Hand1")]
	public GameObject guide08Hand;

	[AutoBind("Root/BattleUserGuide8/LabelRoot/Label1")]
	public UILabel labelGuide081;

	#endregion

	#region 引导9/10结点

	/// <summary>
	/// Roots 9 and 10 serve Xiaoman ids 209 and 210, each with an arrow tweened toward the mark.
	/// </summary>
	[AutoBind("Root/BattleUserGuide9")]
	public GameObject userGuide09;

	[AutoBind("Root/BattleUserGuide9/ArrowRoot1")]
	public GameObject guide09ArrowRoot;

	[AutoBind("Root/BattleUserGuide9/LabelRoot/Label1")]
	public UILabel labelGuide091;

	[AutoBind("Root/BattleUserGuide10")]
	public GameObject userGuide010;

	[AutoBind("Root/BattleUserGuide10/ArrowRoot1")]
	public GameObject guide10ArrowRoot;

	[AutoBind("Root/BattleUserGuide10/LabelRoot/Label1")]
	public UILabel labelGuide101;

	[AutoBind("Root/BattleUserGuide10/LabelRoot/Label2")]
	public UILabel labelGuide102;

	#endregion

	#region 引导11

	[AutoBind("Root/BattleUserGuide11")]
	public GameObject userGuide011;

	[AutoBind("Root/BattleUserGuide11/Border02")]
	public GameObject guide11Border;

	[AutoBind("Root/BattleUserGuide11/LabelRoot/Label1")]
	public UILabel labelGuide111;

	[AutoBind("Root/BattleUserGuide11/LabelRoot/Label2")]
	public UILabel labelGuide112;

	[AutoBind("Root/BattleUserGuide11/LabelRoot/Label3")]
	public UILabel labelGuide113;

	#endregion

	#region 小兰

	/// <summary>
	/// Shown for Xiaoman id 104 and for every touch guide; dlgGuideGirlObj serves the other Xiaoman
	/// ids.
	/// </summary>
	[AutoBind("Root/XiaomanRoot03")]
	public GameObject operationGuideGirlObj;

	[AutoBind("Root/XiaomanRoot04")]
	public GameObject dlgGuideGirlObj;

	/// <summary>
	/// Receives the taps that step through labels; it is active only while a Xiaoman guide is up.
	/// </summary>
	[AutoBind("Root/TouchCollider")]
	public GameObject touchCollider;

	#endregion

	#region 引导12

	[AutoBind("Root/BattleUserGuide12")]
	public GameObject userGuide012;

	[AutoBind("Root/BattleUserGuide12/Hand1")]
	public GameObject guide12Hand;

	[AutoBind("Root/BattleUserGuide12/LabelRoot/Label1")]
	public UILabel labelGuide121;

	#endregion

	#region 引导 13

	[AutoBind("Root/BattleUserGuide13")]
	public GameObject userGuide013;

	[AutoBind("Root/BattleUserGuide13/LabelRoot/Label1")]
	public UILabel labelGuide131;

	#endregion

	/// <summary>
	/// Index into labelList of the label now visible; every Show and Hide method resets it to 0.
	/// </summary>
	private int currLabelIndex;

	/// <summary>
	/// Labels of the active Xiaoman guide in display order; the touch-guide path leaves it empty.
	/// </summary>
	private List<UILabel> labelList = new List<UILabel>();


	#region 公共属性

	/// <summary>
	/// Decides whether a tap on touchCollider steps labels; only the Xiaoman value does.
	/// </summary>
	public GuideType currentGuideType
	{
		get;
		set;
	}

	/// <summary>
	/// Holds the id last given to ShowXiaomanGuide; ShowTouchGuide does not change it.
	/// </summary>
	public int xiaomanId
	{	get;
		set;
	}

	#endregion

	#region 公共事件

	/// <summary>
	/// Raised on a tap while the last label is showing; since the index stays put, each further tap
	/// raises it again until the guide is hidden.
	/// </summary>
	public event Action EventOnGuideEnd;

	#endregion



	#region 引导类型  小兰，手指
	/// <summary>
	/// Xiaoman steps through labels on taps; TouchGuide animates a hand and ignores taps.
	/// </summary>
	public enum GuideType
	{
		Xiaoman,
		TouchGuide
	}
	#endregion



	#region 覆盖方法
	/// <summary>
	/// Dropping all subscribers stops a reused controller from calling handlers left over from an
	/// earlier context.
	/// </summary>
	public override void ClearContext() 
	{
		EventOnGuideEnd = null;
	}

	#endregion

	#region 公共方法

	/// <summary>
	/// For example, id 205 with mark (300, 120, 5) shows root 5, aims its arrow from (290, 120, 0)
	/// to (300, 120, 0), then shows label 1 and hides labels 2 and 3.
	/// </summary>
	public void ShowXiaomanGuide(int _xiaomanId, Vector3 _markPos )
	{
		// Clearing first stops labels of a previous guide from staying in the list.
		labelList.Clear();
		currLabelIndex = 0;
		//设置类型为小兰类型
		currentGuideType = GuideType.Xiaoman;

		// Id 104 uses the operation figure; every other id uses the dialog figure.
		if (_xiaomanId != 104)
		{
			NGUITools.SetActive(dlgGuideGirlObj, true);
		}
		else
		{
			NGUITools.SetActive(operationGuideGirlObj, true);
		}
		// The collider must be on so that taps reach OnTouchColliderClick.
		NGUITools.SetActive(touchCollider, true);

		xiaomanId = _xiaomanId;

		// Only ids 101, 104, 205, 207, 209, 210 and 213 add labels; any other id leaves labelList
		// empty, and the labelList[0] access below throws.
		switch (_xiaomanId)
		{
			case 101:
				NGUITools.SetActive(userGuide01, true, false);
				labelList.Add(labelGuide011);
				labelList.Add(labelGuide012);
				labelList.Add(labelGuide013);
				labelList.Add(labelGuide014);
				break;

			case 104:
				NGUITools.SetActive(userGuide011, true, false);
				labelList.Add(labelGuide111);
				labelList.Add(labelGuide112);
				labelList.Add(labelGuide113);
				break;

			case 205:
				NGUITools.SetActive(userGuide05, true, false);
				labelList.Add(labelGuide051);
				labelList.Add(labelGuide052);
				labelList.Add(labelGuide053);

				// The arrow slides from 10 units left of the mark onto it, and z is forced to 0.
				TweenPosition comp5 = guide05ArrowRoot.GetComponent<TweenPosition>();
				comp5.from = new Vector3(_markPos.x - 10,_markPos.y,0);
				comp5.to = new Vector3(_markPos.x ,_markPos.y,0);

				break;


			case 207:
				NGUITools.SetActive(userGuide07, true, false);
				labelList.Add(labelGuide071);
				labelList.Add(labelGuide072);
				labelList.Add(labelGuide073);
				TweenPosition comp7 = guide07ArrowRoot.GetComponent<TweenPosition>();
				comp7.from = new Vector3(_markPos.x - 10, _markPos.y, 0);
				comp7.to = new Vector3(_markPos.x , _markPos.y, 0);

				break;

			case 209:
				NGUITools.SetActive(userGuide09, true, false);
				labelList.Add(labelGuide091);

				TweenPosition comp9 = guide09ArrowRoot.GetComponent<TweenPosition>();
				comp9.from = new Vector3(_markPos.x - 10, _markPos.y, 0);
				comp9.to = new Vector3(_markPos.x , _markPos.y, 0);

				break;


			case 210:
				NGUITools.SetActive(userGuide010, true, false);
				labelList.Add(labelGuide101);

				TweenPosition comp10 = guide10ArrowRoot.GetComponent<TweenPosition>();
				comp10.from = new Vector3(_markPos.x - 10, _markPos.y, 0);
				comp10.to = new Vector3(_markPos.x , _markPos.y, 0);

				break;

			case 213:
				NGUITools.SetActive(userGuide013, true, false);
				labelList.Add(labelGuide131);

				break;
		}

		// Showing only index 0 keeps the visible label in line with currLabelIndex, which is 0.
		NGUITools.SetActive(labelList[0].gameObject, true);

		for (int i = 1; i < labelList.Count; i++)
		{
			NGUITools.SetActive(labelList[i].gameObject, false);
		}
	}

	/// <summary>
	/// Hides the current label first, while the list still holds it, so labelList must be
	/// non-empty; after HideTouchGuide or with no prior show, this indexing throws.
	/// </summary>
	public void HideXiaomanGuide()
	{
		NGUITools.SetActive(labelList[currLabelIndex].gameObject, false);

		labelList.Clear();
		currLabelIndex = 0;

		NGUITools.SetActive(dlgGuideGirlObj, false);
		NGUITools.SetActive(touchCollider, false);
		NGUITools.SetActive(operationGuideGirlObj, false);

		// Every Xiaoman root is hidden whatever id was shown, so the caller need not track which
		// one is active.
		NGUITools.SetActive(userGuide01.gameObject, false);

		NGUITools.SetActive(userGuide05.gameObject, false);
		NGUITools.SetActive(userGuide07.gameObject, false);
		NGUITools.SetActive(userGuide09.gameObject, false);
		NGUITools.SetActive(userGuide010.gameObject, false);
		NGUITools.SetActive(userGuide011.gameObject, false);
		NGUITools.SetActive(userGuide013.gameObject, false);
	}



	/// <summary>
	/// Ids 102, 103, 206, 208 and 212 send the hand from _fromPos to _endPos; 105 only shows its
	/// root; 214 and unknown ids show just the operation figure.
	/// </summary>
	public void ShowTouchGuide(int _guideId, Vector3 _fromPos, Vector3 _endPos)
	{
		labelList.Clear();
		currLabelIndex = 0;
		//设置类型为引导类型
		currentGuideType = GuideType.TouchGuide;

		NGUITools.SetActive(operationGuideGirlObj, true);

		// Turning the collider off keeps OnTouchColliderClick from firing during a touch guide.
		NGUITools.SetActive(touchCollider, false);

		switch (_guideId)
		{
			case 102:
				NGUITools.SetActive(userGuide02, true);

				TweenPosition comp2 = guide02Hand.GetComponent<TweenPosition>();
				comp2.from = _fromPos;
				comp2.to = _endPos;

				break;
			case 103:
				NGUITools.SetActive(userGuide03, true);

				TweenPosition comp3 = guide03Hand.GetComponent<TweenPosition>();
				comp3.from = _fromPos;
				comp3.to = _endPos;

				break;

			case 105:
				NGUITools.SetActive(userGuide04, true);

				break;

			case 206:
				NGUITools.SetActive(userGuide06, true);

				TweenPosition comp6 = guide06Hand.GetComponent<TweenPosition>();
				comp6.from = _fromPos;
				comp6.to = _endPos;

				break;


			case 208:
				NGUITools.SetActive(userGuide08, true);

				TweenPosition comp8 = guide08Hand.GetComponent<TweenPosition>();
				comp8.from = _fromPos;
				comp8.to = _endPos;

				break;

			case 212:
				NGUITools.SetActive(userGuide012, true);
				TweenPosition comp12 = guide12Hand.GetComponent<TweenPosition>();
				comp12.from = _fromPos;
				comp12.to = _endPos;

				break;
			case 214:
				break;
		}
	}

	/// <summary>
	/// Leaves touchCollider and currentGuideType as they are and hides all six touch roots,
	/// whichever was shown.
	/// </summary>
	public void HideTouchGuide()
	{
		labelList.Clear();
		currLabelIndex = 0;
		NGUITools.SetActive(operationGuideGirlObj, false);

		NGUITools.SetActive(userGuide02, false);
		NGUITools.SetActive(userGuide03, false);
		NGUITools.SetActive(userGuide04, false);
		NGUITools.SetActive(userGuide06, false);
		NGUITools.SetActive(userGuide08, false);
		NGUITools.SetActive(userGuide012, false);
	}

	#endregion

	#region 监听方法
	/// <summary>
	/// With three labels: taps one and two move the index 0 to 1 to 2; tap three finds 2 equal to
	/// Count - 1 and raises EventOnGuideEnd. An empty list gives Count - 1 = -1, so the first tap
	/// raises the event.
	/// </summary>
	public void OnTouchColliderClick(GameObject _obj)
	{
		if (currentGuideType == GuideType.Xiaoman)
		{
			if (currLabelIndex < labelList.Count - 1)
			{
				NGUITools.SetActive(labelList[currLabelIndex].gameObject, false);
				currLabelIndex ++;
				NGUITools.SetActive(labelList[currLabelIndex].gameObject, true);
			}

			//最后一个label显示完毕后调用end事件
			else
			{
				if (EventOnGuideEnd != null)
				{
					EventOnGuideEnd();
				}
			}
		}
	}
	#endregion

	#region 生命周期

	/// <summary>
	/// Subscribes once per instance, so touchCollider must already be bound when Awake runs.
	/// </summary>
	void Awake()
	{
		UIEventListener.Get(touchCollider).onClick += OnTouchColliderClick;
	}

	void Start()
	{
		
	}
	#endregion
}
