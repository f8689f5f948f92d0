using UnityEngine;
using Xunit;

namespace TELRATO.Tests
{
    // J2: the game tables hold the rows of src/Resources.
    public class TablesTest : GameTest
    {
        [Fact]
        public void LoadReadsTheDefaultGunshipAStageAndStringsInBothLanguages()
        {
            TableManager tables = TableManager.instance;
            tables.LoadIntrodata();
            tables.Load();

            Assert.Equal(11002001, tables.playerUnitTable.GetData(11002001).PlayerUnitIndex);
            Assert.NotNull(tables.stagebaseTable.GetStageBaseData(1, 1));

            tables.language.LoadLanguage(ELanguage.English);
            string english = tables.language.GetLanguage(EStrIndex.Lobby_Shop);
            tables.language.LoadLanguage(ELanguage.Korean);
            string korean = tables.language.GetLanguage(EStrIndex.Lobby_Shop);
            Assert.False(string.IsNullOrEmpty(english));
            Assert.NotEqual(english, korean);
        }
    }
}
