/*
 * Activates one randomly chosen child on wake, with each child index equally likely.
 */
using UnityEngine;

public class FootJunk : MonoBehaviour
{
	private void Awake()
	{
		int index = Random.Range(0, base.transform.childCount);
		base.transform.GetChild(index).gameObject.SetActive(true);
	}
}
