/***
 * 游戏控制器 GameCtrl
 */

using System;
using Qarth;
using UnityEngine;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using HedgehogTeam.EasyTouch;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using WeSdk.Api;

/// <summary>
/// 游戏控制器
/// </summary>
namespace SydaTia.Game
{
    /// <summary>
    /// 游戏控制器
    /// </summary>
    public class GameCtrl : TMonoSingleton<GameCtrl>
    {
        #region 变量

        /// <summary>
        /// CreatGrass sends the "MissionNum" analytics event only when the new mission's id is in
        /// this list. That covers every id from 0 to 15 and then each multiple of 5 up to 50, so
        /// mission 20 is reported and mission 17 is not.
        /// </summary>
        public List<int> MissionPointCheck = new List<int>() {
        0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 20, 25, 30, 35, 40, 45, 50
        };
        public List<GameObject> Skill003EffectInUse = new List<GameObject>();
        /// <summary>
        /// Skill001 reads only index 0 of this list and uses it as the last argument of its
        /// ProcessFunction, the span over which the skill's boosted fire rate holds.
        /// </summary>
        public List<int> SkillCDList = new List<int> { 30, 38, 30 };

        public Vector2 Size = new Vector2(7, 7);

        /// <summary>
        /// CreatGrass overwrites this on each grid with the ground row's grassID and appends
        /// "_Boss" on boss levels. Each tile is loaded from this resource name. Only the exact name
        /// "Grass" keeps the default rotation and leaves every child model active.
        /// </summary>
        public string GrassModelID = "Grass_1";

        /// <summary>
        /// InitMgr resets this to 0 and sets it to 1 when the saved data reports GetDoubleCut as
        /// true.
        /// </summary>
        private int IsDouble;

         //宝箱掉率上限
        public int BoxValueIndex;

        /// <summary>
        /// Set by CreatGrass as skin level × 0.1 + 1, so a skin at level 5 gives 1.5. AddCoin adds
        /// it to AddPer before rounding the coin multiplier.
        /// </summary>
        public float SkinAdd;               //从皮肤表中获取皮肤的加成

        /// <summary>
        /// Holds the row for the mission after the saved count (GetCurMissionNum() + 1). InitMgr,
        /// ChangeFloor and CreatGrass refresh it. Its size sets the grass spacing, and its id gates
        /// the tutorial checks in Update and the second-layer prompt.
        /// </summary>
        public TDMission TDMission;
        /// <summary>
        /// Parent of every tile in the current grid. CreatGrass creates a fresh one each time and
        /// parents it under Floor, so destroying Floor also removes the old grid. Update and the
        /// boss loop treat a child count of zero as a cleared grid. Cut tiles leave by being moved
        /// under DeathGrass.
        /// </summary>
        public GameObject GrassRoot;
        /// <summary>
        /// Holds cut tiles after Skill002 moves them out of GrassRoot. The floor rebuilds destroy
        /// it, and CreatGrass then creates a new one.
        /// </summary>
        public GameObject DeathGrass;               //死亡草根节点
        public GameObject GrassEffectRoot;          //草的特效根节点
        /// <summary>
        /// Each effect pool pairs a list with a root object. InitMgr pre-fills 50 entries per pool.
        /// The matching Get method returns the first inactive entry, or loads and adds one more
        /// when all are in use.
        /// </summary>
        public List<GameObject> GrassEffectList = new List<GameObject>();          //草的特效池
        public GameObject CoinShowEffectRoot;       //金币弹出特效根节点
        public List<GameObject> CoinShowEffectList = new List<GameObject>();      //金币弹出特效池
        public GameObject HitEffectRoot;            //暴击特效根节点
        public List<GameObject> HitEffectList = new List<GameObject>();           //暴击特效池
        public GameObject CoinEffectRoot;           //金币特效根节点
        public List<GameObject> CoinEffectList = new List<GameObject>();           //金币特效池
        public GameObject TapEffectRoot;             //点击特效根节点
        public List<GameObject> TapEffectList = new List<GameObject>();           //点击特效池
        public GameObject GrassSkill003Root;      //技能3的存储节点
        public List<GameObject> GrassSkill003RootList = new List<GameObject>();
        /// <summary>
        /// Found through UIMgr in InitMgr and given MainShooter. The tutorial checks and the Tap
        /// Power tip call it without a null check, so InitMgr must find the panel before Update
        /// runs.
        /// </summary>
        public NewGamingPanel GamingPanel;          //游戏界面
        /// <summary>
        /// Rebuilt on every grid change. GrassRoot hangs under it, and the renderer on its child at
        /// index 1 takes the ground texture on its first material.
        /// </summary>
        public GameObject Floor;                    //地板
        public GameObject WaterRoot;                //水波纹
        /// <summary>
        /// Loaded in InitMgr and used as the world camera of the water background canvas. The
        /// garden methods move it between x = 0 and x = -141 and rotate it on swipes.
        /// </summary>
        public GameObject Camera;                   //相机
        /// <summary>
        /// The children of this object are indexed by garden level. EnterGardenSystem shows child i
        /// only when the garden level is at least i.
        /// </summary>
        public GameObject GardenObj;               //花园对象

        /// <summary>
        /// Set in CreatGrass from the ground row's videoIndex for the current ground level.
        /// </summary>
        public string CutVideo;
        /// <summary>
        /// Loaded inactive in InitMgr. The end callback of Skill003 sets it inactive again.
        /// </summary>
        private GameObject Skill002Effect;             //技能2特效

        //技能相关

        public int Skill1;                  //技能1存储变量
        /// <summary>
        /// Skill1 and Skill2 are set to 1 on each step of their skill and back to 0 when it ends or
        /// StopSkill runs. NormalPF restarts the mower only while both are 0 and SkillExcute is
        /// false.
        /// </summary>
        public int Skill2;                  //技能2存储变量
        public int Skill3;                  //技能3存储变量
        /// <summary>
        /// Set to 2 on each step of Skill003 and back to 0 when it ends. AddCoin adds it to SkinAdd
        /// in the coin multiplier and shows the coin fly effect only while it is nonzero.
        /// </summary>
        public float AddPer;                //加倍比例
        /// <summary>
        /// Set true while Skill002 runs and false when it stops. Skill001 flips it while both
        /// skills overlap, and NormalPF checks it before restarting the mower.
        /// </summary>
        public bool SkillExcute;

        /// <summary>
        /// CreatGrass resets this to zero and increments it once per tile, so a full 25 × 25 grid
        /// leaves it at 625.
        /// </summary>
        public int Count;

        /// <summary>
        /// Created in InitMgr. CreatGrass, Update, the skills and StopSkill use it without a null
        /// check, so InitMgr has to run before any of them.
        /// </summary>
        public Shooter MainShooter = null;

        /// <summary>
        /// Stays null until InitMgr finds ground level above 1 or automatic fire unlocked, or until
        /// Check2FloorCreat runs. Every use checks for null first.
        /// </summary>
        public Car LawnMower = null;

        /// <summary>
        /// Gate for Update and for non-forced UpGround2Creat calls. InitMgr clears it and sets it
        /// again only after every pool exists. Skill002 clears it for each sweep, the second-layer
        /// prompt clears it, and the floor rise callbacks set it again.
        /// </summary>
        public bool IsCanUpdate;

        //检测TapPower等级根据需求更换
        private ProcessFunction CheckBoxPF;

        private Ray ray;
        private RaycastHit hit;

        /// <summary>
        /// Countdown for grass cut effects in Skill002. It starts at 0, so the first hit shows an
        /// effect. After that the counter resets to 3, so one hit in three shows an effect.
        /// </summary>
        private int EffectCountLimit;
        /// <summary>
        /// Same countdown as EffectCountLimit but for coin pop-ups: it resets to 15, so the first
        /// hit shows one and then every 15th hit after that.
        /// </summary>
        private int EffectCoinLimit;
        /// <summary>
        /// TipToLevelUp2Atr stores Time.time + 5 here, so the Tap Power message shows at most once
        /// every five seconds.
        /// </summary>
        private float LastAtrCheckTime;        //检测TapPower等级的间隔
        /// <summary>
        /// TipToLevelUp2Atr assigns a callback that hides the Tap Power tips if they are visible
        /// and then clears this field.
        /// </summary>
        public function CheckTapPowerFunc;

        /// <summary>
        /// Incremented once for each GetBox call that gets past the IsBoxing guard.
        /// </summary>
        public int BoxCount;

        /// <summary>
        /// Mission number (1-based) at which CreatGrass places the next box. InitMgr adds 3 to 5 to
        /// it. Each time a box spawns it becomes the next mission number plus 3 to 5, so a box at
        /// mission 4 moves the next one to mission 7, 8 or 9.
        /// </summary>
        private int NextBoxCount;

        /// <summary>
        /// Box placed in the grid by CreatGrass. GetBox detaches it, flies it away and destroys it.
        /// </summary>
        private GameObject BoxModel;

        public IsOpenBox BoxState;

        /// <summary>
        /// Strength string from the ground row at the current ground level, as a BigInteger.
        /// InitMgr and ChangeFloor set it.
        /// </summary>
        public Qarth.BigInteger CurGrassStrength;

        public GameObject CarPoint;

        /// <summary>
        /// Set while a box fly-out runs and cleared only in its completion callback. Skill002's ray
        /// can hit the same box on several frames, and this flag turns those repeat hits into
        /// no-ops.
        /// </summary>
        private bool IsBoxing;

        //boss关相关
        public bool IsBossLevel;
        /// <summary>
        /// The boss round driver started by UpGround2Creat. It ends early when GrassRoot is empty,
        /// and it is nulled after being stopped.
        /// </summary>
        public ProcessFunction BossPF;
        /// <summary>
        /// When true, the next UpGround2Creat call starts a boss level instead of a normal advance.
        /// Both ways out of the boss round set it back to false.
        /// </summary>
        public bool isChangeBossLevel;   //是否可以切换为boss关

