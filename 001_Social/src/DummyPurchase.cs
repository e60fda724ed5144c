/*
 * Simulates a purchase that always succeeds after a random wait of 2 to 7 seconds plus two extra
 * frames.
 */
using System.Collections;
using UnityEngine;

public class DummyPurchase : Purchase
{
	private const float MIN_WAIT_TIME = 2f;

	private const float MAX_WAIT_TIME = 7f;

	public override Coroutine Execute()
	{
		return InAppPurchasesManager.Singleton.StartCoroutine(Exec());
	}

	private IEnumerator Exec()
	{
		yield return new WaitForSeconds(Random.Range(2f, 7f));
		yield return null;
		yield return null;
		base.Success = true;
	}
}
