/*
 * Runs the settings screen as a UI task. Loading finds or creates the "SettingsUI" layer, and once
 * it has loaded, the layer is pushed on the scene stack and its SettingsUIController is looked up.
 * The task subscribes to the controller's button and toggle events only once, then copies saved
 * PlayerPrefs flags and the client version into the view. Toggle handlers save 1 or 0 under the
 * same PlayerPrefs keys and update the view. The coupon handler validates the code locally, blocks
 * input, and runs a CouponExchangeReqNetTask, whose ack drives either a reward screen or an error
 * tip.
 */
using Quaterex;
using Quaterex.ProjectM;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.SDK;

using System;
using System.Collections.Generic;


namespace Quaterex.ProjectM.Tasks
{
    public class SettingsUITask : UITaskBase
    {
        /// <summary>
        /// Stores the controller in the base _uiCtrl field and reads it back as a
        /// SettingsUIController, so it is null until OnLoadResComplete assigns it.
        /// </summary>
        protected SettingsUIController _settingsUICtrl
        {
            get { return _uiCtrl as SettingsUIController; }
            set { _uiCtrl = value; }
        }

        public SettingsUITask()
            : base(typeof(SettingsUITask).Name)
        {
        }

        protected override bool OnStart()
        {
            Debug.Log("SettingsUITask::OnStart");

            return base.OnStart();
        }

        protected override void OnStop()
        {
            Debug.Log("SettingsUITask::OnStop");
            base.OnStop();
        }

        protected override bool OnResume()
        {
            Debug.Log("SettingsUITask::OnResume");

            return base.OnResume();
        }

        protected override void OnPause()
        {
            Debug.Log("SettingsUITask::OnPause");
            base.OnPause();
        }

        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            var sceneManager = SceneManager.instance;

            // FindOrCreateLayer reuses a layer that already exists under this name. The
            // load-finished handler is attached afterwards, so the task learns when loading ends.
            _uiLayer = sceneManager.FindOrCreateLayer("SettingsUI", ScreenLayerType.UI, new string[] { ResourcePathHelper.GetResPath("SettingsUI") });

            _uiLayer.events += OnLayerLoadFinished;
        }

        protected override void OnLayerLoadFinished(string layerName, string eventName, string param)
        {
            Debug.Log("CardListUITask::OnLayerLoadFinished");

            // The handler is detached only when this layer reports LoadOk and the task has not
            // been stopped. Other layers' events, or a load that finishes after a stop, still
            // reach the base handler, which is called in every case.
            if (layerName == _uiLayer.name && eventName == ScreenLayerEvent.LoadOk && state != TaskState.Stopped)
            {
                _uiLayer.events -= OnLayerLoadFinished;
            }

            base.OnLayerLoadFinished(layerName, eventName, param);
        }

