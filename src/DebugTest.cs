/*
 * Exposes a UI Text field; its Awake and Start are empty.
 */
using UnityEngine;

public class DebugTest : MonoBehaviour
{
	public UnityEngine.UI.Text text;
	
	void Awake()
	{

	}
	
	void Start()
	{
		
	}
}
