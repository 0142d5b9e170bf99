using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Put on a prefab, it records each copy that wakes, so a test can reach what a script
/// instantiated.
/// </summary>
public class Probe : MonoBehaviour
{
    public static List<GameObject> Woken = new List<GameObject>();

    void Awake() => Woken.Add(gameObject);
}
