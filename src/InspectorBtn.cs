/*
 * Start calls CreateUI, whose body is empty, so this component builds nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

using GoogleMobileAds;
using GoogleMobileAds.Api;

public class InspectorBtn : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
        CreateUI();
	}
	
    public void CreateUI()
    {
    }
}
