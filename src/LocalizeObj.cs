/*
 * Each time it is enabled, shows JP_Obj only for "JP"; every other code, including empty, shows
 * EN_Obj.
 */
using UnityEngine.UI;
using UnityEngine;

public class LocalizeObj : MonoBehaviour {

	public GameObject EN_Obj;
	public GameObject JP_Obj;

	void OnEnable()
	{
		ChangeObj(PlayerPrefs.GetString ("Language"));
	}

	public void ChangeObj(string _CODE){
		switch (_CODE) {
		default:
			EN_Obj.SetActive (true);
			JP_Obj.SetActive (false);
			break;
		case "JP":
			EN_Obj.SetActive (false);
			JP_Obj.SetActive (true);
			break;
		}
	}

}
