/*
 * Defines the callbacks that receive a ProcessBase's start, its typed and indexed events, its end
 * and its cancellation.
 */
namespace Quaterex.ProjectM.BattleSimulater.Process
{
	public enum ProcessEventType
	{
		/// <summary>
		/// Values begin at 1, so a zero value names no event.
		/// </summary>
		OnHit = 1,
        OnNext = 2,
        OnEnd = 3,
    }

	public interface ProcessSource
	{
        void OnProcessStart(ProcessBase process);

        /// <summary>
        /// 过程事件返回
        /// </summary>
        /// <param name="process"></param>
        /// <param name="eventType"></param>
        /// <param name="index"></param>
        void OnProcessEvent(ProcessBase process, ProcessEventType eventType, int index);

        void OnProcessEnd(ProcessBase process);

        void OnProcessCancel(ProcessBase process);
    }
}
