using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Helpers for UI text and for finding transforms below an object.
/// </summary>
public static class Ex
{
	/// <summary>
	/// Sets the text of the Text on _pTarget, or of its first child Text (the label of a Toggle or
	/// a Button).
	/// </summary>
	public static void ChangeText(Component _pTarget, string _sText)
	{
		Text pText = _pTarget.GetComponent<Text>();
		if(pText == null) pText = _pTarget.GetComponentInChildren<Text>();
		pText.text = _sText;
	}
	
	/// <summary>
	/// Finds the first descendant named _sName at any depth, or null.
	/// </summary>
	public static Transform FindTransform(this Component _pRoot, string _sName)
	{
		foreach(Transform pChild in _pRoot.transform)
		{
			if(pChild.name == _sName) return pChild;
			
			Transform pFound = pChild.FindTransform(_sName);
			if(pFound != null) return pFound;
		}
		return null;
	}
	
	/// <summary>
	/// Returns every descendant on _iLayer, at any depth.
	/// </summary>
	public static Transform[] FindTransform(this Transform _pRoot, int _iLayer)
	{
		List<Transform> pFound = new List<Transform>();
		AddOnLayer(_pRoot, _iLayer, pFound);
		return pFound.ToArray();
	}
	
	private static void AddOnLayer(Transform _pRoot, int _iLayer, List<Transform> _pFound)
	{
		foreach(Transform pChild in _pRoot)
		{
			if(pChild.gameObject.layer == _iLayer) _pFound.Add(pChild);
			AddOnLayer(pChild, _iLayer, _pFound);
		}
	}
}
