/*
 * Loops the bear and tube main-menu animations forever: dance for 5 seconds, play the to-idle
 * transition, idle for 3 seconds, then play the to-dance transition.
 */
using UnityEngine;
using System.Collections;

public class MainMenuCutscene : MonoBehaviour
{
	private const string DANCE = "cut_scene_arcade_main_menu_anim";
	private const string TO_IDLE = "cut_scene_arcade_main_menu_to_idle_anim";
	private const string TO_DANCE = "cut_scene_arcade_main_menu_to_dance_anim";
	private const string IDLE = "cut_scene_arcade_idle_anim";
	
	public Animation bear;
	public Animation tube;
	private void Start ()
	{
		StartCoroutine(CutScene());
	}
	
	private IEnumerator CutScene()
	{
		while (true)
		{
			PlayAnim(DANCE);
			yield return new WaitForSeconds(5);
			PlayAnim(TO_IDLE);
			// The wait uses the bear's clip length, so the tube's transition clip is assumed to
			// take the same time.
			yield return new WaitForSeconds(bear.GetClip(TO_IDLE).length);
			PlayAnim(IDLE);
			yield return new WaitForSeconds(3);
			PlayAnim(TO_DANCE);
			yield return new WaitForSeconds(bear.GetClip(TO_DANCE).length);
		}
	}
	
	/// <summary>
	/// Cross-fades both Animation components to the clip with the same name, which keeps the bear
	/// and the tube in sync.
	/// </summary>
	private void PlayAnim(string name) {
		bear.CrossFade(name);
		tube.CrossFade(name);
	}
}
