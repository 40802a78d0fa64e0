/*
 * Keeps a static registry keyed by type, holding one instance per type. Add and Set register an
 * existing object and throw when the type is already present. AddComponent creates a new component
 * and registers it. GetOrCreateComponent returns the registered component or creates one. Clear
 * removes an entry so the type can be registered again, and lookups use the generic type argument,
 * not the object's runtime type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Singleton
{        
    static Singleton()
    {
        s_instancesByType = new Dictionary<Type, object>();
    }

    public static T GetOrCreateComponent<T>() where T : Component 
    {
        object instance;
        if(s_instancesByType.TryGetValue(typeof(T), out instance))
        {
        }

        // When nothing is registered, instance is null. Because T is constrained to Component,
        // this null check uses Unity's equality, so a destroyed component also counts as missing.
        T singleton = instance as T;
        if(singleton == null)
        {
            // The stale entry must be removed first, because AddComponent throws when the type is
            // already registered.
            s_instancesByType.Remove(typeof(T));
            singleton = AddComponent<T>();
        }

        return singleton;
    }

    public static T Get<T>() where T : class 
    {
        if(!s_instancesByType.TryGetValue(typeof(T), out object instance))
            return null;

        return instance as T;      
    }
    
    public static T Add<T>(T instance) where T : class
    {        
        if (s_instancesByType.ContainsKey(typeof(T))) 
        {
            throw new System.Exception(string.Format("Duplicate singleton of type {0} detected.", typeof(T).FullName));
        }
        s_instancesByType.Add(typeof(T), instance);

        return instance;
    }

    public static T AddComponent<T>() where T : Component 
    {        
        if (s_instancesByType.ContainsKey(typeof(T)))
        {
            throw new System.Exception(string.Format("Duplicate singleton of type {0} detected.", typeof(T).FullName));
        }

        T comp = GameExtensions.CreateComponent<T>("_SINGLETON: " + typeof(T).FullName);
        comp.AddComponent<DontDestroyOnLoad>();
        s_instancesByType.Add(typeof(T), comp);

        return comp;
    }

    /// <summary>
    /// Behaves exactly like Add and throws on a duplicate type.
    /// </summary>
    public static T Set<T>(T instance) where T : class
    {
        if (s_instancesByType.ContainsKey(typeof(T))) 
        {
            throw new System.Exception(string.Format("Duplicate singleton of type {0} detected.", typeof(T).FullName));
        }
        s_instancesByType.Add(typeof(T), instance);

        return instance ;
    }

    public static void Clear<T>() where T : class 
    {
        // Clearing a type that is not registered does nothing.
        if(s_instancesByType.ContainsKey(typeof(T))) 
        {
            s_instancesByType.Remove(typeof(T));
        }
    }

    private static Dictionary<Type, object> s_instancesByType;
    private static GameObject s_singletonGO;
}
