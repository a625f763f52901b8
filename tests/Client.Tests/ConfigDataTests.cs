/*
 * Loads the shipped config tables from StreamingAssets and checks lookups, fallbacks and name
 * rules against known rows.
 */
using System;
using System.IO;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.ConfigDataLoader;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using Xunit;

namespace Client.Tests
{
    public class ConfigDataTests
    {
        private static ClientConfigDataLoader LoadShippedTables()
        {
            // Each test calls this, so neither depends on a constructor or on another test having
            // run first.
            UnityEngine.Application.streamingAssetsPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "StreamingAssets");
            return new ClientConfigDataLoader("/DataRoot/ConfigData/");
        }

        [Fact]
        public void ShippedTablesLoadAndAnswerLookups()
        {
            ClientConfigDataLoader loader = LoadShippedTables();
            LogicDataHelper.ConfigDataLoader = loader;

            Assert.Equal("林青", loader.GetCardInfo(1).CharacterName);
            // An unknown id gives null from the loader, but the CardInfo constructor throws
            // InvalidConfIdException for it.
            Assert.Null(loader.GetCardInfo(99));
            Assert.Equal(1000, loader.GetConfigableConst(ConfigableConstId.ChargeXMax).Value);
            Assert.Equal("名字已被使用", loader.GetStringTableInfo("Repetitive").Value);
            Assert.Equal("fallback", loader.GetStringTableInfo("NoSuchString", "fallback").Value);

            Assert.Equal("Character/SuYu", new ClientCardInfo(2).ConfAvatarInfo.BodyModelRes);
            Assert.Throws<InvalidConfIdException>(() => new CardInfo(99));
            // A path with a leading slash and one without read the same file.
            Assert.Equal(ResourceManager.instance.LoadTextFile("/DataRoot/ConfigData/CardInfo.json"),
                ResourceManager.instance.LoadTextFile("DataRoot/ConfigData/CardInfo.json"));
        }

        [Fact]
        public void NamesAreFilteredMaskedAndDrawnFromTheNameTable()
        {
            ClientConfigDataLoader loader = LoadShippedTables();

            Assert.True(loader.NameCharacterValidCheck("李云Feng88"));
            Assert.False(loader.NameCharacterValidCheck("li@yun"));
            Assert.False(loader.NameCharacterValidCheck("li yun"));
            // The masked word Admin is replaced by a single star.
            Assert.Equal("I am * here", loader.CheckAndReplaceMaskWordInfo("I am Admin here"));

            string name = loader.GetRandomName();
            // A random name begins with one of four surnames and passes the same character check.
            Assert.Contains(name.Substring(0, 1), new[] { "李", "王", "张", "赵" });
            Assert.True(loader.NameCharacterValidCheck(name));
        }
    }
}
