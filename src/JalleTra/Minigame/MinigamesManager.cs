/*
 * Exposes one lazily created minigame manager. The first read of Instance asks InitSingleton for
 * an object of this type. If none comes back, it logs an error and returns null; otherwise it
 * calls Init once and caches the object.
 */
namespace JalleTra.Minigame
{
    /// <summary>
    /// Менеджер миниигр.
    /// </summary>
    public class MinigamesManager : MonoSingleton
    {
        public MinigamesManager()
        {
        }

        private static MinigamesManager m_Instance = null;

        public static MinigamesManager Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = (MinigamesManager) InitSingleton(typeof (MinigamesManager));

                    // A failed creation leaves the field null, so the next read of Instance tries
                    // again.
                    if (m_Instance == null)
                    {
                        UnityEngine.Debug.LogError("Problem during the creation of " + typeof (MinigamesManager).ToString());
                    }
                    else
                    {
                        m_Instance.Init();
                    }
                }
                return m_Instance;
            }
        }

        public void Start()
        {
        }

        public void OpenMinigame(Minigame minigame)
        {
        }

        public void CloseMinigame(Minigame minigame)
        {
        }
    }
}
