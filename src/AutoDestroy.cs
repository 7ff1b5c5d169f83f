using UnityEngine;

/// <summary>
/// Removes its GameObject once the particle system has stopped; needs a ParticleSystem on the same
/// object.
/// </summary>
public class AutoDestroy : MonoBehaviour {
						
	public ParticleSystem tmpPtclObj;
						
	void Awake()
	{
		tmpPtclObj = gameObject.GetComponent<ParticleSystem>();
	}
	
	// Update is called once per frame
	void Update () {
		if(tmpPtclObj.isStopped)
		{
			Destroy(gameObject);
		}
	}
}