        #region 战斗相关
        private GameObject Skill003Root;
        /// <summary>
        /// Time of the last laser sound in Skill002, which plays the sound again only after at
        /// least one second.
        /// </summary>
        private float LastTime;
        /// <summary>
        /// Each skill counter is -1 while its skill is idle and 0 when the skill starts. NormalPF
        /// (normal levels) and BaoXiangPF add one to any counter that is not negative. Skill002
        /// stops once its counter reaches 2.
        /// </summary>
        private int Skill001ExcuteCount;
        private int Skill002ExcuteCount;
        private int Skill003ExcuteCount;

        /// <summary>
        /// StopSkill stops and nulls the Skill001 and Skill002 processes. The Skill003 process is
        /// stopped only when Skill003 is called again.
        /// </summary>
        private ProcessFunction Skill001PF;
        private ProcessFunction Skill002PF;
        private ProcessFunction Skill002PFSub;
        private ProcessFunction Skill003PF;
        private Ray Skill002Ray;

        /// <summary>
        /// Skill002 sets this true on each step while it runs and false when it stops or a sweep
        /// ends. Skill001 reads it to hand SkillExcute back and forth.
        /// </summary>
        private bool isSkill003;
        /// <summary>
        /// Ground texture name from the ground row. InitMgr and ChangeFloor refresh it; ChangeGrass
        /// and NormalPF reuse whatever value it holds.
        /// </summary>
        public string FloorTexName;
        /// <summary>
        /// Lazer and Lazer1 are the two beams created by Skill002. They are destroyed when the
        /// skill ends or StopSkill runs.
        /// </summary>
        private GameObject Lazer;
        private GameObject Lazer1;
        #endregion 战斗相关

        #endregion 变量

        private bool IsCanMusic = true;              //影响音效的因素（技能001）
        /// <summary>
        /// Cap on stored shots used by InitShooterCount.
        /// </summary>
        private int MaxShooterCount = 250;             //子弹数量上限

        /// <summary>
        /// Camera rotation saved on entering the garden and restored on exit. This undoes any swipe
        /// rotation made while the garden was open.
        /// </summary>
        private Quaternion cameraQua;

        private bool isCanFreeLevelUp = true;//是否可以免费升级

        /// <summary>
        /// Seconds left in the free level-up countdown. The coroutine resets it to 90 when it
        /// reaches zero.
        /// </summary>
        public float sumTime = 90;

        /// <summary>
        /// A Target of 0 or less is never true and a Target of 100 or more is always true, because
        /// the roll is a whole number from 1 to 100.
        /// </summary>
        public bool IsBoom(float Target)
        {
            bool flag = false;
            // An integer roll from 1 to 100 gives a Target% chance. For example, a Target of 30 is
            // true for rolls 1 to 30, which is 30%.
            float roll = UnityEngine.Random.Range(1, 101);
            if (roll <= Target)
            {
                flag = true;
            }
            return flag;
        }

        #region 方法


        /// <summary>
        /// 道具托管
        /// InitMgr 读取当前所需的数据进行初始化
        /// </summary>
        public void InitMgr()
        {
            // Reads the strength for the saved ground level from the ground table. The null checks
            // below only log, and setup continues either way.
            CurGrassStrength = new Qarth.BigInteger(TDGroundTable.GetData(DataClassHandler<GameData>.data.GetGroundLv()).strength);

            if (CurGrassStrength == null)
            {
                Log.e("CurGrassStrength == null");
            }

            // The ground name loaded here is the texture applied to the floor a few steps below.
            FloorTexName = TDGroundTable.GetData(DataClassHandler<GameData>.data.GetGroundLv()).ground;

            if(FloorTexName == null)
            {
                Log.e("FloorTexName == null");
            }

            //获取相关资源

            GamingPanel = TMonoSingleton<UIMgr>.S.FindPanel(UIID.GamingPanel) as NewGamingPanel;

            if(GamingPanel == null)
            {
                Log.e("GamingPanel == null");
            }

            //每3-5（随机范围区间）关就会出现一个宝箱
            NextBoxCount += UnityEngine.Random.Range(3, 6);

            // Resets the skill flags, the multiplier and the Update gate for the new session.
            // IsCanUpdate stays false until every pool below exists.
            IsCanMusic = true;
            SkillExcute = false;
            IsCanUpdate = false;

            isSkill003 = false;
            //初始情况下处于未加倍状态
            AddPer = 0;

            //初始情况下技能使用变量置为未使用状态 变量清零
            Skill1 = 0;
            Skill2 = 0;
            Skill3 = 0;
            IsDouble = 0;
            // The saved double-cut flag decides IsDouble; it starts at 0 when that flag is false.
            if (DataClassHandler<GameData>.data.GetDoubleCut())
            {
                IsDouble = 1;
            }
            //技能1长按计时器清零
            Skill001ExcuteCount = -1;
            // -1 marks Skill002 and Skill003 as idle, the same as Skill001.
            Skill002ExcuteCount = -1;
            Skill003ExcuteCount = -1;

            // Mission rows are keyed one ahead of the saved count, so a saved count of 0 loads
            // mission 1.
            this.TDMission = TDMissionTable.GetData(DataClassHandler<GameData>.data.GetCurMissionNum() + 1);

            if(this.TDMission == null)
            {
                Log.e("TDMission == null");
            }


            // The shooter has to exist before CreatGrass runs, because CreatGrass calls
            // InitAutoShooter on it.
            MainShooter = new Shooter(DataClassHandler<GameData>.data.m_WeaponId, "WeapenRoot", new Vector3(0, 0.5f, -8.5f), true, false);

            GamingPanel.MainShooter = MainShooter;

            // The car point sits at the origin, turned -90 degrees around y.
            CarPoint = UnityExtensions.LoadRes("CarPoint");

            CarPoint.transform.position = Vector3.zero;
            CarPoint.transform.localRotation = Quaternion.Euler(new Vector3(0, -90, 0));
            CarPoint.transform.localScale = Vector3.one;

            // Floor starts at y = -1.5 with scale 8, 3, 8. The rebuild methods use scale 9, 3, 9
            // and rise from y = -4.5 to y = -1.5.
            Floor = UnityExtensions.LoadRes("floor_new");

            Floor.transform.position = new Vector3(0,-1.5f,0);
            Floor.transform.localRotation = Quaternion.Euler(new Vector3(0, -45, 0));
            Floor.transform.localScale = new Vector3(8, 3, 8);

            Texture FloorTex = UnityExtensions.LoadTextureRes(FloorTexName);

            if(FloorTex == null)
            {
                Log.e("FloorTex == null");
            }

            Material FloorMat = new Material(Shader.Find("Standard"));

            if(FloorMat == null)
            {
                Log.e("FloorMat == null");
            }

            // Reading Renderer.materials gives this renderer its own material instances. The
            // rebuild methods destroy those instances before destroying Floor.
            Floor.transform.GetChild(1).gameObject.GetComponent<Renderer>().materials[0].SetTexture("_MainTex", FloorTex);

            // The mower exists from the start only above ground level 1 or once automatic fire is
            // unlocked. Otherwise it appears later through Check2FloorCreat.
            if (DataClassHandler<GameData>.data.GroundLv > 1 ||DataClassHandler<GameData>.data.fireAutomaticData.IsUnlock)
            {
                LawnMower = new Car("LawnMower_001", 1f, new Vector3(-6.479f, 0f, -0.879f), new Vector3(0, 45, 0));

                // Applies the skin of the mower in use to the mower just created.
                SetCarTexture(DataClassHandler<GameData>.data.mowerData.usingId);

            }

            // Each call of InitMgr adds one to the saved boss round count.
            DataClassHandler<GameData>.data.SetBossRoundCount(DataClassHandler<GameData>.data.GetBossRoundCount() + 1);

 
            Camera = UnityExtensions.LoadRes("CameraRoot");

            GameObject bgCanvas = Instantiate(Resources.Load("WaterBgCanvas")) as GameObject;

            Canvas canvas = bgCanvas.GetComponent<Canvas>();

            // The background canvas renders through the camera loaded just above, so CameraRoot
            // has to load first.
            canvas.worldCamera = Camera.GetComponent<UnityEngine.Camera>();

            // Only logs; CreatGrass later reads the level of the same skin data.
            if (DataClassHandler<GameData>.data.skinData.GetSkinLvlData(DataClassHandler<GameData>.data.skinData.usingId) == null)
            {
                Log.e("PlayerInfoMgr.data.skinData.GetSkinLvlData(PlayerInfoMgr.data.skinData.usingId).lvl == null");
            }

            // Pool for the Skill003 grass effects. CreatGrass attaches these to tiles, and the
            // rebuild and sweep code returns them here before tiles are destroyed.
            GrassSkill003Root = new GameObject();
            GrassSkill003Root.name = "GrassSkill003Root";

         //    Creat Skill 003 Effect Pool

            for (int i = 0;i < 35;i ++)
            {
                // Pre-fills 35 inactive Skill003 effects under the pool root.
                GameObject Effect = UnityExtensions.LoadRes("Skill003GrassEffect");
                GrassSkill003RootList.Add(Effect);
                Effect.transform.SetParent(GrassSkill003Root.transform);
                Effect.transform.localPosition = Vector3.zero;
                Effect.transform.localRotation = Quaternion.Euler(Vector3.zero);
                Effect.SetActive(false);
            }
            // CreatGrass needs Floor, MainShooter and GrassSkill003Root, all set above. A true
            // flag lets it attach Skill003 effects.
            CreatGrass(true);

            Skill002Effect = UnityExtensions.LoadRes("CoinRain");
            Skill002Effect.SetActive(false);

            // Places the garden scene far along -x. EnterGardenSystem moves the camera to x = -141
            // to look at it.
            GardenObj = UnityExtensions.LoadRes("Scene_Garden");
            GardenObj.transform.localPosition = new Vector3(-140.8f,-2.3f,0);
            GardenObj.transform.localRotation = Quaternion.Euler(-6.48f,134.11f,5.49f);
            GardenObj.transform.localScale = new Vector3(14,14,14);

            // These roots must exist before the pool loop below parents effects to them.
            CoinShowEffectRoot = new GameObject();
            CoinShowEffectRoot.name = "CoinShowEffectRoot";

            GrassEffectRoot = new GameObject();
            GrassEffectRoot.name = "GrassEffectRoot";

            HitEffectRoot = new GameObject();
            HitEffectRoot.name = "HitEffectRoot";

            CoinEffectRoot = new GameObject();
            CoinEffectRoot.name = "CoinEffectRoot";


            TapEffectRoot = new GameObject();
            TapEffectRoot.name = "TapEffectRoot";
   
   //         Creat Effect Pool

            for (int i = 0;i < 50;i ++)
            {
                //        Coin Show Effect
                GameObject Effect = GameObject.Instantiate(Resources.Load("CoinShow")) as GameObject;
                // Each pass adds one entry to each of the five pools, so 50 passes create 250
                // inactive effects.
                CoinShowEffectList.Add(Effect);
                Effect.transform.SetParent(CoinShowEffectRoot.transform);
                Effect.transform.localPosition = Vector3.zero;
                Effect.transform.localRotation = Quaternion.Euler(Vector3.zero);
                Effect.SetActive(false);
    //              Grass Effect

                Effect = UnityExtensions.LoadRes("EffectRoot");
                GrassEffectList.Add(Effect);
                Effect.transform.SetParent(GrassEffectRoot.transform);
                Effect.transform.localPosition = Vector3.zero;
                Effect.transform.localRotation = Quaternion.Euler(Vector3.zero);
                Effect.SetActive(false);
      //              Hit Effect

                Effect = UnityExtensions.LoadRes("HitCrit");
                HitEffectList.Add(Effect);
                Effect.transform.SetParent(HitEffectRoot.transform);
                Effect.transform.localPosition = Vector3.zero;
                Effect.transform.localRotation = Quaternion.Euler(Vector3.zero);
                Effect.SetActive(false);
        //          Coin Effect

                Effect = UnityExtensions.LoadRes("Coin2");
                CoinEffectList.Add(Effect);
                Effect.transform.SetParent(CoinEffectRoot.transform);
                Effect.transform.localPosition = Vector3.zero;
                Effect.transform.localRotation = Quaternion.Euler(Vector3.zero);
                Effect.SetActive(false);
            //             Tap Effect

                Effect = UnityExtensions.LoadRes("TapEffect");
                TapEffectList.Add(Effect);
                Effect.transform.SetParent(TapEffectRoot.transform);
                Effect.transform.localPosition = Vector3.zero;
                Effect.transform.localRotation = Quaternion.Euler(Vector3.zero);
                Effect.SetActive(false);

            }


            // Update runs only from here on, once every pool and the grid are in place.
            IsCanUpdate = true;

        }

