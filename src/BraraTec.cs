using UnityEngine;

using UnityEngine.EventSystems;

public class BraraTec : MonoBehaviour, IPointerDownHandler
{
	public static BraraTec shared;

	Animator pAni_;
	public float fTime_;
	bool bSkip_;
	bool bLoadTitle_;

	float fTimer_ = -1.0f;




	// Use this for initialization
	void Awake () 
	{
		pAni_ = GetComponent<Animator>();
		shared = this;
	}

	void Start () {
	
	}

	// Update is called once per frame
	void Update () 
	{
		// A negative timer means idle; startTimer sets it to 0, and after 3 seconds the title
		// loads and the timer goes back to -1.
		if( fTimer_ >= 0 )
		{
			fTimer_ += Time.deltaTime;
			if(fTimer_ > 3.0f )
			{
				loadTitle();
				fTimer_ = -1.0f;
			}
		}
	}

	void loadTitle()
	{
		// Guards against loading twice when a tap skip and the timer both fire.
		if( !bLoadTitle_ )
		{
			bLoadTitle_ = true;
			Application.LoadLevelAsync("Title");
		}
	}

	public void show()
	{
		// Plays at the same shared speed as the first logo, 0.5 by default.
		pAni_.speed = Elranor.fSpeed_;
		pAni_.SetBool("bShow", true);
	}

	public void OnPointerDown( PointerEventData eventData )
	{
		if( !Elranor.shared.bSkip_ )
		{
			Elranor.shared.skip();
		}
		else
		{
			skip();
		}
	}

	void skip()
	{
		if(!bSkip_)
		{
			bSkip_ = true;
			pAni_.Play("UFO", 0, 0.99f);
			loadTitle();
		}
	}

	public void startTimer()
	{
		// Once skipped, the title is already loading, so no timer is started.
		if( !bSkip_ )
		{
			fTimer_ = 0;
		}
	}

}
