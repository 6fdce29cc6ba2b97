using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays rows of coins and keeps them pooled: a coin handed back is switched off and reused by the
/// next row; new ones are cloned from goldTemplate only when the pool is empty.
/// </summary>
public class GoldCreater : MonoBehaviour
{
	public static GoldCreater instance;
	public CarController carCtrl;
	public GameObject goldTemplate;
	public int goldCount = 10;
	public float goldSpace = 4f;
	private List<Gold> createdGolds = new List<Gold>();
	private List<Gold> storedGolds = new List<Gold>();

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// A row of goldCount coins, goldSpace apart, from startPos along +z, in lane kind % TrackNum.
	/// No row is laid over coins still lying where it would go, so rows follow one another.
	/// </summary>
	public void createGold(int kind, Vector3 startPos)
	{
		for (int i = 0; i < createdGolds.Count; i++)
		{
			float z = createdGolds[i].transform.position.z;
			if (z > startPos.z - goldSpace && z < startPos.z + goldCount * goldSpace)
			{
				return;
			}
		}
		float x = AiCreator.getLaneX(kind % X_Global.Instance.TrackNum);
		for (int i = 0; i < goldCount; i++)
		{
			Gold gold;
			if (storedGolds.Count > 0)
			{
				gold = storedGolds[storedGolds.Count - 1];
				storedGolds.RemoveAt(storedGolds.Count - 1);
			}
			else
			{
				gold = Instantiate(goldTemplate).GetComponent<Gold>();
				gold.transform.parent = transform;
			}
			gold.transform.position = new Vector3(x, startPos.y, startPos.z + i * goldSpace);
			gold.gameObject.SetActive(true);
			gold.reset();
			createdGolds.Add(gold);
		}
	}

	public void destroyAllGolds()
	{
		while (createdGolds.Count > 0)
		{
			putBackGold(createdGolds[createdGolds.Count - 1]);
		}
	}

	public void putBackGold(Gold gold)
	{
		gold.gameObject.SetActive(false);
		createdGolds.Remove(gold);
		storedGolds.Add(gold);
	}
}