        /// <summary>
        /// 获取主武器速度
        /// </summary>
        public string GetMainShooterSpeed()
        {
            // Returns the shooter's ShootSpeed as a string.
            return MainShooter.ShootSpeed.ToString();
        }

        /// <summary>
        /// 获取草的特效，对象池
        /// </summary>
        public GameObject GetGrassEffect()
        {
            GameObject Effect = null;
            if (GrassEffectList.Count > 0)
            {
                // An effect counts as free when it is inactive in the hierarchy. The first free
                // one in list order is reused.
                Effect = GrassEffectList.Find((obj) => { return !obj.activeInHierarchy; });
            }

            if (Effect == null)
            {
                Effect = UnityExtensions.LoadRes("EffectRoot");
                GrassEffectList.Add(Effect);
                Effect.transform.SetParent(GrassEffectRoot.transform);
                Effect.transform.localPosition = Vector3.zero;
                Effect.transform.localRotation = Quaternion.Euler(Vector3.zero);
            }
            // Turns on the child whose index is the current ground row's effectIndex. The caller
            // activates the effect object and places it.
            Effect.transform.GetChild(TDGroundTable.GetData(DataClassHandler<GameData>.data.GetGroundLv()).effectIndex).gameObject.SetActive(true);
            return Effect;
        }

        /// <summary>
        /// 获取技能3 的特效池
        /// </summary>
        public GameObject GetSkill003GrassEffect()
        {
            GameObject Effect = null;
            if (GrassSkill003RootList.Count > 0)
            {
                // Effects here can be parented under tiles, and they are destroyed with a
                // destroyed Floor. Destroyed entries compare equal to null, so they are skipped,
                // and a new effect is loaded when no live inactive one remains.
                Effect = GrassSkill003RootList.Find((obj) => { return obj != null &&!obj.activeInHierarchy; });
            }

            if (Effect == null)
            {
                Effect = UnityExtensions.LoadRes("Skill003GrassEffect");
                GrassSkill003RootList.Add(Effect);
                Effect.transform.SetParent(GrassSkill003Root.transform);
                Effect.transform.localPosition = Vector3.zero;
                Effect.transform.localRotation = Quaternion.Euler(Vector3.zero);
            }
            return Effect;
        }

        /// <summary>
        /// 获取金币增加特效，对象池
        /// </summary>
        public GameObject GetCoinShowEffect()
        {
            GameObject Effect = null;
            if (CoinShowEffectList.Count > 0)
            {
                // The coin pop-up pool works like the grass pool: the first inactive entry is
                // reused, otherwise a new one is loaded from Resources.
                Effect = CoinShowEffectList.Find((obj) => { return !obj.activeInHierarchy; });
            }

            if (Effect == null)
            {
                Effect = GameObject.Instantiate(Resources.Load("CoinShow")) as GameObject;
                CoinShowEffectList.Add(Effect);
                Effect.transform.SetParent(CoinShowEffectRoot.transform);
                Effect.transform.localPosition = Vector3.zero;
                Effect.transform.localRotation = Quaternion.Euler(Vector3.zero);
            }
            return Effect;
        }

        /// <summary>
        /// 判断目前的草堆是否超过总共数量的80%，超过不创建
        /// </summary>
        public bool IsOverEightyPerCent()
        {
            bool flag = false;
            if(GrassRoot != null)
            {
                // The threshold is 25 × 25 × 0.8 = 500 children, so a grid of 625 tiles counts as
                // over until more than 125 of them leave GrassRoot. A placed box also counts as a
                // child. The result is false while GrassRoot is null.
                if (GrassRoot.transform.childCount >= (25 * 25 * 0.8f))
                {
                    flag = true;
                }
            } 
            return flag;
        }

        /// <summary>
        /// 获取暴击特效，对象池
        /// </summary>
        public GameObject GetHitEffect()
        {
            GameObject Effect = null;
            if (HitEffectList.Count > 0)
            {
                // Crit hit effects reuse the first inactive pool entry or load a new one.
                Effect = HitEffectList.Find((obj) => { return !obj.activeInHierarchy; });
            }

            if (Effect == null)
            {
                Effect = UnityExtensions.LoadRes("HitCrit");
                HitEffectList.Add(Effect);
                Effect.transform.SetParent(HitEffectRoot.transform);
                Effect.transform.localPosition = Vector3.zero;
                Effect.transform.localRotation = Quaternion.Euler(Vector3.zero);
            }
            return Effect;
        }

        /// <summary>
        /// 获取金币增加特效，对象池
        /// </summary>
        public GameObject GetCoinEffect()
        {
            GameObject Effect = null;
            if (CoinEffectList.Count > 0)
            {
                // Coin fly effects reuse the first inactive pool entry or load a new one.
                Effect = CoinEffectList.Find((obj) => { return !obj.activeInHierarchy; });
            }

            if (Effect == null)
            {
                Effect = UnityExtensions.LoadRes("Coin2");
                CoinEffectList.Add(Effect);
                Effect.transform.SetParent(CoinEffectRoot.transform);
                Effect.transform.localPosition = Vector3.zero;
                Effect.transform.localRotation = Quaternion.Euler(Vector3.zero);
            }
            return Effect;
        }

        //计算每个金币的基础值
        public BigInteger GetBaseCoin()
        {
            // Builds a coin value from five table values at the current levels, evaluated left to
            // right. For example, base 2 × grass 3 × auto 10 = 60, then ÷ ground strength 5 = 12,
            // then × garden 1 = 12. GetBox multiplies this value by its box reward.
            Qarth.BigInteger baseValue = new Qarth.BigInteger(TDGroundTable.GetData(DataClassHandler<GameData>.data.GetGroundLv()).baseValue);
            Qarth.BigInteger grassValue = new Qarth.BigInteger(TDValueTable.GetData(DataClassHandler<GameData>.data.grassvalueData.GrassValueLv).value);
            Qarth.BigInteger autoStrength = new Qarth.BigInteger(TDAutoStrengthTable.GetData(DataClassHandler<GameData>.data.fireAutomaticData.FireAutoLv).strength);
            Qarth.BigInteger groundStrength = new Qarth.BigInteger(TDGroundTable.GetData(DataClassHandler<GameData>.data.GetGroundLv()).strength);
            Qarth.BigInteger gardenValue = new Qarth.BigInteger(TDGardenTable.GetData(DataClassHandler<GameData>.data.gardenData.GardenLevel).value);
            return baseValue * grassValue * autoStrength / groundStrength * gardenValue;
        }

