/*
 * Runs the guild screen that shows the guild list and the guild creation panel. StartLoadLayerRes
 * asks for the prefab layer, and OnLoadResComplete pushes the layer, binds the controller's
 * buttons once and draws the view. Submitting a name checks gold, VIP level and name characters in
 * that order, then sends an OnGuildCreateReqNetTask. On success the shared _mode field switches to
 * "GuildDetailInfo", so the next view update sorts the members, hands the detail info to the
 * controller, stops this task and starts GuildDetailInfoUITak.
 */
using UnityEngine;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.LogicData.DropItem;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.ClientLogicData;
using System;
using System.Collections.Generic;

namespace Quaterex.ProjectM.Tasks
{
    public partial class GuildListAndCreateUITak : UITaskBaseWithLoading
    {
        #region Attribute

        /// <summary>
        /// Picks the branch in UpdateDynamicDataToViewImpl: "GuildDetailInfo" takes the detail
        /// path, and any other value, including this default, shows the guild list.
        /// </summary>
        private string _mode  ="GuildList";

        private float _lastTickTime;
        /// <summary>
        /// Backing field for playerContext; the getter replaces it with GameClient's context on
        /// every read.
        /// </summary>
        private PlayerContext _playerContext = null;

        private int createGuildVIPLevel;
        /// <summary>
        /// Reads the required VIP level from config on every access, so a changed config constant
        /// is picked up; the field only holds the last value read.
        /// </summary>
        private int CreateGuildVIPLevel{get{createGuildVIPLevel = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.GuildCreateVIPNeed).Value ;return createGuildVIPLevel;}}
        private int createGuildGoldMoney;
        /// <summary>
        /// Same pattern as CreateGuildVIPLevel, for the creation cost passed to CheckGold and to
        /// the create panel.
        /// </summary>
        private int CreateGuildGoldMoney{get{createGuildGoldMoney = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.GuildCreateCost).Value ; return createGuildGoldMoney;}}

        #endregion

        #region ctor
        /// <summary>
        /// The type name is the task name, the same string StartUITask uses to find or create this
        /// task.
        /// </summary>
        public GuildListAndCreateUITak()
			:base(typeof(GuildListAndCreateUITak).Name)
        {
        }
        #endregion

        #region Implement of UITaskBase

        public override void PrepareForStart(Action onPrepareOk, Action onPrepareFail)
        {
        }

        /// <summary>
        /// Resets _mode so the task opens on the list even after an earlier run left it in detail
        /// mode; srcTaskName is not stored.
        /// </summary>
        public void SetupForStart(string srcTaskName = null)
        {
            _mode = "GuildList";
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
            base.OnPause();
        }

        /// <summary>
        /// Only requests the layer; the controller lookup and first draw wait for
        /// OnLoadResComplete.
        /// </summary>
        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            SceneManager sceneManager = SceneManager.instance;

            _guildListUILayer = sceneManager.FindOrCreateLayer("GuildListAndCreateUIPrefab",
                ScreenLayerType.UI, ResourcePathHelper.GetResPath("GuildListAndCreateUIPrefab"));

            // The loading base learns through this subscription when the prefab layer has finished
            // loading.
            _guildListUILayer.events += OnLayerLoadFinished;
        }

        /// <summary>
        /// Called once resources are ready; the layer must be pushed and the controller bound
        /// before UpdateDynamicDataToView, because the view update goes through
        /// _guildListUIController.
        /// </summary>
        protected override void OnLoadResComplete()
        {
            Debug.Log("GuildUITak::OnLoadResComplete");

            SceneManager sceneManager = SceneManager.instance;
            
            sceneManager.PushStack(_uiLayer);

            // The null check keeps the handlers from being added again on a later completion,
            // which would make each click fire twice.
            if (_guildListUIController == null)
            {
                // Passing true also finds a controller on an inactive child object; with no
                // controller at all the task throws instead of running without a view.
                GuildListAndCreateUIController[] ctrl = _uiLayer.GetComponentsInChildren<GuildListAndCreateUIController>(true);
				if(ctrl.Length == 0)
				{
					throw new Exception("GuildUIController can not find");
				}
				_guildListUIController = ctrl[0];
                _guildListUIController.EventOnMainUIButtonClick += OnUIMainUIButtonClick;
                // Both create buttons use the name OnCreateGuildButtonClick, and the event's
                // delegate type picks the overload: the list's button opens the panel with no
                // argument, and the panel's button submits the typed name.
                _guildListUIController.GuildListUIRoot.EventOnCreateGuildButtonClick += this.OnCreateGuildButtonClick;
                _guildListUIController.GuildCreatUIRoot.EventOnCreateButtonClick += this.OnCreateGuildButtonClick;
                _guildListUIController.GuildListUIRoot.EventOnSearchButtonClick += this.OnSearchButtonClick;
                _guildListUIController.GuildListUIRoot.EventOnJoinButtonClick += this.OnJoinButtonClick;
            }

            // Redraws with the parameter the base stored for the view update, then releases the
            // input block so buttons respond.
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

        /// <summary>
        /// Collects one icon per distinct battle-team card among the guild members, so the detail
        /// view has its sprites loaded; it adds nothing while the context holds no detail info.
        /// </summary>
        protected override void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict)
        {
            if(playerContext.GuildCtx.proGuildDetailInfo != null)
            {
                foreach(ProGuildMemberInfo memberInfo in playerContext.GuildCtx.proGuildDetailInfo.MemberList)
                {
                    int cardId = memberInfo.BattleTeamCardId;
                    string normalIcon = null;
                    string bigIcon = null;
                    // Only normalIcon is used; bigIcon is filled by the call and then ignored.
                    PlayerContext.GetDetailIconPicFromCardID(cardId, out normalIcon, out bigIcon);
                    if(normalIcon != null)
                    {
                        // Two members with the same card give the same icon path; the check stops
                        // Dictionary.Add from throwing on the duplicate key.
                        if(!spriteDict.ContainsKey(normalIcon))
                        {
                            spriteDict.Add(normalIcon,  new SpriteInfo(normalIcon));
                        }
                    }else
                    {
                        Debug.LogError("GuildUITask::CollectAllSpriteForLoadDynamicRes GetDetailNormalPicFromCardID fail BattleTeamCardId = " + cardId);
                    }
                }
            }
        }

        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            switch(_mode)
            {
                case "GuildDetailInfo":
                {
                    // Sorts the context's own member list in place, so any other reader of
                    // proGuildDetailInfo also sees the new order.
                    playerContext.GuildCtx.proGuildDetailInfo.MemberList.Sort(sortProGuildMemberInfo);
                    _guildListUIController.UpdateGuildDetailInfo(playerContext.GuildCtx.proGuildDetailInfo,_spriteDict);
                    // The detail view is GuildDetailInfoUITak's screen.
                    Stop();
                    // This task is stopped before the detail task starts, and name is handed to
                    // the detail task as its source.
                    UITaskManager.Instance.StartUITask<GuildDetailInfoUITak>(typeof(GuildDetailInfoUITak).Name, (task) => task.SetupForStart(name));
                    break;
                }
                default:
                {
                    // The default branch draws the brief guild list held in the guild context.
                    _guildListUIController.UpdateGuildList(playerContext.GuildCtx.proGuildBriefInfoList);
                    break;
                }
            }
        }

        protected override void UpdateDynamicDataCacheImpl()
        {

        }
        #endregion


        #region Other stuff
        /// <summary>
        /// Moves _lastTickTime forward once at least one second of Time.time has passed; for
        /// example, with 3.0 stored and now at 4.2 it stores 4.2, and at 3.9 it keeps 3.0.
        /// </summary>
        protected override bool OnTick()
        {
            float now = Time.time;

            if(now - _lastTickTime >= 1)
            {
                _lastTickTime = now;
            }

            return base.OnTick();
        }

        /// <summary>
        /// Orders members by TitleId, then TotalProvideExp, then FightPower, highest first. For
        /// example, TitleId 3 against 1 gives -1, so the title 3 member comes first, and a member
        /// equal on all three gives 0.
        /// </summary>
        private static int sortProGuildMemberInfo(ProGuildMemberInfo info1, ProGuildMemberInfo info2)
        {
            int ret = info1.TitleId < info2.TitleId ? 1 : (info1.TitleId == info2.TitleId ? 0 : -1);
            if(ret == 0)
            {
                ret = info1.TotalProvideExp < info2.TotalProvideExp ? 1 : (info1.TotalProvideExp == info2.TotalProvideExp ? 0 : -1);
            }
            if(ret == 0)
            {
                ret = info1.FightPower < info2.FightPower ? 1 : (info1.FightPower == info2.FightPower ? 0 : -1);
            }
            return ret;
        }

        /// <summary>
        /// Opens the create panel and shows the cost and VIP requirement as config holds them at
        /// this moment.
        /// </summary>
        private void OnCreateGuildButtonClick()
        {
            Debug.Log("GuildUITask::OnCreateGuildButtonClick");

            // Clicks are dropped while input is blocked or the task is not running, for example
            // during loading or when paused.
            if(_blockUIInput || state != TaskState.Running)
                return;

            PMCommonUtility.PlaySoundWithID("CommonButton");
            _guildListUIController.ShowGuildCreate(CreateGuildGoldMoney,CreateGuildVIPLevel);
        }

        /// <summary>
        /// Submits a guild name: local checks run first, and only if all of them pass is a request
        /// sent to the server.
        /// </summary>
        private void OnCreateGuildButtonClick(string guildName)
        {
            Debug.Log("GuildUITask::OnCreateGuildButtonClick");

            if(_blockUIInput || state != TaskState.Running)
                return;

            PMCommonUtility.PlaySoundWithID("CommonButton");
            // Handed to UITaskManager.CheckGold; when CheckGold calls it, it starts this list task
            // again by name with no setup.
            Action errorCallback =()=>
            {
                UITaskManager.Instance.StartUITask<GuildListAndCreateUITak>(typeof(GuildListAndCreateUITak).Name, null);
            };
            // Gold is checked before the VIP level, so a player short on both hits the gold check
            // first.
            if(!UITaskManager.CheckGold(CreateGuildGoldMoney, this, errorCallback))
                return ;

            if(playerContext.VIPLevel < CreateGuildVIPLevel)
            {
                // The tip text's {0} is filled with the required VIP level.
                string tips = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GuildCreateVIPLevelFail","GuildCreateVIPLevelFail{0}").Value;
                TipsBoxTask.Show(string.Format(tips,CreateGuildVIPLevel),TipsType.Error);
                return;
            }

            // Rejects bad characters on the client; the server can still reject the name with
            // NameError or NameIsOccupyingError.
            if(!LogicDataHelper.ConfigDataLoader.NameCharacterValidCheck(guildName))
            {
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GuildCreateNameFail","GuildCreateNameFail").Value,TipsType.Error);
                return;
            }

            OnGuildCreateReqNetTask task = new OnGuildCreateReqNetTask(guildName);
            // The handler runs when the network task stops, whether it got an answer or failed.
            task.onStop += (Task stoppedTask)=>
            {
                // Clears the input block on every outcome, before any result is handled.
                _blockUIInput = false;

                OnGuildCreateReqNetTask t  = (OnGuildCreateReqNetTask)stoppedTask;
                if(t.isSuccess)
                {
                    // Setting _mode before UpdateDynamicDataAndView sends the refresh down the
                    // detail branch, which leaves this screen.
                    _mode = "GuildDetailInfo";
                    UpdateDynamicDataAndView();
                }else
                {
                    // A relogin failure shows its own tip and never reaches the result-code
                    // switch.
                    if(t.isRelogin)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin",string.Empty).Value,TipsType.Error);
                    }else
                    {
                        // result holds GuildCreateAck.Result. Some codes show a tip and others are
                        // only logged, leaving the panel open with no message. DailyCountError
                        // reuses the VIP-level tip.
                        switch(t.result)
                        {
                            case (int)GuildCreateResult.NameError:
                            {
                                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GuildCreateNameFail","GuildCreateNameFail").Value,TipsType.Error);
                                break;
                            }
                            case (int)GuildCreateResult.NameLenghError:
                            {
                                Debug.LogError("Name is too Long");
                                break;
                            }
                            case (int)GuildCreateResult.DailyCountError:
                            {
                                string tips = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GuildCreateVIPLevelFail","GuildCreateVIPLevelFail{0}").Value;
                                TipsBoxTask.Show(string.Format(tips,CreateGuildVIPLevel),TipsType.Error);
                                break;
                            }
                            case (int)GuildCreateResult.BjCountError:
                            {
                                Debug.LogError("BjName is too Low");
                                break;
                            }
                            case (int)GuildCreateResult.GoldCountError:
                            {
                                Debug.LogError("GoldName is too Low");
                                break;
                            }
                            case (int)GuildCreateResult.PlayerHaveGuildError:
                            {
                                Debug.LogError("Player Have Guild");
                                break;
                            }
                            case (int)GuildCreateResult.NameIsOccupyingError:
                            {
                                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GuildCreateNameisOccupyed","GuildCreateNameisOccupyed").Value,TipsType.Error);
                                break;
                            }
                            case (int)GuildCreateResult.CDError:
                            {
                                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GuildInCD","GuildInCD").Value,TipsType.Error);
                                break;
                            }
                            default:
                            {
                                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail",string.Empty).Value,TipsType.Error);
                                break;
                            }
                        }


                    }

                }


            };
            // The task is started only after onStop is attached, so its outcome cannot be missed.
            task.Start();
        }


        #endregion

        #region get set
        /// <summary>
        /// Fetches GameClient's context on every read; a null context is logged but still returned,
        /// so callers such as playerContext.GuildCtx would then throw NullReferenceException.
        /// </summary>
        PlayerContext playerContext
        {
            get
            {
            _playerContext = GameClient.instance.playerContext;
            if(_playerContext == null)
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

        /// <summary>
        /// Typed view of the base _uiCtrl; the getter returns null while _uiCtrl is unset or is
        /// another controller type.
        /// </summary>
        GuildListAndCreateUIController _guildListUIController
        {
            get
            {
                return this._uiCtrl as GuildListAndCreateUIController;
            }
            set
            {
                _uiCtrl = value;
            }
        }

        /// <summary>
        /// Alias for the base _uiLayer, used where this task names its layer.
        /// </summary>
        QuaterexScreenLayer _guildListUILayer
        {
            get
            {
                return this._uiLayer;
            }
            set
            {
                _uiLayer = value;
            }
        }
        #endregion
    }
}
