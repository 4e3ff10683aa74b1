/*
 * Holds the player's saved progress, reached through DataClassHandler<GameData>.data. Plain fields
 * are open to any writer, while counters and flags have private setters and change only through
 * their Add and Set methods. Each upgrade area has its own nested class, and some of their setters
 * also send an EventID on EventSystem so that views can refresh. The skin list is built from
 * TDSkinItemTable on first use, so it reads whatever that table holds at that moment.
 */
using System.Collections.Generic;
using Qarth;

namespace SydaTia.Game
{
    /// <summary>
    /// The player's saved state, reached as DataClassHandler&lt;GameData&gt;.data. Starting values
    /// match the shipped tables: ground 1, mission 0, upgrade levels 1, garden 0, floor 1.
    /// </summary>
    public class GameData
    {
        public int GroundLv = 1;
        public int m_WeaponId = 1;
        /// <summary>
        /// PlayerInfoMgr.AddCoins replaces this with the sum of the old value and the amount, and
        /// spending is done by adding a negative amount.
        /// </summary>
        public BigInteger playerCoins = new BigInteger(0);
        public long exp = 0;

        public FireAutomaticData fireAutomaticData = new FireAutomaticData();
        public FireManualData fireManualData = new FireManualData();
        public MowerData mowerData = new MowerData();
        public SkinData skinData = new SkinData();
        public GrassValueData grassvalueData = new GrassValueData();
        public GardenData gardenData = new GardenData();
        public BoxFloorData BoxData = new BoxFloorData();
        public MyAchievementData myAchievementData = new MyAchievementData();

        /// <summary>
        /// InitCurMissionNum resets this to 0 and AddMissionNum (reached through
        /// PlayerInfoMgr.AddMissionNumber) raises it by one, so after three missions the current
        /// mission's id is 4.
        /// </summary>
        private int m_CurMissionNum = 0;
        private int m_BossRoundCount = 0;
        private int m_IsStarGrade = 0;
        /// <summary>
        /// Three entries are made up front, so indices 0 to 2 are valid from the start; callers
        /// change these entries in place through the list that GetSkillDataList returns.
        /// </summary>
        private List<SkillData> m_SkillDataList = new List<SkillData> { new SkillData(), new SkillData(), new SkillData() };
        private List<AttributeData> m_AttributeDataList = new List<AttributeData> { new AttributeData() };
        /// <summary>
        /// BoxCountList hands out this list itself, not a copy, so any change made through it lands
        /// in the saved data.
        /// </summary>
        private List<string> m_BoxCountList = new List<string>();

        /// <summary>
        /// Shots banked for the shooter between grids.
        /// </summary>
        public int CurShooterCount { get; private set; }
        public int TotalWatchADCount { get; private set; }
        public int WatchCount { get; private set; }
        /// <summary>
        /// Diamonds change only through AddDiamondNum, which adds num as given, so a negative num
        /// lowers the count.
        /// </summary>
        public int DiamondNum { get; private set; }
        /// <summary>
        /// Grounds cleared so far.
        /// </summary>
        public int GroundNum { get; private set; }
        /// <summary>
        /// Chest rewards in the order they were won, as decimal strings.
        /// </summary>
        public List<string> BoxCountList { get { return m_BoxCountList; } }

        public int GetGroundLv()
        {
            return GroundLv;
        }

        /// <summary>
        /// Missions done on this ground; the current mission's id is this plus 1.
        /// </summary>
        public int GetCurMissionNum()
        {
            return m_CurMissionNum;
        }

        public void InitCurMissionNum()
        {
            m_CurMissionNum = 0;
        }

        public void AddMissionNum()
        {
            m_CurMissionNum++;
        }

        public int GetBossRoundCount()
        {
            return m_BossRoundCount;
        }

        /// <summary>
        /// Any count is stored as given, with no range check.
        /// </summary>
        public void SetBossRoundCount(int count)
        {
            m_BossRoundCount = count;
        }

        /// <summary>
        /// Shooter.UpdateCheck writes its LastCount here after each banked shot, and
        /// Shooter.InitAutoShooter reads it back at the next grid, so the bank carries over from
        /// grid to grid.
        /// </summary>
        public void SetShooterCount(int count)
        {
            CurShooterCount = count;
        }

        public bool GetDoubleCut()
        {
            return false;
        }

        /// <summary>
        /// 0 until the player was asked for a review, then 1.
        /// </summary>
        public int GetIsStarGrade()
        {
            return m_IsStarGrade;
        }

        /// <summary>
        /// The flag only ever moves from 0 to 1; nothing here sets it back.
        /// </summary>
        public void SetIsStarGrade()
        {
            m_IsStarGrade = 1;
        }

        public void AddTotalWatchADCount()
        {
            TotalWatchADCount++;
        }

        public void AddWatchCount()
        {
            WatchCount++;
        }

        public void AddDiamondNum(int num)
        {
            DiamondNum += num;
        }

        public void AddGroundNum()
        {
            GroundNum++;
        }

        public void AddBoxCountList(string reward)
        {
            m_BoxCountList.Add(reward);
        }

        public float GetSkill003DurTime()
        {
            return 0f;
        }

        public int GetSkill003TapTimes()
        {
            return 0;
        }

        public int GetWheelTapTimes()
        {
            return 0;
        }

        /// <summary>
        /// The three skills, in the skill bar's order.
        /// </summary>
        public List<SkillData> GetSkillDataList()
        {
            return m_SkillDataList;
        }

        public List<AttributeData> GetAttributeDataList()
        {
            return m_AttributeDataList;
        }

