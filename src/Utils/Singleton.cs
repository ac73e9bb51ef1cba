/*
 * Instance caches the first T found in the scene, searches again while the cache is null or
 * destroyed, and logs an error when none exists.
 */
using UnityEngine;

namespace Utils {
	public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
		#region Members
        protected static T instance;
		#endregion

		#region Properties
		public static T Instance
		{
		    get
		    {
				if (instance == null)
		        {
					instance = (T) FindObjectOfType(typeof(T));
				    if (instance == null) 
				    {
				       Debug.LogError ("An instance of " + typeof(T) + 
				          " is needed in the scene, but there is none.");
				    }
				}
				return instance;
			}
		}
		#endregion
	}
}
