/*
 * Two tests cover the game's data tables. The first loads the intro data and the main tables
 * through the shared TableManager, then reads a gunship row, a stage row and one string in two
 * languages. The second builds UnitBaseManager instances on a table name that has no file and on a
 * truncated JSON file the test writes itself. It checks that both tables stay empty and that an
 * error line reaches the captured Debug log.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace TELRATO.Tests
{
    // the game tables hold the rows of src/Resources.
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
            // Different text for the same index shows that the second LoadLanguage replaced the
            // strings, not only that a row exists.
            Assert.NotEqual(english, korean);
        }

        // A missing table file leaves the table empty; a malformed one is caught and logged, and the load goes on.
        [Fact]
        public void MissingOrMalformedTableFileLeavesTheTableEmpty()
        {
            UnitBaseManager missing = new UnitBaseManager();
            missing.CreateDictionary("table_NoSuchTable");
            Assert.Null(missing.FindIndex(1));

            string file = Path.Combine(AppContext.BaseDirectory, "Resources", "ResourcesInGame", "table", "table_Malformed.json");
            // The JSON stops in the middle of the second object, so parsing fails after the first
            // row.
            File.WriteAllText(file, "[{\"UnitBaseIndex\": 1}, {\"UnitBaseIndex\": ");
            try
            {
                // Only lines logged after this count are searched, so log output from earlier
                // tests can't satisfy the assertion.
                int logged = Debug.lines.Count;
                UnitBaseManager malformed = new UnitBaseManager();
                malformed.CreateDictionary("table_Malformed");
                Assert.Null(malformed.FindIndex(1));
                Assert.Contains(Debug.lines.GetRange(logged, Debug.lines.Count - logged), l => l.StartsWith("Error: UnitBase Exception caught"));
            }
            finally
            {
                // The file is deleted in finally, so a failed assertion doesn't leave it for later
                // loads.
                File.Delete(file);
            }
        }
    }
}
