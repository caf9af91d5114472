/*
 * Tests that a call scheduled by method name on a game object runs once after its delay, can be
 * cancelled, and that releasing the shared timer manager from a callback drops the remaining call
 * without logging "Error".
 */
using UnityEngine;
using Xunit;

public class TimerTests
{
	class Receiver : MonoBehaviour
	{
		/// <summary>
		/// Counts Ring calls so tests can see whether a scheduled call fired.
		/// </summary>
		public int iCalls_;
		void Ring() { iCalls_++; }
		void Release() { TimerManager.shared.Release(); }
	}

	[Fact]
	public void ScheduledCallComesAfterItsTimeAndNotBefore()
	{
		Play.Start("Logo");
		Receiver pReceiver = new GameObject("Receiver").AddComponent<Receiver>();
		TimerManager.Add(pReceiver.gameObject, "Ring", 0.5f, null);
		// 0.45 s is before the 0.5 s delay; 0.1 s more passes it; the later 1 s wait shows it
		// fires once.
		Play.Wait(0.45f);
		Assert.Equal(0, pReceiver.iCalls_);
		Play.Wait(0.1f);
		Assert.Equal(1, pReceiver.iCalls_);
		Play.Wait(1);
		Assert.Equal(1, pReceiver.iCalls_);
	}

	[Fact]
	public void CancelStopsAScheduledCall()
	{
		Play.Start("Logo");
		Receiver pReceiver = new GameObject("Receiver").AddComponent<Receiver>();
		TimerManager.Add(pReceiver.gameObject, "Ring", 0.5f, null);
		Play.Wait(0.1f);
		TimerManager.Cancel(pReceiver.gameObject, "Ring");
		Play.Wait(1);
		Assert.Equal(0, pReceiver.iCalls_);
	}

	[Fact]
	public void ReleaseFromACallbackDropsTheRestWithoutAnError()
	{
		Play.Start("Logo");
		Receiver pReceiver = new GameObject("Receiver").AddComponent<Receiver>();
		TimerManager.Add(pReceiver.gameObject, "Release", 0.1f, null);
		TimerManager.Add(pReceiver.gameObject, "Ring", 0.1f, null);
		System.IO.TextWriter pOut = System.Console.Out;
		System.IO.StringWriter pLog = new System.IO.StringWriter();
		System.Console.SetOut(pLog);
		// Output is restored in finally even if the wait throws.
		try { Play.Wait(0.5f); }
		finally { System.Console.SetOut(pOut); }
		Assert.DoesNotContain("Error", pLog.ToString());
		// Both calls share a 0.1 s delay and Release was added first, so zero Ring calls shows the
		// rest were dropped.
		Assert.Equal(0, pReceiver.iCalls_);
	}
}
