/*
 * Plays the opening animation at the speed BraraTec also uses, and records in bSkip_ whether the
 * next tap skips this animation or BraraTec's.
 */
using UnityEngine;

public class Elranor : MonoBehaviour
{
	public static Elranor shared;

	Animator pAni_;
	public bool bSkip_;

	public static float fSpeed_ = 0.5f;



	// Use this for initialization
	void Awake () 
	{
		shared = this;
	}

	void Start () 
	{
		pAni_ = GetComponent<Animator>();
		pAni_.speed = fSpeed_;
	}

	// Update is called once per frame
	void Update () 
	{
	}

	public void turnOnUFO()
	{
		bSkip_ = true;
		BraraTec.shared.show();
	}

	public void skip()
	{
        Debug.Log("skip elranor");
		pAni_.Play("Elranor", 0, 0.99f);
		bSkip_ = true;
	}
}
