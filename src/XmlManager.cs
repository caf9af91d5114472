using UnityEngine;
using System.Xml;

/// <summary>
/// Loads the XML data files kept under Resources.
/// </summary>
public class XmlManager
{
	/// <summary>
	/// Parses the TextAsset at _sPath (a Resources path without extension, e.g. "Data/config") and
	/// returns the document's root element.
	/// </summary>
	public XmlNode LoadData(string _sPath)
	{
		TextAsset pTextAsset = Resources.Load<TextAsset>(_sPath);
		XmlDocument pDocument = new XmlDocument();
		pDocument.LoadXml(pTextAsset.text);
		return pDocument.DocumentElement;
	}
}