        protected override void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict) { }

        protected override void OnLoadResComplete()
        {
            Debug.Log("SettingsUITask::OnLoadResComplete");

            var sceneManager = SceneManager.instance;
            sceneManager.PushStack(_uiLayer);

            // The lookup and event wiring run only while no controller is stored. Later calls to
            // OnLoadResComplete therefore reuse the controller and do not subscribe the handlers a
            // second time.
            if (_settingsUICtrl == null)
            {
				// Passing true to GetComponentsInChildren also searches inactive children, so the
				// controller is found even when its object starts hidden. The first match is used.
				var componentArray = _uiLayer.GetComponentsInChildren<SettingsUIController>(true);
				if (componentArray.Length == 0)
				{
					throw new Exception("CardListUIController can not find");
				}

                _settingsUICtrl = componentArray[0];
                _settingsUICtrl.ClearContext();

                _settingsUICtrl.EventOnAnnouncementButtonClick += OnAnnouncementButtonClick;
                _settingsUICtrl.EventOnCouponButtonClick += OnCouponButtonClick;
                _settingsUICtrl.EventOnForumButtonClick += OnForumButtonClick;
                _settingsUICtrl.EventOnMainUIButtonClick += OnMainUIButtonClick;
                _settingsUICtrl.EventOnRLoginButtonClick += OnReloginButtonClick;

                _settingsUICtrl.EventOnMusicToggleChange += OnMusicToggleChange;
                _settingsUICtrl.EventOnShopToggleChange += OnShopToggleChange;
                _settingsUICtrl.EventOnSoundToggleChange += OnSoundToggleChange;
                _settingsUICtrl.EventOnStrengthToggleChange += OnStrengthToggleChange;

                _settingsUICtrl.EventOnStrengthFullToggleChange += OnStrengthFullToggleChange;

                _settingsUICtrl.EventOnCouponCommitBottonClick += OnCouponCommitBottonClick;
                _settingsUICtrl.EventOnCouponCancelBottonClick += OnCouponCancelBottonClick;
			}

            // The view is refreshed before input is unblocked, so the user cannot act on controls
            // whose values have not been loaded yet.
            UpdateDynamicDataToView();
            UnblockUIInput();
        }

        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            Debug.Log("SettingsUITask::UpdateDynamicDataToView");

            // Every flag defaults to 1 when nothing has been saved, so a fresh install shows all
            // of them on. Only a stored 1 reads as on; 0 or any other value reads as off.
            int musicOn = UnityEngine.PlayerPrefs.GetInt("GameMusic", 1);
            _settingsUICtrl.SetMusicValue(musicOn == 1);

            int soundOn = UnityEngine.PlayerPrefs.GetInt("GameSound", 1);
            _settingsUICtrl.SetSoundValue(soundOn == 1);

            int strengthFull = UnityEngine.PlayerPrefs.GetInt("StrengthFull", 1);
            _settingsUICtrl.SetStrengthFullValue(strengthFull == 1);

            // "EnergyFull" is the key that OnShopToggleChange writes, so the shop toggle's saved
            // state comes back through SetEnergyFullValue.
            int energyFullOn = UnityEngine.PlayerPrefs.GetInt("EnergyFull", 1);
            _settingsUICtrl.SetEnergyFullValue(energyFullOn == 1);

            int strengthOn = UnityEngine.PlayerPrefs.GetInt("Strength", 1);
            _settingsUICtrl.SetStrengthValue(strengthOn == 1);

            
            // The version sequence from the download manager takes priority. When that is null or
            // empty, the value stored in the preferences is shown instead.
            string clientVersionSeq = QuaterexDownloadManager.Instance.GetDownloadClientVersionSeq();
            if (string.IsNullOrEmpty(clientVersionSeq))
            {
                clientVersionSeq = GameClient.instance.preferences.ClientVersionSeq;
            }
            _settingsUICtrl.SetClientVersionSeq(clientVersionSeq);
        }

        protected override bool IsNeedReloadDynamicRes()
        {
            return false;
        }

        protected override bool IsNeedUpdateDynamicDataCache()
        {
            return false;
        }

        private void OnAnnouncementButtonClick()
        {
            Debug.Log("SettingsUITask::OnAnnouncementButtonClick");

            // Each handler returns early while input is blocked, for example while a coupon
            // request is pending, so clicks in that window have no effect and make no sound.
            if (_blockUIInput)
            {
                return;
            }
            PMCommonUtility.PlaySoundWithID("CommonButton");

            // With no announcements loaded, the button plays its sound but opens nothing.
            if (GameClient.instance.playerContext.proLoginAnnouncementInfo.Count <= 0)
            {
                return;
            }

            // The callback given to StartUITask clears canShowAnnouncement, so that flag is turned
            // off whenever the announcement screen is opened from this button.
            UITaskManager.Instance.StartUITask<AnnouncementUITask>(typeof(AnnouncementUITask).Name,
            (uiTask) =>
            {
                GameClient.instance.playerContext.canShowAnnouncement = false;
            });
        }

        private void OnCouponButtonClick()
        {
            Debug.Log("SettingsUITask::OnCouponButtonClick");

            if (_blockUIInput)
            {
                return;
            }
            PMCommonUtility.PlaySoundWithID("CommonButton");

            _settingsUICtrl.ShowCouponDialog(true);
        }

        private void OnForumButtonClick()
        {
            Debug.Log("SettingsUITask::OnForumButtonClick");

            if (_blockUIInput)
            {
                return;
            }
            PMCommonUtility.PlaySoundWithID("CommonButton");

            SDKManager.instance.EnterGameForum();
        }

        private void OnI4UserCenterButtonClick()
        {
            Debug.Log("SettingsUITask::OnI4UserCenterButtonClick");

            if (_blockUIInput)
            {
                return;
            }
            PMCommonUtility.PlaySoundWithID("CommonButton");

            SDKManager.instance.ShowUserCenter();
        }

        private void OnMainUIButtonClick()
        {
            Debug.Log("SettingsUITask::OnMainUIButtonClick");

            if (_blockUIInput)
            {
                return;
            }

            // Only a Running task leaves for the main scene, which keeps a repeated click during
            // shutdown from starting MainSceneUITask twice. The task stops itself before the main
            // scene is started.
            if (state != TaskState.Running)
            {
                return;
            }
            PMCommonUtility.PlaySoundWithID("CancelButton");

            Stop();
            UITaskManager.Instance.StartUITask<MainSceneUITask>(typeof(MainSceneUITask).Name);
        }

        private void OnReloginButtonClick()
        {
            Debug.Log("SettingsUITask::OnRLoginButtonClick");

            if (_blockUIInput)
            {
                return;
            }
            PMCommonUtility.PlaySoundWithID("CommonButton");

            LoginTask.ReturnToLogin();
        }

        private void OnMusicToggleChange(bool _musicOn)
        {
            Debug.Log("SettingsUITask::OnMusicToggleONClick");
            if (_blockUIInput)
            {
                return;
            }
            PMCommonUtility.PlaySoundWithID("CommonButton");
            
            // The choice is saved first. Turning music off stops the current background track,
            // while turning it on starts "MainBG" regardless of which track played before.
            UnityEngine.PlayerPrefs.SetInt("GameMusic", _musicOn ? 1 : 0);
            
            if (!_musicOn)
            {
                AudioManager.Instance.StopBackGroundMusic();
            }
            else
            {
                PMCommonUtility.PlayBackgroundMusicWithID("MainBG");
            }
            _settingsUICtrl.SetMusicValue(_musicOn);
        }

        private void OnShopToggleChange(bool _shopOn)
        {
            Debug.Log("SettingsUITask::OnShopToggleChange");

            if (_blockUIInput)
            {
                return;
            }
            PMCommonUtility.PlaySoundWithID("CommonButton");

            UnityEngine.PlayerPrefs.SetInt("EnergyFull", _shopOn ? 1 : 0);
            _settingsUICtrl.SetEnergyFullValue(_shopOn);
        }

        private void OnSoundToggleChange(bool _soundOn)
        {
            Debug.Log("SettingsUITask::OnSoundToggleChange");
            if (_blockUIInput)
            {
                return;
            }
            PMCommonUtility.PlaySoundWithID("CommonButton");

            UnityEngine.PlayerPrefs.SetInt("GameSound", _soundOn ? 1 : 0);
            
            PMCommonUtility.PlaySoundWithID("CommonButton");
            _settingsUICtrl.SetSoundValue(_soundOn);
        }

        private void OnStrengthToggleChange(bool _strengthOn)
        {
            Debug.Log("SettingsUITask::OnStrengthToggleChange");

            if (_blockUIInput)
            {
                return;
            }
            PMCommonUtility.PlaySoundWithID("CommonButton");

            UnityEngine.PlayerPrefs.SetInt("Strength", _strengthOn ? 1 : 0);
            _settingsUICtrl.SetStrengthValue(_strengthOn);
        }

        private void OnStrengthFullToggleChange(bool _strengthFullOn)
        {
            Debug.Log("SettingsUITask::OnStrengthFullToggleChange");

            if (_blockUIInput)
            {
                return;
            }
            PMCommonUtility.PlaySoundWithID("CommonButton");

            UnityEngine.PlayerPrefs.SetInt("StrengthFull", _strengthFullOn ? 1 : 0);

            _settingsUICtrl.SetStrengthFullValue(_strengthFullOn);
        }

        private void OnCouponCommitBottonClick(string couponString)
        {
            Debug.Log("SettingsUITask::OnCouponCommitBottonClick");
            if (_blockUIInput)
            {
                return;
            }

            // Codes that are null, empty or shorter than 6 characters are rejected before the
            // characters are checked. For example, "AB12c" (5 characters) fails here, and "AB12cd"
            // goes on to the loop.
            if (string.IsNullOrEmpty(couponString) || (couponString.Length < 6))
            {
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("CouponStringInvalid", "CouponStringInvalid").Value, TipsType.Error);
                return;
            }

            // Only ASCII digits and letters are accepted. The first other character, such as '-'
            // in "AB-123" or a non-ASCII letter, shows the invalid-code tip and stops the
            // exchange.
            foreach (var c in couponString)
            {
                if (c >= '0' && c <= '9') continue;
                if (c >= 'a' && c <= 'z') continue;
                if (c >= 'A' && c <= 'Z') continue;
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("CouponStringInvalid", "CouponStringInvalid").Value, TipsType.Error);
                return;               
            }

            // Input stays blocked and the dialog stays hidden from here until the request task
            // stops. The onStop delegate unblocks input on every outcome, so a failed request does
            // not leave the screen frozen.
            BlockUIInput();
            _settingsUICtrl.ShowCouponDialog(false);

            CouponExchangeReqNetTask task = new CouponExchangeReqNetTask(couponString);
            task.onStop += delegate (Task stoppedTask)
            {
                UnblockUIInput();

                var returnTask = stoppedTask as CouponExchangeReqNetTask;
                // On success, the received ItemList is passed to GetItemUITask through its start
                // callback. The second argument to SetupForStart is null.
                if (returnTask.isSuccess)
                {
                    UITaskManager.Instance.StartUITask<GetItemUITask>(typeof(GetItemUITask).Name, (getitemTask) =>
                    {
                        getitemTask.SetupForStart(returnTask.Msg.ItemList, null);
                    });
                }
                else
                {
                    // On a relogin or network failure Msg may never have been set, so it is checked
                    // before Msg.Result is read.
                    if (returnTask.isRelogin)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, TipsType.Error);
                    }
                    else if (returnTask.Msg == null)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("CouponErrorUnkonwn", "CouponErrorUnkonwn").Value, TipsType.Error);
                    }
                    else
                    {
                        // Results -2 to -7 each map to their own string-table entry. Any other
                        // code, including -1, gets the generic CouponErrorUnkonwn text. Each
                        // lookup passes the key twice, as the entry's name and as its fallback.
                        switch (returnTask.Msg.Result)
                        {
                            case -2:
                                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("CouponErrorWrongCode", "CouponErrorWrongCode").Value, TipsType.Error);
                                break;
                            case -3:
                                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("CouponErrorTimeOut", "CouponErrorTimeOut").Value, TipsType.Error);
                                break;
                            case -4:
                                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("CouponErrorWrongChannel", "CouponErrorWrongChannel").Value, TipsType.Error);
                                break;
                            case -5:
                                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("CouponErrorAlreadyUsed", "CouponErrorAlreadyUsed").Value, TipsType.Error);
                                break;
                            case -6:
                                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("CouponErrorAlreadyUsedSameType", "CouponErrorAlreadyUsedSameType").Value, TipsType.Error);
                                break;
                            case -7:
                                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("CouponErrorBusy", "CouponErrorBusy").Value, TipsType.Error);
                                break;                         
                            default:
                                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("CouponErrorUnkonwn", "CouponErrorUnkonwn").Value, TipsType.Error);
                                break;
                        }
                    }
                }
            };
            // The onStop handler is attached before Start, so it is already in place when the
            // request finishes, whether by ack or by failure.
            task.Start();
        }

        private void OnCouponCancelBottonClick()
        {
            Debug.Log("SettingsUITask::OnCouponCancelBottonClick");
            if (_blockUIInput)
            {
                return;
            }
            PMCommonUtility.PlaySoundWithID("CommonButton");

            _settingsUICtrl.ShowCouponDialog(false);
        }
    }
    
    /// <summary>
    /// Sends one coupon exchange request and keeps the reply in Msg. The task succeeds only when
    /// the reply's Result is 0.
    /// </summary>
    class CouponExchangeReqNetTask : NetworkTransactionTask
    {
        /// <summary>
        /// Stays null until an ack is handled. This is why the caller checks it before reading
        /// Result on the failure path.
        /// </summary>
        public CouponExchangeAck Msg {get;set;}
        private string _couponString;

        public CouponExchangeReqNetTask(string couponString)
            : base(typeof(CouponExchangeReqNetTask).Name) 
        {
            _couponString = couponString;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnCouponExchangeAck += OnCouponExchangeAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnCouponExchangeAck -= OnCouponExchangeAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnCouponExchangeReq(_couponString);
        }

        private void OnCouponExchangeAck(CouponExchangeAck msg)
        {
            // The ack is stored even when Result is non-zero, because the settings screen reads
            // Msg.Result to pick the error text it shows.
            isSuccess = msg.Result == 0;
            Msg = msg;
            this.Stop();
        }
    }
}
