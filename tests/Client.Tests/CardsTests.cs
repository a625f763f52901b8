using System;
using System.Collections.Generic;
using System.Linq;
using GameServer;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.Tasks;
using UnityEngine;
using Xunit;

namespace Client.Tests
{
    /// <summary>
    /// The first-card pick, the avoid-battle box and the cards, equipment, kongfu and battle team net
    /// tasks against the server stand-in after a login.
    /// </summary>
    public class CardsTests : IDisposable
    {
        /// <summary>
        /// Reuses the login tests' server and client setup; this class owns the instance and
        /// disposes it after each test.
        /// </summary>
        private readonly LoginTests _login = new LoginTests();
        private readonly Player Hero;

        public CardsTests()
        {
            this._login.StartServer("1.0.0");
            // Hero is the same object as the server's player, so changes made to it before LogIn
            // reach the client at login, and the server's later changes show on it.
            this.Hero = this._login._server.Player = Player.Create("hero", this._login._server.Data);
        }

        public void Dispose()
        {
            this._login.Dispose();
        }

        private PlayerContext LogIn()
        {
            LoginTests.Click(this._login.StartClient("hero").EnterGameButton);
            // Waiting for kongfuInfoList as well as for the login task's end means the player data
            // has arrived before a test reads playerContext.
            RunUntil(() => UITaskManager.Instance.GetUITask("LoginTask") == null && GameClient.instance.playerContext.kongfuInfoList != null);
            return GameClient.instance.playerContext;
        }

        private static void RunUntil(Func<bool> condition)
        {
            LoginTests.RunUntil(condition);
        }

        private static GameObject Root(string name)
        {
            return LoginTests.Root(name);
        }

        internal static T Screen<T>(string layer) where T : Component
        {
            // Waits until the layer's root exists and holds a T, inactive ones included, as both
            // can appear some frames after the task starts.
            RunUntil(() => Root(layer) != null && Root(layer).GetComponentsInChildren<T>(true).Length > 0);
            return Root(layer).GetComponentInChildren<T>(true);
        }

        internal static T Run<T>(T task) where T : NetworkTransactionTask
        {
            task.Start();
            // The same task comes back, so a test can read isSuccess, Msg or Ack once it has
            // stopped.
            RunUntil(() => task.state == TaskState.Stopped);
            return task;
        }

        private static List<ulong> Ids(params ProCardInfo[] cards)
        {
            return cards.Select(card => card.InstanceId).ToList();
        }

        [Fact]
        public void TheFirstCardPickAddsTheChosenCardToTheTeamOnceAndTheMainSceneShowsItsFightPower()
        {
            PlayerContext playerContext = LogIn();
            bool stopped = false;
            UITaskManager.Instance.StartUITask<CardSelectUITask>("CardSelectUITask", task => task.SetupForStart(() => stopped = true));
            CardSelectUIController ui = Screen<CardSelectUIController>("CardSelectUIPrefab");
            RunUntil(() => ui.Card2NameLabel.text == "唐宁");

            UICamera.Notify(ui.Card2, "OnClick", null);
            RunUntil(() => stopped && UITaskManager.Instance.GetUITask("MainSceneUITask") != null);
            Assert.True(playerContext.CardSelectOneInThreeFlag);
            // The picked card 7 sits at battle team index 2, and the main scene then shows a fight
            // power of 630.
            Assert.Equal(7, playerContext.GetCardInfoByBattleTeamIndex(2).CardId);
            MainSceneUIController mainScene = Screen<MainSceneUIController>("MainSceneUI");
            RunUntil(() => mainScene.FightPowerValueLabel.text == "630");

            // A second pick is refused, and the hero holds exactly one card that is 6 or 7, so the
            // pick added its card once.
            Assert.False(Run(new CardSelectReqNetTask(0)).isSuccess);
            Assert.Equal(1, Hero.Cards.Count(card => card.CardId == 7 || card.CardId == 6));
        }

        [Fact]
        public void EnhanceOverflyEvolutionAndRebornChangeTheCardWithTheTablesCosts()
        {
            ProCardInfo card = Hero.AddCard(6);
            ProCardInfo copy = Hero.AddCard(6);
            // The 2100 set here is spent down to 0 by the steps up to the second enhance, so the
            // enhance after them is refused for lack of money.
            Hero.GameMoney = 2100;
            PlayerContext playerContext = LogIn();

            Assert.True(Run(new CardEnhanceReqTask(card.InstanceId, true)).isSuccess);
            // With true, the enhance reaches level 5 in one request; a plain enhance then hits the
            // level cap.
            Assert.Equal(5, card.Level);
            Assert.Equal(CardsHandlers.ResultLevelMax, Run(new CardEnhanceReqTask(card.InstanceId)).Msg.Result);
            Assert.True(Run(new CardOverflyReqTask(card.InstanceId)).isSuccess);
            Assert.True(Run(new CardEvolutionReqTask(card.InstanceId)).isSuccess);
            Assert.True(Run(new CardEnhanceReqTask(card.InstanceId)).isSuccess);
            Assert.Equal(0, playerContext.gameMoney);

            Assert.Equal(CardsHandlers.ResultGameMoneyLack, Run(new CardEnhanceReqTask(card.InstanceId)).Msg.Result);
            Assert.Equal(2, card.Level);
            // Reborn puts the level, overfly and evolution levels back to 1 and returns 100 money
            // from the 0 left, while the copy of card 6 is no longer held.
            Assert.True(Run(new CardRebornNetTask(card.InstanceId)).isSuccess);
            Assert.Equal(new object[] { 1, 1, 1u }, new object[] { card.Level, card.OverFlyLevel, card.EvolutionLevel });
            Assert.DoesNotContain(copy, Hero.Cards);
            Assert.Equal(100, playerContext.gameMoney);
        }

