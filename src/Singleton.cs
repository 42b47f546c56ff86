/*
 * Three singleton bases. ClassSingleton creates a plain object lazily on first access.
 * MonoSingleton registers its component in Awake, can survive scene loads when Persistence is set,
 * and returns null before Awake. Singleton registers in Awake, but on an earlier access it
 * searches the scene with FindObjectOfType.
 */
using UnityEngine;

public class ClassSingleton<T> where T: new() {
  private static T _instance;

  public static T Instance {
    get {
      if (_instance == null)
        _instance = new T();
      return _instance;
    }
  }
    
}

public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour {

  public bool Persistence;

  protected static T _instance;

  public static T Instance {
    get { return _instance; }
  }


  protected virtual void Awake(){
    _instance = this as T;
    if (Persistence) {
      DontDestroyOnLoad(gameObject);
    }
  }
    
  protected virtual void OnDestroy() {
    // Clears only when the destroyed object is the registered one, so a newer instance stays
    // registered.
    if (_instance == this as T)
      _instance = null;
  }
}

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {

  private static T _instance;

  public static T Instance {
    get {
      if (_instance == null)
        _instance = FindObjectOfType<T>();
      return _instance;
    }
  }

  protected virtual void Awake(){
    _instance = this as T;
  }
}
