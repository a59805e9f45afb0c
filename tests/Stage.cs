using System;
using StandIn;
using UnityEngine;

// Builds a test's objects the way a scene would: inside a registered scene, so their Awake runs after wiring.
static class Stage
{
    public static void Load(Action build, string scene = "Test")
    {
        Host.Reset();
        Debug.quiet = true;
        Host.Register(scene, build);
        Host.Start(scene);
        Host.Frame();
    }

    public static GameObject Obj(string name, Component parent = null, params Type[] components)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent.transform, false);
        foreach (var t in components) g.AddComponent(t);
        return g;
    }

    public static T Add<T>(string name, Component parent = null) where T : Component => Obj(name, parent).AddComponent<T>();
}
