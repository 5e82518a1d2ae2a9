/*
 * Attaches a component whose Start and Update hooks run each frame but do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Monetization;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;

public class PurchaseScript : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }
    void Update()
    {
    }
}
