/*
 * Pools particle objects, each made from a randomly chosen prefab and parented under parentPool.
 * InstantiateParticle takes a free object, places it and plays it, then a coroutine returns it to
 * the pool after destroyTime seconds. An object counts as free when it is inactive in the
 * hierarchy. The list is built in Start, so nothing should be requested before then.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ParticlePoolManager : Singleton<ParticlePoolManager>
{
	[HideInInspector]
	public List<GameObject> pooledObjects;
	public int amountPooledObj = 20;
	public bool willGrow = true;
	public GameObject[] prefabs;
	[HideInInspector]
	public GameObject parentPool;
	public float destroyTime;

	void Start()
	{
		pooledObjects = new List<GameObject>();
		for (int i = 0; i < amountPooledObj; i++)
		{
			var pooledObject = Instantiate(prefabs[Random.Range(0, prefabs.Length)], parentPool.transform);
			pooledObject.SetActive(false);
			pooledObjects.Add(pooledObject);
		}
	}

	public GameObject GetPooledObject()
	{
		for (int i = 0; i < pooledObjects.Count; i++)
		{
			if (!pooledObjects[i].activeInHierarchy)
			{
				return pooledObjects[i];
			}
		}
		// When every object is in use, the pool grows by one if willGrow is set. Otherwise it
		// returns null.
		if (willGrow)
		{
			var pooledObject = Instantiate(prefabs[Random.Range(0, prefabs.Length)], parentPool.transform);
			pooledObject.SetActive(false);
			pooledObjects.Add(pooledObject);
			return pooledObject;
		}
		return null;
	}

	public virtual void PlaceAllEndPool()
	{
		for (int i = 0; i < pooledObjects.Count; i++)
		{
			pooledObjects[i].SetActive(false);
		}
	}

	public virtual void PlaceInEndPool(GameObject obj)
	{
		for (int i = 0; i < pooledObjects.Count; i++)
		{
			if (pooledObjects[i].Equals(obj))
			{
				// Appending before RemoveAt keeps index i pointing at the original entry. Example:
				// [A, B, C] releasing A becomes [A, B, C, A], then [B, C, A]. Released objects
				// move to the tail, so the front-first search reuses the longest-idle ones first.
				pooledObjects.Add(pooledObjects[i]);
				pooledObjects[i].SetActive(false);
				pooledObjects.RemoveAt(i);
				break;
			}
		}
	}

	public void InstantiateParticle(Vector3 pos){
		ParticleSystem particle = GetPooledObject().GetComponent<ParticleSystem>();
		particle.transform.position = pos;
		particle.gameObject.SetActive(true);
		// Looping is turned off so the effect ends on its own before it is returned to the pool.
		particle.loop = false;
		particle.Play ();

		StartCoroutine (PlaceInPool (this.destroyTime, particle.gameObject));
	}

	IEnumerator PlaceInPool(float destroyTime, GameObject particleObj)
	{
		yield return new WaitForSeconds (destroyTime);
		PlaceInEndPool (particleObj);
	}
}