        [Fact]
        public void LockSellDecomposeAndFragmentsAndStaleDataSendsBackToLogin()
        {
            ProCardInfo sold = Hero.AddCard(7);
            ProCardInfo sacrificed = Hero.AddCard(8);
            Hero.CardFragments[7] = 10;
            PlayerContext playerContext = LogIn();

            Run(new CardSetLockReqTask(sacrificed.InstanceId, true));
            // A locked card is refused with ResultNotFree; once it is unlocked, decomposing it
            // gives 20 card soul.
            Assert.Equal(CardsHandlers.ResultNotFree, Run(new CardDecomposeNetTask(Ids(sacrificed))).Ack.Result);
            Run(new CardSetLockReqTask(sacrificed.InstanceId, false));
            Assert.True(Run(new CardDecomposeNetTask(Ids(sacrificed))).isSuccess);
            Assert.Equal(20, Hero.CardSoul);
            Run(new CardSellNetTask(Ids(sold)));
            Assert.Equal(5000 + 80 + 50, playerContext.gameMoney);
            Run(new CardFragmentCombineNetTask(7));
            Assert.Equal(0, Hero.CardFragments[7]);
            // The ten fragments of card 7 are spent on one new card 7, the only one held since the
            // first was sold.
            Assert.Single(Hero.Cards, card => card.CardId == 7);

            // The sold card's id is out of date on the server; the task is not run to its stop,
            // and the test waits for the client to go back to the login task.
            new CardDecomposeNetTask(Ids(sold)).Start();
            RunUntil(() => UITaskManager.Instance.GetUITask("LoginTask") != null);
        }

        [Fact]
        public void EquipmentAndKongfuGoOnTheTeamAndAreEnhancedReformedAndDecomposed()
        {
            // Equips 1 and 2 are already held, as auto equip below puts them on; this adds two
            // kongfu of id 1 and one equip of id 3.
            Hero.AddItem(ItemType.Kongfu, 1, 2);
            Hero.AddItem(ItemType.Equip, 3, 1);
            PlayerContext playerContext = LogIn();
            ClientCardInfo leader = playerContext.GetCardInfoByBattleTeamIndex(0);
            Func<int, ulong> equipInstanceId = id => playerContext.equipInfoList.First(e => e.EquipId == id).InstanceId;
            List<ulong> taiji = playerContext.kongfuInfoList.Where(k => k.KongfuId == 1).Select(k => k.InstanceId).ToList();

            // Equip 1 in slot 1 is refused while equip 3 in slot 0 is taken; auto equip then fills
            // slot 0's list with equips 1 and 2 and leaves the third entry 0.
            Assert.False(Run(new EquipSetNetTask(leader, 1, equipInstanceId(1))).isSuccess);
            Assert.True(Run(new EquipSetNetTask(leader, 0, equipInstanceId(3))).isSuccess);
            Assert.True(Run(new EquipUnsetNetTask(leader, 0)).isSuccess);
            Assert.True(Run(new AutoEquipReqNetTask { slotIndex = 0 }).isSuccess);
            Assert.Equal(new[] { equipInstanceId(1), equipInstanceId(2), 0ul }, playerContext.battleTeamSlotInfoList[0].EquipList);
            Assert.Equal(leader.CardInstanceId, playerContext.equipInfoList.First(e => e.EquipId == 1).OwnerCard.CardInstanceId);
            // Equip 1, worn by the leader, cannot be decomposed, while the free equip 3 can.
            Assert.False(Run(new EquipDecomposeNetTask(new List<ulong> { equipInstanceId(1) })).isSuccess);
            Assert.True(Run(new EquipDecomposeNetTask(new List<ulong> { equipInstanceId(3) })).isSuccess);

            Assert.True(Run(new KongfuSetNetTask(leader, 0, taiji[0])).isSuccess);
            Assert.True(Run(new KongfuUnsetNetTask(leader, 0)).isSuccess);
            // Enhancing the first id-1 kongfu spends the other, and decomposing the id-2 kongfu
            // leaves only the enhanced one, at enhance and reform level 1.
            Assert.True(Run(new KongfuEnhanceReqNetTask(taiji[0], taiji.Skip(1).ToList())).isSuccess);
            Assert.True(Run(new KongfuReformReqNetTask(taiji[0])).isSuccess);
            Assert.True(Run(new KongfuDecomposeNetTask(new List<ulong> { playerContext.kongfuInfoList.First(k => k.KongfuId == 2).InstanceId })).isSuccess);
            KongfuInfo enhanced = playerContext.kongfuInfoList.Single();
            Assert.Equal(new object[] { 1u, 1u }, new object[] { enhanced.EnhanceLevel, enhanced.ReformLevel });
            Assert.Equal(1u, playerContext.GetItemCountById(3));
            // Two of the paid steps cost 200 and 300.
            Assert.Equal(5000 + 80 - 200 - 300, playerContext.gameMoney);
        }

