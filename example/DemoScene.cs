// The demo scene: the scripts joined as a Unity scene joins them, played through the stand-in's Engine.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public class DemoScene
{
	public PlayerControl Player;
	public CameraClass Camera;
	public Camera Lens;
	public ShaderManager Shaders;
	public TextureAnimator Sign;
	public Material SignMaterial, SideMaterial;

	/// <summary>
	/// Engine keeps the scene, input, time and shader globals in static state, so Reset must come
	/// first; without it each new DemoScene, as every test makes, would add to the objects and held
	/// buttons of the last one.
	/// </summary>
	public DemoScene()
	{
		Engine.Reset();
		// The tests' touches at x 100 and x 600 lie in the left and right halves of this 800-wide
		// screen.
		Screen.width = 800;
		Screen.height = 600;
		// These are solid boxes: Engine's trigger pass skips them, and Physics casts hit them as
		// they hit every BoxCollider, triggers included. The Step's top is at y 0.2 and the Wall
		// spans x 4 to 6.
		Box("Ground", new Vector3(0, -0.5f, 0), new Vector3(20, 1, 20)).tag = "Platform";
		Box("Step", new Vector3(0, 0.1f, -5), new Vector3(4, 0.2f, 2)).tag = "Platform";
		Box("Wall", new Vector3(5, 0.5f, 0), new Vector3(2, 1, 2)).tag = "Platform";
		// Each sector box spans y 0 to 2. Plaza covers x and z from -3 to 3, Market x -4 to 4 and
		// z -10 to -6, and the unnamed one x -10 to -4 and z 4 to 10.
		Sector("Plaza", new Vector3(0, 1, 0), new Vector3(6, 2, 6));
		Sector("Market", new Vector3(0, 1, -8), new Vector3(8, 2, 4));
		Sector(string.Empty, new Vector3(-7, 1, 7), new Vector3(6, 2, 6));

		GameObject player = new GameObject("Player");
		player.transform.position = new Vector3(0, 1, 0);
		// Start runs only inside Engine.Frame, so the links set below are in place before any
		// script's Start sees them.
		Player = player.AddComponent<PlayerControl>();
		player.AddComponent<ShaderHeightControl>();
		GameObject camera = new GameObject("Main Camera");
		Lens = camera.AddComponent<Camera>();
		Camera = camera.AddComponent<CameraClass>();
		Camera.target = Player;
		Player.gameCam = Camera;
		Shaders = new GameObject("Shader Manager").AddComponent<ShaderManager>();

		GameObject sign = new GameObject("Sign");
		SignMaterial = sign.AddComponent<Renderer>().sharedMaterial = new Material();
		Sign = sign.AddComponent<TextureAnimator>();
		// There is one entry in each parallel array: four frames on a 2 by 2 sheet at 4 fps, so a
		// sheet frame lasts 15 of Play's 1/60 s frames.
		Sign.textureList = new[] {SignMaterial};
		Sign.enable_animation = new[] {true};
		Sign.fps = new[] {4f};
		Sign.frames = new[] {4};
		Sign.columns = new[] {2};
		Sign.rows = new[] {2};

		GameObject side = new GameObject("Side");
		side.transform.eulerAngles = new Vector3(0, 90, 0);
		SideMaterial = side.AddComponent<Renderer>().material = new Material {mainTexture = new Texture {wrapMode = TextureWrapMode.Clamp}};
		side.AddComponent<SideTextureRotationTest>();
	}

	static GameObject Box(string name, Vector3 centre, Vector3 size)
	{
		GameObject box = new GameObject(name);
		box.transform.position = centre;
		box.AddComponent<BoxCollider>().size = size;
		return box;
	}

	static void Sector(string sectorName, Vector3 centre, Vector3 size)
	{
		GameObject sector = Box("Sector " + sectorName, centre, size);
		sector.GetComponent<BoxCollider>().isTrigger = true;
		sector.AddComponent<SectorTrigger>().sectorName = sectorName;
	}

	// Plays frames of 1/60 s with what is held: button names joined by '+', or one touch as "touch X Y DX DY PHASE".
	public void Play(int frames, string held)
	{
		// Splitting on '+' alone keeps spaced names like "Camera Left" whole, and an empty string
		// gives no buttons at all.
		string[] buttons = held.Split('+', StringSplitOptions.RemoveEmptyEntries);
		Touch[] touches = new Touch[0];
		if (held.StartsWith("touch "))
		{
			string[] words = held.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			// Words 1 to 4 are X Y DX DY in invariant format and word 5 is a TouchPhase name;
			// fewer words, a bad number or an unknown phase name throws.
			float[] n = words.Skip(1).Take(4).Select(w => float.Parse(w, CultureInfo.InvariantCulture)).ToArray();
			touches = new[] {new Touch {position = new Vector2(n[0], n[1]), deltaPosition = new Vector2(n[2], n[3]), phase = Enum.Parse<TouchPhase>(words[5])}};
			// The buttons are dropped, since the '+' split of a touch line would have made the
			// whole line one button.
			buttons = new string[0];
		}
		// The same input is given every frame, so GetButtonDown is true only in the first; Play(1,
		// b) then Play(n, "") is a single press.
		for (int i = 0; i < frames; i++)
		{Engine.Frame(1 / 60f, buttons, touches);}
	}

	public string State()
	{
		Vector3 p = Player.transform.position, c = Camera.transform.position, shade = Shader.GetGlobalVector("_Player");
		Vector2 offset = SignMaterial.GetTextureOffset("_MainTex"), scale = SignMaterial.GetTextureScale("_MainTex"), side = SideMaterial.GetTextureOffset("_MainTex");
		return FormattableString.Invariant($"t {Time.time:0.000} | player {V(p.x, p.y, p.z)} | sector {Player.curSector} | angle {Camera.getAngle():0.000} | camera {V(c.x, c.y, c.z)} size {Lens.orthographicSize:0.00}")
			+ FormattableString.Invariant($" | label \"{string.Join("; ", Engine.Labels)}\" | _Player {V(shade.x, shade.y, shade.z)} | _ApplyShader {Shader.GetGlobalInt("_ApplyShader")}")
			+ FormattableString.Invariant($" | sign {V(offset.x, offset.y)} x {V(scale.x, scale.y)} | side {V(side.x, side.y)} {SideMaterial.mainTexture.wrapMode}");
	}

	/// <summary>
	/// Each value is written to two decimals, so V(0, 1.2f) gives "(0.00, 1.20)".
	/// </summary>
	static string V(params float[] c)
	{return "(" + string.Join(", ", c.Select(f => f.ToString("0.00", CultureInfo.InvariantCulture))) + ")";}
}
