/*
 * Runs an action after a delay using coroutines on a lazily created Timer object; with zero delay,
 * the action runs immediately inside DelayToDo.
 */
using System.Collections;
using UnityEngine;

public class Timer : MonoBehaviour {
	static Timer Instance = null;

	static IEnumerator delayToDo(System.Action todo,float t){
		if (t > 0) {
			yield return new WaitForSeconds(t);
		}
		if (todo != null) {
			todo();
		}
	}

	public static void DelayToDo(System.Action todo,float t = 0) {
		if (Instance == null) 
		{
			Instance= new GameObject("Timer").AddComponent<Timer>();
		}
		Instance.StartCoroutine (delayToDo (todo,t));
	}
}
