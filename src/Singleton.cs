using UnityEngine;

/// <summary>
/// A component the app holds once. Instance is the one in the scene or, when there is none, a new
/// one on an object of its own that is kept across scene loads. Subclasses use Awake or Start
/// rather than a constructor, since the engine makes the component.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            // A destroyed instance compares equal to null, so it is found or made anew.
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
                if (instance == null)
                {
                    var owner = new GameObject("(singleton) " + typeof(T).Name);
                    DontDestroyOnLoad(owner);
                    instance = owner.AddComponent<T>();
                }
            }
            return instance;
        }
    }
}
