/*
 * Removes a temporary AI and its Tracker, either when it is alive but farther than VisibleDistance
 * from the main camera, or about ten seconds after death. With a PhotonView only the owner
 * destroys them over the network; otherwise they are destroyed locally.
 */
using UnityEngine;

public class TDKAI_Manager : MonoBehaviour
{
	public bool TemporaryAI;
	Health health;
	public GameObject Tracker;
	public float VisibleDistance = 250f;

	void Start()
	{
		health = GetComponent<Health>();
	}

	void Update()
	{
		if (TemporaryAI)
		{
			if (health.alive)
			{
				if ((transform.position - Camera.main.transform.position).sqrMagnitude > VisibleDistance * VisibleDistance)
				{
					DestroyAI();
				}
				CancelInvoke("DestroyAI");
			}
			else
			{
				Invoke("DestroyAI", 10f);
			}
		}
	}

	void DestroyOffline()
	{
		Destroy(Tracker);
		Destroy(gameObject);
	}

	void DestroyOnline()
	{
		PhotonNetwork.Destroy(Tracker);
		PhotonNetwork.Destroy(gameObject);
	}

	public void DestroyAI()
	{
		if (GetComponent<PhotonView>())
		{
			if (GetComponent<PhotonView>().isMine)
			{
				DestroyOnline();
			}
		}
		else
		{
			DestroyOffline();
		}
	}
}
