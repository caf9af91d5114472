using System.Globalization;
using System.Xml;

/// <summary>
/// Readers for XML attributes and inner text. A null node or a missing attribute gives the default;
/// numbers are read culture-invariant, with a dot.
/// </summary>
public static class XmlFunction
{
	#region Attribute
	public static string sGetAttribute(XmlNode _pNode, string _sName, string _sDefault)
	{
		if(_pNode == null || _pNode.Attributes == null) return _sDefault;
		
		XmlAttribute pAttribute = _pNode.Attributes[_sName];
		return (pAttribute == null) ? _sDefault : pAttribute.Value;
	}
	
	public static int iGetAttribute(XmlNode _pNode, string _sName, int _iDefault)
	{
		string sValue = sGetAttribute(_pNode, _sName, null);
		return (sValue == null) ? _iDefault : int.Parse(sValue, CultureInfo.InvariantCulture);
	}
	
	public static float fGetAttribute(XmlNode _pNode, string _sName, float _fDefault)
	{
		string sValue = sGetAttribute(_pNode, _sName, null);
		return (sValue == null) ? _fDefault : float.Parse(sValue, CultureInfo.InvariantCulture);
	}
	
	/// <summary>
	/// Reads "true"/"false" (any case) or "1"/"0".
	/// </summary>
	public static bool bGetAttribute(XmlNode _pNode, string _sName, bool _bDefault)
	{
		string sValue = sGetAttribute(_pNode, _sName, null);
		if(sValue == null) return _bDefault;
		if(sValue == "1") return true;
		if(sValue == "0") return false;
		return bool.Parse(sValue);
	}
	#endregion
	
	#region Data
	public static string sGetData(XmlNode _pNode, string _sDefault)
	{
		return (_pNode == null) ? _sDefault : _pNode.InnerText;
	}
	
	public static int iGetData(XmlNode _pNode, int _iDefault)
	{
		return (_pNode == null) ? _iDefault : int.Parse(_pNode.InnerText, CultureInfo.InvariantCulture);
	}
	#endregion
}
