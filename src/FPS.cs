using UnityEngine;

public class FPS : MonoBehaviour 
{
	float fTimer_;
	float fFPS_;
	string sQL_;
	UnityEngine.UI.Text pFPSText_;

	// Use this for initialization
	void Start () 
	{
		MainPlayCamera.shared.iRenderCount_ = 0;
		fTimer_ = 0;
		pFPSText_ = GetComponent<UnityEngine.UI.Text>();

		Application.targetFrameRate = 60;
		sQL_ = QualitySettings.names[QualitySettings.GetQualityLevel()];
	}
	
	// Update is called once per frame
	void Update () 
	{
		fTimer_ += Time.deltaTime;
		if( fTimer_ > 1.0f )
		{
			// FPS counts rendered frames, not Update calls, over the time since the last reading.
			fFPS_ = MainPlayCamera.shared.iRenderCount_ / fTimer_;
			fTimer_ = 0;
			MainPlayCamera.shared.iRenderCount_ = 0;
		}
		pFPSText_.text = fFPS_.ToString("##.00") + " FPS (" + sQL_ + ")";
	}
}
