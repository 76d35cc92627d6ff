using UnityEngine;


public class TestDontDestroyOnLoad : MonoBehaviour
{
	public TestDontDestroyOnLoad()
	{
	}

	void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
}
