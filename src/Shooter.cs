using System.Collections.Generic;
using UnityEngine;
using Qarth;

namespace SydaTia.Game
{
    /// <summary>
    /// The player's weapon. Each shot cuts one random tile of the grid; it fires when its
    /// cooldown has passed and it is automatic, the screen was tapped, or it has banked shots.
    /// </summary>
    public class Shooter
    {
        /// <summary>
        /// Slack on the cooldown so that frame times adding up to it in floats (3 x 1/30 s
        /// against 0.1 s) count as reaching it.
        /// </summary>
        private const float CDSlack = 0.001f;

        public GameObject m_Model;

        public float CDTime = 0.2f;             //自动/存储子弹的间隔
        public float TapCDTime = 0.1f;          //点击的间隔
        public bool IsAuto;
        public bool OutSpeed;
        public int LastCount;                   //存储的子弹数量

        private readonly GameObject m_Root;
        private float m_LastShotTime = float.NegativeInfinity;
        private float m_CurCDTime;

        public Shooter(int weaponId, string rootName, Vector3 position, bool isShow, bool isAuto)
        {
            m_Root = new GameObject(rootName);
            m_Root.transform.position = position;
            m_CurCDTime = CDTime;
            IsAuto = isAuto;

            m_Model = LoadModel(weaponId);
            m_Model.SetActive(isShow);
        }

        /// <summary>
        /// Shots a second with the cooldown now in use.
        /// </summary>
        public float ShootSpeed
        {
            get
            {
                return m_CurCDTime > 0 ? 1f / m_CurCDTime : 0f;
            }
        }

        /// <summary>
        /// Takes the banked shots from the saved data (at each new grid).
        /// </summary>
        public void InitAutoShooter()
        {
            LastCount = DataClassHandler<GameData>.data.CurShooterCount;
        }

        /// <summary>
        /// Called each frame: fires one shot when it may.
        /// </summary>
        public void UpdateCheck(bool isBossLevel)
        {
            bool tapped = Input.GetMouseButtonDown(0);
            m_CurCDTime = tapped ? TapCDTime : CDTime;

            if (Time.time - m_LastShotTime + CDSlack < m_CurCDTime)
            {
                return;
            }

            bool banked = !IsAuto && !tapped;
            if (banked && LastCount <= 0)
            {
                return;
            }

            if (!Shoot())
            {
                return;
            }

            m_LastShotTime = Time.time;
            if (banked)
            {
                LastCount--;
                DataClassHandler<GameData>.data.SetShooterCount(LastCount);
            }
        }

        /// <summary>
        /// Cuts a grass tile: pays its coins, returns its skill-3 effect to the pool and hides it
        /// under DeathGrass, as the laser does.
        /// </summary>
        public static void Cut(Transform tile)
        {
            GameCtrl g = TMonoSingleton<GameCtrl>.S;
            g.AddCoin(tile.childCount, tile);

            if (tile.childCount > 0)
            {
                Transform last = tile.GetChild(tile.childCount - 1);
                if (last.childCount > 0)
                {
                    Transform effect = last.GetChild(0);
                    effect.gameObject.SetActive(false);
                    effect.SetParent(g.GrassSkill003Root.transform);
                }
            }

            tile.gameObject.SetActive(false);
            tile.SetParent(g.DeathGrass.transform);
        }

        /// <summary>
        /// Swaps the model for that weapon's, in the same place.
        /// </summary>
        public void ChangeWeapen(int id)
        {
            Vector3 localPos = Vector3.zero;
            Quaternion localRot = Quaternion.identity;
            bool show = true;
            if (m_Model != null)
            {
                localPos = m_Model.transform.localPosition;
                localRot = m_Model.transform.localRotation;
                show = m_Model.activeSelf;
                Object.Destroy(m_Model);
            }

            m_Model = LoadModel(id);
            m_Model.transform.localPosition = localPos;
            m_Model.transform.localRotation = localRot;
            m_Model.SetActive(show);
        }

        /// <summary>
        /// One shot at a random live tile; false when the grid has none.
        /// </summary>
        private bool Shoot()
        {
            GameCtrl g = TMonoSingleton<GameCtrl>.S;
            if (g.GrassRoot == null)
            {
                return false;
            }

            Transform root = g.GrassRoot.transform;
            List<Transform> live = new List<Transform>();
            for (int i = 0; i < root.childCount; i++)
            {
                Transform child = root.GetChild(i);
                if (child.gameObject.activeSelf)
                {
                    live.Add(child);
                }
            }
            if (live.Count == 0)
            {
                return false;
            }

            Transform tile = live[Random.Range(0, live.Count)];
            if (tile.tag == "Box")
            {
                g.GetBox();
            }
            else
            {
                Cut(tile);
            }
            return true;
        }

        /// <summary>
        /// The weapon's model ("Weapon_" + its model id) under the root; an empty object when
        /// the weapon or its model is missing.
        /// </summary>
        private GameObject LoadModel(int weaponId)
        {
            TDWeapon weapon = TDWeaponTable.GetData(weaponId);
            GameObject model = null;
            if (weapon != null)
            {
                model = UnityExtensions.LoadRes("Weapon_" + weapon.modelID);
            }
            if (model == null)
            {
                Log.e("Shooter: no model for weapon " + weaponId);
                model = new GameObject("Weapon");
            }
            model.transform.SetParent(m_Root.transform, false);
            return model;
        }
    }
}
