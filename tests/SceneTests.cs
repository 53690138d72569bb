// What each script does, played in the demo scene through Engine.Frame; the stand-in is static, so the tests run one at a time.
using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// xUnit makes a new instance, and so a new reset DemoScene, for each test, so no test sees
/// another's turns or moves.
/// </summary>
public class CameraTests
{
	readonly DemoScene scene = new DemoScene();

	float Angle()
	{return scene.Camera.getAngle() * 180 / Mathf.PI;}

	/// <summary>
	/// The button is held for one frame, so it is down only once, then released for a second so the
	/// easing can settle.
	/// </summary>
	void Tap(string button)
	{
		scene.Play(1, button);
		scene.Play(60, string.Empty);
	}

	[Fact]
	public void LeftAndRightTurnBy45DegreesRoundThePlayerAndKeepTurningWhileHeld()
	{
		// After one frame the camera has left 45 but not reached 90, so it eases toward the new
		// angle.
		scene.Play(1, "Camera Left");
		Assert.InRange(Angle(), 45.1f, 89.9f);
		scene.Play(60, string.Empty);
		Assert.Equal(90, Angle(), 3);
		Tap("Camera Right");
		Assert.Equal(45, Angle(), 3);
		// Held for two seconds, the turn keeps stepping: 225 is 45 plus four 45-degree turns.
		scene.Play(120, "Camera Left");
		scene.Play(60, string.Empty);
		Assert.Equal(225, Angle(), 3);
		Vector3 camera = scene.Camera.transform.position;
		Assert.Equal(5, MathF.Sqrt(camera.x * camera.x + camera.z * camera.z), 3);
		Assert.Equal(45, scene.Camera.transform.eulerAngles.y, 2);
	}

	[Fact]
	public void ResetTurnsBackTo45DegreesTheShortWayAndZoomsTo8()
	{
		Tap("Camera Right");
		// Tap Right gives 0 and one more frame of Right gives 315, so the angle wraps below 0;
		// zoom held for a second goes from 8 down to its floor of 4.
		scene.Play(1, "Camera Right");
		scene.Play(60, "Camera Zoom In");
		Assert.Equal(315, Angle(), 3);
		Assert.Equal(4, scene.Lens.orthographicSize);
		// From 315, reset goes up through 360 to 45, 90 degrees, rather than down 270, so five
		// frames in, the angle lies above 315.
		scene.Play(5, "Camera Reset");
		Assert.InRange(Angle(), 315.1f, 360);
		scene.Play(60, string.Empty);
		Assert.Equal(45, Angle(), 3);
		Assert.Equal(8, scene.Lens.orthographicSize);
		Tap("Camera Left");
		Tap("Camera Left");
		scene.Play(5, "Camera Reset");
		Assert.InRange(Angle(), 45.1f, 134.9f);
		scene.Play(60, string.Empty);
		Assert.Equal(45, Angle(), 3);
	}

	[Fact]
	public void ZoomStepsBy2Between4And10AndTheLensEasesThere()
	{
		scene.Play(60, string.Empty);
		// The lens, made at the stub's 5, has eased to 8 within a second.
		Assert.Equal(8, scene.Lens.orthographicSize);
		scene.Play(2, "Camera Zoom In");
		Assert.InRange(scene.Lens.orthographicSize, 6.01f, 7.99f);
		scene.Play(60, string.Empty);
		Assert.Equal(6, scene.Lens.orthographicSize);
		scene.Play(120, "Camera Zoom In");
		Assert.Equal(4, scene.Lens.orthographicSize);
		scene.Play(120, "Camera Zoom Out");
		Assert.Equal(10, scene.Lens.orthographicSize);
	}
}

public class PlayerTests
{
	readonly DemoScene scene = new DemoScene();

	Vector3 Position()
	{return scene.Player.transform.position;}

	// Walks, then gives the horizontal distance covered and its direction in degrees, 0 along +z and 90 along +x.
	(float speed, float heading) Walk(int frames, string held)
	{
		Vector3 from = Position();
		scene.Play(frames, held);
		return Since(from, frames);
	}

	(float speed, float heading) Since(Vector3 from, int frames)
	{
		float dx = Position().x - from.x, dz = Position().z - from.z;
		return (MathF.Sqrt(dx * dx + dz * dz) * 60 / frames, Mathf.Repeat(MathF.Atan2(dx, dz) * 180 / Mathf.PI, 360));
	}

