using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;

/// <summary>
/// Saves an object as XML text in a file (XmlSerializer), encrypted with DeHack, and reads it back.
/// </summary>
public class XmlSaver
{
	public string SerializeObject(object pObject, Type ty)
	{
		XmlSerializer xs = new XmlSerializer(ty);
		using (StringWriter writer = new StringWriter())
		{
			xs.Serialize(writer, pObject);
			return writer.ToString();
		}
	}

	public object DeserializeObject(string pXmlizedString, Type ty)
	{
		XmlSerializer xs = new XmlSerializer(ty);
		using (StringReader reader = new StringReader(pXmlizedString))
		{
			return xs.Deserialize(reader);
		}
	}

	public void CreateXML(string fileName, string thisData)
	{
		File.WriteAllText(fileName, DeHack.Encrypt(thisData), new UTF8Encoding(false));
	}

	public string LoadXML(string fileName)
	{
		return DeHack.Decrypt(File.ReadAllText(fileName, Encoding.UTF8));
	}

	public bool hasFile(string fileName)
	{
		return File.Exists(fileName);
	}
}
