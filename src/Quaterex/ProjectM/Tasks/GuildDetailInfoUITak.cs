/*
 * Drives the guild detail screen: it loads the guild detail layer, wires the main panel and its
 * member-detail sub-panel to handlers, and fills the panel from the guild data in the client's
 * current player context. On load completion, the layer is pushed, the controller is found once,
 * members are sorted by title, contributed experience and fight power, and the view is updated
 * before input is unblocked. Clicking a member shows that member in the sub-panel and remembers
 * the selection. Closing the sub-panel calls ShowMemberInfo with no arguments. GetTimeString turns
 * a server tick count into a single-unit elapsed-time label.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.Resource;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.Tasks
{
    public partial class GuildDetailInfoUITak : PipePoweredUITaskBase
    {
        public GuildDetailInfoUITak()
            : base(typeof(GuildDetailInfoUITak).Name)
        {

        }

        /// <summary>
        /// Keeps the opener's task name; null when the argument is omitted.
        /// </summary>
        public void SetupForStart(string srcTaskName = null)
        {
            _srcTaskName = srcTaskName;

        }

        protected override bool OnStart()
        {
            Debug.Log("GuildUITak::OnStart");

            return base.OnStart();
        }

        protected override void OnStop()
        {
            Debug.Log("GuildUITak::OnStop");
            base.OnStop();
        }

        protected override bool OnResume()
        {
            Debug.Log("GuildUITak::OnResume");

            return base.OnResume();
        }

        protected override void OnPause()
        {
            Debug.Log("GuildUITak::OnPause");
            // The cleanup is skipped until a controller of this type has been stored by
            // OnLoadResComplete.
            if (_guildDetailInfoUIController != null)
            {
                _guildDetailInfoUIController.HideAndClean();
            }
            base.OnPause();
        }
        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            SceneManager manager = SceneManager.instance;
            // Assigning through this alias sets the base _uiLayer, the same layer pushed and
            // searched in OnLoadResComplete.
            _guildDetailInfoUILayer = manager.FindOrCreateLayer("GuildDetailInfoUIPrefab", ScreenLayerType.UI,
                new string[] { ResourcePathHelper.GetResPath("GuildDetailInfoUIPrefab") });

            _guildDetailInfoUILayer.events += OnLayerLoadFinished;
        }
        protected override void OnLoadResComplete()
        {
            Debug.Log("GuildUITak::OnLoadResComplete");
            //Push Stack
            SceneManager.instance.PushStack(_uiLayer);

            if (_guildDetailInfoUIController == null)
            {
                // Searches inactive children too. The first match is stored, so all of the
                // subscriptions below run only on the first completion.
                GuildDetailInfoUIController[] controllers = _uiLayer.GetComponentsInChildren<GuildDetailInfoUIController>(true);
                if (controllers.Length == 0)
                {
                    throw new System.Exception("GuildUIController can not find");
                }
                _guildDetailInfoUIController = controllers[0];
                _guildDetailInfoUIController.EventOnMainUIButtonClick += OnUIMainUIButtonClick;
                _guildDetailInfoUIController.EventOnExplainButtonClick += OnExplainButtonClick;
                _guildDetailInfoUIController.EventOnGuildAnnouncementButtonClick += OnGuildAnnouncementButtonClick;
                _guildDetailInfoUIController.EventOnGuildDismissButtonClick += OnGuildDismissButtonClick;
                _guildDetailInfoUIController.EventOnGuildLogButtonClick += OnGuildLogButtonClick;
                _guildDetailInfoUIController.EventOnGuildMemberInfoUIButtonClick += OnGuildMemberInfoUIButtonClick;
                _guildDetailInfoUIController.EventOnGuildResignButtonClick += OnGuildResignButtonClick;
                // The member-detail sub-panel is reached through GuildMemberDetailInfoRoot, and
                // its six buttons are wired alongside the main panel's.
                _guildDetailInfoUIController.GuildMemberDetailInfoRoot.EventOnBFireButtonClick += OnMemberDetailInfoBFireButtonClick;
                _guildDetailInfoUIController.GuildMemberDetailInfoRoot.EventOnCheckButtonClick += OnMemberDetailInfoCheckButtonClick;
                _guildDetailInfoUIController.GuildMemberDetailInfoRoot.EventOnCloseButtonClick += OnMemberDetailInfoCloseButtonClick;
                _guildDetailInfoUIController.GuildMemberDetailInfoRoot.EventOnDemiseButtonClick += OnMemberDetailInfoDemiseButtonClick;
                _guildDetailInfoUIController.GuildMemberDetailInfoRoot.EventOnDemotionButtonClick += OnMemberDetailInfoDemotionButtonClick;
                _guildDetailInfoUIController.GuildMemberDetailInfoRoot.EventOnPromotionButtonClick += OnMemberDetailInfoPromotionButtonClick;
            }
            // The view update uses the base's stored parameter, and input is unblocked only after
            // it.
            UpdateDynamicDataToView(_storedUpdateViewParam);
            UnblockUIInput();
        }

        protected override bool IsNeedReloadDynamicRes()
        {
            return false;
        }

        protected override bool IsNeedUpdateDynamicDataCache()
        {
            return false;
        }

        protected override void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict)
        {

            //card icon
            if (playerContext.GuildCtx.proGuildDetailInfo != null)
            {
                // Each member contributes the atlas of its battle-team card. A null atlas name is
                // logged with the card id and skipped, and duplicates are added once.
                foreach (ProGuildMemberInfo info in playerContext.GuildCtx.proGuildDetailInfo.MemberList)
                {

                    int cardID = info.BattleTeamCardId;
                    string atlasName = null;
                    string bigIcon = null;
                    PlayerContext.GetDetailIconPicFromCardID(cardID, out atlasName, out bigIcon);
                    if (atlasName != null)
                    {
                        if (!spriteDict.ContainsKey(atlasName))
                        {
                            spriteDict.Add(atlasName, new SpriteInfo(atlasName));
                        }
                    }
                    else
                    {
                        Debug.LogError("GuildUITask::CollectAllSpriteForLoadDynamicRes GetDetailNormalPicFromCardID fail BattleTeamCardId = " + cardID);
                    }


                }
            }//End if(proGuildDetailInfo! = null)

        }



        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {

            // The sort reorders the shared member list in place before display. proGuildDetailInfo
            // must be non-null at this point.
            playerContext.GuildCtx.proGuildDetailInfo.MemberList.Sort(sortProGuildMemberInfo);
            _guildDetailInfoUIController.UpdateGuildDetailInfo(playerContext.GuildCtx.proGuildDetailInfo, _spriteDict);
            _guildDetailInfoUIController.SetGuildMemberContributeInfo(playerContext.guildContribute);

        }

        protected override bool OnTick()
        {


            float curTime = Time.time;
            // _lastTickTime advances only after a full second has passed since its previous value;
            // the base tick result is returned either way.
            if (curTime - _lastTickTime >= 1f)
            {

                _lastTickTime = curTime;
            }
            return base.OnTick();
        }

        /// <summary>
        /// Descending comparison on TitleId, then TotalProvideExp, then FightPower. Example: titles
        /// 2 and 2 tie, exp 900 against 300 gives -1, so the 900 member sorts first. Ties on all
        /// three keys have no defined order, because List.Sort is not stable.
        /// </summary>
        static int sortProGuildMemberInfo(ProGuildMemberInfo info1, ProGuildMemberInfo info2)
        {
            int compareRes =
                info1.TitleId < info2.TitleId ? 1 : (info1.TitleId == info2.TitleId ? 0 : -1);
            if (compareRes == 0)
            {
                compareRes =
                    info1.TotalProvideExp < info2.TotalProvideExp ? 1 : (info1.TotalProvideExp == info2.TotalProvideExp ? 0 : -1);
            }
            if (compareRes == 0)
            {
                compareRes =
                    info1.FightPower < info2.FightPower ? 1 : (info1.FightPower == info2.FightPower ? 0 : -1);
            }

            return compareRes;
        }


        //----------------------------------------------------------------------------
        /// <summary>
        /// 服务器返回时间转为字符串表示
        /// </summary>
        /// <param name="timeLog"></param>
        /// <returns></returns>
        //----------------------------------------------------------------------------
        public static string GetTimeString(long timeLog)
        {

            string timeString = string.Empty;
            string unitString = string.Empty;

            // timeLog is read as DateTime ticks.
            System.DateTime lastTime = new System.DateTime(timeLog);
            //显示时间不能超前
            if (lastTime > GameClient.instance.playerContext.CurrentServerTime)
            {
                // A time later than the current server time is logged and yields string.Empty.
                Debug.LogError("GuildDetailInfoUiTask::GetTimeString    TimeError");
            }
            else
            {


                System.TimeSpan ts = GameClient.instance.playerContext.CurrentServerTime - lastTime;
                // Only the largest whole unit is shown, taken from the TimeSpan components.
                // Examples: 1 day 5 hours gives "1" with the Day label, 2 hours 40 minutes gives
                // "2" with the Hour label, and 59 seconds gives "0" with the Minute label.
                if (ts.Days >= 1)
                {
                    unitString = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("Day", "Day").Value;
                    timeString = string.Format("{0} {1}", ts.Days.ToString(), unitString);
                }
                else if (ts.Hours >= 1)
                {
                    unitString = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("Hour", "Hour").Value;
                    timeString = string.Format("{0} {1}", ts.Hours.ToString(), unitString);
                }
                else
                {
                    unitString = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("Minute", "Minute").Value;
                    timeString = string.Format("{0} {1}", ts.Minutes.ToString(), unitString);
                }
            }
            return timeString;
        }


        private void OnGuildMemberInfoUIButtonClick(GuildMemberInfoUIController ctrl)
        {
            Debug.Log("GuildDetailInfoUITask::OnGuildMemberInfoUIButtonClick");
            if (_blockUIInput == true || state != TaskState.Running)
            {
                return;
            }

            // The clicked row's controller carries the member. It is stored in _selectedMemberInfo
            // and shown in the sub-panel with the loaded sprites.
            ProGuildMemberInfo memberInfo = ctrl.proGuildMemberInfo;
            _selectedMemberInfo = memberInfo;
            // 显示成员详细信息
            _guildDetailInfoUIController.ShowMemberInfo(memberInfo, _spriteDict);
        }

        private void OnMemberDetailInfoCloseButtonClick()
        {
            Debug.Log("GuildDetailInfoUITask::OnMemberDetailInfoCloseButtonClick");
            // Ignored while input is blocked or the task is not Running, the same guard as the
            // member click.
            if (_blockUIInput == true || state != TaskState.Running)
            {
                return;
            }

            // Calls the parameterless ShowMemberInfo overload and leaves _selectedMemberInfo
            // unchanged.
            _guildDetailInfoUIController.ShowMemberInfo();
        }



        private PlayerContext _playerContext;
        /// <summary>
        /// Refreshes from GameClient.instance.playerContext on each read. It logs an error and
        /// returns null when there is no context, so callers dereference it at their own risk.
        /// </summary>
        private PlayerContext playerContext
        {
            get
            {
                _playerContext = GameClient.instance.playerContext;
                if (_playerContext == null)
                {
                    Debug.LogError("GuildListAndCreateUITask:: PlayerContext Fail  is Null");
                }
                return _playerContext;
            }
            set
            {
                _playerContext = value;
            }
        }

        private int createGuildVIPLevel;

        /// <summary>
        /// Looked up from config on each access rather than loaded once.
        /// </summary>
        private int CreateGuildVIPLevel
        {
            get
            {

                createGuildVIPLevel = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.GuildCreateVIPNeed).Value;
                return createGuildVIPLevel;
            }
        }
        private int createGuildGoldMoney;
        /// <summary>
        /// Looked up from config on each access; the field only holds the last value read.
        /// </summary>
        private int CreateGuildGoldMoney
        {
            get
            {
                createGuildGoldMoney = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.GuildCreateCost).Value;
                return createGuildGoldMoney;
            }

        }

        GuildDetailInfoUIController _guildDetailInfoUIController
        {
            get { return _uiCtrl as GuildDetailInfoUIController; }
            set { _uiCtrl = value; }
        }
        string _srcTaskName;

        float _lastTickTime;

        /// <summary>
        /// Alias of the base _uiLayer.
        /// </summary>
        QuaterexScreenLayer _guildDetailInfoUILayer
        {
            get { return _uiLayer; }
            set { _uiLayer = value; }
        }


    }
}
