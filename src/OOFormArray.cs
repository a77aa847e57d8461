using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

/// <summary>
/// Tab-separated table: mData[column][line], line 0 holds the column names, column 0 the line keys.
/// </summary>
public class OOFormArray
{
	public List<List<string>> mData = new List<List<string>>();
	public int mRowCount;		// columns
	public int mLineCount;		// lines, the name line included
	public int mCurrentLine;

	Dictionary<string, int> mLineDic = new Dictionary<string, int>();
	Dictionary<string, int> mRowDic = new Dictionary<string, int>();

	public static OOFormArray GetForm(string text)
	{
		OOFormArray form = new OOFormArray();
		List<string[]> lines = new List<string[]>();
		// The byte-order mark is dropped so the first column name matches in GetRow; TrimEnd('\r')
		// below lets CRLF text parse the same as LF text.
		foreach(string line in text.TrimStart('\uFEFF').Split('\n'))
		{
			string sLine = line.TrimEnd('\r');
			// Blank lines (such as the one after a last newline) are not lines of the table.
			if(sLine.Trim() == string.Empty)
				continue;
			string[] cells = sLine.Split('\t');
			lines.Add(cells);
			// mRowCount becomes the widest line: lines of 3 and 5 cells give 5, and the 3-cell
			// line gets two empty cells in the padding below.
			form.mRowCount = Mathf.Max(form.mRowCount, cells.Length);
		}
		form.mLineCount = lines.Count;
		for(int i = 0 ; i < form.mRowCount ; i++)
		{
			List<string> column = new List<string>();
			foreach(string[] cells in lines)
			{
				column.Add(i < cells.Length ? cells[i] : string.Empty);
			}
			form.mData.Add(column);
		}
		for(int j = 1 ; j < form.mLineCount ; j++)
		{
			form.AddLineDicKey(form.mData[0][j], j);
		}
		for(int i = 0 ; i < form.mRowCount && form.mLineCount > 0 ; i++)
		{
			if(!form.mRowDic.ContainsKey(form.mData[i][0]))
				form.mRowDic[form.mData[i][0]] = i;
		}
		return form;
	}

	public static OOFormArray ReadFormAsset(string path)
	{
		TextAsset asset = Resources.Load(path) as TextAsset;
		if(asset == null)
		{
			Debug.Log("Cannot read form: " + path);
			return new OOFormArray();
		}
		return GetForm(asset.text);
	}

	public void SetCurrentLine(int line)
	{
		mCurrentLine = line;
	}

	/// <summary>
	/// The line whose first cell is key (the first such line), -1 if none.
	/// </summary>
	public int GetLine(string key)
	{
		int line;
		return mLineDic.TryGetValue(key, out line) ? line : -1;
	}

	/// <summary>
	/// The column named name in line 0, -1 if none.
	/// </summary>
	public int GetRow(string name)
	{
		int row;
		return mRowDic.TryGetValue(name, out row) ? row : -1;
	}

	public void AddLineDicKey(string key, int line)
	{
		if(!mLineDic.ContainsKey(key))
			mLineDic[key] = line;
	}

	public string GetString(int row, int line)
	{
		if(row < 0 || row >= mRowCount || line < 0 || line >= mLineCount)
			return string.Empty;
		return mData[row][line];
	}
	public string GetString(int row)
	{
		return GetString(row, mCurrentLine);
	}
	public string GetString(string rowName, string lineKey)
	{
		return GetString(GetRow(rowName), GetLine(lineKey));
	}

	public int GetInt(int row, int line)
	{
		int iValue;
		// Integers only, in the invariant culture: "12" gives 12, while "1.5", "" or a cell out of
		// range give 0.
		int.TryParse(GetString(row, line), NumberStyles.Integer, CultureInfo.InvariantCulture, out iValue);
		return iValue;
	}
	public int GetInt(int row)
	{
		return GetInt(row, mCurrentLine);
	}
	public int GetInt(string rowName, string lineKey)
	{
		return GetInt(GetRow(rowName), GetLine(lineKey));
	}

	public float GetFloat(int row, int line)
	{
		return ParseFloat(GetString(row, line));
	}
	public float GetFloat(int row)
	{
		return GetFloat(row, mCurrentLine);
	}
	public float GetFloat(string rowName, string lineKey)
	{
		return GetFloat(GetRow(rowName), GetLine(lineKey));
	}

	public bool GetBool(int row, int line)
	{
		bool bValue;
		// "true" in any case, with spaces around it, gives true; any other text, empty included,
		// gives false.
		return bool.TryParse(GetString(row, line).Trim(), out bValue) && bValue;
	}
	public bool GetBool(string rowName, string lineKey)
	{
		return GetBool(GetRow(rowName), GetLine(lineKey));
	}

	static float ParseFloat(string s)
	{
		float fValue;
		if(float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out fValue))
			return fValue;
		return 0;
	}

	/// <summary>
	/// Inserts an empty line before line (mLineCount appends).
	/// </summary>
	public void InsertLine(int line)
	{
		// A line past mLineCount makes List.Insert throw; mLineDic is not shifted, so keys of the
		// lines after the new one keep their old numbers.
		foreach(List<string> column in mData)
		{
			column.Insert(line, string.Empty);
		}
		mLineCount++;
	}

	public void SetString(string value, int row, int line)
	{
		// Out-of-range cells, including the -1 of a key GetLine does not find, are ignored without
		// error.
		if(line < 0 || line >= mLineCount || row < 0 || row >= mRowCount)
			return;
		mData[row][line] = value;
	}
	public void SetString(string value, int row, string key)
	{
		SetString(value, row, GetLine(key));
	}

	public void SetInt(int value, int row, int line)
	{
		SetString(value.ToString(CultureInfo.InvariantCulture), row, line);
	}
	public void SetInt(int value, int row, string key)
	{
		SetInt(value, row, GetLine(key));
	}

	public void SetFloat(float value, int row, int line)
	{
		SetString(value.ToString(CultureInfo.InvariantCulture), row, line);
	}
	public void SetFloat(float value, int row, string key)
	{
		SetFloat(value, row, GetLine(key));
	}

	public void SetBool(bool value, int row, int line)
	{
		// bool.ToString writes "True" or "False", which GetBool reads back.
		SetString(value.ToString(), row, line);
	}
	public void SetBool(bool value, int row, string key)
	{
		SetBool(value, row, GetLine(key));
	}

	/// <summary>
	/// The table as text that GetForm reads back: lines by "\n", cells by "\t".
	/// </summary>
	public override string ToString()
	{
		StringBuilder sb = new StringBuilder();
		for(int j = 0 ; j < mLineCount ; j++)
		{
			// No newline follows the last line. A line whose cells are all empty comes out as tabs
			// only, which GetForm skips as blank, so it is lost on reading back.
			if(j > 0)
				sb.Append('\n');
			for(int i = 0 ; i < mRowCount ; i++)
			{
				if(i > 0)
					sb.Append('\t');
				sb.Append(mData[i][j]);
			}
		}
		return sb.ToString();
	}
}
