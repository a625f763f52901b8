/*
 * Drives the SF express flow against the in-process server set up by MainSceneTests. A daily task
 * of the SF express type is seeded at login, and its go-to button opens the express screen. From
 * there, net tasks start, end and refresh a slot's tasks. Checks read the server's Player
 * directly, and use RunUntil wherever the client's player context must catch up.
 */
using System;
using System.Collections.Generic;
using GameServer;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.Tasks;
using Xunit;

namespace Client.Tests
{
    /// <summary>
    /// The SF express: its info opens its screen from the daily task's go-to; the other requests
    /// have no screen in this version and are sent by their net tasks.
    /// </summary>
    public class SFExpressTests : IDisposable
    {
        private readonly MainSceneTests _main = new MainSceneTests();

        public void Dispose()
        {
            _main.Dispose();
        }

        [Fact]
        public void TasksStartWithFittingCardsEndWhenDoneAndRefreshFreeThenForGold()
        {
            // Dating the daily tasks today with a single SF express entry gives the daily list the
            // TaskItemSFExpress row whose go-to button is pressed below.
            _main.EnterMainScene(player =>
            {
                player.DailyTaskDay = DateTime.Today;
                player.DailyTasks = new List<ProDailyTaskInfo> { new ProDailyTaskInfo { Type = (int)DailyTaskType.SFExpress } };
            });
            Player player = _main._login._server.Player;
            MainSceneTests.Click(_main._ui.DailyButton.gameObject);
            MainSceneTests.Click(MainSceneTests.Child("DailyTaskUI", "TaskItemSFExpress").GetComponent<DailyTaskListItemController>().GoToButton.gameObject);
            LoginTests.RunUntil(() => MainSceneTests.Shown("SFExpressageUI"));
            // Opening the screen has already filled slot 0 with TasksPerSlot offered tasks.
            Assert.Equal(SFExpressHandlers.TasksPerSlot, player.SFExpressSlots[0].TaskIds.Count);

            Assert.True(CardsTests.Run(new SFExpressTaskListNetTask(0)).isSuccess);
            SFExpressSlot slot = player.SFExpressSlots[0];
            // Slot 0 is cut down to task 2 alone so the start checks are predictable: task 1 is
            // then not on offer and gets ResultWrongTask.
            slot.TaskIds.Clear();
            slot.TaskIds.Add(2);
            // Task 2 takes attackers only: card 1 is one, card 2 a healer.
            Assert.Equal(SFExpressHandlers.ResultWrongCards, CardsTests.Run(new SFExpressTaskSlotStartNetTask(0, 2, new List<ulong> { 2 })).Result);
            Assert.Equal(SFExpressHandlers.ResultWrongTask, CardsTests.Run(new SFExpressTaskSlotStartNetTask(0, 1, new List<ulong> { 1 })).Result);
            Assert.True(CardsTests.Run(new SFExpressTaskSlotStartNetTask(0, 2, new List<ulong> { 1 })).isSuccess);
            Assert.Equal(2, slot.TaskId);

            Assert.Equal(SFExpressHandlers.ResultNotDone, CardsTests.Run(new SFExpressTaskSlotEndNetTask(0)).Msg.Result);
            // Moving the start 20 minutes back lets the task count as done at once, where the end
            // just before was refused with ResultNotDone.
            slot.StartTime = slot.StartTime.AddMinutes(-20);
            int money = player.GameMoney;
            Assert.True(CardsTests.Run(new SFExpressTaskSlotEndNetTask(0)).isSuccess);
            // One card's point is below SubStarNeed1: Reward1, 150 game money.
            Assert.Equal(money + 150, player.GameMoney);
            // The server's balance changes at once, but the client's context only after it handles
            // the ack, so it is polled.
            LoginTests.RunUntil(() => GameClient.instance.playerContext.gameMoney == money + 150);
            Assert.Equal(1, player.DailyTasks[0].CurrentNum);
            Assert.Equal(0, slot.TaskId);

            Assert.True(CardsTests.Run(new SFExpressTaskRefreshNetTask(false)).isSuccess);
            Assert.Equal(SFExpressHandlers.TasksPerSlot, slot.TaskIds.Count);
            // With 19 gold the paid refresh is refused and takes nothing; with 25 it succeeds and
            // leaves 5, so it costs 20.
            player.GoldMoney = 19;
            Assert.Equal(SFExpressHandlers.ResultGold, CardsTests.Run(new SFExpressTaskRefreshNetTask(true)).Result);
            Assert.Equal(19, player.GoldMoney);
            player.GoldMoney = 25;
            Assert.True(CardsTests.Run(new SFExpressTaskRefreshNetTask(true)).isSuccess);
            LoginTests.RunUntil(() => GameClient.instance.playerContext.goldMoney == 5);
            Assert.Equal(1, player.SFExpressFreeRefreshCount);
        }
    }
}
