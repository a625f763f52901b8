namespace Quaterex.ProjectM.Core
{
    /// <summary>
    /// Game analytics (DataEye). Events are only reported once Init has run, which GameClient does
    /// when the settings ask for DataEye; until then every call does nothing.
    /// </summary>
    public class DataEyeManger
    {
        private static DataEyeManger _instance;

        public static DataEyeManger instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new DataEyeManger();
                }
                return _instance;
            }
        }

        public bool Inited { get; private set; }

        public void Init()
        {
            Inited = true;
        }

        public void OnEvent(string eventId)
        {
            OnEvent(eventId, string.Empty);
        }

        public void OnEvent(string eventId, string label)
        {
            if (Inited)
            {
                Debug.Log(string.Format("DataEye event {0} {1}", eventId, label));
            }
        }

        public void OnLoginSuccess()
        {
            OnEvent("LoginSuccess");
        }
    }
}
