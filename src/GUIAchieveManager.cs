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
		// Only IDs 2 to 7 get rows. Achievement 1 is granted on the hero selection screen.
		for (int i = 2; i <= 7; i++)
		{
			GameObject obj = (GameObject)GameObject.Instantiate(Prefab_Btn_Achieve);
			obj.transform.parent = Panel_AchieveList;
			obj.transform.localScale = Vector3.one;
			// Rows are 150 units apart: ID 2 sits at y = 100 and ID 7 at y = -650.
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
