using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the potion children that the poolers, PlatformGenerator and PlatformDestroyer switch on
/// and off.
/// </summary>
public class EnergyPotion : MonoBehaviour
{
    public List<GameObject> potionObjects;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
