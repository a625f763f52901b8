/*
 * Shows a collection book with three tabs (cards, kongfu, equipment), paging the full config list
 * of each kind 18 entries at a time and marking an entry locked unless its ID is in the matching
 * owned-ID list. One of the three SetupForStart methods must run first to supply the owned lists
 * and seed the tab and per-tab page indices. After the layer loads, OnLoadResComplete binds the
 * controller's events once and draws the active tab. Tab clicks, page drags and item clicks then
 * redraw or open detail tasks. All interaction handlers share one user-guide event: each
 * interaction fires and clears it, and it may launch the next click-triggered guide.
 */
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using UnityEngine;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// 图鉴界面任务
    /// </summary>
    public class BookUITask : UITaskBaseWithLoading
    {
        /// <summary>
        /// 每一页图鉴物品数量
        /// </summary>
        private const int _bookItemCountPerPage = 18;

        /// <summary>
        /// 当前卡牌图鉴的页编号
        /// </summary>
        private int? _currCardPageIndex;
        /// <summary>
        /// 当前武功图鉴的页编号
        /// </summary>
        private int? _currKongfuPageIndex;
        /// <summary>
        /// 当前装备图鉴的页编号
        /// </summary>
        private int? _currEquipPageIndex;

        /// <summary>
        /// 当前选中Item的类型
        /// </summary>
        private ItemType _bookItemType;
        /// <summary>
        /// 拥有的卡牌ID列表
        /// </summary>
        private List<int> _bookCardItemList;
        /// <summary>
        /// 拥有的武功ID列表
        /// </summary>
        private List<int> _bookKongfuItemList;
        /// <summary>
        /// 拥有的装备ID列表
        /// </summary>
        private List<int> _bookEquipItemList;


        /// <summary>
        /// The task name is the class name, the same string used to restart this task after the
        /// card detail view and to look up this screen's user-guide location.
        /// </summary>
        public BookUITask()
            : base(typeof(BookUITask).Name)
        {
        }

        /// <summary>
        /// 这里的事件专门为了引导用，因为用户点击一次页面切换按钮就可以结束UserGuide
        /// 经过讨论，直接修改图鉴左右Button为透明，然后下方的左右箭头还是存在，只要点击了这两个都退出引导
        /// </summary>
        private event System.Action eventOnUserGuideEnd;

        /// <summary>
        /// Restores the previous view: the owned lists are replaced, but the tab and each tab's
        /// page index keep any value already set and fall back to Card and page 0 only when unset.
        /// The card detail flow uses this when it returns here, so the tab and page shown before
        /// the detail view can be kept.
        /// </summary>
        public void SetupForStartForOldUIState(List<int> bookCardItemList, List<int> bookKongfuItemList, List<int> bookEquipItemList)
        {
            _bookCardItemList = bookCardItemList;
            _bookEquipItemList = bookEquipItemList;
            _bookKongfuItemList = bookKongfuItemList;
            if (_bookItemType == ItemType.Invalid)
            {
                _bookItemType = ItemType.Card;
            }
            if (!_currCardPageIndex.HasValue)
            {
                _currCardPageIndex = 0;
            }
            if (!_currEquipPageIndex.HasValue)
            {
                _currEquipPageIndex = 0;
            }
            if (!_currKongfuPageIndex.HasValue)
            {
                _currKongfuPageIndex = 0;
            }
        }

        /// <summary>
        /// Starts from a fixed state regardless of earlier use: Card tab and page 0 on every tab.
        /// One of these setup methods must run before the view is drawn, because the page indices
        /// are read with .Value, which throws InvalidOperationException on a null int?.
        /// </summary>
        public void SetupForStartForReInitState(List<int> bookCardItemList, List<int> bookKongfuItemList, List<int> bookEquipItemList)
        {
            _bookCardItemList = bookCardItemList;
            _bookEquipItemList = bookEquipItemList;
            _bookKongfuItemList = bookKongfuItemList;
            _bookItemType = ItemType.Card;
            _currCardPageIndex = 0;
            _currEquipPageIndex = 0;
            _currKongfuPageIndex = 0;
        }

        /// <summary>
        /// Forces the given tab but keeps stored page indices. A type other than Card, Kongfu or
        /// Equip falls into the default branches later, which draw no items and report zero pages.
        /// </summary>
        public void SetupForStartForGivenType(List<int> bookCardItemList, List<int> bookKongfuItemList, List<int> bookEquipItemList, ItemType itemType)
        {
            _bookCardItemList = bookCardItemList;
            _bookEquipItemList = bookEquipItemList;
            _bookKongfuItemList = bookKongfuItemList;
            _bookItemType = itemType;
            if (!_currCardPageIndex.HasValue)
            {
                _currCardPageIndex = 0;
            }
            if (!_currEquipPageIndex.HasValue)
            {
                _currEquipPageIndex = 0;
            }
            if (!_currKongfuPageIndex.HasValue)
            {
                _currKongfuPageIndex = 0;
            }
        }

        /// <summary>
        /// Dropping the queued guide handler means a later interaction will not pause the guide
        /// task after this task has stopped. It also means a restart does not add a second copy on
        /// top of the old one.
        /// </summary>
        protected override void OnStop()
        {
            eventOnUserGuideEnd = null;

            base.OnStop();
        }

        /// <summary>
        /// Cleared for the same reason as in OnStop: the refresh on resume adds the handler again
        /// with +=, so keeping the old one would stack duplicates.
        /// </summary>
        protected override void OnPause()
        {
            eventOnUserGuideEnd = null;

            base.OnPause();
        }

        #region override BaseUITask

        /// <summary>
        /// The as-cast yields null until _uiCtrl holds a BookUIController, and OnLoadResComplete
        /// uses that null to decide whether the events still need binding.
        /// </summary>
        protected BookUIController _baseController
        {
            get { return _uiCtrl as BookUIController; }
            set { _uiCtrl = value; }
        }

        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            SceneManager sceneMgr = SceneManager.instance;
            // The layer is looked up or created under a fixed name, and OnLayerLoadFinished is
            // attached to its events so the base class learns when loading ends.
            _uiLayer = sceneMgr.FindOrCreateLayer(@"BookUIPrefab", ScreenLayerType.UI, ResourcePathHelper.GetResPath(@"BookUIPrefab"));
            _uiLayer.events += OnLayerLoadFinished;
        }

        protected override void UpdateDynamicDataCacheImpl()
        {
        }

        /// <summary>
        /// Collects icons for every configured entry, owned or not, so locked entries have sprites
        /// too. The ContainsKey checks are needed because Dictionary.Add throws on a duplicate key,
        /// for example when two cards share one picture. Cards resolve their icon through their
        /// picture config, and a missing picture or an empty path is skipped.
        /// </summary>
        protected override void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict)
        {
            PlayerContext playerContext = GameClient.instance.playerContext;

            foreach (ConfCardInfo card in playerContext.AllCardInfoList)
            {
                ConfCardPictureInfo cardPictureInfo = LogicDataHelper.ConfigDataLoader.GetCardPictureInfo(card.CardPictureId);
                if (cardPictureInfo == null || string.IsNullOrEmpty(cardPictureInfo.BookIconRes))
                {
                    continue;
                }
                if (!spriteDict.ContainsKey(cardPictureInfo.BookIconRes))
                {
                    spriteDict.Add(cardPictureInfo.BookIconRes, new SpriteInfo(cardPictureInfo.BookIconRes));
                }
            }

            foreach (ConfKongfu kongfu in playerContext.AllKongfuInfoList)
            {
                if (string.IsNullOrEmpty(kongfu.IconRes))
                {
                    continue;
                }
                if (!spriteDict.ContainsKey(kongfu.IconRes))
                {
                    spriteDict.Add(kongfu.IconRes, new SpriteInfo(kongfu.IconRes));
                }
            }

            foreach (ConfEquip equip in playerContext.AllEquipInfoList)
            {
                if (string.IsNullOrEmpty(equip.IconRes))
                {
                    continue;
                }
                if (!spriteDict.ContainsKey(equip.IconRes))
                {
                    spriteDict.Add(equip.IconRes, new SpriteInfo(equip.IconRes));
                }
            }
        }

        /// <summary>
        /// The layer goes onto the scene stack first. Controller lookup and event binding happen
        /// only while _baseController is null, so a second load completion does not subscribe the
        /// handlers twice. Input is unblocked only after the view has been filled.
        /// </summary>
        protected override void OnLoadResComplete()
        {
            Debug.Log("BookUITask::OnLoadResComplete");

            SceneManager sceneMgr = SceneManager.instance;
            sceneMgr.PushStack(_uiLayer);

            if (_baseController == null)
            {
                // Passing true includes inactive children in the search. If several controllers
                // exist, the first one found is used.
                BookUIController[] Controllers = _uiLayer.GetComponentsInChildren<BookUIController>(true);
                if (Controllers.Length == 0)
                {
                    throw new Exception("BookUIController can not find");
                }
                _baseController = Controllers[0];

                _baseController.eventOnCardTabClick += OnCardTabClick;
                _baseController.eventOnKongfuTabClick += OnKongfuTabClick;
                _baseController.eventOnEquipTabClick += OnEquipTabClick;
                _baseController.eventOnMainUIButtonClick += OnUIMainUIButtonClick;
                _baseController.eventOnReturnButtonClick += OnReturnButtonClick;
                _baseController.eventOnBookChangePage += OnBookBackgroundDrag;
            }

            UpdateDynamicDataToView();

            UnblockUIInput();
        }

        /// <summary>
        /// 将卡牌数据更新到界面上
        /// </summary>
        private void UpdateCardDataToView(int pageIndex)
        {
            // Example: 40 cards give 3 pages. A requested index of 5 clamps to 2, -1 clamps to 0,
            // and 1 is kept. The clamped value is written back, so the next drag steps from it.
            int pageCount = GetPageMaxCountByType(ItemType.Card);
            // With zero items the page count is 0, so an index at or past it clamps to page 0.
            // The page list built for page 0 starts at index 0 and ends at Math.Min(18, 0), so
            // the loop runs no times and the page comes out empty.
            if (pageIndex >= pageCount)
            {
                _currCardPageIndex = Math.Max(pageCount - 1, 0);
            }
            else if (pageIndex < 0)
            {
                _currCardPageIndex = 0;
            }
            else
            {
                _currCardPageIndex = pageIndex;
            }
            _baseController.UpdateBookCardItems(GetBookItemListByPageIndex(ItemType.Card, _currCardPageIndex.Value), _currCardPageIndex.Value, _spriteDict, OnBookItemClick);
            // The owned figure is the raw length of the owned-ID list, and the total is the size
            // of the full card config list.
            _baseController.SetItemNumInfo(GetCurrHaveCountByType(ItemType.Card), GameClient.instance.playerContext.AllCardInfoList.Count);
        }

        /// <summary>
        /// 将武功数据更新到界面上
        /// </summary>
        private void UpdateKongfuDataToView(int pageIndex)
        {
            // Uses the same clamp and redraw as the card version, with the kongfu page index and
            // lists.
            int pageCount = GetPageMaxCountByType(ItemType.Kongfu);
            if (pageIndex >= pageCount)
            {
                _currKongfuPageIndex = Math.Max(pageCount - 1, 0);
            }
            else if (pageIndex < 0)
            {
                _currKongfuPageIndex = 0;
            }
            else
            {
                _currKongfuPageIndex = pageIndex;
            }
            _baseController.UpdateBookCardItems(GetBookItemListByPageIndex(ItemType.Kongfu, _currKongfuPageIndex.Value), _currKongfuPageIndex.Value, _spriteDict, OnBookItemClick);
            _baseController.SetItemNumInfo(GetCurrHaveCountByType(ItemType.Kongfu), GameClient.instance.playerContext.AllKongfuInfoList.Count);
        }

        /// <summary>
        /// 将装备数据更新到界面上
        /// </summary>
        private void UpdateEquipDataToView(int pageIndex)
        {
            // Uses the same clamp and redraw as the card version, with the equipment page index
            // and lists.
            int pageCount = GetPageMaxCountByType(ItemType.Equip);
            if (pageIndex >= pageCount)
            {
                _currEquipPageIndex = Math.Max(pageCount - 1, 0);
            }
            else if (pageIndex < 0)
            {
                _currEquipPageIndex = 0;
            }
            else
            {
                _currEquipPageIndex = pageIndex;
            }
            _baseController.UpdateBookCardItems(GetBookItemListByPageIndex(ItemType.Equip, _currEquipPageIndex.Value), _currEquipPageIndex.Value, _spriteDict, OnBookItemClick);
            _baseController.SetItemNumInfo(GetCurrHaveCountByType(ItemType.Equip), GameClient.instance.playerContext.AllEquipInfoList.Count);
        }

        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            //这样写的意义是考虑到：此界面只有一个数据更新来源，即player.context + local Data（除了spriite数据之外）
            //如果页数变化了，可以只修改界面页数显示的数据，不用全部刷新
            //对于页面切换这个事件，只用刷新显示的List就可以
            //这样能降低性能消耗
            _baseController.PageRoot.InitPagePointGroup(GetPageMaxCountByType(_bookItemType));
            _baseController.SetTabSelectedMode(_bookItemType);
            // An Invalid or unlisted type matches no case, leaving the item area undrawn.
            switch (_bookItemType)
            {
                case ItemType.Card:
                    {
                        UpdateCardDataToView(_currCardPageIndex.Value);
                        break;
                    }
                case ItemType.Kongfu:
                    {
                        UpdateKongfuDataToView(_currKongfuPageIndex.Value);
                        break;
                    }
                case ItemType.Equip:
                    {
                        UpdateEquipDataToView(_currEquipPageIndex.Value);
                        break;
                    }
                default:
                    break;
            }

            // If this screen has a guide that starts on UI loading, it is launched with input
            // blocked while it runs and unblocked after.
            ConfUserGuideData userGuideData = UserGuideUITask.QueryUserGuide(UserGuideUITask.GetLocationByUITaskName(typeof(BookUITask).Name));
            if (userGuideData != null)
            {
                if (userGuideData.IsActivateByUILoading)
                {
                    UserGuideUITask.LaunchUserGuide(userGuideData, null, 
                        delegate()
                        {
                            BlockUIInput();
                        }, 
                        delegate()
                        {
                            UnblockUIInput();
                        }
                    );

                    // A handler is queued so the next interaction pauses the guide task. Each
                    // refresh that launches a guide adds another handler, and all of them run and
                    // are cleared together in OnUserGuideEnd.
                    eventOnUserGuideEnd += delegate()
                    {
                        UITaskManager.Instance.PauseUITask(typeof(UserGuideUITask).Name);
                    };
                }
            }
        }

        /// <summary>
        /// 获取某个类型下的图鉴的最大数量
        /// </summary>
        private int GetPageMaxCountByType(ItemType itemType)
        {
            // Takes the config list size for the type and returns its page count rounded up. For
            // example, 37 items give 37/18 = 2, and the remainder of 1 adds one page, for 3. 36
            // items give 2 pages, 0 items give 0, and an unknown type gives 0.
            int itemCount = 0;
            switch (itemType)
            {
                case ItemType.Card:
                    {
                        itemCount = GameClient.instance.playerContext.AllCardInfoList.Count;
                        break;
                    }
                case ItemType.Kongfu:
                    {
                        itemCount = GameClient.instance.playerContext.AllKongfuInfoList.Count;
                        break;
                    }
                case ItemType.Equip:
                    {
                        itemCount = GameClient.instance.playerContext.AllEquipInfoList.Count;
                        break;
                    }
                default:
                    break;
            }
            int pageCount = itemCount / _bookItemCountPerPage;
            pageCount = pageCount + ((itemCount % _bookItemCountPerPage == 0) ? 0 : 1);
            return pageCount;
        }

        /// <summary>
        /// 根据指定的页编号与图鉴类型来填充界面数据
        /// </summary>
        private List<BookUIController.BookItemInfo> GetBookItemListByPageIndex(ItemType itemType, int pageIndex)
        {
            // Builds only the slice for one page. With 40 items and page 2, startIndex is 36 and
            // endIndex is Math.Min(54, 40) = 40, so 4 entries are made. A page past the end has
            // startIndex at or above endIndex and yields an empty list.
            List<BookUIController.BookItemInfo> bookItemInfoList = new List<BookUIController.BookItemInfo>();
            switch (itemType)
            {
                case ItemType.Card:
                    {
                        //计算本页的起始Index的值
                        int startIndex = pageIndex * _bookItemCountPerPage;
                        //计算本页的结束Index的值
                        int endIndex = Math.Min(startIndex + _bookItemCountPerPage
                            , GameClient.instance.playerContext.AllCardInfoList.Count);

                        for (int index = startIndex;index < endIndex;index++)
                        {
                            ConfCardInfo card = GameClient.instance.playerContext.AllCardInfoList[index];
                            BookUIController.BookItemInfo item = new BookUIController.BookItemInfo();
                            item.ItemId = card.CardId;
                            item.ItemName = card.CharacterName;
                            item.ItemType = ItemType.Card;
                            item.BookIconPath = LogicDataHelper.ConfigDataLoader.GetCardPictureInfo(card.CardPictureId).BookIconRes;
                            //是否解锁，完全是由是否存在服务器拥有的图鉴数据确定的
                            item.IsLocked = !_bookCardItemList.Exists(elem => elem == card.CardId);
                            bookItemInfoList.Add(item);
                        }
                        break;
                    }
                case ItemType.Kongfu:
                    {
                        //计算本页的起始Index的值
                        int startIndex = pageIndex * _bookItemCountPerPage;
                        //计算本页的结束Index的值
                        int endIndex = Math.Min(startIndex + _bookItemCountPerPage
                            , GameClient.instance.playerContext.AllKongfuInfoList.Count);

                        for (int index = startIndex; index < endIndex; index++)
                        {
                            ConfKongfu kongfu = GameClient.instance.playerContext.AllKongfuInfoList[index];
                            BookUIController.BookItemInfo item = new BookUIController.BookItemInfo();
                            item.ItemId = kongfu.ID;
                            item.ItemName = kongfu.Name;
                            item.ItemType = ItemType.Kongfu;
                            item.BookIconPath = kongfu.IconRes;
                            item.IsLocked = !_bookKongfuItemList.Exists(elem => elem == kongfu.ID);
                            bookItemInfoList.Add(item);
                        }
                        break;
                    }
                case ItemType.Equip:
                    {
                        //计算本页的起始Index的值
                        int startIndex = pageIndex * _bookItemCountPerPage;
                        //计算本页的结束Index的值
                        int endIndex = Math.Min(startIndex + _bookItemCountPerPage
                            , GameClient.instance.playerContext.AllEquipInfoList.Count);

                        for (int index = startIndex; index < endIndex; index++)
                        {
                            ConfEquip equip = GameClient.instance.playerContext.AllEquipInfoList[index];
                            BookUIController.BookItemInfo item = new BookUIController.BookItemInfo();
                            item.ItemId = equip.ID;
                            item.ItemName = equip.Name;
                            item.ItemType = ItemType.Equip;
                            item.BookIconPath = equip.IconRes;
                            item.IsLocked = !_bookEquipItemList.Exists(elem => elem == equip.ID);
                            bookItemInfoList.Add(item);
                        }
                        break;
                    }
                default:
                    break;
            }
            return bookItemInfoList;
        }

        /// <summary>
        /// 获取当前某个类型下，已经拥有的数量
        /// </summary> 
        private int GetCurrHaveCountByType(ItemType itemType)
        {
            // Returns list lengths as they are, so a duplicated ID counts twice, while the lock
            // check only tests whether an ID is present.
            int itemNum = 0;
            switch (itemType)
            {
                case ItemType.Card:
                    {
                        itemNum = _bookCardItemList.Count;
                        break;
                    }
                case ItemType.Kongfu:
                    {
                        itemNum = _bookKongfuItemList.Count;
                        break;
                    }
                case ItemType.Equip:
                    {
                        itemNum = _bookEquipItemList.Count;
                        break;
                    }
                default:
                    break;
            }
            return itemNum;
        }

        /// <summary>
        /// Always returning false means this task never asks for its dynamic sprites to be loaded
        /// again.
        /// </summary>
        protected override bool IsNeedReloadDynamicRes()
        {
            //图鉴界面完全不用重新加载动态资源
            return false;
        }

        protected override bool IsNeedUpdateDynamicDataCache()
        {
            return false;
        }
        #endregion

        /// <summary>
        /// Every handler ignores input unless the task is Running and input is unblocked. A running
        /// guide blocks input through BlockUIInput.
        /// </summary>
        private void OnCardTabClick()
        {
            if (state != TaskState.Running)
            {
                return;
            }
            if (_blockUIInput)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID(@"CommonButton");

            //使用了新手引导的缘故，可能会有多次初始化
            OnUserGuideEnd();

            _bookItemType = ItemType.Card;
            _baseController.SetTabSelectedMode(ItemType.Card);
            _baseController.PageRoot.InitPagePointGroup(GetPageMaxCountByType(ItemType.Card));
            UpdateCardDataToView(_currCardPageIndex.Value);
        }

        private void OnKongfuTabClick()
        {
            if (state != TaskState.Running)
            {
                return;
            }
            if (_blockUIInput)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID(@"CommonButton");

            OnUserGuideEnd();

            _bookItemType = ItemType.Kongfu;
            _baseController.SetTabSelectedMode(ItemType.Kongfu);
            _baseController.PageRoot.InitPagePointGroup(GetPageMaxCountByType(ItemType.Kongfu));
            UpdateKongfuDataToView(_currKongfuPageIndex.Value);
        }

        private void OnEquipTabClick()
        {
            if (state != TaskState.Running)
            {
                return;
            }
            if (_blockUIInput)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID(@"CommonButton");

            OnUserGuideEnd();

            _bookItemType = ItemType.Equip;
            _baseController.SetTabSelectedMode(ItemType.Equip);
            _baseController.PageRoot.InitPagePointGroup(GetPageMaxCountByType(ItemType.Equip));
            UpdateEquipDataToView(_currEquipPageIndex.Value);
        }

        /// <summary>
        /// Card clicks pause this task and open the card info view. That view receives a callback
        /// that restarts this task by name in the old-UI-state mode, passing the current owned
        /// lists. Kongfu and equipment clicks do not pause here: they open the detail task and hand
        /// it this task instead.
        /// </summary>
        private void OnBookItemClick(ItemType itemType, int itemId, bool isLocked)
        {
            if (state != TaskState.Running)
            {
                return;
            }
            if (_blockUIInput)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID(@"PageButton");
            OnUserGuideEnd();

            switch (itemType)
            {
                case ItemType.Card:
                    {
                        Pause();
                        ConfCardInfo cardInfo = LogicDataHelper.ConfigDataLoader.GetCardInfo(itemId);
                        // cardInfo is captured before the detail task starts, so the setup
                        // callback uses the entry that was clicked.
                        UITaskManager.Instance.StartUITask<CardInfoUITask>(typeof(CardInfoUITask).Name, delegate(CardInfoUITask task)
                        {
                            task.SetupOnStart(cardInfo, "FindButton", delegate()
                            {
                                UITaskManager.Instance.StartUITask<BookUITask>(typeof(BookUITask).Name, returnTask =>
                                {
                                    returnTask.SetupForStartForOldUIState(_bookCardItemList, _bookKongfuItemList,
                                        _bookEquipItemList);
                                });
                            }, null, null);
                        });
                        break;
                    }
                case ItemType.Kongfu:
                    {
                        ConfKongfu kongfuInfo = LogicDataHelper.ConfigDataLoader.GetKongfuInfo(itemId);
                        UITaskManager.Instance.StartUITask<EquipKongfuDetailUITask>(typeof(EquipKongfuDetailUITask).Name, delegate (EquipKongfuDetailUITask task)
                        {
                            task.SetupForStart(kongfuInfo, "FindButton", this);
                        });
                        break;
                    }
                case ItemType.Equip:
                    {
                        ConfEquip equipInfo = LogicDataHelper.ConfigDataLoader.GetEquipInfo(itemId);
                        UITaskManager.Instance.StartUITask<EquipKongfuDetailUITask>(typeof(EquipKongfuDetailUITask).Name, delegate(EquipKongfuDetailUITask task)
                        {
                            task.SetupForStart(equipInfo, "FindButton", this);
                        });
                        break;
                    }
                default:
                    break;
            }
        }

        /// <summary>
        /// This task is paused before the main scene task is started with true.
        /// </summary>
        private void OnReturnButtonClick()
        {
            if (state != TaskState.Running)
            {
                return;
            }
            if (_blockUIInput)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID(@"CancelButton");
            OnUserGuideEnd();

            Pause();

            UITaskManager.Instance.StartUITask<MainSceneUITask>(typeof(MainSceneUITask).Name, delegate(MainSceneUITask task)
            {
                task.SetupForStart(true);
            });
        }

        /// <summary>
        /// Only the active tab's page index moves. The page-dot group is not rebuilt here, because
        /// the page count of the tab does not change.
        /// </summary>
        private void OnBookBackgroundDrag(int pageStep)
        {
            if (state != TaskState.Running)
            {
                return;
            }
            if (_blockUIInput)
            {
                return;
            }

            // Page turns call OnUserGuideEnd, so a page switch ends a guide in progress.
            PMCommonUtility.PlaySoundWithID(@"HandbookButton");
            OnUserGuideEnd();

            //计算页面index
            switch (_bookItemType)
            {
                case ItemType.Card:
                    {
                        // pageStep is a relative step added to the current page of the active
                        // tab, not an absolute page, and the update method clamps the sum into
                        // range.
                        UpdateCardDataToView(_currCardPageIndex.Value + pageStep);
                        break;
                    }
                case ItemType.Kongfu:
                    {
                        UpdateKongfuDataToView(_currKongfuPageIndex.Value + pageStep);
                        break;
                    }
                case ItemType.Equip:
                    {
                        UpdateEquipDataToView(_currEquipPageIndex.Value + pageStep);
                        break;
                    }
                default:
                    break;
            }
        }

        /// <summary>
        /// Fires and clears any queued guide handlers first, which pauses the guide task. It then
        /// checks for a click-triggered guide at this screen's location, launches it with input
        /// blocking, and queues a fresh pause handler. Because the clearing happens before the new
        /// handler is added, the new handler survives until the next interaction. For example, a
        /// guide launched on load is paused by the first tab click, and that same click can start
        /// the next guide.
        /// </summary>
        protected override void OnUserGuideEnd()
        {
            //处理增加的新手引导事件
            if (eventOnUserGuideEnd != null)
            {
                eventOnUserGuideEnd();
                // Setting the event to null makes each queued handler run only once, even though
                // several interactions reach this method.
                eventOnUserGuideEnd = null;
            }

            //防止重复增加事件监听，导致引导多次启动
            ConfUserGuideData userGuideData = UserGuideUITask.QueryUserGuide(UserGuideUITask.GetLocationByUITaskName(typeof(BookUITask).Name));
            if (userGuideData != null)
            {
                // Only guides flagged to start on a UI click are launched here. Guides that start
                // on loading are handled in UpdateDynamicDataToViewImpl.
                if (userGuideData.IsActivateByUIClicked)
                {
                    UserGuideUITask.LaunchUserGuide(userGuideData, null, 
                        delegate()
                        {
                            BlockUIInput();
                        }, 
                        delegate()
                        {
                            UnblockUIInput();
                        }
                    );

                    eventOnUserGuideEnd += delegate()
                    {
                        UITaskManager.Instance.PauseUITask(typeof(UserGuideUITask).Name);
                    };
                }
            }
        }
    }
}
