using UnityEngine;

/// <summary>
/// Abstract Singleton class for manager objects
/// </summary>
[System.Serializable]
public abstract class AManager<T> : MonoBehaviour where T : Component
{
    /// <summary>
    /// Whether this instance will persist between scene reloads
    /// </summary>
    [SerializeField]
    bool persistent;

    /// <summary>
    /// Singleton instance of this class
    /// </summary>
    static T _instance;

    /// <summary>
    /// Whether this instance has been destroyed
    /// </summary>
    protected bool _destroyed = false;

    /// <summary>
    /// FindObjectOfType only finds active objects, so an inactive manager in the scene still leads
    /// to a new hidden instance.
    /// </summary>
    public static T Instance
    {
        get
        {
            // If an instance of this manager hasn't been created yet
            if (_instance == null)
            {
                // Search for an instance of the manager in the scene
                _instance = FindObjectOfType(typeof(T)) as T;

                // If one wasn't found in the scene, create a new instance
                if (_instance == null)
                {
                    GameObject manager = new GameObject();
                    manager.transform.position = Vector3.zero;
                    manager.transform.localRotation = Quaternion.identity;
                    manager.transform.localScale = Vector3.one;

                    // AddComponent runs Awake immediately, which already registers the new
                    // component as _instance.
                    _instance = manager.AddComponent<T>();
                    // Hidden from the hierarchy and not saved with the scene.
                    manager.hideFlags = HideFlags.HideAndDontSave;
                }
            }

            // Instance is available
            return _instance;
        }
    }

    protected virtual void Awake()
    {
        // If this should persist
        if (persistent)
        {
            // Don't destroy this game object on scene change
            DontDestroyOnLoad(gameObject);
        }

        if (_instance == null)
        {
            // T must be the deriving class, or this cast yields null.
            _instance = this as T;
        }
        else if (_instance != this)
        {
            // Another instance already exists, set that this has been destroyed and destroy it
            _destroyed = true;
            Debug.Log("Other instance of " + typeof(T) + " detected (will be destroyed)");
            // Destroy takes effect later, so overriding Awake methods should check _destroyed
            // after calling the base.
            Destroy(gameObject);
            return;
        }
    }
}
