/*
 * Looks up localized strings in a table that is loaded on first use, choosing the language from
 * mSet, else the system language if the table has a row named for it, else mDefault.
 */
using UnityEngine;

public class OStringTable
{
	public static OOFormArray mStringTable;

	public static OStringTable mInstance;
	static public SystemLanguage mDefault = SystemLanguage.English;
	static public SystemLanguage mSet = SystemLanguage.Unknown;
	
	static public void CheckTable()
	{
		if (mStringTable == null)
		{
			mStringTable = OOFormArray.ReadFormAsset("OOForm/StringTable");
		}
	}
	
	static public SystemLanguage GetLanguage()
	{
		if (mSet != SystemLanguage.Unknown)
		{
			return mSet;
		}
		
		// Relies on the table being loaded already; GetString calls CheckTable before reaching
		// this.
		if (mStringTable.GetRow(Application.systemLanguage.ToString()) == -1)
		{
			return mDefault;
		}
		
		return Application.systemLanguage;
	}
	static public string GetString(string stringKey)
	{
		CheckTable();
		return mStringTable.GetString(GetLanguage().ToString(), stringKey);
	}
	static public bool HasString(string stringKey)
	{
		CheckTable();
		
		return mStringTable.GetLine(stringKey) != -1;
	}
	static public void CheckInstance()
	{
	}
}
