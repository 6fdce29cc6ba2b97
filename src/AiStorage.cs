using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The pool of traffic cars. takeAi gives a stored car of a random template, or a new clone of it
/// (tag and layer "AI", aiStyle set to the template index); Ai.destory hands cars back through
/// putBackAi.
/// </summary>
public class AiStorage : MonoBehaviour
{
	public GameObject[] aiTemplates;
	private List<Ai> storedAis = new List<Ai>();

	public void putBackAi(Ai ai)
	{
		storedAis.Add(ai);
	}

	public Ai takeAi()
	{
		int style = Random.Range(0, aiTemplates.Length);
		for (int i = 0; i < storedAis.Count; i++)
		{
			if (storedAis[i].aiStyle == style)
			{
				Ai stored = storedAis[i];
				storedAis.RemoveAt(i);
				return stored;
			}
		}
		GameObject obj = Instantiate(aiTemplates[style]);
		obj.tag = "AI";
		obj.layer = LayerMask.NameToLayer("AI");
		Ai ai = obj.GetComponent<Ai>();
		ai.aiStyle = style;
		return ai;
	}
}
