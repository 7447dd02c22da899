/*
 * Opens the scene's store link, either as given to rate the game or escaped into the Facebook
 * sharer address to share it, and Awake publishes the component as instance.
 */
using UnityEngine;

namespace Facebook.Unity.Example
{
	public class FBAPI : MonoBehaviour {
		public static FBAPI instance;
		// The game's store page, set in the scene.
		public string linkStore;

		void Awake(){
			instance = this;
		}

		public void OnClickShare(){
			Application.OpenURL ("https://www.facebook.com/sharer/sharer.php?u=" + System.Uri.EscapeDataString (linkStore));
		}

		public void Ratting(){
			Application.OpenURL (linkStore);
		}
	}
}
