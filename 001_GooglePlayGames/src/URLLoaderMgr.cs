/*
 * Adds URLLoaderExe components at start. It tracks URLLoaderArk entries and, each frame, drops
 * finished ones and publishes the remaining count in LiveLoader.
 */
using pumpkin.events;

using UnityEngine;
using System.Collections;

public class URLLoaderMgr : MonoBehaviour
{
	public int LiveLoader;
	public int LoaderExe = 1;

	private ArrayList maLoader = new ArrayList();
	public ArrayList aLoader { get{ return maLoader;} }

	void Start()
	{
		// LoaderExe is clamped to 1–16, so 0 adds one component and 20 adds sixteen.
		int num = LoaderExe;
		if(num < 1)num = 1;
		if(num > 16)num = 16;
		for(; num > 0; num--){
			gameObject.AddComponent<URLLoaderExe>();
		}
	}

	void Update()
	{
		int count = maLoader.Count;
		for(int i = 0; i < count; i++){
			if(!(maLoader[i] as URLLoaderArk).IsEnd)continue;
			// Stepping i and count back after a removal keeps the next entry from being skipped.
			maLoader.RemoveAt(i);
			i--;
			count--;
		}
		LiveLoader = maLoader.Count;
	}

	public void Add(URLLoaderArk _Loader){
		maLoader.Add(_Loader);
	}
}
