/*
 * Shows a tip panel once at start when at least two cars, upgrades or weapons are saved as
 * "Blocked" in PlayerPrefs. The panel fades in, stays until SetContinue is called, then fades out
 * and is deactivated.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class tips : MonoBehaviour
{
		public CanvasGroup 	cgTip;
		public Text 		tipTxt;
		public string		text;
		bool			canContinue;
		// Use this for initialization
		void Start ()
		{

				if (CheckBlock () >= 2) {
						StartCoroutine (ShowMsg ());
				}
		}

		IEnumerator ShowMsg ()
		{
				yield return new WaitForSeconds (0.5f);
				tipTxt.text = text;
				cgTip.gameObject.SetActive (true);
				StartCoroutine (SmoothFadeCG (0, 1, 0.5f, cgTip));
				// This wait matches the 0.5-second fade, so the panel is fully shown before the
				// check for SetContinue begins.
				yield return new WaitForSeconds (0.5f);

				while (!canContinue) {
						yield return 0;
				}

				StartCoroutine (SmoothFadeCG (1, 0, 0.5f, cgTip));
				yield return new WaitForSeconds (0.5f);
				cgTip.gameObject.SetActive (false);
		}

		public void SetContinue ()
		{
				canContinue = true;
		}

		/// <summary>
		/// Checks keys StatusCar0 to StatusCar19, StatusUpgrade0 to StatusUpgrade9 and
		/// StatusWeapon0 to StatusWeapon9, for a maximum of 40. A missing key returns an empty
		/// string and is not counted.
		/// </summary>
		int CheckBlock ()
		{
				int count = 0;
				for (int i = 0; i < 20; i++) {

						string Bstatus = PlayerPrefs.GetString ("StatusCar" + i);
						if (Bstatus == "Blocked") {
								count++;
						}

				}

				for (int i = 0; i < 10; i++) {

						string Bstatus = PlayerPrefs.GetString ("StatusUpgrade" + i);
						if (Bstatus == "Blocked") {
								count++;
						}
				}

				for (int i = 0; i < 10; i++) {

						string Bstatus = PlayerPrefs.GetString ("StatusWeapon" + i);
						if (Bstatus == "Blocked") {
								count++;
						}
				}

				return count;
		}

		IEnumerator SmoothFadeCG (float startpos, float endpos, float seconds, CanvasGroup cg)
		{
				float t = 0.0F;

				while (t <= 1.0) {
						t += Time.deltaTime / seconds;
						cg.alpha = Mathf.Lerp (startpos, endpos, Mathf.SmoothStep (0.0F, 1.0F, t));
						yield return 0;
				}
		}

}