        [Fact]
        public void TeamCardAccompanyCardAndFormationChangesAreKeptForTheNextPlayerData()
        {
            ProCardInfo newcomer = Hero.AddCard(6);
            ProCardInfo helper = Hero.AddCard(7);
            PlayerContext playerContext = LogIn();
            ulong first = playerContext.GetCardInfoByBattleTeamIndex(0).CardInstanceId;
            ulong armor = playerContext.equipInfoList.First(e => e.EquipId == 2).InstanceId;

            // Team index 3 is refused; index 2 takes the newcomer, and slot 0 gets the helper as
            // its accompany card, with the armor in its accompany equip slot 1.
            Assert.False(Run(new BattleTeamCardChangeNetTask(3, 0, newcomer.InstanceId)).isSuccess);
            Assert.True(Run(new BattleTeamCardChangeNetTask(2, 0, newcomer.InstanceId)).isSuccess);
            Assert.True(Run(new BattleTeamChangeAccompanyCardNetTask(0, 0, helper.InstanceId)).isSuccess);
            Assert.True(Run(new AccompanyEquipSetReqNetTask(0, 1, armor)).isSuccess);
            Assert.True(Run(new AccompanyKongfuSetReqNetTask(0, 1, playerContext.kongfuInfoList.First(k => k.KongfuId == 2).InstanceId)).isSuccess);
            Assert.True(Run(new AccompanyKongfuUnSetReqNetTask(0, 1)).isSuccess);
            bool formationDone = false;
            playerContext.EventOnBattleTeamChangeFormationAck += result => formationDone = result == CardsHandlers.ResultOk;
            playerContext.OnBattleTeamChangeFormation(new List<ulong> { first, Hero.GetTeamCard(1).InstanceId, newcomer.InstanceId }, new List<uint> { 2, 1, 0 }, new List<int> { 7, 4, 1 });
            RunUntil(() => formationDone);

            bool pushed = false;
            playerContext.EventOnPlayerInitEndNtf += () => pushed = true;
            // A fresh PlayerInfoReq brings the player data back from the server, so the checks
            // read what it kept: the first card moved from index 0 to 2, and slot 2 now holds grid
            // 7 with the helper and armor set on slot 0, while the newcomer has index 0.
            GameClient.instance.serverConnection.SendMessage(new PlayerInfoReq());
            RunUntil(() => pushed);
            Assert.Equal(newcomer.InstanceId, playerContext.GetCardInfoByBattleTeamIndex(0).CardInstanceId);
            ProBattleTeamSlotInfo moved = playerContext.battleTeamSlotInfoList[2];
            Assert.Equal(new object[] { 7, helper.InstanceId, armor }, new object[] { moved.GridIndex, moved.AccompanyCardInstanceId, moved.AccompanyEquipList[1] });
            Assert.Equal(first, playerContext.GetCardInfoByBattleTeamIndex(2).CardInstanceId);
        }

        [Fact]
        public void TheAvoidBattleBoxBuysProtectionWithTheItemThenWithGold()
        {
            PlayerContext playerContext = LogIn();
            bool got = false;
            // The box opens in its CostByItem mode, and its label shows the one item held.
            UITaskManager.Instance.StartUITask<KongfuRobAvoidBattleMsgBoxTask>("KongfuRobAvoidBattleMsgBoxTask", task => task.SetupForStart("CostByItem", () => got = true));
            KongfuRobAvoidBattleMsgBoxUIController box = Screen<KongfuRobAvoidBattleMsgBoxUIController>("AvoidBattleMsgBoxPrefab");
            RunUntil(() => box.ItemCountLabel.text == "1");
            UICamera.Notify(box.ConfirmButton, "OnClick", null);
            RunUntil(() => got);
            // Confirming uses up item 2 and sets the end about 60 minutes from now; the one-minute
            // margins allow for the time the frames take.
            Assert.Equal(0u, playerContext.GetItemCountById(2));
            DateTime firstEnd = playerContext.avoidBattleEndTime;
            Assert.InRange(firstEnd, DateTime.Now.AddMinutes(59), DateTime.Now.AddMinutes(61));

            // With no item left, the request pays 20 of the 100 gold and adds 60 minutes to the
            // earlier end rather than to now.
            Assert.True(Run(new KongfuRobAvoidingFightReqNetTask()).isSuccess);
            Assert.Equal(100 - 20, playerContext.goldMoney);
            Assert.Equal(firstEnd.AddMinutes(60), playerContext.avoidBattleEndTime);
        }
    }
}
