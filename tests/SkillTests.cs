/*
 * Checks the timed skills and smaller GameCtrl features. Each test starts a fresh game, calls one
 * GameCtrl method, steps whole 1/30 s frames with Play.Frames, then asserts on the scene, shooter
 * fields, GameData and console text captured by Play.Output. Durations are counted in frames, so
 * 30 frames are one second of game time. Some tests reach into GameCtrl's public lists and pools
 * directly to set up states that play would reach only slowly.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using HedgehogTeam.EasyTouch;
using Qarth;
using SydaTia.Game;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class SkillTests
    {
        private static GameData Data { get { return DataClassHandler<GameData>.data; } }

        /// <summary>
        /// Counts non-overlapping literal occurrences. Regex.Escape keeps the brackets and other
        /// symbols in the messages from being read as pattern syntax.
        /// </summary>
        private static int Count(string text, string part)
        {
            return Regex.Matches(text, Regex.Escape(part)).Count;
        }

        [Fact]
        public void Skill002SweepsTwiceCuttingGrassThenEnds()
        {
            GameCtrl game = Play.Start();
            game.Check2FloorCreat(); // the mower, so that no popup stops the second sweep
            game.Skill002();
            // After 3 s only part of the grid is cut. Every missing tile is found hidden under
            // DeathGrass, so tiles + cut = 625.
            Play.Frames(90);
            int cut = game.DeathGrass.transform.childCount;
            Assert.True(cut > 0);
            Assert.Equal(625, game.GrassRoot.transform.childCount + cut);
            for (int i = 0; i < cut; i++) Assert.False(game.DeathGrass.transform.GetChild(i).gameObject.activeSelf);
            // a tile has 3 tufts; ground 1 base 1, value 1, garden 1, factor 0 + 1
            Assert.Equal((3 * cut).ToString(), PlayerInfoMgr.playerCoins.ToString());
            // Skill2 is still 1 because the skill is still running.
            Assert.Equal(1, game.Skill2);

            // By frame 185 the second laser is out and the mission has not yet moved on.
            Play.Frames(95);
            Assert.Equal(1, Data.GetCurMissionNum());
            Assert.NotNull(GameObject.Find("Lazer1(Clone)"));
            // By frame 400 the sweeps have cleared mission one: the count is 2, the skill flags
            // are reset and both lasers are removed. The 240 further frames show that nothing
            // advances by itself.
            Play.Frames(215);
            Assert.Equal(2, Data.GetCurMissionNum());
            Assert.Equal(0, game.Skill2);
            Assert.False(game.SkillExcute);
            Assert.Null(GameObject.Find("Lazer(Clone)"));
            Assert.Null(GameObject.Find("Lazer1(Clone)"));
            Play.Frames(240);
            Assert.Equal(2, Data.GetCurMissionNum());
        }

        [Fact]
        public void Skill001FiresByItselfThenStops()
        {
            GameCtrl game = Play.Start();
            // Play.Output captures the analytics line that the skill prints when it starts.
            string output = Play.Output(game.Skill001);
            Assert.Contains("[Analytics] Skill 001", output);
            // cooldown 0.15 s: a shot every 5 frames (0.2 s would be every 6)
            Play.Frames(30);
            Assert.Equal(6, game.DeathGrass.transform.childCount);
            Assert.True(game.MainShooter.IsAuto);
            Assert.Equal(0.15f, game.MainShooter.CDTime);

            // SkillCDList[0] is used as the skill's length in seconds, so 30 times it gives the
            // frame count. Afterwards auto mode is off, both cooldowns are back to their normal
            // values, and 30 idle frames cut nothing.
            Play.Frames(30 * game.SkillCDList[0]);
            Assert.False(game.MainShooter.IsAuto);
            Assert.Equal(0.2f, game.MainShooter.CDTime);
            Assert.Equal(0.1f, game.MainShooter.TapCDTime);
            int cut = game.DeathGrass.transform.childCount;
            Play.Frames(30);
            Assert.Equal(cut, game.DeathGrass.transform.childCount);

            // Restarted, then stopped after 5 frames: StopSkill ends it at once and restores the
            // same values.
            game.Skill001();
            Play.Frames(5);
            game.StopSkill();
            cut = game.DeathGrass.transform.childCount;
            Play.Frames(30);
            Assert.False(game.MainShooter.IsAuto);
            Assert.Equal(0, game.Skill1);
            Assert.Equal(0.2f, game.MainShooter.CDTime);
            Assert.Equal(0.1f, game.MainShooter.TapCDTime);
            Assert.Equal(cut, game.DeathGrass.transform.childCount);
        }

        [Fact]
        public void Skill003DoublesForItsTimeAndRebuildsTheFloorWithoutTheFlag()
        {
            GameCtrl game = Play.Start();
            GameObject floor = game.Floor;
            // With the second argument true, the doubling runs for 2 s without rebuilding the
            // floor or counting achievement 1. The 60 frames (2 s) end it.
            game.Skill003(2f, true);
            Play.Frames(1);
            Assert.Equal(2f, game.AddPer);
            Assert.Same(floor, game.Floor);
            Assert.Equal(0, Data.myAchievementData.GetValue(1));
            Play.Frames(60);
            Assert.Equal(0f, game.AddPer);
            Assert.Equal(0, game.Skill3);

            // Without the flag the floor is replaced at once, the old one destroyed as Unity's ==
            // null shows, and achievement 1 counts one.
            game.Skill003(2f);
            Assert.NotSame(floor, game.Floor);
            Assert.True(floor == null);
            Assert.Equal(1, Data.myAchievementData.GetValue(1));
            Play.Frames(1);
            Assert.Equal(1, game.Skill3);
            // a tapped shot now pays 3 tufts x (AddPer 2 + 1)
            Host.Tap();
            Play.Frames(1);
            Assert.Equal("9", PlayerInfoMgr.playerCoins.ToString());
            // several effects in use: the end of the time releases every one of them
            GameObject[] inUse = game.GrassSkill003RootList.Take(4).ToArray();
            foreach (GameObject e in inUse)
            {
                e.SetActive(true);
                game.Skill003EffectInUse.Add(e);
            }
            Play.Frames(60);
            Assert.Equal(0f, game.AddPer);
            Assert.Empty(game.Skill003EffectInUse);
            Assert.All(inUse, e => Assert.False(e.activeSelf));
        }

        [Fact]
        public void ChangeWeapenSwapsTheModelWithTheSkillEffectForASecond()
        {
            GameCtrl game = Play.Start();
            GameObject old = game.MainShooter.m_Model;
            // The old model is destroyed and the new one is named from the modelID of weapon row
            // 3.
            game.ChangeWeapen(3);
            Assert.True(old == null);
            Assert.Equal("Weapon_" + TDWeaponTable.GetData(3).modelID + "(Clone)", game.MainShooter.m_Model.name);
            GameObject effect = GameObject.Find("Skill(Clone)");
            Assert.Equal(new Vector3(0, 0.5f, -8.5f), effect.transform.position);
            // The effect still exists after 25 frames (0.83 s) and is gone by 35 (1.17 s), which
            // brackets its one-second life.
            Play.Frames(25);
            Assert.False(effect == null);
            Play.Frames(10);
            Assert.True(effect == null);
        }

        [Fact]
        public void TipToLevelUp2AtrShowsAtMostOnceInFiveSeconds()
        {
            GameCtrl game = Play.Start();
            const string msg = "[FloatMessage] You must upgrade the attribute - 'Tap Power'";
            // Two calls in a row print the float message once.
            string output = Play.Output(() => { game.TipToLevelUp2Atr(); game.TipToLevelUp2Atr(); });
            Assert.Equal(1, Count(output, msg));
            Assert.True(game.GamingPanel.TapPowerTips.activeSelf);
            // CheckTapPowerFunc hides the tip, then sets itself to null, so it can run only once.
            game.CheckTapPowerFunc();
            Assert.False(game.GamingPanel.TapPowerTips.activeSelf);
            Assert.Null(game.CheckTapPowerFunc);

            // 140 frames (4.67 s) are still inside the five seconds. Twelve more (5.07 s in all)
            // let the tip show again.
            Play.Frames(140);
            Assert.Equal(0, Count(Play.Output(game.TipToLevelUp2Atr), msg));
            Play.Frames(12);
            Assert.Equal(1, Count(Play.Output(game.TipToLevelUp2Atr), msg));
            Assert.True(game.GamingPanel.TapPowerTips.activeSelf);
        }

        [Fact]
        public void GardenShowsItsLevelsAndTurnsTheCameraWithinBounds()
        {
            GameCtrl game = Play.Start();
            Transform cam = game.Camera.transform;
            Transform garden = game.GardenObj.transform;
            Gesture left = new Gesture { deltaPosition = new Vector2(-10, 0) };
            Gesture right = new Gesture { deltaPosition = new Vector2(10, 0) };
            Data.gardenData.GardenLevel = 1;
            // Level 1 shows the first two of the four garden children.
            game.EnterGardenSystem();
            Assert.Equal(new Vector3(-141f, 7.13f, -12.1f), cam.localPosition);
            Assert.Equal(new[] { true, true, false, false }, new[] { 0, 1, 2, 3 }.Select(i => garden.GetChild(i).gameObject.activeSelf).ToArray());

            // a swipe turns 50 x 1/30 degrees; turning stops at the first step past 13
            for (int i = 0; i < 20; i++) EasyTouch.Swipe(left);
            // Seven steps of 1.667 degrees reach 11.67 and the eighth reaches 13.33, where turning
            // stops. CheckAngle turns the 0 to 360 euler angle into a signed one, so the left
            // swipes read +13.33.
            Assert.Equal(8 * 50f / 30, game.CheckAngle(cam.localEulerAngles.y), 2);
            // 40 right swipes cross zero and stop at the mirrored bound, -13.33.
            for (int i = 0; i < 40; i++) EasyTouch.Swipe(right);
            Assert.Equal(-8 * 50f / 30, game.CheckAngle(cam.localEulerAngles.y), 2);

            Data.gardenData.GardenLevel = 2;
            // The newly shown child starts 1 unit up and is down at 0 within 25 frames.
            game.UpdateGardenSystem();
            Transform two = garden.GetChild(2);
            Assert.True(two.gameObject.activeSelf);
            Assert.Equal(1f, two.localPosition.y);
            Play.Frames(25);
            Assert.Equal(0f, two.localPosition.y);

            // Leaving restores the camera's x and angle, and swipes no longer turn it.
            game.ExitGardenSystem();
            Assert.Equal(new Vector3(0f, 7.13f, -12.1f), cam.localPosition);
            Assert.Equal(0f, game.CheckAngle(cam.localEulerAngles.y), 2);
            EasyTouch.Swipe(left);
            Assert.Equal(0f, game.CheckAngle(cam.localEulerAngles.y), 2);
        }

        [Fact]
        public void FreeLevelUpComesBackAfterTheCountDown()
        {
            GameCtrl game = Play.Start();
            game.FreeLevelUpDown();
            Assert.False(game.IsCanFreeLevelUp);
            // 90 - 1 at once, then 1 a second down to 0: 89 s
            Play.Frames(30 * 89 - 1);
            Assert.False(game.IsCanFreeLevelUp);
            // Frame 2670, at 89 s, brings it back, with sumTime again at 90.
            Play.Frames(1);
            Assert.True(game.IsCanFreeLevelUp);
            Assert.Equal(90f, game.sumTime);
        }

        [Fact]
        public void InitShooterCountBanksAShotPerSevenTenthsCapped()
        {
            GameCtrl game = Play.Start();
            game.InitShooterCount(10); // 10 / 0.7 = 14.3
            Assert.Equal(14, game.MainShooter.LastCount);
            Assert.Equal(14, Data.CurShooterCount);
            // 200 / 0.7 is about 285.7, which is capped at 250.
            game.InitShooterCount(200);
            Assert.Equal(250, game.MainShooter.LastCount);
            Assert.Equal(250, Data.CurShooterCount);
            // One frame fires one banked shot without a tap.
            Play.Frames(1);
            Assert.Equal(1, game.DeathGrass.transform.childCount);
            Assert.Equal(249, Data.CurShooterCount);
        }

        [Fact]
        public void StarGuideAsksOnceOnListedChannelsWhenOnline()
        {
            // WESDK_CHANNEL is process-wide, so it is saved here and restored in finally for the
            // tests that follow.
            string old = Environment.GetEnvironmentVariable("WESDK_CHANNEL");
            try
            {
                const string rate = "[Rate] RequestReview";
                GameCtrl game = Play.Start();
                Environment.SetEnvironmentVariable("WESDK_CHANNEL", "oppo");
                // Offline, no review is requested and the star flag stays 0. Online, two calls ask
                // only once and set the flag to 1.
                TSingleton<ConfigMgr>.S.isAppOnline = false;
                Assert.Equal(0, Count(Play.Output(game.StarGuide), rate));
                Assert.Equal(0, Data.GetIsStarGrade());
                TSingleton<ConfigMgr>.S.isAppOnline = true;
                Assert.Equal(1, Count(Play.Output(() => { game.StarGuide(); game.StarGuide(); }), rate));
                Assert.Equal(1, Data.GetIsStarGrade());

                // A fresh game on another channel asks nothing, and the flag set earlier is still
                // 1 after Play.Start.
                game = Play.Start();
                Environment.SetEnvironmentVariable("WESDK_CHANNEL", "huawei");
                TSingleton<ConfigMgr>.S.isAppOnline = true;
                Assert.Equal(0, Count(Play.Output(game.StarGuide), rate));
                Assert.Equal(1, Data.GetIsStarGrade());
            }
            finally
            {
                Environment.SetEnvironmentVariable("WESDK_CHANNEL", old);
            }
        }

        [Fact]
        public void IsOverEightyPerCentAtFiveHundredTiles()
        {
            GameCtrl game = Play.Start();
            Transform root = game.GrassRoot.transform;
            // 500 of 625 tiles is exactly 80 per cent and counts as over; 499 does not.
            Assert.True(game.IsOverEightyPerCent());
            while (root.childCount > 500) Shooter.Cut(root.GetChild(0));
            Assert.True(game.IsOverEightyPerCent());
            Shooter.Cut(root.GetChild(0));
            Assert.False(game.IsOverEightyPerCent());
        }

        [Fact]
        public void GrassEffectPoolReusesAnInactiveOneElseGrows()
        {
            GameCtrl game = Play.Start();
            var pool = game.GrassEffectList;
            // The first free effect is pool[0], with the child chosen by ground 1's effectIndex
            // switched on.
            GameObject e = game.GetGrassEffect();
            Assert.Same(pool[0], e);
            Assert.True(e.transform.GetChild(TDGroundTable.GetData(1).effectIndex).gameObject.activeSelf);
            // With every effect active except pool[7], that one is reused.
            pool.ForEach(p => p.SetActive(true));
            pool[7].SetActive(false);
            Assert.Same(pool[7], game.GetGrassEffect());
            pool[7].SetActive(true);
            // With every effect active, a new one is added as pool[50] and parented to
            // GrassEffectRoot, so the pool started with 50.
            e = game.GetGrassEffect();
            Assert.Equal(51, pool.Count);
            Assert.Same(pool[50], e);
            Assert.Same(game.GrassEffectRoot.transform, e.transform.parent);
        }
    }
}
