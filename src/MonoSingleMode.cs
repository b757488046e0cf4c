/*
 * Lazy singleton base for components. The first read of mInstance finds an existing T in the scene
 * or, failing that, creates a GameObject named after T, adds T and keeps that object across scene
 * loads.
 */
using UnityEngine;

public class MonoSingleMode<T>:MonoBehaviour where T : Component
{
    private static T instance;
    public static T mInstance
    {
        get
        {
            if (instance==null)
            {
                instance = FindObjectOfType(typeof(T)) as T;
                if (instance==null)
                {
                    GameObject obj = new GameObject(typeof(T).Name);
                    instance = obj.AddComponent<T>();
                    DontDestroyOnLoad(obj);
                }
            }
                return instance;
        }
    }

    private void Awake()
    {
      
    }
    void Start()
    {
        
    }
    void Update()
    {
        
    }
}
