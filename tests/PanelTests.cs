/*
 * Drives game panels and prefab items as a player would: each test resets the host, opens a panel
 * through UIMgr or instantiates a prefab, walks to children by name path, presses buttons with
 * Host.Press, advances time in fixed Play.Dt frames, and asserts on UI text, active flags and
 * GameData. GameData, UIMgr, AdsMgr and EventSystem are reached through static singletons that all
 * tests share.
 */
using Qarth;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class PanelTests
    {
        /// <summary>
        /// Resolves a slash-separated path one level at a time, taking the first child whose name
        /// matches each segment: for "ADBtn/Text" it finds ADBtn under root, then Text under ADBtn.
        /// A missing name runs the scan past the last child, where GetChild throws
        /// ArgumentOutOfRangeException, so a wrong path fails the test instead of returning null.
        /// </summary>
        private static Transform Find(Transform root, string path)
        {
            foreach (string name in path.Split('/'))
            {
                int i = 0;
                while (root.GetChild(i).name != name)
                {
                    i++;
                }
                root = root.GetChild(i);
            }
            return root;
        }

        [Fact]
        public void DoubleBossRoundPanelPaysGemsAndStartsTheBossRound()
        {
            GameCtrl game = Play.Start();
            GameData data = DataClassHandler<GameData>.data;
            UIMgr ui = TMonoSingleton<UIMgr>.S;
            // The 15 pairs with the payouts asserted below: the ad path adds 30 diamonds and the
            // close path adds 15 (30 to 45).
            ui.OpenTopPanel(UIID.DoubleBossRoundPanel, 15, game.transform);
            Transform panel = ui.FindPanel(UIID.DoubleBossRoundPanel).transform;
            Button ad = Find(panel, "ADBtn").GetComponent<Button>();
            GameObject mask = Find(panel, "MaskImg").gameObject;
            Assert.Equal("Boss Round", Find(panel, "Title").GetComponent<Text>().text);
            Assert.Equal("Claim", Find(panel, "ADBtn/Text").GetComponent<Text>().text);

            // With no ad ready, the press only prints a float message: no diamonds, no mask, and
            // the panel is still open after Run(1f), which is 30 frames.
            TSingleton<AdsMgr>.S.isAdReady = false;
            string output = Play.Output(() => { Host.Press(ad); Play.Run(1f); });
            Assert.Contains("[FloatMessage] No ad is ready", output);
            Assert.Equal(0, data.DiamondNum);
            Assert.False(mask.activeSelf);
            Assert.NotNull(ui.FindPanel(UIID.DoubleBossRoundPanel));

            // A watched ad doubles the reward: 30 gems, each paying one diamond as it lands.
            TSingleton<AdsMgr>.S.isAdReady = true;
            Host.Press(ad);
            Assert.True(mask.activeSelf);
            Assert.Equal(1, data.TotalWatchADCount);
            // At Dt = 1/30 s, Run(0.25f) is 8 frames, so nothing has landed at about 0.27 s.
            // Run(0.4f) adds 12 frames (20 in all, about 0.67 s), when only some gems have paid.
            // Run(0.1f) adds 3 (23 in all, about 0.77 s), by which time all 30 have paid and the
            // panel has closed.
            Play.Run(0.25f);
            Assert.Equal(0, data.DiamondNum);
            Play.Run(0.4f);
            Assert.InRange(data.DiamondNum, 1, 30);
            Assert.NotNull(ui.FindPanel(UIID.DoubleBossRoundPanel));
            Play.Run(0.1f);
            Assert.Equal(30, data.DiamondNum);
            Assert.Null(ui.FindPanel(UIID.DoubleBossRoundPanel));
            // Finishing the reward switches to a boss level and fills GrassRoot with 625 children,
            // the first a Grass_1_Boss clone.
            Assert.True(game.isChangeBossLevel);
            Assert.True(game.IsBossLevel);
            Assert.Equal(625, game.GrassRoot.transform.childCount);
            Assert.Equal("Grass_1_Boss(Clone)", game.GrassRoot.transform.GetChild(0).name);

            // The earlier panel has closed, so it is looked up again. CloseBtn skips the ad but
            // still shows the mask, and after Run(0.75f), 23 frames, it has added 15 diamonds with
            // the watch count left at 1.
            ui.OpenTopPanel(UIID.DoubleBossRoundPanel, 15, game.transform);
            panel = ui.FindPanel(UIID.DoubleBossRoundPanel).transform;
            Host.Press(Find(panel, "CloseBtn").GetComponent<Button>());
            Assert.True(Find(panel, "MaskImg").gameObject.activeSelf);
            Play.Run(0.75f);
            Assert.Equal(45, data.DiamondNum);
            Assert.Equal(1, data.TotalWatchADCount);
            Assert.Null(ui.FindPanel(UIID.DoubleBossRoundPanel));
        }

        [Fact]
        public void GamingSkinPanelListsSkinsAndUsesUnlocksAndUpgradesThem()
        {
            GameCtrl game = Play.Start();
            GameData.SkinData skins = DataClassHandler<GameData>.data.skinData;
            UIMgr ui = TMonoSingleton<UIMgr>.S;
            ui.OpenTopPanel(UIID.GamingSkinPanel);
            AbstractPanel panel = ui.FindPanel(UIID.GamingSkinPanel);
            Transform content = Find(panel.transform, "Scroll/Viewport/Content");
            Host.Frame(Play.Dt);

            string[] names = { "Classic", "Meadow", "Autumn", "Frost", "Golden" };
            Assert.Equal(5, content.childCount);
            // ItemBase, a direct child of the panel, stays inactive while each of the five rows
            // under Content is active.
            Assert.False(Find(panel.transform, "ItemBase").gameObject.activeSelf);
            GamingSkinItem[] rows = new GamingSkinItem[5];
            for (int i = 0; i < rows.Length; i++)
            {
                rows[i] = content.GetChild(i).GetComponent<GamingSkinItem>();
                Assert.True(rows[i].gameObject.activeSelf);
                // Even rows (0, 2, 4) show objBG. Every row starts at Lvl.0 with x1.0, and its
                // icon sprite is named Skin_ plus its index.
                Assert.Equal(i % 2 == 0, rows[i].objBG.activeSelf);
                Assert.Equal(names[i], rows[i].txtName.text);
                Assert.Equal("Skin_" + i, rows[i].imgIcon.sprite.name);
                Assert.Equal("Lvl.0", rows[i].txtLvl.text);
                Assert.Equal("x1.0", rows[i].txtProfit.text);
                // Only skin 0 starts unlocked and in use, so it alone hides its unlock button and
                // shows a disabled InUse button.
                Assert.Equal(i != 0, rows[i].btnUnlock.gameObject.activeSelf);
            }
            Assert.Equal("InUse", rows[0].txtBtnUse.text);
            Assert.False(rows[0].btnUse.interactable);

            // No ad ready: neither unlock nor upgrade changes anything.
            TSingleton<AdsMgr>.S.isAdReady = false;
            Host.Press(rows[1].btnUnlock);
            Host.Press(rows[0].btnUpgrade);
            Assert.False(skins.GetSkinLvlData(1).unlock);
            Assert.Equal(0, skins.GetSkinLvlData(0).lvl);
            Assert.Equal(0, skins.usingId);
            TSingleton<AdsMgr>.S.isAdReady = true;

            // Unlocking also selects the skin: usingId becomes 1, row 1 shows InUse, and row 0
            // falls back to an enabled Use button that takes the selection back when pressed.
            Host.Press(rows[1].btnUnlock);
            Assert.True(skins.GetSkinLvlData(1).unlock);
            Assert.Equal(1, skins.usingId);
            Assert.False(rows[1].btnUnlock.gameObject.activeSelf);
            Assert.Equal("InUse", rows[1].txtBtnUse.text);
            Assert.Equal("Use", rows[0].txtBtnUse.text);
            Assert.True(Host.Press(rows[0].btnUse));
            Assert.Equal(0, skins.usingId);
            Assert.Equal("InUse", rows[0].txtBtnUse.text);
            Assert.False(rows[0].btnUse.interactable);
            Assert.True(rows[1].btnUse.interactable);

            // Each upgrade adds one level and 0.1 to the multiplier, so Lvl.3 gives x1.3 and
            // Lvl.10 gives x2.0; below the cap objAdUp shows and txtBtnUpgrade is hidden.
            for (int i = 0; i < 3; i++)
            {
                Host.Press(rows[0].btnUpgrade);
            }
            Assert.Equal("Lvl.3", rows[0].txtLvl.text);
            Assert.Equal("x1.3", rows[0].txtProfit.text);
            Assert.True(rows[0].objAdUp.activeSelf);
            Assert.False(rows[0].txtBtnUpgrade.gameObject.activeSelf);
            for (int i = 0; i < 7; i++)
            {
                Host.Press(rows[0].btnUpgrade);
            }
            // At level 10 the labels flip: objAdUp and txtUpgrade hide and txtBtnUpgrade shows.
            // One more press returns false and leaves the level at 10.
            Assert.Equal("Lvl.10", rows[0].txtLvl.text);
            Assert.Equal("x2.0", rows[0].txtProfit.text);
            Assert.False(rows[0].objAdUp.activeSelf);
            Assert.False(rows[0].txtUpgrade.gameObject.activeSelf);
            Assert.True(rows[0].txtBtnUpgrade.gameObject.activeSelf);
            Assert.False(Host.Press(rows[0].btnUpgrade));
            Assert.Equal(10, skins.GetSkinLvlData(0).lvl);

            // The back key is handled and blocked. The close button then leaves the panel open
            // until Run(0.3f), 9 frames, has passed.
            Assert.Equal(BackKeyCodeResult.PROCESS_AND_BLOCK, panel.OnBackKeyDown());
            Host.Press(Find(panel.transform, "BtnClose").GetComponent<Button>());
            Assert.NotNull(ui.FindPanel(UIID.GamingSkinPanel));
            Play.Run(0.3f);
            Assert.Null(ui.FindPanel(UIID.GamingSkinPanel));

            // the next grid pays the skin's x2.0: 3 tufts x 2
            game.ChangeFloor(DataClassHandler<GameData>.data.GetGroundLv());
            BigInteger before = PlayerInfoMgr.playerCoins;
            Host.Tap();
            Play.Frames(1);
            // The gain is the current balance plus the negated earlier one, compared as text.
            Assert.Equal("6", (PlayerInfoMgr.playerCoins + -before).ToString());
        }

        [Fact]
        public void FireAutomaticItemUpgradesWithCoinsOrAFreeAd()
        {
            GameCtrl game = Play.Start();
            GameData.FireAutomaticData fire = DataClassHandler<GameData>.data.fireAutomaticData;
            // The item is built straight from its prefab with no panel around it. After InitUI and
            // one frame it shows level 1 and a cost of 50, with the lock and black overlays on and
            // the ground hint hidden.
            GameObject row = Object.Instantiate(Resources.Load("FireAutomaticItem")) as GameObject;
            FireAutomaticItem item = row.GetComponent<FireAutomaticItem>();
            item.InitUI();
            Host.Frame(Play.Dt);
            Assert.Equal("LV:1", item.LvText.text);
            Assert.Equal("Mow power:1", item.DesText.text);
            Assert.Equal("50", item.m_UpgradeCost.text);
            Assert.True(item.LockImg.gameObject.activeSelf);
            Assert.True(item.BlackImg.gameObject.activeSelf);
            Assert.False(item.m_GroundImg.gameObject.activeSelf);

            // Both overlays hide at once, without another InitUI call or frame.
            fire.SetUnlock();
            Assert.False(item.LockImg.gameObject.activeSelf);
            Assert.False(item.BlackImg.gameObject.activeSelf);
            // Short of coins: the free ad or the mask, at random.
            bool sawAd = false, sawMask = false;
            // While coins are short, each InitUI shows exactly one of the free-ad button and the
            // mask, chosen at random. The test expects 40 rolls to show each of them at least
            // once.
            for (int i = 0; i < 40; i++)
            {
                item.InitUI();
                Assert.NotEqual(item.m_FreeAdReward.gameObject.activeSelf, item.m_MaskBtnImg.gameObject.activeSelf);
                sawAd |= item.m_FreeAdReward.gameObject.activeSelf;
                sawMask |= item.m_MaskBtnImg.gameObject.activeSelf;
            }
            Assert.True(sawAd && sawMask);

            Host.Press(item.UpgradeBtn);
            Assert.Equal(1, fire.FireAutoLv);
            Assert.Equal("0", PlayerInfoMgr.playerCoins.ToString());
            // The 60 coins hide both the mask and the free ad at once. The upgrade then spends 50,
            // leaving 10, and the next cost is 120.
            PlayerInfoMgr.AddCoins(new BigInteger(60));
            Assert.False(item.m_MaskBtnImg.gameObject.activeSelf);
            Assert.False(item.m_FreeAdReward.gameObject.activeSelf);
            Host.Press(item.UpgradeBtn);
            Assert.Equal(2, fire.FireAutoLv);
            Assert.Equal("10", PlayerInfoMgr.playerCoins.ToString());
            Assert.Equal("LV:2", item.LvText.text);
            Assert.Equal("120", item.m_UpgradeCost.text);

            // InitUI is rolled up to 40 times until the free ad shows. Pressing it gives level 3
            // without spending coins, records one watch and clears IsCanFreeLevelUp, and the free
            // ad then stays hidden across ten more rolls.
            for (int i = 0; i < 40 && !item.m_FreeAdReward.gameObject.activeSelf; i++)
            {
                item.InitUI();
            }
            Host.Press(item.m_FreeAdReward);
            Assert.Equal(3, fire.FireAutoLv);
            Assert.Equal("10", PlayerInfoMgr.playerCoins.ToString());
            Assert.False(game.IsCanFreeLevelUp);
            Assert.Equal(1, DataClassHandler<GameData>.data.WatchCount);
            for (int i = 0; i < 10; i++)
            {
                item.InitUI();
                Assert.False(item.m_FreeAdReward.gameObject.activeSelf);
            }

            // Levels 3 and 4 cost 300 + 700; level 5's row needs ground 2.
            PlayerInfoMgr.AddCoins(new BigInteger(990));
            // 10 + 990 = 1000 coins pays exactly for levels 3 and 4, and level 5's cost of 1500 is
            // shown as 1.5K. The ground hint stays at ground level 1 and hides at 2.
            Host.Press(item.UpgradeBtn);
            Host.Press(item.UpgradeBtn);
            Assert.Equal(5, fire.FireAutoLv);
            Assert.Equal("1.5K", item.m_UpgradeCost.text);
            Assert.True(item.m_GroundImg.gameObject.activeSelf);
            Assert.Equal("Reach the next ground to upgrade", item.m_GroundImg.GetComponentInChildren<Text>().text);
            TSingleton<EventSystem>.S.Send(EventID.OnAddGroundLv, 1);
            Assert.True(item.m_GroundImg.gameObject.activeSelf);
            TSingleton<EventSystem>.S.Send(EventID.OnAddGroundLv, 2);
            Assert.False(item.m_GroundImg.gameObject.activeSelf);

            // Levels 5 to 9 cost 1500 + 3200 + 6800 + 14000 + 30000 = 55500.
            PlayerInfoMgr.AddCoins(new BigInteger(55500));
            // Five of the six presses pay, reaching level 10 with 0 coins left, and the sixth
            // changes nothing. At the cap the description reads MAX and the mask shows.
            for (int i = 0; i < 6; i++)
            {
                Host.Press(item.UpgradeBtn);
            }
            Assert.Equal(10, fire.FireAutoLv);
            Assert.Equal("0", PlayerInfoMgr.playerCoins.ToString());
            Assert.Equal("LV:10", item.LvText.text);
            Assert.Equal("Mow power:MAX", item.DesText.text);
            Assert.True(item.m_MaskBtnImg.gameObject.activeSelf);
        }

        [Fact]
        public void ADBonusBtnCountsDownWhileEnabled()
        {
            Host.Reset();
            GameObject btn = Object.Instantiate(Resources.Load("ADBonusBtn")) as GameObject;
            Text label = Find(btn.transform, "Timer").GetComponent<Text>();
            Assert.Equal("00 : 10", label.text);
            // The label shows the remaining seconds without zero padding. Run(3.01f) is 91 frames
            // (about 3.03 s), where Run(3f) would be exactly 90, and the label then reads 00 : 7.
            Play.Run(3.01f);
            Assert.Equal("00 : 7", label.text);
            // While the button is disabled, the label holds at 7 for 2 s. Re-enabling resets it to
            // 10 within SetActive, and Run(1.01f), 31 frames, takes it to 9.
            btn.SetActive(false);
            Play.Run(2f);
            Assert.Equal("00 : 7", label.text);
            btn.SetActive(true);
            Assert.Equal("00 : 10", label.text);
            Play.Run(1.01f);
            Assert.Equal("00 : 9", label.text);
        }

        [Fact]
        public void IosRestoreItemLogsTheRestore()
        {
            Host.Reset();
            GameObject row = Object.Instantiate(Resources.Load("IosRestoreItem")) as GameObject;
            Host.Frame(Play.Dt);
            // The restore press is expected to print an error line naming OnClickRestore to the
            // console.
            string output = Play.Output(() => Host.Press(row.GetComponent<IosRestoreItem>().m_RestoreBtn));
            Assert.Contains("Error: OnClickRestore", output);
        }
    }
}