        /// <summary>
        /// The automatic shooter upgrade row (TDAutoStrengthTable, keyed by FireAutoLv).
        /// </summary>
        public class FireAutomaticData
        {
            /// <summary>
            /// Starts at 1 and goes up by one per AddFireAutoLv; nothing here caps it at the last
            /// row of TDAutoStrengthTable.
            /// </summary>
            public int FireAutoLv { get; private set; } = 1;
            public bool IsUnlock { get; private set; }

            /// <summary>
            /// The event is sent on every call, even when the shooter was already unlocked.
            /// </summary>
            public void SetUnlock()
            {
                IsUnlock = true;
                TSingleton<EventSystem>.S.Send(EventID.OnFireAutoUnlock);
            }

            public void AddFireAutoLv()
            {
                FireAutoLv++;
            }
        }

        public class FireManualData
        {
            public bool IsUnlock { get; private set; }

            public void SetUnlock()
            {
                IsUnlock = true;
            }
        }

        public class MowerData
        {
            private List<int> m_UnlockIds = new List<int>();

            /// <summary>
            /// usingId is a plain field and is not checked against unlockIds.
            /// </summary>
            public int usingId = 0;
            public List<int> unlockIds { get { return m_UnlockIds; } }

            /// <summary>
            /// Duplicates are ignored, so unlocking id 3 twice leaves [3]; the list keeps the order
            /// in which ids were first unlocked.
            /// </summary>
            public void UnlockMower(int id)
            {
                if (!m_UnlockIds.Contains(id))
                {
                    m_UnlockIds.Add(id);
                }
            }
        }

        /// <summary>
        /// Skin levels, one per row of TDSkinItemTable in table order, made on first use.
        /// </summary>
        public class SkinData
        {
            private List<SkinLvlData> m_SkinLvlList = null;

            public int usingId { get; private set; }

            /// <summary>
            /// The skin at table position index, or null when there is none.
            /// </summary>
            public SkinLvlData GetSkinLvlData(int index)
            {
                // Rebuilds whenever the list is empty, so a read made before the table is loaded
                // leaves it empty and the build is tried again on the next call. Each skin starts
                // at level 0 and is unlocked only when its unlockInit is "1".
                if (m_SkinLvlList == null || m_SkinLvlList.Count == 0)
                {
                    m_SkinLvlList = new List<SkinLvlData>();
                    foreach (TDSkinItem item in TDSkinItemTable.dataList)
                    {
                        SkinLvlData skin = new SkinLvlData();
                        skin.lvl = 0;
                        skin.unlock = item.unlockInit == "1";
                        m_SkinLvlList.Add(skin);
                    }
                }
                // With four table rows, index 4 or -1 returns null.
                if (index < 0 || index >= m_SkinLvlList.Count)
                {
                    return null;
                }
                return m_SkinLvlList[index];
            }

            /// <summary>
            /// Takes any index, with no range or unlock check.
            /// </summary>
            public void SetUsingSkin(int index)
            {
                usingId = index;
                TSingleton<EventSystem>.S.Send(EventID.OnSkinLvlRefresh);
            }

            public void UnlockSkin(int index)
            {
                SkinLvlData skin = GetSkinLvlData(index);
                if (skin != null)
                {
                    skin.unlock = true;
                }
                // The refresh event is sent even when the index was out of range and nothing
                // changed; AddSkinLvl behaves the same way.
                TSingleton<EventSystem>.S.Send(EventID.OnSkinLvlRefresh);
            }

            public void AddSkinLvl(int index)
            {
                SkinLvlData skin = GetSkinLvlData(index);
                if (skin != null)
                {
                    // Nothing here sets an upper limit on the level.
                    skin.lvl++;
                }
                TSingleton<EventSystem>.S.Send(EventID.OnSkinLvlRefresh);
            }
        }

        /// <summary>
        /// The grass value upgrade (TDValueTable, keyed by GrassValueLv).
        /// </summary>
        public class GrassValueData
        {
            public int GrassValueLv = 1;
        }

        /// <summary>
        /// The garden (TDGardenTable, keyed by GardenLevel).
        /// </summary>
        public class GardenData
        {
            public int GardenLevel = 0;
        }

        /// <summary>
        /// The floor count behind chests and boss rounds.
        /// </summary>
        public class BoxFloorData
        {
            /// <summary>
            /// The floor starts at 1, goes up by one per AddFloor, and nothing in this class resets
            /// it.
            /// </summary>
            private int m_CurFloor = 1;

            public int GetCurFloor()
            {
                return m_CurFloor;
            }

            public void AddFloor()
            {
                m_CurFloor++;
            }
        }

        /// <summary>
        /// Achievement progress, counted per achievement type.
        /// </summary>
        public class MyAchievementData
        {
            private Dictionary<int, int> m_Values = new Dictionary<int, int>();

            public void AddValue(int type)
            {
                int value;
                // A missing type leaves value at 0, so the first AddValue for a type stores 1.
                m_Values.TryGetValue(type, out value);
                m_Values[type] = value + 1;
            }

            public int GetValue(int type)
            {
                int value;
                // An unseen type reads as 0 and is not added to the dictionary.
                m_Values.TryGetValue(type, out value);
                return value;
            }
        }

        public class SkillData
        {
            public bool IsUnlock { get; private set; }

            public void SetIsUnlock()
            {
                // Unlocking is one-way; AttributeData.SetIsUnlock behaves the same.
                IsUnlock = true;
            }
        }

        public class AttributeData
        {
            public bool IsUnlock { get; private set; }

            public void SetIsUnlock()
            {
                IsUnlock = true;
            }
        }
    }

    /// <summary>
    /// One skin's level and whether it is unlocked.
    /// </summary>
    public class SkinLvlData
    {
        public int lvl;
        public bool unlock;
    }
}
