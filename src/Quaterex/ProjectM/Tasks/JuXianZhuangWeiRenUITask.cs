using System;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// The Juxianzhuang commission screen, as far as this version holds it: its layer and the way back.
    /// </summary>
    public class JuXianZhuangWeiRenUITask : ReturnButtonUITask
    {
        public JuXianZhuangWeiRenUITask()
            : base(typeof(JuXianZhuangWeiRenUITask).Name)
        {
        }

        public void SetupForStart(ProJuxianzhuangActiveInfo activeInfo, bool isDefaultActive, Action onReturn)
        {
            _onReturn = onReturn;
        }
    }
}
