using UnityEngine;

//gives the one T in the scene, adding it on a new object when there is none
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
				instance = (T)FindObjectOfType(typeof(T));

			if (instance == null)
				instance = new GameObject(typeof(T).Name).AddComponent<T>();

			return instance;
		}
	}
}
