using UnityEngine;

/// <summary>
/// Builds the achievement list and goes back to the previous scene when Escape is pressed.
/// </summary>
public class GUIAchieveManager : MonoBehaviour
{
	public GameObject Prefab_Btn_Achieve;
	public Transform Panel_AchieveList;


	// Use this for initialization
		void Start ()
	{
		for (int i = 1; i <= 7; i++)
		{
			GameObject obj = (GameObject)GameObject.Instantiate(Prefab_Btn_Achieve);
			obj.transform.parent = Panel_AchieveList;
			obj.transform.localScale = Vector3.one;
			// Rows are 150 units apart: ID 1 sits at y = 250 and ID 7 at y = -650.
			obj.transform.localPosition = new Vector3(0,250-150*(i-1), 0);
			obj.GetComponent<GUIAchieveBtn>().mAchieveID = i;
		}
	}

	void Update ()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			OnBack();
		}
	}

	void OnBack ()
	{
		GlobalModule.Instance.PopScene();
	}
}
