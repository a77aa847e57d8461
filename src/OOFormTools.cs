/*
 * Static helpers that read and write whole text files as UTF-16 (Encoding.Unicode) and make sure a
 * directory exists.
 */
using System.IO;
using System.Text;

public class OOFormTools
{
	public OOFormTools ()
	{
	}

	public static string ReadFileText(string path)
	{
		// A missing file yields an empty string rather than an exception.
		string str = string.Empty;
		if(File.Exists(path))
		{
			// The file is rebuilt line by line with "\n", so "\r\n" endings become "\n" and one
			// trailing newline is dropped.
			StreamReader sr = new StreamReader(File.Open(path,FileMode.Open), Encoding.Unicode);
			string str_line = string.Empty;
			string str_text = string.Empty;
			while((str_line = sr.ReadLine())!=null)
			{
				str_text+=str_line+"\n";
			}
			//去掉最后一个"\n"
			if(str_text.Length>0)
			{
				str_text = str_text.Substring(0,str_text.Length-1);
			}
			sr.Close();
			str = str_text;
		}
		else
		{
			UnityEngine.Debug.Log("Cannot Read File");
		}
		
		return str;
	}
	
	public static bool WriteFileText(string path,string str)
	{
		// FileMode.Create overwrites any existing file. Failures surface as exceptions, since the
		// method otherwise returns true.
		StreamWriter sw = new StreamWriter(File.Open(path,FileMode.Create),Encoding.Unicode);
		sw.Write(str);
		sw.Close();
		
		return true;
	}



	/// <summary>
	/// 检查目录是否存在，如果不存在就创建目录
	/// </summary>
	/// <param name='_path'>
	/// _path:绝对路径
	/// </param>
	public static bool CheckDirectory(string _path)
	{ 
		// CreateDirectory also creates any missing parent folders.
		if (!Directory.Exists(_path))
		{
			Directory.CreateDirectory(_path);
		}
		return true;
	}
}