	[Fact]
	public void KeysWalkRelativeToTheCameraUpStepsAndStopAtEdgesAndWalls()
	{
		// With the camera at 45 degrees, Up heads to 225 and each other key is 90 degrees round
		// from it: the keys move relative to the camera.
		Assert.Equal(225, Walk(6, "Up").heading, 2);
		Assert.Equal(45, Walk(6, "Down").heading, 2);
		Assert.Equal(135, Walk(6, "Left").heading, 2);
		Assert.Equal(315, Walk(6, "Right").heading, 2);
		scene.Play(1, "Camera Right");
		scene.Play(60, string.Empty);
		// With the camera now at 0, Left heads along +x toward the Wall, whose near face is at x
		// 4; the player halts between 3.5 and 3.7 and then cannot move further.
		Assert.Equal(90, Walk(60, "Left").heading, 2);
		Assert.InRange(Position().x, 3.5f, 3.7f);
		Assert.Equal(0, Walk(10, "Left").speed);
		scene.Play(30, "Right");
		// Up is now -z, onto the Step, whose top at 0.2 lifts the player from 1 to 1.2.
		Assert.Equal(180, Walk(40, "Up").heading, 2);
		Assert.Equal(1.2f, Position().y, 3);
		scene.Play(60, string.Empty);
		// The camera's height follows the player's: 1.2 plus 8/1.8, about 5.64.
		Assert.Equal(1.2f + 8 / 1.8f, scene.Camera.transform.position.y, 2);
		scene.Play(60, "Up");
		Assert.Equal(1, Position().y, 3);
		Assert.InRange(Position().z, -9.7f, -9.5f);
	}

	[Fact]
	public void RunsByDefaultWalksWhileRunWalkIsHeldAndAQuickDoubleTapSwapsThem()
	{
		// Running is 7 units a second and walking 3; two Run/Walk presses two frames apart swap
		// which one is the default.
		Assert.Equal(7, Walk(6, "Up").speed, 2);
		Assert.Equal(3, Walk(6, "Up+Run/Walk").speed, 2);
		scene.Play(30, string.Empty);
		scene.Play(1, "Run/Walk");
		scene.Play(1, string.Empty);
		scene.Play(1, "Run/Walk");
		scene.Play(30, string.Empty);
		Assert.Equal(3, Walk(6, "Up").speed, 2);
		Assert.Equal(7, Walk(6, "Up+Run/Walk").speed, 2);
	}

	[Fact]
	public void ChatPutsThePlayerBackHome()
	{
		scene.Play(20, "Up+Left");
		scene.Play(1, "Chat");
		Assert.Equal(new Vector3(0, 1, 0), Position());
	}

	[Fact]
	public void ATouchOnTheLeftHalfSteersByItsAngleUntilItEnds()
	{
		scene.Play(1, string.Empty);
		// With the camera at 45, a +x drag on the left side heads 315, like Right; +y heads 225
		// like Up, and -x heads 135 like Left.
		Assert.Equal(315, Walk(1, "touch 100 300 40 0 Began").heading, 2);
		Assert.Contains(" | NEW ANALOG | ", Engine.Labels[0]);
		Assert.Equal(7, Walk(10, "touch 100 300 5 0 Moved").speed, 2);
		Assert.Equal(0, Walk(1, "touch 100 300 0 0 Ended").speed);
		Assert.Contains(" | TERMINATED ANALOG | ", Engine.Labels[0]);
		Assert.Equal(0, Walk(10, string.Empty).speed);
		Assert.Equal(0, Walk(10, "touch 100 300 0 0 Began").speed);
		Assert.Equal(225, Walk(10, "touch 100 300 0 40 Moved").heading, 2);
		Assert.Equal(135, Walk(10, "touch 100 300 -40 0 Moved").heading, 2);
		scene.Play(1, "touch 100 300 0 0 Ended");
		// A touch at x 600 drives the camera, not the player.
		Assert.Equal(0, Walk(1, "touch 600 300 40 0 Began").speed);
		Assert.Contains(" | NEW CAM | ", Engine.Labels[0]);
		Assert.Equal(0, Walk(10, "touch 600 300 40 0 Moved").speed);
		// Two fingers, the camera's first: when it lifts, the stick's finger moves up the list and still steers.
		Touch camera = new Touch {position = new Vector2(600, 300), phase = TouchPhase.Ended}, stick = new Touch {position = new Vector2(100, 300), deltaPosition = new Vector2(0, 40), fingerId = 1};
		// Engine.Frame is called directly because Play can send only one touch.
		Engine.Frame(1 / 60f, new string[0], camera, stick);
		stick.deltaPosition = new Vector2(-40, 0);
		Vector3 from = Position();
		Engine.Frame(1 / 60f, new string[0], stick);
		Assert.Equal(135, Since(from, 1).heading, 2);
	}

