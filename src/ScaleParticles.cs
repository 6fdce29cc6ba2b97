/*
 * Scales a particle effect and its child particle systems together. Awake records each system's
 * original sizes, and Start sets the object's scale and multiplies those sizes by the scale's
 * length.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScaleParticles : MonoBehaviour
{
	public float ScaleSize = 1;
	
	/// <summary>
	/// Flat list holding startSize for each system, followed by lengthScale and velocityScale when
	/// that system has a renderer. Start reads it back in the same order.
	/// </summary>
	private List<float> initialSizes = new List<float>();
	
	// Use this for initialization
	void Awake ()
	{
		ParticleSystem[] systemParticlesList = this.gameObject.GetComponentsInChildren<ParticleSystem>();
		foreach (ParticleSystem cParticle in systemParticlesList)
		{
			this.initialSizes.Add(cParticle.startSize);
			ParticleSystemRenderer particleRenderer = cParticle.GetComponent<ParticleSystemRenderer>();
			if (particleRenderer)
			{
				this.initialSizes.Add(particleRenderer.lengthScale);
				this.initialSizes.Add(particleRenderer.velocityScale);
			}
		}
	}
	
	// Use this for initialization
	void Start()
	{
		this.gameObject.transform.localScale = new Vector3(ScaleSize, ScaleSize, ScaleSize);
		int counter = 0;
		ParticleSystem[] systemParticlesList = this.gameObject.GetComponentsInChildren<ParticleSystem>();
		foreach (ParticleSystem cParticle in systemParticlesList)
		{
			// The multiplier is the magnitude of (s,s,s), which is s·√3. For example, ScaleSize 1
			// gives about 1.732.
			cParticle.startSize = this.initialSizes[counter++] * this.gameObject.transform.localScale.magnitude;
			ParticleSystemRenderer particleRenderer = cParticle.GetComponent<ParticleSystemRenderer>();
			if (particleRenderer)
			{
				particleRenderer.lengthScale = this.initialSizes[counter++] * this.gameObject.transform.localScale.magnitude;
				particleRenderer.velocityScale = this.initialSizes[counter++] * this.gameObject.transform.localScale.magnitude;		
			}
		}
	}
}
