/*
 * Stand-in for the Flurry analytics SDK (namespace Analytics): a session started with a key, and
 * events logged into it, printed instead of sent.
 */
using UnityEngine;

namespace Analytics
{
    /// <summary>Makes the one instance of T on first use and keeps it across scene loads.</summary>
    public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject go = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<T>();
                }
                return instance;
            }
        }
    }

    public class Flurry : MonoSingleton<Flurry>
    {
        string apiKey;

        public void StartSession(string apiKey)
        {
            this.apiKey = apiKey;
            Debug.Log("[Flurry] session started with key " + apiKey);
        }

        public void LogEvent(string eventName)
        {
            if (apiKey == null)
                Debug.Log("[Flurry] no session: event " + eventName + " dropped");
            else
                Debug.Log("[Flurry] event " + eventName + " logged in session " + apiKey);
        }
    }
}
