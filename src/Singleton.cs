using UnityEngine;

/// <summary>
/// A manager of which the scene holds one; Instance finds it, or makes it when there is none.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour, new() {

    public static T Instance {
        get {
            var instance = FindObjectOfType<T>();
            if( instance == null ) {
                instance = new GameObject( typeof(T).Name ).AddComponent<T>();
            }
            return instance;
        }
    }
}
