// Stand-in for the effect pack's two helper behaviours that ParticleManager adds to looping effects:
// small working replacements so the game scripts run here.
using UnityEngine;

public class CFX_AutoStopLoopedEffect : MonoBehaviour
{
	public float effectDuration = 2.5f;
	float fLeft_;

	void OnEnable() { fLeft_ = effectDuration; }

	void Update()
	{
		if (fLeft_ <= 0) return;
		fLeft_ -= Time.deltaTime;
		ParticleSystem pSystem = GetComponent<ParticleSystem>();
		if (fLeft_ <= 0 && pSystem != null) pSystem.Stop();
	}
}

public class CFX_AutoDestructShuriken : MonoBehaviour
{
	void Update()
	{
		ParticleSystem pSystem = GetComponent<ParticleSystem>();
		if (pSystem != null && !pSystem.IsAlive()) Destroy(gameObject);
	}
}
