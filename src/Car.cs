using UnityEngine;
using Qarth;

namespace SydaTia.Game
{
    /// <summary>
    /// The lawn mower: while running it drives from tile to tile of the grid in order, cutting
    /// each one as the shooter does, at a pace set by its speed.
    /// </summary>
    public class Car
    {
        /// <summary>
        /// Tiles a second at speed 1.
        /// </summary>
        private const float TilesPerSecond = 5f;

        public GameObject m_Model;

        private readonly float m_Speed;
        private readonly Vector3 m_StartPos;
        private readonly Quaternion m_StartRot;
        private bool m_IsRunning;
        private float m_Steps;                  //未走完的格子数

        public Car(string modelName, float speed, Vector3 position, Vector3 euler)
        {
            m_Speed = speed;
            m_StartPos = position;
            m_StartRot = Quaternion.Euler(euler);

            m_Model = UnityExtensions.LoadRes(modelName);
            if (m_Model == null)
            {
                m_Model = new GameObject(modelName);
            }
            m_Model.transform.position = m_StartPos;
            m_Model.transform.rotation = m_StartRot;
            m_IsRunning = true;
        }

        /// <summary>
        /// Stops it and puts it back at its start.
        /// </summary>
        public void Init()
        {
            m_IsRunning = false;
            m_Steps = 0;
            if (m_Model != null)
            {
                m_Model.transform.position = m_StartPos;
                m_Model.transform.rotation = m_StartRot;
            }
        }

        /// <summary>
        /// Sets it going.
        /// </summary>
        public void Start()
        {
            m_IsRunning = true;
        }

        /// <summary>
        /// Called each frame: moves on by the tiles due this frame, cutting each, or moves the
        /// level on once the grid is cleared.
        /// </summary>
        public void UpdateCheck()
        {
            if (!m_IsRunning || m_Model == null)
            {
                return;
            }

            // Once the grid is cleared, the chest included, the level moves on.
            GameCtrl game = TMonoSingleton<GameCtrl>.S;
            if (game.GrassRoot != null && game.GrassRoot.transform.childCount <= 0)
            {
                game.UpGround2Creat();
                return;
            }

            m_Steps += Time.deltaTime * m_Speed * TilesPerSecond;
            while (m_Steps >= 1f)
            {
                m_Steps -= 1f;
                Transform tile = NextTile();
                if (tile == null)
                {
                    m_Steps = 0;
                    return;
                }
                m_Model.transform.position = tile.position;
                Shooter.Cut(tile);
            }
        }

        /// <summary>
        /// Puts the mower table's texture of that id on its renderer.
        /// </summary>
        public void SetTexture(int id)
        {
            TDMower mower = TDMowerTable.GetData(id);
            if (mower == null || m_Model == null)
            {
                return;
            }

            Renderer renderer = m_Model.GetComponent<Renderer>();
            if (renderer == null)
            {
                renderer = m_Model.GetComponentInChildren<Renderer>();
            }
            if (renderer == null)
            {
                Log.e("Car: no Renderer on " + m_Model.name);
                return;
            }
            renderer.materials[0].SetTexture("_MainTex", UnityExtensions.LoadTextureRes(mower.texid));
        }

        /// <summary>
        /// The first live grass tile of the grid in child order; the chest is left to the shooter.
        /// </summary>
        private Transform NextTile()
        {
            GameCtrl g = TMonoSingleton<GameCtrl>.S;
            if (g.GrassRoot == null)
            {
                return null;
            }

            Transform root = g.GrassRoot.transform;
            for (int i = 0; i < root.childCount; i++)
            {
                Transform child = root.GetChild(i);
                if (child.gameObject.activeSelf && child.tag != "Box")
                {
                    return child;
                }
            }
            return null;
        }
    }
}
