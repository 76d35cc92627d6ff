/*
 * Keeps this GameObject alive when a new scene loads.
 */
using UnityEngine;


public class TestDontDestroyOnLoad : MonoBehaviour
{
	void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
}
