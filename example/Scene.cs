// The host's part, as the engine would load the game's scene: every object, component and
// inspector value that the scripts look up (art and sound are blank placeholders), the buttons
// wired to their handlers, and the player's input (clicks, keys, swipes, messages from the
// Android side). Game is added last so that its Start runs after the others.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Scene
{
	public Game game;
	public EventInterface events;
	public Ball ball;
	public ColliderGroup group;
	public ColliderLayer ring;
	public UICanvas canvasScript;
	public ProcessBar bar;
	public GameObject canvas;
	readonly Dictionary<string, Action> buttons = new Dictionary<string, Action>();

	/// <summary>
	/// Creates a named object and, when a parent is given, attaches it without keeping its world
	/// position. It then sets the local position, which is the world position for a root object.
	/// </summary>
	static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
	{
		var go = new GameObject(name);
		if (parent != null)
			go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static Text Label(string name, Transform parent, string text = "")
	{
		Text t = Obj(name, parent).AddComponent<Text>();
		t.text = text;
		return t;
	}

	/// <summary>
	/// The asset carries only its name. The new() constraint allows only asset types with a public
	/// parameterless constructor.
	/// </summary>
	static T Asset<T>(string name) where T : UnityEngine.Object, new()
	{
		return new T { name = name };
	}

	// Inspector values of private [SerializeField] fields.
	static void Set(object target, string field, object value)
	{
		// GetField with Instance | NonPublic finds only fields declared on the object's own
		// runtime type. A misspelt name, or a field declared on a base class, gives null here, and
		// SetValue then throws a NullReferenceException.
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
	}

	/// <summary>
	/// Each slash-separated path is walked from the panel, and Find reuses children that already
	/// exist. That is how "Image/btnOpen" and "Image/btnClose" share one "Image" object. The
	/// handler is stored under "panelName/path", for example "SettingUI/Image/btnOpen", which is
	/// the same string Click and Show later pass to canvas.transform.Find. A repeated path replaces
	/// the earlier handler.
	/// </summary>
	GameObject Panel(string name, params (string path, Action handler)[] panelButtons)
	{
		GameObject panel = Obj(name, canvas.transform);
		foreach (var (path, handler) in panelButtons)
		{
			Transform parent = panel.transform;
			string[] parts = path.Split('/');
			for (int i = 0; i < parts.Length; i++)
				parent = parent.Find(parts[i]) ?? Obj(parts[i], parent).transform;
			buttons[name + "/" + path] = handler;
		}
		return panel;
	}

	/// <summary>
	/// Everything must be parented, tagged and assigned here, before the first Engine.Frame,
	/// because that frame wakes all the behaviours already in the scene and then calls their Start
	/// methods.
	/// </summary>
	public static Scene Build()
	{
		var s = new Scene();
		Application.identifier = "com.demo.ballfall";

		var data = Obj("Data").AddComponent<Data>();
		// Ball sprites, names and descriptions are filled in step, so index i means the same ball
		// in all three lists. The skin items built later also use indices 0 to 6 from this same
		// array.
		string[] names = { "Classic", "Ember", "Ocean", "Leaf", "Stone", "Gold", "Star" };
		string[] infos = { "The first ball", "Best of 100 in classic mode", "Best of 100 in coin mode", "Best of 300 in classic mode",
			"Best of 400 in classic mode", "Best of 500 in classic mode", "Best of 600 in coin mode" };
		for (int i = 0; i < names.Length; i++)
		{
			data.imgBall.Add(Asset<Sprite>("ball" + i));
			data.strBallName.Add(names[i]);
			data.strBallInfo.Add(infos[i]);
		}

		s.canvas = Obj("Canvas");
		s.canvas.AddComponent<Canvas>();
		s.canvasScript = s.canvas.AddComponent<UICanvas>();
		Text info = Label("DeviceInfo", s.canvas.transform);
		info.gameObject.AddComponent<GetDeviceInfo>().Text = info;

		s.bar = Obj("ProcessBar", s.canvas.transform).AddComponent<ProcessBar>();
		Image fill = Obj("process", s.bar.transform).AddComponent<Image>();
		fill.fillAmount = 0;
		// The names given to Set must match the private fields of ProcessBar exactly, or Set
		// throws.
		Set(s.bar, "speed", 2f);
		Set(s.bar, "speed2", 0.5f);
		Set(s.bar, "processTrans", fill.transform);
		Set(s.bar, "indicator", Label("indicator", s.bar.transform, "0").transform);

		// The ring prefab: twelve segments round the axis at radius 2, a coin over each; its fixed
		// layout (ring 0 copies it) has a gap at segments 3 and 4.
		GameObject prefab = Obj("ColliderLayer");
		// The template is inactive, so Engine.Frame never wakes it, never runs its scripts and
		// leaves its colliders out of contact tests.
		prefab.SetActive(false);
		s.ring = prefab.AddComponent<ColliderLayer>();
		s.ring.normalMesh = Asset<Material>("normal");
		s.ring.untouchMesh = Asset<Material>("untouch");
		s.ring.hitMesh = Asset<Material>("hit");
		s.ring.supperMesh = Asset<Material>("supper");
		s.ring.slowMesh = Asset<Material>("slow");
		for (int i = 0; i < 12; i++)
		{
			// The segments step by 30 degrees. For i = 3, a is π/2, so the segment sits at (2, 0,
			// 0) and turns 90 degrees about y. Segment 0 sits at (0, 0, 2).
			double a = i * Math.PI / 6;
			GameObject seg = Obj("groundCir" + i, prefab.transform, 2 * (float)Math.Sin(a), 0, 2 * (float)Math.Cos(a));
			seg.transform.localRotation = Quaternion.Euler(0, i * 30, 0);
			seg.transform.localScale = new Vector3(1, 0.2f, 1);
			bool gap = i == 3 || i == 4;
			seg.tag = gap ? "ground_collAvoid" : "ground_collNormal";
			seg.AddComponent<MeshRenderer>().material = s.ring.normalMesh;
			// The gap segments keep their trigger collider even though they are not drawn, so the
			// ball still touches them. The tag is what tells them apart.
			seg.GetComponent<MeshRenderer>().enabled = !gap;
			seg.AddComponent<MeshCollider>().isTrigger = true;
			// The coin holder starts inactive, which keeps every coin out of contact tests until
			// something activates it.
			GameObject holder = Obj("GameObject", seg.transform, 0, 2.5f, 0);
			holder.transform.localScale = new Vector3(1, 5, 1);
			holder.SetActive(false);
			GameObject coin = Obj("coin", holder.transform);
			coin.tag = "collCoin";
			coin.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
			coin.AddComponent<Coin>();
			coin.AddComponent<MeshCollider>().isTrigger = true;
			coin.AddComponent<MeshRenderer>().material = Asset<Material>("coin");
		}
		prefab.transform.position = new Vector3(0, -0.5f, 0);

		GameObject plane = Obj("plane");
		plane.AddComponent<AudioSource>();
		s.group = plane.AddComponent<ColliderGroup>();
		GameObject effect = Obj("LandEffect");
		effect.AddComponent<ParticleSystem>();

		// The ball bounces between ballUp and ballDown on the rings' edge; its parent sits at y -1.
		GameObject root = Obj("BallRoot", null, 0, -1, 0);
		// The ball's local (0, 3, 2) under a root at y -1 puts it at world (0, 2, 2), over the
		// ring edge at radius 2 where segment 0 lies. ballDown ends up at world y -4 and ballMax
		// at world y 5.
		GameObject ballObj = Obj("Ball", root.transform, 0, 3, 2);
		ballObj.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		s.ball = ballObj.AddComponent<Ball>();
		ballObj.AddComponent<AudioSource>();
		// Engine.Contacts tests only colliders whose object has a Rigidbody against trigger
		// colliders. This makes the ball the only mover here, and the ring segments and coins the
		// things it enters.
		ballObj.AddComponent<Rigidbody>();
		// With the default radius of 0.5 and a scale of 0.5, the sphere's contact box has a
		// half-size of 0.25 on each axis.
		ballObj.AddComponent<SphereCollider>();
		s.ball.isOpenUntouchCheck = true;
		s.ball.shootSound = Asset<AudioClip>("shoot");
		s.ball.ballUp = Obj("ballUp", root.transform, 0, 3, 2);
		s.ball.ballDown = Obj("ballDown", root.transform, 0, -3, 2);
		s.ball.ballMax = Obj("ballMax", root.transform, 0, 6, 2);
		s.ball.tmpGm = Obj("tmpGm", root.transform);
		s.ball.ballSprite = Obj("ballSprite", ballObj.transform);
		s.ball.ballSprite.AddComponent<SpriteRenderer>();
		Obj("tail", s.ball.ballSprite.transform).AddComponent<TrailRenderer>();
		s.ball.effSupperYellow = Obj("effSupperYellow", ballObj.transform);
		s.ball.effSupperYellow.AddComponent<SpriteRenderer>().color = new Color(1, 0.9f, 0);
		s.ball.psEffect = effect.GetComponent<ParticleSystem>();
		s.ball.psEffectNum = 3;

		s.group.m_ball = ballObj;
		s.group.preColliderLayer = prefab;
		s.group.groupHigh = 5;
		s.group.groupNum = 6;
		s.group.moveSpeed = 0.05f;
		s.group.addSpeed_init = 0.0005f;
		s.group.maxSpeed_init = 0.1f;
		s.group.m_upPos = Obj("upPos", null, 0, 6, 0);
		s.group.effGroupNum = 3;
		s.group.activeTime = 1;
		s.group.processBar = s.bar;
		s.group.acWin = Asset<AudioClip>("win");
		s.group.acLose = Asset<AudioClip>("lose");
		s.group.acCoin = Asset<AudioClip>("coin");
		s.group.bgImage = Obj("bgImage");
		for (int i = 1; i <= 3; i++)
			Obj("Image" + i, s.group.bgImage.transform, 0, 2 - 2 * i, 5).AddComponent<SpriteRenderer>().sprite = Asset<Sprite>("bg");
		s.group.LEVEL_layerNum.AddRange(new[] { 0, 3, 10, 20, 40, 60, 90, 130, 180 });

		handMoveTest hand = Obj("Input").AddComponent<handMoveTest>();
		hand.plane = plane;
		GameObject lightObj = Obj("Light");
		lightObj.transform.eulerAngles = new Vector3(50, -30, 0);

		GameObject gameObj = Obj("Game");
		gameObj.AddComponent<AudioSource>();
		s.events = gameObj.AddComponent<EventInterface>();
		Game g = s.game = gameObj.AddComponent<Game>();
		g.uiCanvas = s.canvas.GetComponent<Canvas>();
		g.m_light = lightObj.AddComponent<Light>();
		g.m_colliderGrp = s.group;
		g.m_ball = s.ball;
		g.m_playControl = hand;
		g.acCoin = s.group.acCoin;
		g.acSuper = Asset<AudioClip>("super");
		for (int i = 1; i <= 3; i++)
			g.soundLayerList.Add(Asset<AudioClip>("layer" + i));
		g.soundScenesList.Add(Asset<AudioClip>("scene1"));
		g.soundScenesList.Add(Asset<AudioClip>("scene2"));
		g.lightList.Add(new Vector3(50, -30, 0));
		g.lightList.Add(new Vector3(50, 150, 0));
		g.fireRate = 0.5f;

		// The method groups are bound to g here, so each button calls its handler on this same
		// Game instance.
		g.MainUI = s.Panel("MainUI", ("btnMode1", g.btnPlayMode1), ("btnMode2", g.btnPlayMode2), ("btnSkin", g.into_SkinUI),
			("btnHelp", g.into_HelpUI), ("btnSetting", g.into_SettingUI));
		Obj("title", g.MainUI.transform);
		Obj("dyUI", g.MainUI.transform);
		g.PlayUI = s.Panel("PlayUI", ("btnStop", g.into_StopUI));
		foreach (string mode in new[] { "mode1", "mode2" })
		{
			GameObject m = Obj(mode, g.PlayUI.transform);
			Label("Text", m.transform, "0");
			Label("LevelText", m.transform, "0");
		}
		// txtGetScore receives score0 to score3 in that order, each raised to local y 20 with a
		// child "txt" label.
		for (int i = 0; i < 4; i++)
		{
			Text t = Label("score" + i, g.PlayUI.transform);
			t.transform.localPosition = new Vector3(0, 20, 0);
			Label("txt", t.transform);
			g.txtGetScore.Add(t);
		}
		g.StopUI = s.Panel("StopUI", ("btnResume", g.returnPlay_StopUI), ("btnRestart", g.reStarPlay_StopUI), ("btnHome", g.gotoHome_StopUI));
		g.LoseUI = s.Panel("LoseUI", ("btnRevive", g.btn_ReView), ("btnAdv", g.btn_GameAdv), ("btnRestart", g.restartToPlayUI), ("btnHome", g.gotoHome_StopUI));
		GameObject image = Obj("Image", g.LoseUI.transform);
		Obj("gx1", image.transform, -100, 0);
		Obj("gx2", image.transform, 100, 0);
		Label("score1", image.transform);
		Label("score2", image.transform);
		Label("info1", image.transform, "New best!");
		Label("info2", image.transform, "No new best");
		Label("title1", image.transform, "Classic");
		Label("title2", image.transform, "Coins");
		Label("Text", g.LoseUI.transform);
		// This mask starts inactive, so ShowTexts skips it until it is shown.
		Obj("mask", g.LoseUI.transform).SetActive(false);
		// "GameObject/Button" has to be registered in Panel before labName and labInfo are added.
		// Their parent comes from Find("GameObject"), and without that object Find gives null, so
		// the labels would become root objects.
		var items = new List<(string, Action)> { ("GameObject/Button", s.canvasScript.changeBall_btn), ("btnBack", g.exit_SkinUI) };
		for (int i = 0; i < names.Length; i++)
		{
			// A copy is needed because the for variable is shared by every lambda. Capturing i
			// directly would make every item call on_btn(7).
			int index = i;
			items.Add(("Scroll View/Viewport/Content/item" + i, () => s.canvasScript.on_btn(index)));
		}
		g.SkinUI = s.Panel("SkinUI", items.ToArray());
		s.canvasScript.skinUI = g.SkinUI;
		Label("labName", g.SkinUI.transform.Find("GameObject"));
		Label("labInfo", g.SkinUI.transform.Find("GameObject"));
		// These Find paths only resolve because Panel already created item0 to item6 under "Scroll
		// View/Viewport/Content".
		for (int i = 0; i < names.Length; i++)
			foreach (string part in new[] { "lock", "mask", "selected" })
				Obj(part, g.SkinUI.transform.Find("Scroll View/Viewport/Content/item" + i));
		g.HelpUI = s.Panel("HelpUI", ("btnBack", g.exit_HelpUI));
		Label("Text", g.HelpUI.transform, "Swipe to turn the tower and drop the ball through the gaps. Red segments end the round.");
		g.ReViveUI = s.Panel("ReViveUI", ("btnYes", g.btn_Yes_ReView), ("btnNo", g.btn_No_ReView));
		g.SettingUI = s.Panel("SettingUI", ("Image/btnOpen", g.OpenSound), ("Image/btnClose", g.CloseSound),
			("Image/btnOpen2", g.OpenBGSound), ("Image/btnClose2", g.CloseBGSound), ("btnBack", g.exit_SettingUI));
		g.exitUI = s.Panel("exitUI", ("btnYes", g.btn_Yes_exitUI), ("btnNo", g.btn_No_exitUI));
		return s;
	}

	// A click reaches a button only while it is active in the hierarchy.
	public bool Click(string path)
	{
		// A path that resolves to an object but was never registered, such as "SettingUI/Image",
		// also returns false. A handler that throws passes its exception to the caller.
		Transform t = canvas.transform.Find(path);
		if (t == null || !t.gameObject.activeInHierarchy || !buttons.TryGetValue(path, out Action handler))
			return false;
		handler();
		return true;
	}

	public void Key(KeyCode key)
	{
		// Engine clears held keys at the end of each frame, so the key is seen only during this
		// one frame's updates.
		Engine.HoldKey(key);
		Engine.Frame();
	}

	// A swipe of dx pixels across the middle of the screen, over six frames.
	public void Drag(float dx)
	{
		// The swipe is one press, four drags and one release, each in its own frame. For dx = 200,
		// the drag points are x 590, 640, 690 and 740, and the release is at 740. Each event is
		// delivered only during that frame's OnGUI pass.
		Engine.SendMouse(EventType.MouseDown, new Vector2(540, 960));
		Engine.Frame();
		for (int i = 1; i <= 4; i++)
		{
			Engine.SendMouse(EventType.MouseDrag, new Vector2(540 + dx * i / 4, 960));
			Engine.Frame();
		}
		Engine.SendMouse(EventType.MouseUp, new Vector2(540 + dx, 960));
		Engine.Frame();
	}

	// A message from the Android side, as UnitySendMessage delivers it to EventInterface.
	public bool Android(string method, string arg)
	{
		// Only public methods are found. A name with several overloads makes GetMethod throw. For
		// a method with one parameter, the rest of the line is passed as that parameter, so a
		// non-string parameter makes Invoke throw. A false result makes Program print "unknown
		// command".
		MethodInfo m = typeof(EventInterface).GetMethod(method);
		if (m == null)
			return false;
		m.Invoke(events, m.GetParameters().Length == 0 ? null : new object[] { arg });
		return true;
	}

	// What the segment right under the ball is, on the nearest ring below it (break-away copies,
	// whose segments carry a Rigidbody, left out).
	public string UnderBall()
	{
		Vector3 b = ball.transform.position;
		Transform best = null;
		// Starting at float.MinValue lets the first matching segment win. After that, only a
		// higher segment replaces it.
		float bestY = float.MinValue;
		for (int i = 0; i < group.transform.childCount; i++)
		{
			Transform layer = group.transform.GetChild(i);
			for (int j = 0; j < layer.childCount; j++)
			{
				Transform seg = layer.GetChild(j);
				Vector3 p = seg.position;
				float d = (p.x - b.x) * (p.x - b.x) + (p.z - b.z) * (p.z - b.z);
				// A match lies within about 0.52 units horizontally, since 0.27 is that distance
				// squared, and no more than 0.3 above the ball's centre. With the ball at (0, 2,
				// 2), a segment at (0, 1.5, 2) gives d = 0 and passes, and the reply is "Normal at
				// y 1.50" for a ground_collNormal segment.
				if (seg.gameObject.activeInHierarchy && seg.GetComponent<Rigidbody>() == null && p.y < b.y + 0.3f && p.y > bestY && d < 0.27f)
				{
					best = seg;
					bestY = p.y;
				}
			}
		}
		return best == null ? "nothing" : best.gameObject.tag.Replace("ground_coll", "") + " at y " + bestY.ToString("0.00");
	}

	public string Show()
	{
		var sb = new StringBuilder();
		// Every active child of the canvas is listed here, not just the panels built by Panel.
		// DeviceInfo and ProcessBar are included.
		for (int i = 0; i < canvas.transform.childCount; i++)
		{
			Transform panel = canvas.transform.GetChild(i);
			if (!panel.gameObject.activeInHierarchy)
				continue;
			sb.AppendLine(panel.name);
			ShowTexts(panel, panel.name, sb);
			var active = new List<string>();
			foreach (var b in buttons.Keys)
				if (b.StartsWith(panel.name + "/") && canvas.transform.Find(b).gameObject.activeInHierarchy)
					active.Add(b);
			if (active.Count > 0)
				sb.AppendLine("  buttons: " + string.Join(", ", active));
		}
		sb.AppendLine("ball: y " + ball.transform.position.y.ToString("0.00") + ", " + ball.moveState + ", under it: " + UnderBall());
		sb.AppendLine("mode " + Game.mode + ", score " + group.layerScore + ", level " + ColliderGroup.curGameLevel + ", energy " + Ball.energyNum + "/" + ball.energyMax
			+ ", " + group.sceneState + (Game.isStop ? ", stopped" : "") + ", time scale " + Time.timeScale);
		return sb.ToString();
	}

	/// <summary>
	/// Each non-empty Text is printed with its path, with line breaks shown as " | ". A leaf that
	/// has no text and is not a button is printed as [path], so empty markers still appear.
	/// Recursion enters only children that are active themselves, because the parent is already
	/// known to be active.
	/// </summary>
	void ShowTexts(Transform t, string path, StringBuilder sb)
	{
		Text text = t.GetComponent<Text>();
		if (text != null && text.text != "")
			sb.AppendLine("  " + path + ": " + text.text.TrimEnd('\n').Replace("\n", " | "));
		else if (t.childCount == 0 && !buttons.ContainsKey(path))
			sb.AppendLine("  [" + path + "]");
		for (int i = 0; i < t.childCount; i++)
			if (t.GetChild(i).gameObject.activeSelf)
				ShowTexts(t.GetChild(i), path + "/" + t.GetChild(i).name, sb);
	}
}
