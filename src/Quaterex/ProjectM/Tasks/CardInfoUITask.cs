using System;
using System.Collections.Generic;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// The card info screen, as far as this version holds it: its layer and the way back. The return
    /// button runs the callback its opener gave; the main-screen button is the base one.
    /// </summary>
    public class CardInfoUITask : UITaskBase
    {
        private ConfCardInfo _cardInfo;
        private Action _onReturn;

        public CardInfoUITask()
            : base(typeof(CardInfoUITask).Name)
        {
        }

        protected ReturnButtonUIController _baseController
        {
            get { return _uiCtrl as ReturnButtonUIController; }
            set { _uiCtrl = value; }
        }

        /// <summary>
        /// The card shown, the opener's button, and what returning does; the owned card and its list
        /// are not shown by this version.
        /// </summary>
        public void SetupOnStart(ConfCardInfo cardInfo, string srcButton, Action onReturn, ClientCardInfo clientCardInfo, List<ClientCardInfo> clientCardList)
        {
            _cardInfo = cardInfo;
            _onReturn = onReturn;
        }

        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            _uiLayer = SceneManager.instance.FindOrCreateLayer("CardInfoUIPrefab", ScreenLayerType.UI, ResourcePathHelper.GetResPath("CardInfoUIPrefab"));
            _uiLayer.events += OnLayerLoadFinished;
        }

        protected override void OnLoadResComplete()
        {
            Debug.Log("CardInfoUITask::OnLoadResComplete " + (_cardInfo == null ? string.Empty : _cardInfo.CharacterName));
            SceneManager.instance.PushStack(_uiLayer);
            if (_baseController == null)
            {
                _baseController = GetController<ReturnButtonUIController>(_uiLayer.gameObject);
                _baseController.EventOnReturnButtonClick += OnReturnButtonClick;
                _baseController.EventOnMainUIButtonClick += OnUIMainUIButtonClick;
            }
            UnblockUIInput();
        }

        private void OnReturnButtonClick()
        {
            if (_blockUIInput || state != TaskState.Running)
            {
                return;
            }
            Stop();
            if (_onReturn != null)
            {
                _onReturn();
            }
        }
    }
}
