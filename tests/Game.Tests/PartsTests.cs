// The parts of the first commit no player action reaches (JOBS.md, last section), each driven through its own code
// in a live scene: TubWater, WinTextSlide, CubeRotator, NightVision, SetWireFrameUVS, WireFrame and CameraFacingBillboard.
using UnityEngine;
using Xunit;

public class PartsTests
{
	static T Add<T>(GameObject go) where T : Component { return (T)go.AddComponent(typeof(T)); }

	static Mesh Quad()
	{
		Mesh m = new Mesh();
		m.vertices = new[] { Vector3.zero, Vector3.up, Vector3.right, new Vector3(1, 1, 0) };
		m.uv = new Vector2[4];
		m.triangles = new[] { 0, 1, 2, 2, 1, 3 };
		return m;
	}

	[Fact]
	public void TubWater_TapHitFloodsTheTub_DrownsTheTank_ThenTurnsTheTapOff()
	{
		Play p = new Play();
		// The level is loaded first so that Interface.instance and its Stats exist before the tank
		// count is read.
		p.Do("load 0_Level4; wait 0.5");
		// The baseline is taken before the tank is created, so the later check counts exactly one
		// destruction.
		int tanks = Interface.instance.Stats.TanksDestroyed;
		GameObject water = new GameObject("Water"), tap = new GameObject("Tap");
		TubWater tub = Add<TubWater>(water);
		tub.Splash = Add<ParticleEmitter>(new GameObject("Splash"));
		tub.Bubbles = Add<ParticleEmitter>(new GameObject("Bubbles"));
		tub.Tap = tap;
		tub.SuperTank = Add<EnemyTank>(new GameObject("SuperTank"));
		// The tub runs briefly before the tap event, so its idle state can be checked: tap hidden
		// and both emitters off.
		p.Do("wait 0.1");
		Assert.False(tap.active || tub.Splash.emit || tub.Bubbles.emit);
		// The flood starts only on this broadcast, and the assertion just above shows that nothing
		// earlier starts it.
		Messenger.Broadcast("TapHit");
		p.Do("wait 3");
		Assert.True(tap.active && tub.Splash.emit && tub.Bubbles.emit);
		// Three seconds after the tap hit, the water is partway up, between 20 and 40 on y, and
		// not yet at its top.
		Assert.InRange(water.transform.position.y, 20f, 40f);
		Assert.True(tub.SuperTank != null);
		p.Do("wait 5");
		// Eight seconds after the tap hit, the tank has been destroyed, so Unity's overloaded ==
		// reports the destroyed component as null.
		Assert.True(tub.SuperTank == null);
		Assert.Equal(tanks + 1, Interface.instance.Stats.TanksDestroyed);
		// The tap is still running after the tank is gone; it turns off only after the water stops
		// rising.
		Assert.True(tap.active);
		p.Do("wait 3");
		// Eleven seconds after the tap hit, the water rests between 41 and 41.2 and the tap and
		// both emitters are off.
		Assert.InRange(water.transform.position.y, 41f, 41.2f);
		Assert.False(tap.active || tub.Splash.emit || tub.Bubbles.emit);
	}

	[Fact]
	public void WinTextSlide_ActivateShowsBothLinesAndSlidesThemIn2s()
	{
		Play p = new Play();
		WinTextSlide slide = Add<WinTextSlide>(new GameObject("WinText"));
		slide.Top = Add<GUIText>(new GameObject("Top"));
		slide.Bot = Add<GUIText>(new GameObject("Bot"));
		// These are viewport units: Top starts above the screen (y 1.5) and Bot below it (-0.5),
		// and both start hidden.
		slide.Top.transform.position = new Vector3(0.5f, 1.5f, 0);
		slide.Bot.transform.position = new Vector3(0.5f, -0.5f, 0);
		slide.Top.gameObject.active = slide.Bot.gameObject.active = false;
		p.Do("wait 0.1");
		slide.Activate("Mission", "Complete");
		p.Do("wait 1");
		// Halfway through the 2 s slide, each line must be strictly between its start height and
		// its end height.
		Assert.InRange(slide.Top.transform.position.y, 0.61f, 1.49f);
		Assert.InRange(slide.Bot.transform.position.y, -0.49f, 0.39f);
		p.Do("wait 1.1");
		// Exact equality after 2.1 s: the slide must land on 0.6 and 0.4 and stay there.
		Assert.True(slide.Top.transform.position == new Vector3(0.5f, 0.6f, 0));
		Assert.True(slide.Bot.transform.position == new Vector3(0.5f, 0.4f, 0));
		// The screen listing shows both lines carrying the texts passed to Activate.
		Assert.Contains("gui  Top \"Mission\"", p.Screen);
		Assert.Contains("gui  Bot \"Complete\"", p.Screen);
	}

