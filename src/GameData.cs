/*
 * Keeps the player's save as a key-value form, with the key in column 0 and the value in the
 * "value" column, and stores it encrypted on disk. The constructor accepts the file only if the
 * MD5 of its text equals GameDataCenter.mSaveMD5. Otherwise, or when no file exists, it starts
 * from the bundled FormSave asset and writes that asset out at once. The setters change only
 * memory; nothing reaches disk until SaveForm runs.
 */
using UnityEngine;
using System;
using System.IO;


public class GameData
{
	string form_save
	{
		get{return GameDataCenter.GetDataPath() + "/FormSave.txt";}
	}
	public string mSKey;
	public int mVersion = 1;
	public int mPlayerLevel;
	public int mCurrentLevel = 1;
	public int mMoney;
	public int mPlayTimes;
	public DateTime mLastLoginTime = DateTime.MinValue;
	
	public int mKillZombie;
	public int mContinueDay;
    public int mTotalEarnMoney;
	OOFormArray mArray;
	public GameData()
	{
		mPlayerLevel = 1;
		if(File.Exists(form_save))
		{
			string content = OOFormTools.ReadFileText(form_save);
			// On any hash mismatch the file's data is dropped, and the asset defaults overwrite
			// it.
			if(DeHack.MD5(content) == GameDataCenter.mSaveMD5)
			{
				mArray = OOFormArray.GetForm(DeHack.Decrypt(content));
			}
			else
			{
				mArray = OOFormArray.ReadFormAsset("FormSave");
				SaveForm();
			}
		}
		else
		{
			mArray = OOFormArray.ReadFormAsset("FormSave");
			SaveForm();
		}
		
	}
	public string GetString(string key)
	{
		return mArray.GetString("value",key);
	}
	/// <summary>
	/// Only this getter and the two-argument GetBool check for a missing key first; the other
	/// getters read the value directly.
	/// </summary>
	public int GetInt(string key, int defaultValue)
	{
		if(mArray.GetLine(key) == -1)
		{
			return defaultValue;
		}
		return mArray.GetInt("value",key);
	}
	public float GetFloat(string key)
	{
		return mArray.GetFloat("value",key);
	}
	public bool GetBool(string key)
	{
		return mArray.GetBool("value",key);
	}
	public bool GetBool(string key, bool defaultValue)
	{
		if(mArray.GetLine(key) == -1)
		{
			return defaultValue;
		}
		return mArray.GetBool("value",key);
	}

	public void SetString(string key, string setValue)
	{
		// A new key is appended as the new last row, with the key in column 0 and the value in
		// column 1. It is then added to the key index so later GetLine calls find it. The other
		// setters follow the same pattern.
		if(mArray.GetLine(key) == -1)
		{
			mArray.InsertLine(mArray.mLineCount);
			mArray.SetString(key, 0, mArray.mLineCount-1);
			mArray.SetString(setValue, 1, mArray.mLineCount-1);
			mArray.AddLineDicKey(key, mArray.mLineCount-1);
			Debug.Log(mArray.ToString());
		}
		else
		{
			mArray.SetString(setValue, 1, key);
		}
	}
	public void SetInt(string key, int setValue)
	{
		if(mArray.GetLine(key) == -1)
		{
			mArray.InsertLine(mArray.mLineCount);
			mArray.SetString(key, 0, mArray.mLineCount-1);
			mArray.SetInt(setValue, 1, mArray.mLineCount-1);
			mArray.AddLineDicKey(key, mArray.mLineCount-1);
		}
		else
		{
			mArray.SetInt(setValue, 1, key);
		}
	}
	public void SetFloat(string key, float setValue)
	{
		if(mArray.GetLine(key) == -1)
		{
			mArray.InsertLine(mArray.mLineCount);
			mArray.SetString(key, 0, mArray.mLineCount-1);
			mArray.SetFloat(setValue, 1, mArray.mLineCount-1);
			mArray.AddLineDicKey(key, mArray.mLineCount-1);
		}
		else
		{
			mArray.SetFloat(setValue, 1, key);
		}
	}
	public void SetBool(string key, bool setValue)
	{
		if(mArray.GetLine(key) == -1)
		{
			mArray.InsertLine(mArray.mLineCount);
			mArray.SetString(key, 0, mArray.mLineCount-1);
			mArray.SetBool(setValue, 1, mArray.mLineCount-1);
			mArray.AddLineDicKey(key, mArray.mLineCount-1);
		}
		else
		{
			mArray.SetBool(setValue, 1, key);
		}
	}
	/// <summary>
	/// Hashes the encrypted text, which is the same text the constructor hashes on load, so the
	/// next load's check matches this write.
	/// </summary>
	public void SaveForm()
	{

		string content = DeHack.Encrypt(mArray.ToString());
		GameDataCenter.mSaveMD5 = DeHack.MD5(content);
		OOFormTools.WriteFileText(form_save,content);
	}
}