        /// <summary>
        /// 更换草地及相关
        /// </summary>
        public void ChangeGrass(int id)
        {
            // Calls Init on the mower before the rebuild. Its Start call comes only after the new
            // floor has risen.
            if (LawnMower != null)
            {
                LawnMower.Init();
            }

            // Destroys this floor's material instances first, then the floor and the cut tiles, so
            // the old GrassRoot goes with Floor.
            foreach (Material mat in Floor.transform.GetChild(1).gameObject.GetComponent<Renderer>().materials)
                UnityEngine.Object.Destroy(mat);
            DestroyObj(Floor);
            DestroyObj(DeathGrass);

            Floor = UnityExtensions.LoadRes("floor_new");
            // The floor gets its transform at E but then drops to S, three units lower. The
            // ProcessFunction below lifts it from S to E.
            Vector3 S = new Vector3(0, -4.5f, 0);
            Vector3 E = new Vector3(0, -1.5f, 0);
            Floor.transform.localPosition = E;
            Floor.transform.localRotation = Quaternion.Euler(new Vector3(0, -45, 0));
            Floor.transform.localScale = new Vector3(9, 3, 9);
            Floor.transform.localPosition = S;

            // Uses FloorTexName as it stands; unlike ChangeFloor, this method does not reload it
            // from the ground table.
            Texture FloorTex = UnityExtensions.LoadTextureRes(FloorTexName);
            Material FloorMat = new Material(Shader.Find("Standard"));
            Floor.transform.GetChild(1).gameObject.GetComponent<Renderer>().materials[0].SetTexture("_MainTex", FloorTex);
            UnityEngine.Object.Destroy(FloorMat);
            // Builds the new grid under the new floor before it starts rising, so the grass rises
            // with it.
            CreatGrass(true);

            // The first callback receives t and lerps the floor from S to E. The second runs at
            // the end, restarts the mower and turns Update back on.
            new ProcessFunction(0f, 0f, 1f, 1f, (float t) =>
            {
                Floor.transform.localPosition = Vector3.Lerp(S, E, t);
            }, () =>
            {
                if (LawnMower != null)
                {
                    LawnMower.Start();
                }

                IsCanUpdate = true;
            });
        }

        public void ChangeFloor(int Floorid)
        {
            // Resets the saved mission count through InitCurMissionNum, so the mission row loaded
            // next starts the floor over.
            DataClassHandler<GameData>.data.InitCurMissionNum();

            this.TDMission = TDMissionTable.GetData(DataClassHandler<GameData>.data.GetCurMissionNum() + 1);

            if (LawnMower != null)
            {
                LawnMower.Init();
            }

            CurGrassStrength = new Qarth.BigInteger(TDGroundTable.GetData(DataClassHandler<GameData>.data.GetGroundLv()).strength);

            FloorTexName = TDGroundTable.GetData(DataClassHandler<GameData>.data.GetGroundLv()).ground;

            string GrassID = TDGroundTable.GetData(DataClassHandler<GameData>.data.GetGroundLv()).grassID;

            //技能动画加倍时变大的草
            for (int i = 0; i < GrassSkill003RootList.Count; i++)
            {
                if (GrassSkill003RootList[i] == null)
                {
                    GrassSkill003RootList.RemoveAt(i--);
                }
                else
                {
                    GrassSkill003RootList[i].SetActive(false);
                    GrassSkill003RootList[i].transform.SetParent(GrassSkill003Root.transform);
                }
            }

            // Destroys the old floor's material instances before destroying the floor and the cut
            // tiles.
            foreach (Material mat in Floor.transform.GetChild(1).gameObject.GetComponent<Renderer>().materials)
                UnityEngine.Object.Destroy(mat);
            DestroyObj(Floor);
            DestroyObj(DeathGrass);

            Floor = UnityExtensions.LoadRes("floor_new");
            Vector3 S = new Vector3(0, -4.5f, 0);
            Vector3 E = new Vector3(0, -1.5f, 0);
            // Same start and end points as the other rebuilds: the floor drops to y = -4.5 and
            // then rises to -1.5 over the process below.
            Floor.transform.localPosition = E;
            Floor.transform.localRotation = Quaternion.Euler(new Vector3(0, -45, 0));
            Floor.transform.localScale = new Vector3(9, 3, 9);
            Floor.transform.localPosition = S;

            // The texture comes from FloorTexName, which was refreshed from the ground row a few
            // steps above.
            Texture FloorTex = UnityExtensions.LoadTextureRes(FloorTexName);

            if(FloorTex == null)
            {
                Log.e("FloorTex == null");
            }

            Shader shader = Shader.Find("Standard");

            if (shader == null)
            {
                Log.e("standard == null");
            }

            Material FloorMat = new Material(shader);

            if (FloorMat == null)
            {
                Log.e("FloorMat == null");
            }

            Floor.transform.GetChild(1).gameObject.GetComponent<Renderer>().materials[0].SetTexture("_MainTex", FloorTex);
            UnityEngine.Object.Destroy(FloorMat);

            // The new grid is built with the Skill003 effect option on.
            CreatGrass(true);

            new ProcessFunction(0f, 0f, 1f, 1f, (float t) =>
            {
                Floor.transform.localPosition = Vector3.Lerp(S, E, t);
            }, () =>
            {
                if (LawnMower != null)
                {
                    LawnMower.Start();
                }

                IsCanUpdate = true;

                //没有草机人时弹出二层开启框
                if ((TDMission.id == 2 && DataClassHandler<GameData>.data.GetGroundLv() == 1 && LawnMower == null)
                    || (DataClassHandler<GameData>.data.GetGroundLv()>1 && LawnMower == null))
                {
                    IsCanUpdate = false;
                    TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.Floor2CreatPanel);
                }
            });
        }

        /// <summary>
        /// 获取点击特效，对象池
        /// </summary>
        public GameObject GetTapEffect()
        {
            GameObject Effect = null;
            if (TapEffectList.Count > 0)
            {
                // Tap effects reuse the first inactive pool entry or load a new one.
                Effect = TapEffectList.Find((obj) => { return !obj.activeInHierarchy; });
            }

            if (Effect == null)
            {
                Effect = UnityExtensions.LoadRes("TapEffect");
                TapEffectList.Add(Effect);
                Effect.transform.SetParent(TapEffectRoot.transform);
                Effect.transform.localPosition = Vector3.zero;
                Effect.transform.localRotation = Quaternion.Euler(Vector3.zero);
            }
            return Effect;
        }

        /// <summary>
        /// 进入到宝箱界面
        /// </summary>
        public void BaoXiangPF()
        {

            // Advances each active skill counter the same way a normal level end does. Opening the
            // box screen therefore counts toward ending Skill002.
            if (Skill001ExcuteCount >= 0)
                Skill001ExcuteCount++;
            if (Skill002ExcuteCount >= 0)
                Skill002ExcuteCount++;
            if (Skill003ExcuteCount >= 0)
                Skill003ExcuteCount++;

            TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.BoxShowPanel);

