/*
 * Shows a guild's detail panel built from the guild data in the current player context. Loading
 * collects one card atlas per member's battle-team card. When resources are ready, the layer is
 * pushed, the controller is found once and its button events are wired, then members are sorted
 * and handed to the controller. Pausing hides and cleans the controller before the base pause. The
 * playerContext property rereads GameClient.instance.playerContext on every access, so the task
 * always works on the client's current context.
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
    public partial class GuildDetailInfoTipUITak : UITaskBaseWithLoading
    {
        public GuildDetailInfoTipUITak()
            : base(typeof(GuildDetailInfoTipUITak).Name)
        {

        }

        /// <summary>
        /// Stores the name of the task that opened this one; omitting the argument leaves it null.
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
            // Skipped while no controller of this type is stored, for example before resources
            // have finished loading.
            if (_guildDetailInfoUIController != null)
            {
                _guildDetailInfoUIController.HideAndClean();
            }
            base.OnPause();
        }
        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            SceneManager manager = SceneManager.instance;
            // Writing _guildDetailInfoUILayer sets the base _uiLayer, which OnLoadResComplete
            // later pushes and searches.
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
                // Also finds inactive children. Only the first controller is used, and the
                // handlers are attached just once because a stored controller skips this block
                // afterwards.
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

            }
            // The base's stored view parameter is passed through unchanged.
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
                // A member whose card yields no atlas is logged and skipped. Atlases shared by
                // several members are added once.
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

            // Sorts the context's member list in place, so the shared guild data keeps this order.
            // proGuildDetailInfo must be non-null here, since this path has no null check, unlike
            // sprite collection.
            playerContext.GuildCtx.proGuildDetailInfo.MemberList.Sort(sortProGuildMemberInfo);
            _guildDetailInfoUIController.UpdateGuildDetailInfo(playerContext.GuildCtx.proGuildDetailInfo, _spriteDict);
            _guildDetailInfoUIController.SetGuildMemberContributeInfo(playerContext.guildContribute);

        }

        protected override bool OnTick()
        {


            float curTime = Time.time;
            // Records the current time whenever at least one second has passed since the last
            // recorded tick. Time.time counts seconds since startup.
            if (curTime - _lastTickTime >= 1f)
            {

                _lastTickTime = curTime;
            }
            return base.OnTick();
        }

        /// <summary>
        /// Orders members in descending order by TitleId, then TotalProvideExp, then FightPower.
        /// Example: TitleId 3 against 1 gives -1, so the member with 3 sorts first. With equal
        /// titles, exp 500 against 800 gives 1, so the 800 member comes first. List.Sort is not
        /// stable, so members equal on all three keys may appear in any order.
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



        private void OnGuildMemberInfoUIButtonClick(GuildMemberInfoUIController ctrl)
        {
            Debug.Log("GuildDetailInfoUITask::OnGuildMemberInfoUIButtonClick");
            // Clicks are ignored while input is blocked or while the task is not in the Running
            // state.
            if (_blockUIInput == true || state != TaskState.Running)
            {
                return;
            }

        }

        private PlayerContext _playerContext;
        /// <summary>
        /// Logs an error but still returns null when the client has no player context. The backing
        /// field is overwritten on every read.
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
        /// Reads the guild-creation VIP requirement from config on every access and keeps the last
        /// value in the backing field.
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
        /// Reads the guild-creation cost from config on every access and keeps the last value in
        /// the backing field.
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
        /// Alias of the base _uiLayer, shared with every method that uses the layer.
        /// </summary>
        QuaterexScreenLayer _guildDetailInfoUILayer
        {
            get { return _uiLayer; }
            set { _uiLayer = value; }
        }


    }
}
