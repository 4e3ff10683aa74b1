/*
 * Runs whole-game scenarios end to end: each test starts a fresh game with Play.Start, sets
 * GameData through the static Data shortcut, then drives taps and frames through Host. It checks
 * the scene tree (live tiles under GrassRoot, cut tiles under DeathGrass), the coin total as a
 * string and the mission id. GameCtrl, GameData and the UI manager are static singletons shared by
 * every test, so each test relies on Play.Start to rebuild them and on the assembly-wide switch in
 * Play.cs that turns off parallel runs. Frame counts follow the fixed 1/30 s step: Play.Run(1.1f)
 * is 33 frames and Play.Run(2f) is 60.
 */
using System.Reflection;
using Qarth;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class PlayTests
    {
        /// <summary>
        /// Every read and write here goes to the one shared GameData instance that the running game
        /// uses.
        /// </summary>
        private static GameData Data { get { return DataClassHandler<GameData>.data; } }

        /// <summary>
        /// Linear scan of GrassRoot's direct children for the chest, returning null when there is
        /// none. The chest sits beside the tiles, so while it is present GrassRoot's child count is
        /// one higher.
        /// </summary>
        private static Transform Box(GameCtrl game)
        {
            for (int i = 0; i < game.GrassRoot.transform.childCount; i++)
            {
                Transform child = game.GrassRoot.transform.GetChild(i);
                if (child.tag == "Box")
                {
                    return child;
                }
            }
            return null;
        }

        [Fact]
        public void ATapCutsOneTileAndPaysByTheTables()
        {
            GameCtrl game = Play.Start();
            Data.grassvalueData.GrassValueLv = 3;
            Data.gardenData.GardenLevel = 1;

            // The full grid of 625 tiles is checked only after one further frame.
            Host.Frame(Play.Dt);
            Assert.Equal(625, game.GrassRoot.transform.childCount);
            // Each tap is followed by a frame before anything is checked, here and in the tests
            // below.
            Host.Tap();
            Host.Frame(Play.Dt);

            Assert.Equal(624, game.GrassRoot.transform.childCount);
            // The cut tile is moved under DeathGrass and hidden, not destroyed.
            Assert.Equal(1, game.DeathGrass.transform.childCount);
            Assert.False(game.DeathGrass.transform.GetChild(0).gameObject.activeSelf);
            // base 1 x value 3 x 3 tufts x round(0 + 1) x garden 2
            Assert.Equal("18", PlayerInfoMgr.playerCoins.ToString());
        }

        /// <summary>
        /// The first frame after ChangeFloor fires one banked shot and lowers the stored count. The
        /// other two are spent within 60 frames. At 3 coins a tile with default levels, three tiles
        /// pay 9.
        /// </summary>
        [Fact]
        public void BankedShotsFireWithoutTapsAndAreSpent()
        {
            GameCtrl game = Play.Start();
            Data.SetShooterCount(3);
            game.ChangeFloor(1);
            Assert.Equal(3, game.MainShooter.LastCount);

            Host.Frame(Play.Dt);
            Assert.Equal(624, game.GrassRoot.transform.childCount);
            Assert.Equal(2, Data.CurShooterCount);

            Play.Run(2f);
            Assert.Equal(622, game.GrassRoot.transform.childCount);
            Assert.Equal(0, game.MainShooter.LastCount);
            Assert.Equal(0, Data.CurShooterCount);
            Assert.Equal("9", PlayerInfoMgr.playerCoins.ToString());
        }

        [Fact]
        public void TheMowerCutsTilesUntilInitStopsItAndPutsItBack()
        {
            GameCtrl game = Play.Start();
            // Check2FloorCreat puts the mower on the grid. With default levels each tile pays 3,
            // so two cut tiles give 6.
            game.Check2FloorCreat();

            // 5 tiles a second: 15 frames are 2.5 tiles
            for (int i = 0; i < 15; i++)
            {
                Host.Frame(Play.Dt);
            }
            Assert.Equal(623, game.GrassRoot.transform.childCount);
            Assert.Equal(2, game.DeathGrass.transform.childCount);
            Transform model = game.LawnMower.m_Model.transform;
            // The newest cut tile sits exactly where the mower model is.
            Assert.True(Vector3.Distance(game.DeathGrass.transform.GetChild(1).position, model.position) < 1e-4f);
            Assert.Equal("6", PlayerInfoMgr.playerCoins.ToString());

            // Init puts the model back at its start point with a 45 degree heading. The tile count
            // staying at 623 over the next 30 frames shows that it no longer cuts.
            game.LawnMower.Init();
            Assert.True(Vector3.Distance(new Vector3(-6.479f, 0f, -0.879f), model.position) < 1e-4f);
            Assert.Equal(45f, model.eulerAngles.y, 3);
            Play.Run(1f);
            Assert.Equal(623, game.GrassRoot.transform.childCount);
        }

        /// <summary>
        /// 625 taps, each with a 0.1 s frame, clear mission one at 3 coins a tile (1875). The grid
        /// refills for mission id 2, but updates stay paused until the mower claim panel is
        /// answered.
        /// </summary>
        [Fact]
        public void ClearingMissionOneOpensTheMowerClaimThenEachClearedGridMovesOn()
        {
            GameCtrl game = Play.Start();
            int unlockSent = 0;
            TSingleton<EventSystem>.S.Register(EventID.OnFireAutoUnlock, (key, args) => unlockSent++);

            for (int i = 0; i < 625; i++)
            {
                Host.Tap();
                Host.Frame(0.1f);
            }
            Assert.Equal(1, Data.GetCurMissionNum());
            Assert.Equal(2, game.TDMission.id);
            Assert.Equal(625, game.GrassRoot.transform.childCount);
            Assert.Equal("1875", PlayerInfoMgr.playerCoins.ToString());
            Assert.False(game.IsCanUpdate);
            Assert.Null(TMonoSingleton<UIMgr>.S.FindPanel(UIID.Floor2CreatPanel));

            // After 33 frames the floor has sunk to -1.5 and the claim panel is up, still with no
            // mower.
            Play.Run(1.1f);
            Assert.Equal(-1.5f, game.Floor.transform.localPosition.y, 3);
            AbstractPanel panel = TMonoSingleton<UIMgr>.S.FindPanel(UIID.Floor2CreatPanel);
            Assert.NotNull(panel);
            Assert.False(game.IsCanUpdate);
            Assert.Null(game.LawnMower);

            // The panel's first button does the whole claim at once: mower, automatic fire, one
            // OnFireAutoUnlock event, mower id 0, panel closed, updates resumed.
            Assert.True(Host.Press(panel.GetComponentInChildren<Button>()));
            Assert.NotNull(game.LawnMower);
            Assert.True(Data.fireAutomaticData.IsUnlock);
            Assert.Equal(1, unlockSent);
            Assert.Contains(0, Data.mowerData.unlockIds);
            Assert.Null(TMonoSingleton<UIMgr>.S.FindPanel(UIID.Floor2CreatPanel));
            Assert.True(game.IsCanUpdate);

            // from then on each cleared grid moves on: mission 2 by taps and the mower, mission 3
            // (with a chest) by the mower alone, which leaves the chest to a tap
            typeof(GameCtrl).GetField("NextBoxCount", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(game, 3);
            // NextBoxCount was forced to 3 just above, so the chest arrives with mission 3. The
            // floor read here is expected to rise by one with each mission advance.
            int floor = Data.BoxData.GetCurFloor();
            // The 9000 frames are only a cap that ends a stalled loop. The loop stops as soon as
            // the mission id leaves 2.
            for (int i = 0; i < 9000 && game.TDMission.id == 2; i++)
            {
                Host.Tap();
                Host.Frame(Play.Dt);
            }
            Assert.Equal(3, game.TDMission.id);
            Assert.Equal(floor + 1, Data.BoxData.GetCurFloor());
            Assert.NotNull(Box(game));
            Assert.Equal(626, game.GrassRoot.transform.childCount); // 625 tiles and the chest

            // The mower alone gets 4050 frames to clear all 625 tiles, leaving the chest as
            // GrassRoot's only child. The mission stays at 3 until the chest is tapped.
            Play.Run(135f);
            Assert.Equal(3, game.TDMission.id);
            Assert.Equal(1, game.GrassRoot.transform.childCount);
            Assert.NotNull(Box(game));
            Host.Tap();
            Play.Frames(2);
            Assert.Equal(4, game.TDMission.id);
            Assert.Equal(floor + 2, Data.BoxData.GetCurFloor());
            Assert.Null(Box(game));
            Assert.Equal(625, game.GrassRoot.transform.childCount);
        }

        [Fact]
        public void ABossRoundEndsWhenClearedOrAfterFifteenAndAHalfSeconds()
        {
            // Pass 0 ends the boss round by cutting every tile and pass 1 by letting the time run
            // out. Both must leave the same normal state.
            for (int pass = 0; pass < 2; pass++)
            {
                GameCtrl game = Play.Start();
                string grass = TDGroundTable.GetData(1).grassID;
                game.isChangeBossLevel = true;
                // With isChangeBossLevel set, rebuilding the ground makes every tile the boss
                // variant of ground 1's grass, named with a _Boss suffix.
                game.UpGround2Creat(false);
                Assert.True(game.IsBossLevel);
                for (int i = 0; i < 625; i++)
                {
                    Assert.Equal(grass + "_Boss(Clone)", game.GrassRoot.transform.GetChild(i).name);
                }

                Play.Run(1.1f);
                Assert.NotNull(game.BossPF);
                Assert.NotNull(TMonoSingleton<UIMgr>.S.FindPanel(UIID.PrimePanel));
                if (pass == 0)
                {
                    while (game.GrassRoot.transform.childCount > 0)
                    {
                        // Shooter.Cut takes the tile out of GrassRoot, which is what lets this
                        // loop end.
                        Shooter.Cut(game.GrassRoot.transform.GetChild(0));
                    }
                    Host.Frame(Play.Dt);
                    Assert.Null(TMonoSingleton<UIMgr>.S.FindPanel(UIID.PrimePanel));
                }
                else
                {
                    // the boss round started about 1 s after the call and lasts 15.5 s
                    Play.Run(15.2f);
                    // 1.1 + 15.2 = 16.3 s is short of 1 + 15.5 = 16.5 s, so the round is still on.
                    // The 15 further frames reach 16.8 s, past its end.
                    Assert.True(game.IsBossLevel);
                    Play.Run(0.5f);
                }

                Assert.False(game.IsBossLevel);
                Assert.False(game.isChangeBossLevel);
                Assert.Equal(1, Data.GetCurMissionNum());
                Assert.Equal(625, game.GrassRoot.transform.childCount);
                Assert.Equal(grass + "(Clone)", game.GrassRoot.transform.GetChild(0).name);
                // reset to 0, then the normal level after it (floor 2 > 1) counts one
                Assert.Equal(1, Data.GetBossRoundCount());
            }
        }

        [Fact]
        public void AChestComesAtTheNextChestCountAndIsCountedOnce()
        {
            GameCtrl game = Play.Start();
            // NextBoxCount is drawn in 3 to 5 at start and is redrawn 3 to 5 above its old value
            // once a chest is placed.
            FieldInfo nextField = typeof(GameCtrl).GetField("NextBoxCount", BindingFlags.NonPublic | BindingFlags.Instance);
            int next = (int)nextField.GetValue(game);
            Assert.InRange(next, 3, 5);
            Assert.Null(Box(game));

            // TDMission.id runs one ahead of the mission count, as the mission test shows. The
            // loop stops once count + 2 reaches next, and the call after it brings mission id
            // next, the first with a chest.
            while (Data.GetCurMissionNum() + 2 < next)
            {
                game.UpGround2Creat(true);
                Play.Run(1.1f);
                Assert.Null(Box(game));
            }
            game.UpGround2Creat(true);
            Assert.Equal(next, game.TDMission.id);
            Transform box = Box(game);
            Assert.NotNull(box);
            Assert.Equal("BoxModel(Clone)", box.name);
            Assert.InRange((int)nextField.GetValue(game), next + 3, next + 5);

            Data.GroundLv = 3;
            Data.grassvalueData.GrassValueLv = 3;
            Data.gardenData.GardenLevel = 2;
            game.BoxValueIndex = 3;
            game.GetBox();
            // The second GetBox is ignored: BoxCount stays 1 and only one payout is listed.
            game.GetBox();
            Assert.Equal(1, game.BoxCount);
            Play.Run(0.4f);
            // Twelve frames later the chest object is destroyed, which Unity's == null reports.
            Assert.True(box == null);
            // base coin 100 x 3 x 1 / 4 x 3 = 225; x 25 x multiple 4
            Assert.Equal(new[] { "22500" }, Data.BoxCountList);
            Assert.Equal(1, game.BoxCount);
        }

        [Fact]
        public void AddCoinDoublesOnBossLevelsAndRoundsTheMultiplier()
        {
            GameCtrl game = Play.Start();
            Data.GroundLv = 3;
            Data.grassvalueData.GrassValueLv = 2;
            Data.gardenData.GardenLevel = 1;

            // AddPer + SkinAdd is 3.3, which pays as 3.
            game.AddPer = 2;
            game.SkinAdd = 1.3f;
            game.AddCoin(3);
            // 100 x 2 x 3 x "3" x 2
            Assert.Equal("3600", PlayerInfoMgr.playerCoins.ToString());

            game.AddPer = 0;
            // 0 + 1.6 pays as 2, so the rounding goes up as well as down.
            game.SkinAdd = 1.6f;
            game.AddCoin(3);
            // 100 x 2 x 3 x "2" x 2
            Assert.Equal("6000", PlayerInfoMgr.playerCoins.ToString());
            // exp grows by the num passed, 3 per call.
            Assert.Equal(6, Data.exp);

            game.IsBossLevel = true;
            // A boss level doubles num before paying, so exp also gains 6.
            game.AddCoin(3);
            // num 6: 100 x 2 x 6 x "2" x 2 = 4800 more
            Assert.Equal("10800", PlayerInfoMgr.playerCoins.ToString());
            Assert.Equal(12, Data.exp);

            // 100 x 3 x 5 / 4 = 375, x garden 3 = 1125; dividing earlier (3 x 5 / 4) would give 900
            Data.grassvalueData.GrassValueLv = 3;
            Data.gardenData.GardenLevel = 2;
            for (int i = 0; i < 3; i++)
            {
                Data.fireAutomaticData.AddFireAutoLv();
            }
            Assert.Equal("1125", game.GetBaseCoin().ToString());
        }
    }
}
