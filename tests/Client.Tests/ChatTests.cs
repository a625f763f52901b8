using System.Linq;
using Quaterex.ProjectM.Protocol;
using UnityEngine;
using Xunit;

namespace Client.Tests
{
    /// <summary>
    /// The chat opened from the main scene's chat button.
    /// </summary>
    public class ChatTests
    {
        /// <summary>
        /// The shown rows: the row template's active copies (a look-up from above would add a controller
        /// to the blank prefab).
        /// </summary>
        private static string[] Rows(ChatLogUIController chat)
        {
            return chat.ChatLogUIItemUIPrefab.transform.parent.Cast<Transform>().Where(row => row.name == chat.ChatLogUIItemUIPrefab.name + "(Clone)" && row.gameObject.activeSelf)
                .Select(row => row.GetComponent<ChatLogItemUIController>().ChatLogUIItem.text).ToArray();
        }

        private static void Send(ChatLogUIController chat, string text)
        {
            chat.ChatInput.value = text;
            MainSceneClient.Click(chat.SendEnableButton.gameObject);
        }

        [Fact]
        public void SentMessageComesBackRefusedOrEmptyOnesDoNotAndAPushWhileClosedMarksTheChat()
        {
            using (MainSceneClient client = new MainSceneClient())
            {
                MainSceneClient.Click(client.MainScene.ChatButton.gameObject);
                ChatLogUIController chat = MainSceneClient.Shown<ChatLogUIController>("ChatLogUIPrefab");
                MainSceneClient.RunUntil(() => MainSceneClient.IsRunning("ChatLogUITask"));

                // An empty message is not sent.
                Send(chat, string.Empty);
                MainSceneClient.Frames(30);
                Assert.Empty(client.Context.GetChatLogWordAndSytemItemList());
                Assert.True(chat.SendEnableButton.gameObject.activeSelf);

                Send(chat, "hello");
                string row = "[FF0000][世界][-] [00FFFF]alice[-]:hello";
                MainSceneClient.RunUntil(() => Rows(chat).Contains(row));
                Assert.False(chat.SendEnableButton.gameObject.activeSelf);
                Assert.True(chat.SendDisableButton.gameObject.activeSelf);

                // The screen's ten seconds pass faster than the server's: too soon, then too long, each with its tip.
                MainSceneClient.Frames(330);
                Assert.True(chat.SendEnableButton.gameObject.activeSelf);
                Send(chat, "again");
                MainSceneClient.RunUntil(() => MainSceneTests.Tip() == LoginTests.Text("ChatTimeSoQuick"));
                Assert.Equal(new string[] { row }, Rows(chat));
                MainSceneClient.Frames(330);
                Send(chat, new string('a', 51));
                MainSceneClient.RunUntil(() => MainSceneTests.Tip() == LoginTests.Text("ChatMessageSoLength"));

                // Another channel shows the log too; a push there is not added until the word channel is back.
                UICamera.Notify(chat.SystemTipsToggle.gameObject, "OnClick", null);
                MainSceneClient.Frames(2);
                client.Server.SendToAll(new UserChatInfoNtf { ChatType = 1, FromUserName = "bob", Content = "hi" });
                MainSceneClient.RunUntil(() => client.Context.GetChatLogWordAndSytemItemList().Count == 2);
                MainSceneClient.Frames(2);
                Assert.Equal(new string[] { row }, Rows(chat));
                UICamera.Notify(chat.WordTipsToggle.gameObject, "OnClick", null);
                MainSceneClient.RunUntil(() => Rows(chat).Length == 2);

                // Closed, a push lights the main scene's chat mark; opening the chat clears it.
                MainSceneClient.Click(chat.CloseButton.gameObject);
                Assert.False(MainSceneClient.IsRunning("ChatLogUITask"));
                Assert.False(client.Context.HasNewTag_ChatLog());
                client.Server.SendToAll(new UserChatInfoNtf { ChatType = 1, FromUserName = "bob", Content = "still there?" });
                MainSceneClient.RunUntil(() => client.Context.HasNewTag_ChatLog());
                MainSceneClient.Click(client.MainScene.ChatButton.gameObject);
                MainSceneClient.RunUntil(() => Rows(chat).Length == 3);
                Assert.False(client.Context.HasNewTag_ChatLog());
            }
        }
    }
}