            // Records achievement 0, the same value NormalPF adds for a normal level end.
            DataClassHandler<GameData>.data.myAchievementData.AddValue(0);
        }

        //开启宝箱界面中开启宝箱执行 二次确认界面中开启宝箱执行
        public void GetBox()
        {
            // Returns at once while a fly-out is running, so repeat hits neither raise BoxCount
            // nor grant a second reward.
            if (IsBoxing)
            {
                return;
            }
            IsBoxing = true;
            BoxCount++;
            //缓慢移入math之中 且逐渐消失      
            BoxModel.transform.SetParent(null);
            // The box is detached from GrassRoot first, so it leaves the grid's child count and
            // survives a floor rebuild. It then flies to a fixed point and shrinks over the
            // process below.
            Vector3 S = BoxModel.transform.position;
            Vector3 E = new Vector3(-1.35f, 6.43f, -9.49f);
            Vector3 SS = BoxModel.transform.localScale;
            Vector3 EE = new Vector3(0.02f, 0.03f, 0.02f);
            new ProcessFunction(0f, 0f, 1f, 0.3f, (float t) =>
            {
                // The box can be destroyed during the flight, so each step and the end check for
                // null.
                if (BoxModel != null)
                {
                    BoxModel.transform.position = Vector3.Lerp(S, E, t);
                    BoxModel.transform.localScale = Vector3.Lerp(SS, EE, t);
                }
            }, () =>
            {
                if (BoxModel != null)
                {
                    DestroyObj(BoxModel);
                }

                // The reward is GetBaseCoin() × 25 × the box table's multiple at BoxValueIndex,
                // stored as a string. A base of 12 and a multiple of 2 give "600".
                string reward = (GetBaseCoin() * 25 * TDBoxValueTable.GetData(BoxValueIndex).multiple).ToString();

                DataClassHandler<GameData>.data.AddBoxCountList(reward);
                // The guard is cleared only after the reward is stored.
                IsBoxing = false;
            });
        }


        /// <summary>
        /// 普通怪兽死亡 关卡处理
        /// </summary>
        public void NormalPF(function Func = null)
        {
            // On a boss level, all skills stop and the PrimePanel opens instead of the mission
            // advancing. On a normal level the mission and achievement advance, and so do the
            // active skill counters.
            if(IsBossLevel == true)
            {
                StopSkill();

                TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.PrimePanel);
            }
            else
            {
                PlayerInfoMgr.AddMissionNumber();

                DataClassHandler<GameData>.data.myAchievementData.AddValue(0);
                if (Skill001ExcuteCount >= 0)
                    Skill001ExcuteCount++;
                if (Skill002ExcuteCount >= 0)
                    Skill002ExcuteCount++;
                if (Skill003ExcuteCount >= 0)
                    Skill003ExcuteCount++;
            }

            //技能动画加倍时变大的草
            for (int i = 0; i < GrassSkill003RootList.Count; i++)
            {
                // Skill003 effects still attached to tiles are moved back under the pool root and
                // hidden, so the floor destruction below doesn't take them with it.
                if (GrassSkill003RootList[i] != null)
                {
                    if (GrassSkill003RootList[i].transform.parent != GrassSkill003Root.transform)
                    {
                        GrassSkill003RootList[i].transform.SetParent(GrassSkill003Root.transform);
                        GrassSkill003RootList[i].SetActive(false);
                    }
                }
            }
            // Rebuilds the list from the pool root's children. Destroyed entries drop out, and so
            // does any effect that is not currently under the root.
            GrassSkill003RootList = new List<GameObject>();
            for (int i = 0; i < GrassSkill003Root.transform.childCount; i++)
            {
                GrassSkill003RootList.Add(GrassSkill003Root.transform.GetChild(i).gameObject);
            }

            // The old floor's material instances, the floor and the cut tiles are destroyed before
            // the new floor loads.
            foreach (Material mat in Floor.transform.GetChild(1).gameObject.GetComponent<Renderer>().materials)
                UnityEngine.Object.Destroy(mat);
            DestroyObj(Floor);
            DestroyObj(DeathGrass);

            Floor = UnityExtensions.LoadRes("floor_new");
            Vector3 S = new Vector3(0, -4.5f, 0);
            Vector3 E = new Vector3(0, -1.5f, 0);
            // Like the other rebuilds, the floor's final start point is S, and the process below
            // lifts it to E.
            Floor.transform.localPosition = E;
            Floor.transform.localRotation = Quaternion.Euler(new Vector3(0, -45, 0));
            Floor.transform.localScale = new Vector3(9, 3, 9);
            Floor.transform.localPosition = S;

            Texture FloorTex = UnityExtensions.LoadTextureRes(FloorTexName);

            if (FloorTex == null)
            {
                Log.e("FloorTex == null");
            }

            Shader shader = Shader.Find("Standard");

            if (shader == null)
            {
                Log.e("standard == null");
            }

            Material FloorMat = new Material(shader);

            if (FloorMat == null)
            {
                Log.e("FloorMat == null");
            }

            Floor.transform.GetChild(1).gameObject.GetComponent<Renderer>().materials[0].SetTexture("_MainTex", FloorTex);
            UnityEngine.Object.Destroy(FloorMat);

            // The new grid uses the current IsBossLevel, so a boss level gets the "_Boss" grass
            // model.
            CreatGrass(true);

            new ProcessFunction(0f, 0f, 1f, 1f, (float t) =>
            {
                Floor.transform.localPosition = Vector3.Lerp(S, E, t);
            }, () =>
            {
                // Counts the new ground once the floor has finished rising.
                DataClassHandler<GameData>.data.AddGroundNum();
                // The mower is reset and restarted only while no skill is running; each skill
                // restarts it when it ends.
                if (LawnMower != null && SkillExcute == false && Skill1 == 0 && Skill2 == 0)
                {
                    LawnMower.Init();
                    LawnMower.Start();
                }
                // Callers must pass Func whenever IsBossLevel is true, as the boss branch of
                // UpGround2Creat does. On boss levels Update stays off, and Func drives the round.
                if (IsBossLevel== true)
                {
                    Func();
                }
                else
                {
                    // On a normal level Update resumes, unless the second-layer prompt below
                    // pauses it again.
                    IsCanUpdate = true;
                    //没有草机人时弹出二层开启框
                    if ((TDMission.id == 2 && DataClassHandler<GameData>.data.GetGroundLv() == 1 && LawnMower == null)
                        || (DataClassHandler<GameData>.data.GetGroundLv() > 1 && LawnMower == null))
                    {
                        IsCanUpdate = false;
                        TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.Floor2CreatPanel);
                    }
                }
            });
        }

        /// <summary>
        ///  （包含了地毯等奖励体验、普通）晋升到二层
        ///  加倍关需要=》直接的二层 积分和宝箱重置 贱进贱出（boss关卡前后重置）
        /// </summary>
        public void UpGround2Creat(bool flag = false)
        {
            // Without the flag, a call while Update is paused does nothing. This keeps Update's
            // check from firing twice for one cleared grid. The Skill002 sweep end and the boss
            // round end pass true to advance anyway.
            if (!flag && !IsCanUpdate)
            {
                return;
            }

            // Pauses Update until the rebuilt floor's callback enables it again.
            IsCanUpdate = false;

            //--加倍关卡
            //提示界面 晋升到二层

            int CurFloor = DataClassHandler<GameData>.data.BoxData.GetCurFloor();

            // Reaching floor 2 unlocks manual fire if it was still locked.
            if(CurFloor == 2 && DataClassHandler<GameData>.data.fireManualData.IsUnlock == false)
            {
                DataClassHandler<GameData>.data.fireManualData.SetUnlock();
            }

            //改变状态
            if (isChangeBossLevel == true)
            {
                // IsBossLevel is set before NormalPF runs, so NormalPF takes its boss branch. That
                // branch stops the skills, opens the PrimePanel, builds "_Boss" grass and then
                // calls the callback below.
                IsBossLevel = true;

                NormalPF(()=> {
                    IsCanUpdate = false;

                    // The floor count goes up once when the boss round starts.
                    DataClassHandler<GameData>.data.BoxData.AddFloor();

                    // While Update is paused, this process drives the shooter (with the boss flag)
                    // and the mower on each step.
                    BossPF = new ProcessFunction(0, 0, 1, 15.5f, (float a) => {
                        IsBossLevel = true;

                        MainShooter.UpdateCheck(IsBossLevel);

                        if (LawnMower != null)
                        {
                            LawnMower.UpdateCheck();
                        }

                        // An empty grid ends the round early. The forced UpGround2Creat call then
                        // finds isChangeBossLevel false and IsBossLevel true, clears IsBossLevel
                        // and advances as a normal level. After that it closes the PrimePanel,
                        // stops this process and offers the rating prompt.
                        if (GrassRoot.transform.childCount <= 0)
                        {
                            isChangeBossLevel = false;

                            // The boss round count is reset before the forced advance. When the
                            // floor is above 1, that advance adds one again, leaving the count at
                            // 1.
                            DataClassHandler<GameData>.data.SetBossRoundCount(0);

                            UpGround2Creat(true);

                            PrimePanel primePanel = TMonoSingleton<UIMgr>.S.FindPanel(UIID.PrimePanel) as PrimePanel;

                            if (primePanel != null)
                            {
                                TMonoSingleton<UIMgr>.S.ClosePanelAsUIID(UIID.PrimePanel);
                            }

                            // Stops and clears the boss process so its steps don't run against the
                            // next grid.
                            BossPF.StopUpdatef();
                            BossPF = null;

                            StarGuide();
                        }

                    }, () => {
                        // When the round runs out before the grid is cleared, the count is reset
                        // and the same forced advance runs. This path does not close the
                        // PrimePanel.
                        DataClassHandler<GameData>.data.SetBossRoundCount(0);

                        isChangeBossLevel = false;

                        UpGround2Creat(true);

                        StarGuide();
                    });
                });
            }
            else {
                // Leaving a boss level clears both boss flags and keeps the floor count, which the
                // boss start already raised. A normal advance adds one floor instead.
                if (IsBossLevel == true)
                {
                    IsBossLevel = false;

                    isChangeBossLevel = false;
                }
                else
                {
                    //进入宝箱进入关卡层数改变
                    DataClassHandler<GameData>.data.BoxData.AddFloor();
                }

                // No callback is passed here, because IsBossLevel is false by now and NormalPF
                // takes its normal path.
                NormalPF();
                
                // CurFloor was read before AddFloor, so the boss round count goes up only when the
                // floor read at the start was above 1.
                if(CurFloor > 1)
                {
                DataClassHandler<GameData>.data.SetBossRoundCount(DataClassHandler<GameData>.data.GetBossRoundCount()+1);
                }
            }
   
            // Listeners hear of every advance, both the boss start and a normal advance.
            TSingleton<EventSystem>.S.Send(EventID.OnUpGround2Creat);
        }


        /// <summary>
        /// 设置草机人图片
        /// </summary>
        public void SetCarTexture(int ID)
        {
            // Does nothing while there is no mower.
            if (LawnMower != null)
            {
                LawnMower.SetTexture(ID);
            }
        }

        /// <summary>
        /// 提示升级伤害属性
        /// </summary>
        public void TipToLevelUp2Atr()
        {
            // LastAtrCheckTime holds a time five seconds in the future, so this check passes again
            // only after that time. Its first value is 0, so the first call shows the message as
            // soon as Time.time is above 0.
            if (Time.time - LastAtrCheckTime > 0)
            {
                TSingleton<FloatMessage>.S.ShowMsg("You must upgrade the attribute - 'Tap Power'");
                LastAtrCheckTime = Time.time + 5;
                GamingPanel.ShowTapPowerTips();
                // The callback hides the tips only if they are visible, and clears itself only
                // then.
                CheckTapPowerFunc = () => {
                    if (GamingPanel.TapPowerTips.gameObject.activeInHierarchy)
                    {
                        GamingPanel.HideTapPowerTips();
                        CheckTapPowerFunc = null;
                    }
                };
            }
        }

        /// <summary>
        /// 2楼的草机人解锁
        /// </summary>
        public void Check2FloorCreat()
        {
            // Creates the mower at the same pose InitMgr uses and unlocks automatic fire. It then
            // turns Update back on after the second-layer prompt paused it.
            LawnMower = new Car("LawnMower_001", 1f, new Vector3(-6.479f, 0f, -0.879f), new Vector3(0, 45, 0));

            if (DataClassHandler<GameData>.data.fireAutomaticData.IsUnlock == false)
            {
                DataClassHandler<GameData>.data.fireAutomaticData.SetUnlock();
            }
            IsCanUpdate = true;
        }

        /// <summary>
        /// 不开局生成草堆
        /// </summary>
        public void CreatGrass(bool flag = false)
        {
            // Skin level 3 gives SkinAdd = 3 × 0.1 + 1 = 1.3.
            SkinAdd = DataClassHandler<GameData>.data.skinData.GetSkinLvlData(DataClassHandler<GameData>.data.skinData.usingId).lvl * 0.1f + 1;

            if (GamingPanel != null)
            {
                GamingPanel.SetAddGold(TDGroundTable.GetData(DataClassHandler<GameData>.data.GetGroundLv()).dsc);
            }

            this.TDMission = TDMissionTable.GetData(DataClassHandler<GameData>.data.GetCurMissionNum() + 1);

            // The first mission on the first ground row unlocks all three skills and the first
            // attribute.
            if (TDMission.id == 1 && TDGroundTable.GetData(DataClassHandler<GameData>.data.GetGroundLv()).iD == 1)
            {
                DataClassHandler<GameData>.data.GetSkillDataList()[2].SetIsUnlock();
                DataClassHandler<GameData>.data.GetSkillDataList()[1].SetIsUnlock();
                DataClassHandler<GameData>.data.GetSkillDataList()[0].SetIsUnlock();
                DataClassHandler<GameData>.data.GetAttributeDataList()[0].SetIsUnlock();
            }

            // The shooter's automatic fire is reset for each new grid.
            MainShooter.InitAutoShooter();

            CutVideo = TDGroundTable.GetData(DataClassHandler<GameData>.data.GetGroundLv()).videoIndex;

            if(CutVideo == null)
            {
                Log.e("CutVideo == null");
            }

            // The analytics event is sent only for the mission ids in MissionPointCheck.
            if (MissionPointCheck.Contains(TDMission.id))
                TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("MissionNum", TDMission.id.ToString());

            GrassModelID = TDGroundTable.GetData(DataClassHandler<GameData>.data.GetGroundLv()).grassID;

            // Boss levels load the ground's grass model with the "_Boss" suffix.
            if (IsBossLevel)
            {
                GrassModelID = GrassModelID + "_Boss";
            }

            if (GrassModelID == null)
            {
                Log.e("GrassModelID == null");
            }

            Count = 0;
            // A new root is created on every call. The caller destroys the old one together with
            // the old Floor.
            GrassRoot = new GameObject();
            GrassRoot.name = "GrassRoot";

            // The root turns 135 degrees inside a floor that is itself turned -45 degrees, and it
            // takes a flat scale.
            GrassRoot.transform.localRotation = Quaternion.Euler(0, 135, 0);
            GrassRoot.transform.SetParent(Floor.transform);
            GrassRoot.transform.localScale = new Vector3(0.108f, 0.3f, 0.108f);

            int size = this.TDMission.size;
            // Size 17 gives a spacing of 0.5, and each step above 17 shrinks it by 0.0176, so size
            // 22 gives 0.412. The grid stays 25 × 25 at any size; only the spacing changes.
            float grassSpacing = 0.5f - (size - 17) * 0.0176f;
            GrassRoot.transform.localPosition = new Vector3(0.46f, 0.5f, 0.46f);

            Vector2 result = new Vector2();
            // A box spawns once the upcoming mission number reaches NextBoxCount. The next spawn
            // is then set 3 to 5 missions ahead.
            if (DataClassHandler<GameData>.data.GetCurMissionNum() + 1 >= NextBoxCount)
            {
                NextBoxCount = DataClassHandler<GameData>.data.GetCurMissionNum() + 1 + UnityEngine.Random.Range(3, 6);
                //在格子中生成宝箱 获取随机生成的格子序列 生成BOX
                result = new Vector2(UnityEngine.Random.Range(1, 26), UnityEngine.Random.Range(1, 26));

                //随机掉落点中不刷新
                BoxModel = UnityExtensions.LoadRes("BoxModel");
                // Both coordinates come from Random.Range(1, 26), which gives whole numbers from 1
                // to 25. With spacing 0.5, cell (4, 10) puts the box at local (2, 0, 5), among the
                // tiles at indices 0 to 24.
                if ((int)result.x != 0 && (int)result.y != 0)
                {
                    if (BoxModel == null)
                    {
                        Log.e("BoxModel");
                    }

                    if (GrassRoot == null)
                    {
                        Log.e("GrassRoot");
                    }

                    // As a child of GrassRoot the box counts toward the grid's child count. It
                    // leaves only when GetBox detaches it.
                    BoxModel.transform.SetParent(GrassRoot.transform);
                    BoxModel.transform.localPosition = new Vector3(result.x * grassSpacing, 0, result.y * grassSpacing);
                    BoxModel.transform.localScale = Vector3.one * 0.8f;
                    BoxModel.transform.localRotation = Quaternion.Euler(new Vector3(0, 45, 0));
                }
            }

            // Counts tiles from 1, so every 20th tile gets a Skill003 effect: 31 of the 625. This
            // needs the flag and either a boss level or a stored Skill003 duration above zero.
            int grassCount = 0;
            for (int i = 0; i < 25; i++)    //横向 x
            {
                for (int j = 0; j < 25; j++)    //纵向 z
                {
                    grassCount++;
                    // Each of the 625 tiles loads its own instance of the grass model.
                    GameObject obj = UnityExtensions.LoadRes(GrassModelID);

                    if (flag && grassCount % 20 == 0 && (IsBossLevel || DataClassHandler<GameData>.data.GetSkill003DurTime() > 0))
                    {
                        GameObject Effect = GetSkill003GrassEffect();
                        Effect.SetActive(true);
                        // The effect is placed above the tile and then parented to its first
                        // child. It then moves with the tile, and the sweep and rebuild code look
                        // for it there.
                        Effect.transform.position = obj.transform.position + Vector3.up * 0.5f;
                        //特效加入存储的父节点 便于技能三释放时 清除这部分的资源
                        Effect.transform.SetParent(obj.transform.GetChild(0));
                    }
                    // The collider footprint matches the spacing, so the Skill002 ray hits tiles
                    // across the grid.
                    obj.GetComponent<BoxCollider>().size = new Vector3(grassSpacing, 2, grassSpacing);
                    obj.transform.SetParent(GrassRoot.transform);
                    // Tile (i, j) sits at i × spacing along x and j × spacing along z in GrassRoot
                    // space.
                    obj.transform.localPosition = new Vector3(i * grassSpacing, 0, j * grassSpacing);
                    obj.transform.localRotation = Quaternion.Euler(0, 0, 0);
                    Count++;
                    // Models other than "Grass" get a random yaw and show one of their first three
                    // children, chosen at random. Every other child is hidden.
                    if (GrassModelID != "Grass")
                    {
                        obj.transform.localRotation = Quaternion.Euler(0, UnityEngine.Random.Range(0, 360), 0);
                        int index = UnityEngine.Random.Range(0, 3);
                        for (int k = 0; k < obj.transform.childCount; k++)
                        {
                            obj.transform.GetChild(k).gameObject.SetActive(index == k);
                        }
                    }
                }
            }

            // A new holder for cut tiles; the previous one was destroyed by the caller's rebuild.
            DeathGrass = new GameObject();
            DeathGrass.name = "DeathGrass";
        }

        /// <summary>
        /// 更换武器
        /// </summary>
        public void ChangeWeapen(int ID)
        {
            //更换武器
            MainShooter.ChangeWeapen(ID);
            //播放相应的特效
            GameObject Effect = UnityExtensions.LoadRes("Skill");
            // The weapon change effect plays at the shooter model's position and is destroyed by
            // the callback passed to ProcessFunction with 1.
            Effect.transform.position = MainShooter.m_Model.transform.position;
            new ProcessFunction(1, () => {
                DestroyObj(Effect);
            });
        }

        /// <summary>
        /// 游戏每帧的调用
        /// </summary>
        private void Update()
        {
            // Stays idle while setup, a floor rise, a Skill002 sweep, the boss round or the
            // second-layer prompt has Update paused.
            if (!IsCanUpdate)
            {
                return;
            }

            MainShooter.UpdateCheck(false);
            if (LawnMower != null)
                LawnMower.UpdateCheck();

            // On the first mission of ground id 1, an empty grid advances the level automatically.
            // UpGround2Creat pauses Update, so this fires once per cleared grid.
            if (TDMission.id == 1 && GrassRoot.transform.childCount <= 0 && TDGroundTable.GetData(DataClassHandler<GameData>.data.GetGroundLv()).iD == 1)
            {
                UpGround2Creat();
            }

            //引导教学技能3
            if(TDMission.id >= 8 && DataClassHandler<GameData>.data.GetGroundLv() == 1 && DataClassHandler<GameData>.data.GetSkill003TapTimes() == 0)
            {
                // From mission 8 on ground level 1, the Skill003 tip shows on every frame until
                // Skill003 has been tapped once.
                GamingPanel.ShowSkill003Tips();
            }
            //引导打开转盘
            if (TDMission.id == 3 && DataClassHandler<GameData>.data.GetGroundLv() == 1 && DataClassHandler<GameData>.data.GetWheelTapTimes() == 0)
            {
                // On mission 3 of ground level 1, the wheel panel opens on every frame until the
                // wheel has been tapped once.
                GamingPanel.OpenWeelPanel();
            }           
        }

        /// <summary>
        /// 中断技能处理
        /// </summary>
        public void StopSkill()
        {
            // Stops Skill001 and Skill002, including a running sweep, and restores the shooter to
            // the same values Skill001 restores at its end. Skill003 and its multiplier keep
            // running.
            if (Skill001PF != null)
            {
                Skill001PF.StopUpdatef();
                Skill001PF = null;
            }
            if (Skill002PF != null)
            {
                // Skill002's main process is a per-frame one, so it uses StopKeepUpdate rather
                // than StopUpdatef.
                Skill002PF.StopKeepUpdate();
                Skill002PF = null;
            }
            if (Skill002PFSub != null)
            {
                Skill002PFSub.StopUpdatef();
                Skill002PFSub = null;
            }
            MainShooter.IsAuto = false;
            MainShooter.OutSpeed = false;
            MainShooter.CDTime = 0.2f;
            MainShooter.TapCDTime = 0.1f;
            SkillExcute = false;
            Skill1 = 0;
            Skill2 = 0;
            Skill001ExcuteCount = -1;
            Skill002ExcuteCount = -1;

            if (Lazer != null)
            {
                DestroyObj(Lazer);
            }

            if (Lazer1 != null)
            {
                DestroyObj(Lazer1);
            }

            if (LawnMower != null)
            {
                // Starts the mower again once the skills are stopped.
                LawnMower.Start();
            }

        }

        /// <summary>
        /// 摧毁对象
        /// </summary>
        public void DestroyObj(GameObject obj)
        {
            UnityEngine.Object.Destroy(obj);
        }

        /// <summary>
        /// Boss levels double num before it is used for experience and for coins. The tile is
        /// optional and only places the coin effect.
        /// </summary>
        public void AddCoin(int num, Transform tile = null)
        {
            if (IsBossLevel == true)
            {
                num *= 2;
            }

            //增加暴击计分 切换成加经验，为了升级
            PlayerInfoMgr.AddExp(num);

            // The fly-in coin effect is shown only while a multiplier is active and a hit
            // tile was given. Without a tile, coins are still added.
            if (AddPer != 0 && tile != null)
            {
                //击中金币特效
                GameObject CoinEffect = GetCoinEffect();
                // The effect is detached from its pool root while it shows at the hit tile. After
                // the callback passed to ProcessFunction with 1, it returns to the root inactive.
                CoinEffect.transform.position = tile.position + Vector3.up * 0.5f;
                CoinEffect.transform.SetParent(null);
                CoinEffect.SetActive(true);
                new ProcessFunction(1f, () =>
                {
                    //收到金币飞入的特效
                    CoinEffect.transform.SetParent(CoinEffectRoot.transform);
                    CoinEffect.SetActive(false);
                });
            }

            // A worked case: base 2 × grass 5 × num 3 = 30. With AddPer 2 and SkinAdd 1.3, the
            // multiplier rounds to 3, and with garden value 1 the player gains 90. On a boss level
            // num becomes 6 and the gain is 180.
            Qarth.BigInteger baseValue = new Qarth.BigInteger(TDGroundTable.GetData(DataClassHandler<GameData>.data.GetGroundLv()).baseValue);
            Qarth.BigInteger grassValue = new Qarth.BigInteger(TDValueTable.GetData(DataClassHandler<GameData>.data.grassvalueData.GrassValueLv).value);
            Qarth.BigInteger coins = baseValue * grassValue * num;
            // The multiplier is rounded to a whole number with "f0". For example AddPer 2 plus
            // SkinAdd 1 gives 3. CreatGrass sets SkinAdd from the skin in use for each grid.
            Qarth.BigInteger mult = new Qarth.BigInteger((AddPer + SkinAdd).ToString("f0"));

            Qarth.BigInteger gardenValue = new Qarth.BigInteger(TDGardenTable.GetData(DataClassHandler<GameData>.data.gardenData.GardenLevel).value);
            PlayerInfoMgr.AddCoins(coins * mult * gardenValue);
        }

        /// <summary>
        /// Skil001 启用3s武器攻速增加  对象不变，此时CD为零并且游戏时间加倍
        /// </summary>
        public void Skill001()
        {
            // Records achievement 1 and sends the "Skill" analytics event with "001".
            DataClassHandler<GameData>.data.myAchievementData.AddValue(1);
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("Skill", "001");

            //伴生
            MainShooter.IsAuto = true;
            // Starting the counter at 0 puts it in the active range that NormalPF and BaoXiangPF
            // advance.
            Skill001ExcuteCount = 0;

            if (LawnMower != null)
            {
                LawnMower.Init();
            }

            // Each step keeps the shooter at 0.15 for both cooldowns with OutSpeed on. While
            // Skill002 is running, each step also clears SkillExcute and updates the shooter
            // directly. The end callback sets SkillExcute back to true if Skill002 is still
            // running, then restores the normal rates.
            Skill001PF = new ProcessFunction(0, 0, 1, SkillCDList[0], (float a) => {
                Skill1 = 1;
                MainShooter.CDTime = 0.15f;
                MainShooter.TapCDTime = 0.15f;
                MainShooter.OutSpeed = true;

                if (isSkill003 == true)
                {
                    SkillExcute = false;
                    MainShooter.UpdateCheck(false);
                }
            }, () => {
                MainShooter.IsAuto = false;

                if (isSkill003 == true)
                {
                    SkillExcute = true;
                }

                if (LawnMower != null)
                {
                    LawnMower.Start();
                }

                // The values restored here match the ones StopSkill sets.
                Skill1 = 0;
                MainShooter.CDTime = 0.2f;
                MainShooter.TapCDTime = 0.1f;
                MainShooter.OutSpeed = false;
            });

        }

        /// <summary>
        /// 技能2 清除
        /// </summary>
        public void Skill002()
        {

            // Records achievement 1 when the skill starts.
            DataClassHandler<GameData>.data.myAchievementData.AddValue(1);

            // With Rotation 30, the outer beam sweeps between -63 and 63 degrees of yaw and the
            // inner beam between -30 and 30. Both start at -63.
            float Rotation = 30;
            Lazer = GameObject.Instantiate(Resources.Load("Lazer")) as GameObject;
            Lazer1 = GameObject.Instantiate(Resources.Load("Lazer1")) as GameObject;
            Lazer.transform.localRotation = Quaternion.Euler(0, -Rotation * 2.1f, 0);
            Lazer1.transform.localRotation = Quaternion.Euler(0, -Rotation * 2.1f, 0);
            Skill002ExcuteCount = 0;

            //光柱 起至生成光柱 保持伴生=》减小光柱范围=》10pre to wait =》delay 光柱消失

            int dir = 1;
            // Marks Skill002 as running, so NormalPF doesn't restart the mower between grids.
            SkillExcute = true;

            Skill002PFSub = null;

            if (LawnMower != null)
            {
                LawnMower.Init();
            }

            // This per-frame process runs until it stops itself, once its counter reaches 2 or
            // when StopSkill runs.
            Skill002PF = new ProcessFunction(() => {

                if (Time.time - LastTime >= 1)
                {
                    TMonoSingleton<AudioMgr>.S.PlaySoundShoot("lazerVideo");
                    LastTime = Time.time;
                }

                //冲击波计数
                if (Skill002ExcuteCount == 2)
                {
                    //退出界面摧毁
                    Skill2 = 0;
                    // Each sweep ends in a forced UpGround2Creat, whose NormalPF adds one to the
                    // counter. The skill therefore stops after two cleared grids, destroying both
                    // beams and restarting the mower.
                    isSkill003 = false;
                    SkillExcute = false;
                    Skill002PF.StopKeepUpdate();
                    Skill002ExcuteCount = -1;
                    DestroyObj(Lazer);
                    DestroyObj(Lazer1);
                    if (LawnMower != null)
                    {
                        LawnMower.Start();
                    }
                }
                else
                {
                    // While running, each frame reasserts Skill2 and isSkill003, which Skill001
                    // reads.
                    Skill2 = 1;
                    isSkill003 = true;//判断3技能是否执行
                }


                // A sweep starts only when Update is enabled and no sweep is running. Clearing
                // IsCanUpdate keeps sweeps from overlapping. The rebuilt floor sets it true again,
                // so the next frame starts the next sweep.
                if (IsCanUpdate && Skill002PFSub == null)
                {
                    IsCanUpdate = false;
                    Skill002PFSub = new ProcessFunction(0, 0, 1, 6, (float t) => {

                        //光柱轨迹更新 产生  
                        Vector3 start = Vector3.Lerp(new Vector3(0, -Rotation * 2.1f * dir, 0), new Vector3(0, Rotation * 2.1f * dir, 0), t);
                        Vector3 end = Vector3.Lerp(new Vector3(0, -Rotation * dir, 0), new Vector3(0, Rotation * dir, 0), t);
                        Lazer.transform.localRotation = Quaternion.Euler(start);
                        Lazer1.transform.localRotation = Quaternion.Euler(end);
                        //产生光柱
                        Skill002Ray = new Ray(Lazer1.transform.position, Lazer1.transform.GetChild(0).position);

                        // Only colliders on the Grass or Box layers are returned; all hits along
                        // the ray are handled on the same frame.
                        RaycastHit[] hits = Physics.RaycastAll(Skill002Ray, 20, 1 << LayerMask.NameToLayer("Grass") | 1 << LayerMask.NameToLayer("Box"));

                        for (int i = 0; i < hits.Length; i++)
                        {
                            // Hitting the box starts its fly-out and reward. IsBoxing turns later
                            // hits on the same box into no-ops.
                            if (hits[i].collider.tag == "Box")
                            {
                                GetBox();
                            }

                            // A tile's coin count is its number of children, passed as num to
                            // AddCoin together with the tile for the effect position.
                            AddCoin(hits[i].transform.childCount, hits[i].transform);
                            EffectCoinLimit--;
                            if (EffectCoinLimit <= 0)
                            {
                                EffectCoinLimit = 15;//限定生成的数量
                                var Effect = GetCoinShowEffect();
                                if (Effect != null)
                                {
                                    Effect.SetActive(true);
                                    Vector3 s = hits[i].transform.position + Vector3.up * 0.5f;
                                    Effect.transform.position = s;
                                    Effect.transform.SetParent(null);
                                    // The coin pop-up flies from the tile to this fixed world
                                    // point over the process below.
                                    Vector3 e = new Vector3(-0.38f, 5.82f, -7.55f);
                                    new ProcessFunction(0f, 0f, 1f, 1f, (float c) =>
                                    {
                                        Effect.transform.position = Vector3.Lerp(s, e, c);
                                    }, () =>
                                    {
                                        // The pool finds free entries by list and activity, not by
                                        // parent, so returning this effect under GrassEffectRoot
                                        // still lets GetCoinShowEffect reuse it.
                                        Effect.transform.SetParent(GrassEffectRoot.transform);
                                        Effect.SetActive(false);
                                    });
                                }
                            }


                            // Grass effects are limited the same way as coin pop-ups, but they
                            // reset to 3 instead of 15.
                            EffectCountLimit--;
                            if (EffectCountLimit <= 0)
                            {
                                GameObject Effect = GetGrassEffect();
                                if (Effect != null)
                                {
                                    Effect.SetActive(true);
                                    Effect.transform.position = hits[i].transform.position + Vector3.up * 0.5f;
                                    Effect.transform.SetParent(null);
              
                                    //销毁
                                    new ProcessFunction(1f, () =>
                                    {
                                        // The effect's children are switched off before it is
                                        // pooled again, since GetGrassEffect switches on only the
                                        // child for the current ground.
                                        Effect.transform.SetParent(GrassEffectRoot.transform);
                                        for (int j = 0; j < Effect.transform.childCount; j++)
                                        {
                                            Effect.transform.GetChild(j).gameObject.SetActive(false);
                                        }
                                        Effect.SetActive(false);
                                    });
                                }
                                EffectCountLimit = 3;
                            }

                            // A cut tile hands any Skill003 effect under its last child back to
                            // the pool. It is then hidden and moved under DeathGrass, which lowers
                            // GrassRoot's child count. The inactive tile is not hit again.
                            Transform tile = hits[i].transform;
                            if (tile != null && tile.childCount > 0)
                            {
                                if (tile.GetChild(tile.childCount - 1).childCount > 0)
                                {
                                    tile.GetChild(tile.childCount - 1).GetChild(0).gameObject.SetActive(false);
                                    tile.GetChild(tile.childCount - 1).GetChild(0).SetParent(GrassSkill003Root.transform);
                                    //更改草节点
                                }
                                tile.gameObject.SetActive(false);
                                tile.SetParent(DeathGrass.transform);
                            }
                            else
                            {
                                // Only logs when the hit object has no children.
                                Log.e("hitobj==null");
                            }

                        }
                    }, () => {
                        // At the end of a sweep, Skill003 effects on uncut tiles go back to the
                        // pool before the forced advance destroys the floor. UpGround2Creat(true)
                        // then builds the next grid even though Update is paused.
                        isSkill003 = false;
                        if (GrassRoot != null)
                        {
                            //清空技能3中的特效
                            for (int i = 0; i < GrassRoot.transform.childCount; i++)
                            {
                                if (GrassRoot.transform.GetChild(i).childCount > 0)
                                {
                                    int childCount = GrassRoot.transform.GetChild(i).childCount;
                                    if (GrassRoot.transform.GetChild(i).GetChild(childCount - 1).childCount > 0)
                                    {
                                        GrassRoot.transform.GetChild(i).GetChild(childCount - 1).GetChild(0).gameObject.SetActive(false);
                                        GrassRoot.transform.GetChild(i).GetChild(childCount - 1).GetChild(0).SetParent(GrassSkill003Root.transform);
                                    }
                                }

                            }
                        }
                        UpGround2Creat(true);

                        // Reverses the next sweep's direction; clearing the sub process lets the
                        // next frame start it.
                        dir = -dir;
                        Skill002PFSub = null;
                    });
                }

            }, 0);
        }

        /// <summary>
        /// 技能三 协程 Grass生成方法有所区别 处理一次即可 时间监测渲染先行累加
        /// 增加60倍
        /// </summary>
        public void Skill003(float duration, bool flag = false)
        {
            // A duration of zero or less leaves any running Skill003 untouched.
            if (duration <= 0)
            {
                return;
            }

            // A new call stops the previous Skill003 process before starting another.
            if (Skill003PF != null)
            {
                Skill003PF.StopUpdatef();
            }

            // Without the flag, the floor is rebuilt through ChangeFloor, which also resets the
            // mission count, and achievement 1 is recorded. With the flag, only the multiplier
            // process starts.
            if (flag == false)
            {
                ChangeFloor(DataClassHandler<GameData>.data.GetGroundLv());

                DataClassHandler<GameData>.data.myAchievementData.AddValue(1);
            }

            // Each step holds the multiplier at 2, so AddCoin gets AddPer + SkinAdd rounded, for
            // example 2 + 1 = 3.
            Skill003PF = new ProcessFunction(0f, 0f, 1f, duration, (float f) => {
                Skill3 = 1;
                AddPer = 2;

            }, () => {
                //释放技能3的锄草 
                while (Skill003EffectInUse.Count > 0)
                {
                    // Hides and removes entries from the front until the list is empty.
                    Skill003EffectInUse[0].SetActive(false);
                    Skill003EffectInUse.RemoveAt(0);
                }
                Skill3 = 0;
                UnityEngine.Object.Destroy(Skill003Root);
                Skill002Effect.SetActive(false);
                // Drops the multiplier back to 0, which also stops the coin fly effect in AddCoin.
                AddPer = 0;
            });
        }

        /// <summary>
        /// 初始化子弹数量
        /// </summary>
        /// <param name="time"></param>
        public void InitShooterCount(int time)
        {
            // Adds one shot for each 0.7 seconds of the given time and caps the total at
            // MaxShooterCount. For example, 200 stored plus 7 seconds gives 200 + 10 = 210, while
            // 200 plus 70 seconds is capped at 250.
            var lastCount = DataClassHandler<GameData>.data.CurShooterCount;
            lastCount += (int)(time / 0.7f);

            if (lastCount >= MaxShooterCount)
            {  
                lastCount = MaxShooterCount;
            }

            // Gives the shooter the capped count and saves it.
            MainShooter.LastCount = lastCount;
            DataClassHandler<GameData>.data.SetShooterCount(lastCount);
        }

        /// <summary>
        ///  pop a star guide
        /// </summary>
        public void StarGuide()
        {
            // Runs once only, while the app is online: the flag is saved even when the channel
            // asks for no review.
            if (DataClassHandler<GameData>.data.GetIsStarGrade() == 0 && TSingleton<ConfigMgr>.S.isAppOnline == true)
            {
                // The review request is made only for the three channel names listed here.
                string channel = WeSdkConfigUtil.GetChannel();
                if (channel == "oppo" || channel == "vivo" || channel == "xiaomi")
                {
                    TMonoSingleton<RateMgr>.S.RequestReview();
                }

                DataClassHandler<GameData>.data.SetIsStarGrade();
            }
        }

        /// <summary>
        /// 进入花园系统界面
        /// </summary>
        public void EnterGardenSystem()
        {
            // Saves the camera rotation before subscribing to swipes, so ExitGardenSystem can undo
            // any swipe rotation. Each enter needs a matching exit, or the swipe handler is
            // subscribed twice.
            cameraQua = Camera.transform.rotation;

            EasyTouch.On_Swipe += On_Swipe;

            Camera.transform.localPosition = new Vector3(-141f, 7.13f, -12.1f);

            for (int i = 0; i < GardenObj.transform.childCount; i++)
            {
                // A garden at level 2 shows children 0, 1 and 2 and hides the rest.
                GardenObj.transform.GetChild(i).gameObject.SetActive(DataClassHandler<GameData>.data.gardenData.GardenLevel >= i);
            }
        }

        /// <summary>
        /// 升级花园系统界面
        /// </summary>
        public void UpdateGardenSystem()
        {
            // Takes the child at the current garden level, so the level has to be raised first and
            // must be below the child count. The child starts at local y = 1 and bounces down to
            // its own height over 0.8 seconds.
            Transform TF = GardenObj.transform.GetChild(DataClassHandler<GameData>.data.gardenData.GardenLevel);

            Vector3 pos = TF.localPosition;
            //开始位置
            TF.localPosition = new Vector3(pos.x, 1, pos.z);
            TF.gameObject.SetActive(true);
            TF.DOLocalMoveY(pos.y, 0.8f).SetEase(Ease.OutBounce);
        }
        /// <summary>
        /// 退出花园系统界面
        /// </summary>
        public void ExitGardenSystem()
        {
            // Restores the saved rotation, unsubscribes swipes and returns the camera to x = 0.
            Camera.transform.rotation = cameraQua;

            EasyTouch.On_Swipe -= On_Swipe;

            Camera.transform.localPosition = new Vector3(0f, 7.13f, -12.1f);
        }

        /// <summary>
        /// The swipe's horizontal delta is stored as vec.y. A leftward swipe turns the camera at 50
        /// degrees per second to the positive side until its signed yaw reaches 13. A rightward
        /// swipe turns it the other way until -13.
        /// </summary>
        private void On_Swipe(Gesture ges)
        {
            //手指滑动方向
            Vector3 vec = new Vector3(ges.deltaPosition.y, ges.deltaPosition.x, 0);

            if (vec.y < 0)
            {
                //向右方偏转
                if (CheckAngle(Camera.transform.localEulerAngles.y) >= 13)
                {
                         return;
                }
                Camera.transform.Rotate(Vector3.up * Time.deltaTime * 50, Space.World);
            }
            else if (vec.y > 0)
            {
                //向左方偏转
                if (CheckAngle(Camera.transform.localEulerAngles.y) <= -13)
                {
                        return;
                }
                Camera.transform.Rotate(Vector3.down * Time.deltaTime * 50, Space.World);
            }
        }

        /// <summary>
        /// Maps a 0 to 360 angle to a signed one: 350 gives 170, which is positive, so the result
        /// is -10. An angle of 10 gives -170, so the result is 10, and 180 stays 180.
        /// </summary>
        public float CheckAngle(float value)
        {
            float angle = value - 180;

            if (angle > 0)
            {
                return angle - 180;
            }

            if(value == 0)
            {
                return 0;
            }

            return angle + 180;
        }


        /// <summary>
        /// 是否可以免费升级
        /// </summary>
        public bool IsCanFreeLevelUp
        {
            // False from FreeLevelUpDown until its countdown ends.
            get
            {
                return isCanFreeLevelUp;
            }
        }
        /// <summary>
        /// 开始倒计时
        /// </summary>
        public void FreeLevelUpDown()
        {
            // Starts the countdown coroutine by name. Calling it again before the countdown ends
            // starts a second coroutine on the same sumTime, so the count falls twice as fast.
            isCanFreeLevelUp = false;
            StartCoroutine("startLevelUpCountDown");
        }

        /// <summary>
        /// 启动倒计时
        /// </summary>
        /// <returns></returns>
        private IEnumerator startLevelUpCountDown()
        {
            // Decrements before waiting. From 90 it waits at 89 down to 1, about 89 seconds, then
            // resets to 90 and allows a free level-up again.
            while (sumTime >= 0)
            {
                sumTime--;
                if (sumTime <= 0)
                {
                    sumTime = 90;
                    isCanFreeLevelUp = true;
                    yield break;
                }
                else if (sumTime > 0)
                {
                    yield return new WaitForSeconds(1f);//开启协程
                }
            }
        }
           #endregion 方法

        public enum IsOpenBox
        {
            Open,
            Closed,
            ShowUp,
            ing
        }

    }
}