	[Fact]
	public void CubeRotator_TogglePauseRotationStopsAndRestartsTheSpin()
	{
		Play p = new Play();
		CubeRotator r = Add<CubeRotator>(new GameObject("Cube"));
		p.Do("wait 1");
		// One second of spin gives 15 degrees on z, compared to zero decimal places.
		Assert.Equal(15f, r.transform.eulerAngles.z, 0);
		r.togglePauseRotation();
		// The angle is read right after pausing, and a second later it must be exactly the same.
		float z = r.transform.eulerAngles.z;
		p.Do("wait 1");
		Assert.Equal(z, r.transform.eulerAngles.z);
		r.togglePauseRotation();
		p.Do("wait 1");
		// Resuming adds another 15 degrees over one second.
		Assert.Equal(z + 15f, r.transform.eulerAngles.z, 0);
		Assert.Contains("log: toggle pause", p.Log);
	}

	[Fact]
	public void NightVision_CameraPreRenderSwapsTheShader_PostRenderRestoresIt()
	{
		Play p = new Play();
		GameObject cam = new GameObject("NVCamera");
		Add<Camera>(cam);
		Add<NightVisionCamera>(cam);
		GameObject go = new GameObject("Model");
		Material m = Add<MeshRenderer>(go).material;
		Shader normal = m.shader;
		Add<NightVision>(go);
		p.Do("wait 0.1");
		// SendMessage calls OnPreRender directly, so no real render pass is needed to see the
		// model's shader swapped.
		cam.SendMessage("OnPreRender");
		Assert.Equal("Mobile/Vertex Colored", m.shader.name);
		cam.SendMessage("OnPostRender");
		// Assert.Same checks that the restored shader is the very object the material had before.
		Assert.Same(normal, m.shader);
	}

	[Fact]
	public void SetWireFrameUVS_GivesEachTriangleCornersTheirUV1_SharedVerticesKeepTheLast()
	{
		Play p = new Play();
		GameObject go = new GameObject("Wire");
		Add<SetWireFrameUVS>(go);
		Mesh m = Quad();
		((MeshFilter)go.GetComponent(typeof(MeshFilter))).mesh = m;
		p.Do("wait 0.1");
		// Corners get (0,0), (0,1), (1,0) per triangle: triangle 0,1,2 sets vertex 2 to (1,0),
		// then triangle 2,1,3 overwrites it with (0,0) and gives vertex 3 (1,0).
		Assert.Equal(new[] { new Vector2(0, 0), new Vector2(0, 1), new Vector2(0, 0), new Vector2(1, 0) }, m.uv1);
	}

	[Fact]
	public void WireFrame_NothingBeforeInit_ThenFadesToWireFrameIn4s_AndItsRenderPassDarkensTheModel()
	{
		Play p = new Play();
		GameObject go = new GameObject("Wire");
		Add<MeshFilter>(go).sharedMesh = Quad();
		WireFrame w = Add<WireFrame>(go);
		// The fade is requested before Init, and after a second the alpha is still 0.5, so nothing
		// happens until Init runs.
		w.FadeToWireFrame(true);
		p.Do("wait 1");
		Assert.Equal(0.5f, w.lineColor.a);
		w.Init();
		// Init adds the MeshRenderer, since the object had only a MeshFilter.
		Assert.NotNull(go.GetComponent(typeof(MeshRenderer)));
		p.Do("wait 1");
		// One second after Init the alpha reads 0.25 to two decimals, and after 4.1 s in all it
		// reaches 1.
		Assert.Equal(0.25f, w.lineColor.a, 2);
		p.Do("wait 3.1");
		Assert.Equal(1f, w.lineColor.a);
		// Sending OnRenderObject by hand runs the render pass, which sets the renderer's material
		// colour to black.
		go.SendMessage("OnRenderObject");
		Assert.True(go.renderer.material.color == Color.black);
	}

	[Fact]
	public void CameraFacingBillboard_TurnsItsFaceToTheMainCamera()
	{
		Play p = new Play();
		// The camera is turned to an off-axis rotation so that a billboard left at identity would
		// fail the dot test.
		Camera.main.transform.rotation = Quaternion.Euler(20f, 30f, 0);
		GameObject go = new GameObject("Billboard");
		Add<CameraFacingBillboard>(go);
		p.Do("wait 0.1");
		// Both forwards are unit vectors, so a dot product above 0.99 means they point within
		// about 8 degrees of each other.
		Assert.True(Vector3.Dot(go.transform.forward, Camera.main.transform.forward) > 0.99f);
	}
}
