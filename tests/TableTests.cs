/*
 * Checks the static TD tables in two ways. The first test loads every listed table from the
 * shipped Config files through TableLoader, then checks column coverage, row counts and known
 * rows. The other tests feed small tab-separated sheets built by Sheet to Parse, Reload and
 * ReadRow. They cover duplicate keys, reordered or unknown columns, short rows, lookups and
 * derived lists. Each table test calls Host.Reset before touching the tables, whose rows are held
 * statically.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Qarth;
using SydaTia.Game;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class TableTests
    {
        /// <summary>
        /// Rows are joined with "\n" and encoded as UTF-8, so the first string is the header and
        /// each cell in a string is separated by a tab.
        /// </summary>
        private static byte[] Sheet(params string[] lines)
        {
            return Encoding.UTF8.GetBytes(string.Join("\n", lines));
        }

        [Fact]
        public void LoaderFillsEveryListedTableFromTheShippedFiles()
        {
            Host.Reset();
            string output = Play.Output(() => TableLoader.LoadTables(TDTableConfig.preLoadTableArray));

            Assert.DoesNotContain("Error:", output);
            Assert.DoesNotContain("Warning:", output);
            Assert.Contains(TDLanguageTable.metaData, TDTableConfig.preLoadTableArray);
            // Every TD*Table is listed, knows every column of its file and holds every row of it.
            Assembly game = typeof(GameCtrl).Assembly;
            // Tables are found by the TD prefix, the Table suffix and a metaData property; 20
            // match against 21 listed entries, so each match is checked for membership instead of
            // comparing the lists.
            Type[] tables = game.GetTypes().Where(t => t.Name.StartsWith("TD") && t.Name.EndsWith("Table")
                && t.GetProperty("metaData") != null).ToArray();
            Assert.Equal(20, tables.Length);
            Assert.Equal(21, TDTableConfig.preLoadTableArray.Length);
            foreach (Type table in tables)
            {
                TDTableMetaData meta = (TDTableMetaData)table.GetProperty("metaData").GetValue(null);
                Assert.Contains(meta, TDTableConfig.preLoadTableArray);
                // The row type is the table name without "Table", for example TDValueTable to
                // TDValue, and its static GetFieldHeadIndex maps header names to field slots.
                Type row = game.GetType(table.FullName.Substring(0, table.FullName.Length - "Table".Length));
                var heads = (Dictionary<string, int>)row.GetMethod("GetFieldHeadIndex").Invoke(null, null);
                DataStreamReader file = new DataStreamReader(File.ReadAllBytes(
                    Path.Combine(AppContext.BaseDirectory, "Resources", "Config", meta.tableName + ".txt")));
                // A -1 in the index marks a file column whose header the row type does not know.
                Assert.True(Array.IndexOf(file.GetFieldIndex(heads), -1) < 0, meta.tableName + " has an unknown column");
                int count = (int)table.GetProperty("count").GetValue(null);
                Assert.True(count > 0, meta.tableName);
                // Parse drops rows whose key repeats, as the next test shows, so equal counts also
                // mean the shipped file repeats no id.
                Assert.Equal(file.GetRowCount(), count);
            }

            // Value and cost are read as strings, ground as an int.
            Assert.Equal("1", TDValueTable.GetData(1).value);
            Assert.Equal("55000", TDValueTable.GetData(10).cost);
            Assert.Equal(3, TDValueTable.GetData(10).ground);
            Assert.Equal(60, TDMissionTable.count);
            for (int id = 1; id <= 60; id++)
            {
                // 17 for missions 1-5, one more every 5 missions, 27 from mission 51 on.
                Assert.Equal(Math.Min(17 + (id - 1) / 5, 27), TDMissionTable.GetData(id).size);
            }
            Assert.Equal(new[] { 0, 1, 2, 3, 4 }, TDSkinItemTable.dataList.Select(s => s.id));
            Assert.Equal(new[] { "1", "0", "0", "0", "0" }, TDSkinItemTable.dataList.Select(s => s.unlockInit));
            Assert.Equal(new[] { "Grass_1", "Grass_2" }, TDSkinItemTable.GetData(0).lstModelIds);
            Assert.Equal(new[] { 1, 10, 20, 30 }, TDBossRoundTable.dataList.Select(b => b.levelCount));
            Assert.Equal(new[] { 10, 50, 100 }, TDMyAchievementTable.GetData(1).RequirementList);

            string texts = null;
            // The nine keys are joined with "/" so that one assert compares every translation, and
            // the lookups must raise no warning.
            output = Play.Output(() => texts = string.Join("/", new[] { "Button_Claim", "BossRound_Title", "UI_Tip1",
                "UI_Tip2", "Guide2", "Button_Free", "UI_LV", "UI_MowPower", "MAX_Des" }.Select(TDLanguageTable.Get)));
            Assert.Equal("Claim/Boss Round/Reach the next ground to upgrade/No ad is ready/Unlock the lawn mower/"
                + "Free/LV/Mow power/MAX", texts);
            Assert.DoesNotContain("Warning:", output);
        }

        [Fact]
        public void ParseKeepsTheFirstRowOfAKeyAndReloadReplacesTheRows()
        {
            Host.Reset();
            // The list reference is taken before parsing; after Reload it shows only level 3, so
            // the same list object is cleared and refilled.
            List<TDValue> held = TDValueTable.dataList;
            // Key 1 appears twice, so the third row is rejected with an error and the first row's
            // 5 and 40 stay, in file order 1, 2.
            string output = Play.Output(() => TDValueTable.Parse(Sheet("Level\tValue\tCost", "1\t5\t40", "2\t6\t90", "1\t7\t99")));

            Assert.Contains("Error: Invaild,  TDValueTable Id already exists 1", output);
            Assert.Equal(2, TDValueTable.count);
            Assert.Equal("5", TDValueTable.GetData(1).value);
            Assert.Equal("40", TDValueTable.GetData(1).cost);
            Assert.Equal(new[] { 1, 2 }, TDValueTable.dataList.Select(v => v.level));

            // The trailing empty string leaves a blank last line that is not counted as a row, and
            // the missing Cost column leaves cost null.
            output = Play.Output(() => TDValueTable.Reload(Sheet("Level\tValue", "3\t9", "")));
            Assert.DoesNotContain("Error:", output);
            Assert.Equal(1, TDValueTable.count);
            Assert.Equal(new[] { 3 }, held.Select(v => v.level));
            Assert.Equal("9", TDValueTable.GetData(3).value);
            Assert.Null(TDValueTable.GetData(3).cost);

            TDValue missing = null;
            // A missing key returns null and logs a warning instead of throwing.
            output = Play.Output(() => missing = TDValueTable.GetData(1));
            Assert.Null(missing);
            Assert.Contains("Warning: Can't find key 1 in TDValue", output);

            // A header-only sheet leaves zero rows, so Parse also discards the rows loaded
            // earlier.
            TDValueTable.Parse(Sheet("Level\tValue"));
            Assert.Equal(0, TDValueTable.count);
        }

        [Fact]
        public void ColumnsAreMatchedByHeaderInAnyOrderAndUnknownOnesArePassedOver()
        {
            Host.Reset();
            // The headers are in a different order from the fields, and Note is no TDSkinItem
            // column, so its text is skipped without error. Icon and EffectIndex are absent, so
            // they keep null and 0.
            string output = Play.Output(() => TDSkinItemTable.Parse(Sheet(
                "VideoIndex\tNote\tModelID\tId\tUnlockInit",
                "Video_9\tnot a number\tGrass_3|Grass_1\t7\t1",
                "Video_8\t\t\t8")));

            Assert.DoesNotContain("Error:", output);
            TDSkinItem skin = TDSkinItemTable.GetData(7);
            Assert.Equal("Video_9", skin.videoIndex);
            Assert.Equal("Grass_3|Grass_1", skin.modelID);
            Assert.Equal("1", skin.unlockInit);
            Assert.Null(skin.icon);
            Assert.Equal(0, skin.effectIndex);
            Assert.Equal(new[] { "Grass_3", "Grass_1" }, skin.lstModelIds);
            // A short row leaves its missing cells at their defaults.
            TDSkinItem bare = TDSkinItemTable.GetData(8);
            Assert.Null(bare.unlockInit);
            // An empty ModelID gives an empty list, not null.
            Assert.Empty(bare.lstModelIds);
        }

        [Fact]
        public void BossRoundGetCurIdTakesTheLastRowAtOrBelowTheFloor()
        {
            Host.Reset();
            // The LevelCount thresholds are 5, 10 and 20.
            TDBossRoundTable.Parse(Sheet("Id\tLevelCount\tDiamondReward\tRound", "1\t5\t15\t1", "2\t10\t20\t2", "3\t20\t25\t3"));

            // GetCurID picks the last row whose LevelCount is at or below the floor, for example
            // 19 gives row 2 because 10 ≤ 19 < 20. A floor under the first threshold gives null.
            Assert.Null(TDBossRoundTable.GetCurID(4));
            Assert.Equal(1, TDBossRoundTable.GetCurID(5).id);
            Assert.Equal(1, TDBossRoundTable.GetCurID(9).id);
            Assert.Equal(2, TDBossRoundTable.GetCurID(10).id);
            Assert.Equal(2, TDBossRoundTable.GetCurID(19).id);
            Assert.Equal(3, TDBossRoundTable.GetCurID(500).id);
            Assert.Equal(25, TDBossRoundTable.GetCurID(20).diamondReward);

            // With no rows, every floor gives null.
            TDBossRoundTable.Parse(Sheet("Id\tLevelCount"));
            Assert.Null(TDBossRoundTable.GetCurID(500));
        }

        [Fact]
        public void AchievementRequirementAndRewardSplitIntoIntLists()
        {
            Host.Reset();
            // Requirement and Reward are split on '|' into int lists; row 2 has empty cells and
            // row 3 lacks them.
            TDMyAchievementTable.Parse(Sheet("Id\tCellName\tTopLevel\tRequirement\tReward",
                "1\tMow grass\t3\t10|50|100\t20|50|100", "2\tEmpty\t1\t\t", "3\tShort"));

            TDMyAchievement full = TDMyAchievementTable.GetData(1);
            Assert.Equal(new[] { 10, 50, 100 }, full.RequirementList);
            Assert.Equal(new[] { 20, 50, 100 }, full.RewardList);
            Assert.Equal(3, full.topLevel);
            // Unlike lstModelIds, an empty or absent cell leaves these lists null.
            Assert.Null(TDMyAchievementTable.GetData(2).RequirementList);
            Assert.Null(TDMyAchievementTable.GetData(2).RewardList);
            Assert.Null(TDMyAchievementTable.GetData(3).RequirementList);
            Assert.Null(TDMyAchievementTable.GetData(3).RewardList);
        }

        [Fact]
        public void WheelReadRowMapsEachColumnByItsHeader()
        {
            DataStreamReader reader = new DataStreamReader(Sheet(
                "Id\tWeight\tHandlerName\tAmount\tRewardCount\tTitleIcon\tDesIcon",
                "4\t25\tAddCoin\t500\t3\tWheel_T4\tWheel_D4",
                "5\t60\tAddDiamond\t20\t1\tWheel_T5\tWheel_D5"));
            // The index is built once from the header and reused for every row.
            int[] index = reader.GetFieldIndex(TDWheel.GetFieldHeadIndex());
            TDWheel first = new TDWheel();
            TDWheel second = new TDWheel();
            // Each ReadRow call consumes the next row of the shared reader, so the call order
            // decides which row each object gets.
            first.ReadRow(reader, index);
            second.ReadRow(reader, index);

            // Amount stays a string while the other numeric columns are ints.
            Assert.Equal(new object[] { 4, 25, "AddCoin", "500", 3, "Wheel_T4", "Wheel_D4" },
                new object[] { first.id, first.weight, first.handlerName, first.amount, first.rewardCount, first.titleIcon, first.desIcon });
            Assert.Equal(new object[] { 5, 60, "AddDiamond", "20", 1, "Wheel_T5", "Wheel_D5" },
                new object[] { second.id, second.weight, second.handlerName, second.amount, second.rewardCount, second.titleIcon, second.desIcon });
        }
    }
}
