/*
 * Checks the battle camera: ProCamera2D framing both towers, the second player's view from the far
 * side, and the CameraRig's drag panning with its glide, easing back into bounds and reset, plus
 * pinch zoom of the Main Camera's field of view. Each test runs its own game, so Rig looks the rig
 * up again on every use. Drags and pinches are host commands, each followed by asserts on position
 * or field of view, some at once and some after waiting.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class CameraTests
{
	static Transform Rig { get { return Host.Find("CameraRig").transform; } }

	[Fact]
	public void TheCameraFramesBothTowersOnce()
	{
		using Game game = new Game();
		game.QuietCpu();
		Host host = game.Cpu();
		host.Frame();
		Camera camera = Host.Find<Camera>("Main Camera");
		// Both towers are the camera's targets.
		Assert.Equal(2, ProCamera2D.Instance.CameraTargets.Count);
		// The first player's camera sits at z -10 with no y rotation; the second player's is at
		// +10 and turned 180, as the next test checks.
		Assert.Equal(-10f, camera.transform.position.z);
		Assert.Equal(0f, camera.transform.eulerAngles.y);
		Vector3 towers = (Host.Find("Tower0").transform.position + Host.Find("Tower1").transform.position) / 2;
		// Its x is the midpoint of the two towers, to three decimals.
		Assert.Equal(towers.x, camera.transform.position.x, 3);
		host.Wait(1f);
		// Still two after a second, so the targets are not added again.
		Assert.Equal(2, ProCamera2D.Instance.CameraTargets.Count);
	}

	[Fact]
	public void TheSecondPlayersCameraLooksFromTheOtherSide()
	{
		using Game game = new Game();
		game.QuietCpu();
		Host host = game.Lobby();
		host.Command("tap LobbySceneManager _SceneJump _Matching");
		Assert.True(host.WaitUntil(() => Host.ActiveScene == "_CPU", 20f));
		// Switching to network ID 1 before the targets are set makes this game the second player.
		Host.Find<MainSceneManagerSCR>("MainSceneManager").m_NetworkID = 1;
		Assert.True(host.WaitUntil(() => ProCamera2D.Instance.CameraTargets.Count == 2, 10f));
		Transform camera = Host.Find("Main Camera").transform;
		Assert.Equal(180f, camera.eulerAngles.y);
		Assert.Equal(10f, camera.position.z);
	}

	[Fact]
	public void ADragPansGlidesAndIsEasedBackIntoBounds()
	{
		using Game game = new Game();
		game.QuietCpu();
		Host host = game.Cpu();
		host.Command("drag 1000 300 1");
		// against the finger, 1/1000 per pixel; the first moving frame only measures
		Assert.InRange(Rig.position.x, -1.05f, -0.9f);
		// The 300 pixels of vertical drag leave y at 1.45.
		Assert.Equal(1.45f, Rig.position.y);
		float released = Rig.position.x;
		host.Wait(0.5f);
		Assert.True(Rig.position.x < released - 0.3f);				// it glides on, slowing
		host.Wait(8f);
		float stopped = Rig.position.x;
		host.Wait(0.5f);
		// By now the glide has stopped: half a second more moves it by less than 0.01.
		Assert.Equal(stopped, Rig.position.x, 2);

		host.Command("drag 6000 0 1");
		// A long drag carries the rig past x -4.5.
		Assert.True(Rig.position.x < -4.5f);
		host.Wait(5f);
		// Five seconds later it has been eased back to about -4.5.
		Assert.InRange(Rig.position.x, -4.55f, -4.4f);

		// a touch that begins over UI pans nothing
		EventSystem.current.pointerOverUI = true;
		float x = Rig.position.x;
		host.Command("drag -3000 0 0.5");
		// With pointerOverUI set, the rig stays where it was.
		Assert.Equal(x, Rig.position.x, 3);
		EventSystem.current.pointerOverUI = false;

		host.Command("tap CameraRig _Reset");
		host.Wait(0.2f);
		host.Command("tap CameraRig _Reset");					// a second reset does not restart it
		host.Wait(0.35f);
		// The reset has finished and the rig is near x 0.
		Assert.False(Host.Find<CameraDragMoveSCR>("CameraRig").m_IsReset);
		Assert.InRange(Rig.position.x, -0.5f, 0.5f);
	}

	[Fact]
	public void APinchZoomsAndIsEasedBackIntoRange()
	{
		using Game game = new Game();
		game.QuietCpu();
		Host host = game.Cpu();
		Camera camera = Host.Find<Camera>("Main Camera");
		host.Command("pinch -80 0.5");								// fingers closer: wider view
		// A pinch of -80 gives a field of view of 100, and since that is in range it stays there.
		Assert.Equal(100f, camera.fieldOfView, 1);
		host.Wait(2f);
		Assert.Equal(100f, camera.fieldOfView, 1);

		host.Command("pinch -300 0.5");								// past 120, held at 179.9 while pinching
		Assert.InRange(camera.fieldOfView, 170f, 179.9f);
		host.Wait(3f);
		// Eased back to 120, the top of the range.
		Assert.InRange(camera.fieldOfView, 120f, 121f);

		host.Command("pinch 400 0.5");
		// Pinching apart drives it down to the 0.1 floor or close to it.
		Assert.InRange(camera.fieldOfView, 0.1f, 5f);
		host.Wait(3f);
		// Eased back up toward 30, the bottom of the range.
		Assert.InRange(camera.fieldOfView, 29f, 30f);

		host.Command("tap CameraRig _Reset");
		host.Wait(0.45f);
		// Reset takes the field of view back toward 60.
		Assert.InRange(camera.fieldOfView, 55f, 60f);
	}
}
