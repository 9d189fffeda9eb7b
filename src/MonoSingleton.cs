/*
 * Base for MonoBehaviour singletons. InitSingleton returns a component of the requested type
 * already in the scene, or creates a new GameObject named after the type that carries one. Reinit
 * reruns the overridable Init hook.
 */
using UnityEngine;

using System;

public abstract class MonoSingleton : MonoBehaviour
{
    protected static MonoSingleton InitSingleton(Type targetType)
    {
        MonoSingleton instance = (MonoSingleton)FindObjectOfType(targetType);
        if (instance == null)
        {
            instance = (MonoSingleton)new GameObject(targetType.ToString(), targetType).GetComponent(targetType);
        }

        return instance;
    }

    protected virtual void Init()
    {
    }

    public void Reinit()
    {
        this.Init();
    }
}
