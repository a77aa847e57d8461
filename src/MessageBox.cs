/*
 * Shows a dialog with one or two buttons and reports the clicked button's label text through a
 * static event: a Show call fills the labels and activates the object, and a click stores that
 * text and schedules HideSelf, which hides the object and then raises the event.
 */
using System;
using UnityEngine;

public class MessageBox : MonoBehaviour {
	
	
	public UILabel Label_OK_Text;
	public UILabel Label_Cancel_Text;
	public UILabel Label_Title;
	public UILabel Label_Msg;
	public GameObject Btn_OK;
	public GameObject Btn_Cancel;
	
	/// <summary>
	/// Static, so handlers receive clicks from every MessageBox instance.
	/// </summary>
	public static event Action<string> mClickedEvent;
	
	private string mClickText = string.Empty;
	
	void Start () 
	{
		
	}
	
	
	void Update () 
	{
		
	}
	
	public void ShowMessageBox(string title, string msg, string okBtn)
	{
		gameObject.SetActiveRecursively(true);
		Label_Title.text = title;
		Label_Msg.text = msg;
		Label_OK_Text.text = okBtn;
		
		Btn_Cancel.SetActiveRecursively(false);
		// With Cancel hidden, OK sits centered; the two-button overload moves it left by 80.
		Btn_OK.transform.localPosition = new Vector3(0f, -100f, -10f);
	}
	public void ShowMessageBox(string title, string msg, string okBtn, string cancelBtn)
	{
		gameObject.SetActiveRecursively(true);
		Label_Title.text = title;
		Label_Msg.text = msg;
		Label_OK_Text.text = okBtn;
		Label_Cancel_Text.text = cancelBtn;
		
		Btn_Cancel.SetActiveRecursively(true);
		Btn_OK.transform.localPosition = new Vector3(-80f, -100f, -10f);
	}
	
	public void OnClickOK()
	{
		mClickText = Label_OK_Text.text;
		Invoke("HideSelf",0.01f);
	}
	
	public void OnClickCancel()
	{
		mClickText = Label_Cancel_Text.text;
		Invoke("HideSelf",0.01f);
	}
	
	public void HideSelf()
	{
		gameObject.SetActiveRecursively(false);
		if (mClickedEvent != null)
		{
			mClickedEvent(mClickText);
		}
	}
}