	[Fact]
	public void SectorTriggersNameWhereThePlayerIsAndTheNamelessOneLeavesIt()
	{
		scene.Play(1, "Camera Right");
		scene.Play(60, string.Empty);
		Assert.Equal("Plaza", scene.Player.curSector);
		scene.Play(60, "Up");
		Assert.Equal("Market", scene.Player.curSector);
		Assert.Equal("Market", Engine.Labels[0]);
		scene.Play(60, "Down");
		Assert.Equal("Plaza", Engine.Labels[0]);
		// With the camera at 0, Right+Down heads to -x and +z, into the nameless sector; the label
		// still reads Plaza, the last named one.
		scene.Play(80, "Right+Down");
		Assert.InRange(Position().x, -10, -4.5f);
		Assert.Equal("Plaza", Engine.Labels[0]);
	}
}

public class ShaderAndTextureTests
{
	readonly DemoScene scene = new DemoScene();

	[Fact]
	public void TextureAnimatorStepsThroughTheSheetAndItsListGrowsAndShrinks()
	{
		// These are the offsets of the four sheet frames, in steps of 1/2 given by 2 columns and 2
		// rows; the fifth wraps back to the first.
		float[,] offsets = {{0, 0.5f}, {0.5f, 0.5f}, {0, 0}, {0.5f, 0}, {0, 0.5f}};
		scene.Play(1, string.Empty);
		for (int frame = 0; frame < 5; frame++)
		{
			Assert.Equal(new Vector2(offsets[frame, 0], offsets[frame, 1]), scene.SignMaterial.GetTextureOffset("_MainTex"));
			Assert.Equal(new Vector2(0.5f, 0.5f), scene.SignMaterial.GetTextureScale("_MainTex"));
			scene.Play(15, string.Empty);
		}
		// The new entry copies the last material with 10 fps and a 1 by 1 sheet; since both
		// entries share SignMaterial, its scale becomes 1 until the entry is removed.
		scene.Sign.incrementListLength = true;
		scene.Play(1, string.Empty);
		Assert.Equal(new Material[] {scene.SignMaterial, scene.SignMaterial}, scene.Sign.textureList);
		Assert.Equal((10f, 1, 1, 1, true), (scene.Sign.fps[1], scene.Sign.frames[1], scene.Sign.columns[1], scene.Sign.rows[1], scene.Sign.enable_animation[1]));
		Assert.Equal(new Vector2(1, 1), scene.SignMaterial.GetTextureScale("_MainTex"));
		scene.Sign.decrementListLength = true;
		scene.Play(1, string.Empty);
		Assert.Single(scene.Sign.fps);
		Assert.Equal(new Vector2(0.5f, 0.5f), scene.SignMaterial.GetTextureScale("_MainTex"));
	}

	[Fact]
	public void ShaderGlobalsFollowThePlayersEasedHeightAndTheManagersSwitch()
	{
		scene.Play(1, "Camera Right");
		Assert.Equal(new Vector3(0, 0, 0), Shader.GetGlobalVector("_Player"));
		Assert.Equal(1, Shader.GetGlobalInt("_ApplyShader"));
		scene.Play(60, string.Empty);
		scene.Play(40, "Up");
		Vector3 player = scene.Player.transform.position, shade = Shader.GetGlobalVector("_Player");
		// x and z follow the player exactly, while y eases toward 0.2, the height gained on the
		// Step.
		Assert.Equal((player.x, player.z), (shade.x, shade.z));
		Assert.InRange(shade.y, 0.01f, 0.19f);
		scene.Play(120, string.Empty);
		Assert.Equal(0.2f, Shader.GetGlobalVector("_Player").y, 3);
		// Turning shaderInEditor off sets _ApplyShader to 0 in the next frame.
		scene.Shaders.shaderInEditor = false;
		scene.Play(1, string.Empty);
		Assert.Equal(0, Shader.GetGlobalInt("_ApplyShader"));
	}

	[Fact]
	public void SideTextureRepeatsAndIsOffsetByTheObjectsTurn()
	{
		scene.Play(1, string.Empty);
		Assert.Equal(TextureWrapMode.Repeat, scene.SideMaterial.mainTexture.wrapMode);
		// After one frame, the Clamp texture set in DemoScene repeats, and the 90-degree turn
		// gives an x offset of -0.5.
		Assert.Equal(new Vector2(-0.5f, 0), scene.SideMaterial.GetTextureOffset("_MainTex"));
	}
}
