/*
 * Runs coroutines for code that has no MonoBehaviour of its own. Start creates one hidden
 * GameObject hosting this component on first use, keeps it across scene loads only in play mode,
 * and starts every coroutine on it.
 */
using UnityEngine;
using System.Collections;

namespace I2
{
	public class CoroutineManager : MonoBehaviour
	{
        private static CoroutineManager mInstance;

        public static Coroutine Start( IEnumerator coroutine )
		{
            if (mInstance == null)
            {
                GameObject go = new GameObject("_Coroutiner");
                go.hideFlags |= HideFlags.HideAndDontSave;
                mInstance = go.AddComponent<CoroutineManager>();

                if (Application.isPlaying)
                    DontDestroyOnLoad(go);
			}
			return mInstance.StartCoroutine( coroutine );
		}
	}
}
