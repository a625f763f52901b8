/*
 * Runs a dialogue sequence over a UI layer. SetupForStart must run before the task starts: it
 * fetches the chained boards and resets the index to zero. When the layer has loaded, the task
 * pushes it, binds the dialog controller once and draws the current board. Each tap on ButtonNext
 * advances the index and draws again. When the index is past the list's end, the draw step stops
 * the task and raises OnStoryEndEvent instead of showing a board.
 */
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.ConfigDataLoader;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// Plays a story: the boards chained from the start id, one a tap (speaker and line); after the
    /// last it closes and raises OnStoryEndEvent.
    /// </summary>
    public class StoryBoardTask : UITaskBase
    {
        /// <summary>
        /// Starts as an empty list, not null, so a draw before SetupForStart finds a count of zero
        /// and ends the story instead of throwing.
        /// </summary>
        private List<ConfStoryBoard> _boardList = new List<ConfStoryBoard>();
        /// <summary>
        /// The board on screen. It is valid while below _boardList.Count; reaching Count means the
        /// story is over.
        /// </summary>
        private int _boardIndex;

        public event Action OnStoryEndEvent;

        public StoryBoardTask()
            : base(typeof(StoryBoardTask).Name)
        {
        }

        public void SetupForStart(int storyBoardId)
        {
            // With as, a loader of any other type yields null and this call throws, so the loader
            // must be a ClientConfigDataLoader.
            _boardList = (LogicDataHelper.ConfigDataLoader as ClientConfigDataLoader).GetStoryBoardListWithStartId(storyBoardId);
            _boardIndex = 0;
        }

        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            _uiLayer = SceneManager.instance.FindOrCreateLayer("StoryBoardUI", ScreenLayerType.UI, ResourcePathHelper.GetResPath("StoryBoardUI"));
            _uiLayer.events += OnLayerLoadFinished;
        }

        protected override void OnLoadResComplete()
        {
            SceneManager.instance.PushStack(_uiLayer);
            // The lookup and subscription run only while no controller is bound. Reloading the
            // layer in the same task therefore adds no second handler, which would advance two
            // boards per tap.
            if (_storyCtrl == null)
            {
                SimpleFunctionalDlgUIController[] ctrls = _uiLayer.GetComponentsInChildren<SimpleFunctionalDlgUIController>(true);
                if (ctrls.Length == 0)
                {
                    throw new Exception("SimpleFunctionalDlgUIController can not find");
                }
                _storyCtrl = ctrls[0];
                _storyCtrl.EventOnButtonClick += OnNextButtonClick;
            }
            UnblockUIInput();
            UpdateDynamicDataToView();
        }

        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            // With three boards, the third tap raises the index to 3, which equals Count, so the
            // task ends here instead of reading past the list.
            if (_boardIndex >= _boardList.Count)
            {
                // The task is stopped before OnStoryEndEvent fires, so listeners find it already
                // stopped.
                Stop();
                if (OnStoryEndEvent != null)
                {
                    OnStoryEndEvent();
                }
                return;
            }
            Dictionary<string, string> labels = new Dictionary<string, string>();
            labels["NameLabel"] = _boardList[_boardIndex].Name;
            labels["LineLabel"] = _boardList[_boardIndex].Line;
            // The dictionary keys name label children of the StoryBoard dialog. ButtonNext is the
            // only button, and its taps arrive in OnNextButtonClick.
            _storyCtrl.ShowDlg("StoryBoard", new string[] { "ButtonNext" }, labels);
        }

        private void OnNextButtonClick(string buttonName)
        {
            // Taps while input is blocked or the task is not running are dropped, so a tap during
            // loading or after the end cannot move the index.
            if (_blockUIInput || state != TaskState.Running)
            {
                return;
            }
            _boardIndex++;
            UpdateDynamicDataToView();
        }

        /// <summary>
        /// The controller lives in the base's _uiCtrl field; this property only casts it, so it
        /// reads null if that field holds another controller type.
        /// </summary>
        private SimpleFunctionalDlgUIController _storyCtrl
        {
            get { return _uiCtrl as SimpleFunctionalDlgUIController; }
            set { _uiCtrl = value; }
        }
    }
}
