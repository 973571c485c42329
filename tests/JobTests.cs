/*
 * Runs the game through its jobs as xUnit facts. Each fact calls Play.Start for a fresh Scene,
 * then drives it with clicks, drags, Escape presses, Android messages and tags set on rings.
 * Frames advance one at a time through Engine.Frame, in batches through Engine.Frames, or through
 * Play.Until, whose result is asserted so a condition never met within its numeric limit fails the
 * test. Checks cover which UI panels are active, label texts, the best scores kept in PlayerPrefs,
 * audio clip names, static game fields, and the platform calls looked for in Play.Out's text.
 * Several facts end by asserting that Engine.errors stayed empty.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One test a job, each from its start through the example's scene.
public class JobTests
{
	[Fact]
	public void StartShowsHomeWithTheBallBouncingOnRingZero()
	{
		Scene s = Play.Start();
		Assert.True(s.Ui("MainUI").activeSelf);
		foreach (string panel in new[] { "PlayUI", "StopUI", "LoseUI", "SkinUI", "HelpUI", "ReViveUI", "SettingUI", "exitUI" })
			Assert.False(s.Ui(panel).activeSelf);
		// A first start is expected to save both best scores as the text "0", not to leave them
		// unset.
		Assert.Equal("0", PlayerPrefs.GetString(Game.mode1Score_flag));
		Assert.Equal("0", PlayerPrefs.GetString(Game.mode2Score_flag));
		// Each sample starts outside the range its assertion accepts, so the checks below can pass
		// only if the 300 frames really moved the ball and rescaled the title.
		float low = 9, high = -9, small = 9, big = 0;
		for (int i = 0; i < 300; i++)
		{
			Engine.Frame();
			low = System.Math.Min(low, s.ball.transform.position.y);
			high = System.Math.Max(high, s.ball.transform.position.y);
			float scale = s.Ui("MainUI/title").transform.localScale.x;
			small = System.Math.Min(small, scale);
			big = System.Math.Max(big, scale);
		}
		// The ball must reach between -0.5 and 0 and between 1.9 and 2.1. The title's x scale must
		// fall below 1.05 at some point and rise above it at another, so one frozen value fails.
		Assert.InRange(low, -0.5f, 0f);
		Assert.InRange(high, 1.9f, 2.1f);
		Assert.True(small < 1.05f && big > 1.05f);
		Assert.Equal(0, s.group.layerScore);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ClassicRoundScoresEachRingPassed()
	{
		Scene s = Play.Start();
		Quaternion home = s.Ring(0).transform.rotation;
		// A drag on the home screen must not turn ring 0. After play starts and GapUnderBall runs,
		// its rotation must differ from the recorded one.
		s.Drag(270);
		Assert.Equal(home, s.Ring(0).transform.rotation);
		Assert.True(s.Click("MainUI/btnMode1"));
		Assert.True(s.Ui("PlayUI/mode1").activeSelf);
		Assert.False(s.Ui("PlayUI/mode2").activeSelf);
		s.GapUnderBall();
		Assert.NotEqual(home, s.Ring(0).transform.rotation);
		// The first ring passed must show as 1 in the mode-1 counter and "+ 1" in score1, play the
		// layer1 clip, and leave segment 0 of ring 0 inactive.
		Assert.True(Play.Until(() => s.group.layerScore == 1, 600));
		Assert.Equal("1", s.Text("PlayUI/mode1/Text"));
		Assert.Equal("+ 1", s.Text("PlayUI/score1"));
		Assert.Equal("layer1", s.game.GetComponent<AudioSource>().clip.name);
		Assert.False(s.Ring(0).lstGround[0].activeSelf);
		// The background image's height is taken now, so it can be compared once rings have
		// scrolled away.
		float bg = s.group.bgImage.transform.Find("Image1").localPosition.y;
		// Rings 1 to 5 get the ground_collAvoid tag. Together with ring 0 already passed, that is
		// the 6 the next wait needs.
		for (int i = 1; i < 6; i++)
			s.Ring(i).Tag("ground_collAvoid");
		Assert.True(Play.Until(() => s.group.layerScore >= 6, 3000));
		Assert.Equal("1", s.Text("PlayUI/mode1/LevelText"));
		// Waits until some ring with a positive layerOffset sits below y -5. By then the
		// background must have moved and curSpeed must equal maxSpeed to three decimal places.
		Assert.True(Play.Until(() => Enumerable.Range(0, 6).Any(i => s.Ring(i).layerOffset > 0 && s.Ring(i).transform.position.y < -5), 3000));
		Assert.NotEqual(bg, s.group.bgImage.transform.Find("Image1").localPosition.y);
		Assert.Equal(s.group.maxSpeed, Play.Field<float>(s.group, "curSpeed"), 3);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void CoinRoundFillsTheBarAndSetsOffSuperMode()
	{
		Scene s = Play.Start();
		Assert.True(s.Click("MainUI/btnMode2"));
		Assert.True(s.Ui("PlayUI/mode2").activeSelf);
		// One short of energyMax, so the single coin switched on next is enough to fill the
		// energy.
		Ball.energyNum = s.ball.energyMax - 1;
		// The coin is the child named GameObject on segment 3 of ring 0. Once collected it must be
		// inactive, the coin clip must play and the group must be in SuperTime.
		GameObject coin = s.Ring(0).lstGround[3].transform.Find("GameObject").gameObject;
		coin.SetActive(true);
		s.GapUnderBall();
		Assert.True(Play.Until(() => Ball.energyNum == s.ball.energyMax, 300));
		Assert.False(coin.activeSelf);
		Assert.Equal("coin", s.group.GetComponent<AudioSource>().clip.name);
		Assert.Equal(ColliderGroup.SceneState.SuperTime, s.group.sceneState);
		Image fill = s.bar.transform.Find("process").GetComponent<Image>();
		// The bar must fill completely within 100 frames, and its indicator then reads "15".
		Assert.True(Play.Until(() => fill.fillAmount == 1, 100));
		Assert.Equal("15", s.bar.transform.Find("indicator").GetComponent<Text>().text);
		Assert.True(Play.Until(() => !s.group.isPreSuperTime, 200));
		Assert.True(s.ball.effSupperYellow.activeSelf);
		Assert.Equal("super", Play.Field<AudioSource>(s.game, "m_AudioBackground").clip.name);
		Assert.True(Play.Until(() => fill.fillAmount < 0.5f, 200));
		// While super mode runs, the light's y angle must be 150 to one decimal place; after the
		// return to Normail it must be 330.
		Assert.Equal(150, s.game.m_light.transform.eulerAngles.y, 1);
		int broken = s.group.layerScore;
		Assert.True(Play.Until(() => s.group.sceneState == ColliderGroup.SceneState.Switch, 500));
		Assert.True(s.group.layerScore > broken);
		Assert.Equal(0, Ball.energyNum);
		// Only the first five letters of the background clip's name are checked, so any clip whose
		// name starts with "scene" passes.
		Assert.Equal("scene", Play.Field<AudioSource>(s.game, "m_AudioBackground").clip.name.Substring(0, 5));
		float start = Time.time;
		Assert.True(Play.Until(() => s.group.sceneState == ColliderGroup.SceneState.Normail, 600));
		// The Switch state must last between 4 and 4.2 seconds of Time.time, which the stub
		// advances by a fixed step each frame.
		Assert.InRange(Time.time - start, 4f, 4.2f);
		Assert.Equal(330, s.game.m_light.transform.eulerAngles.y, 1);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ThreeRingsInARowBreakTheNextRingAndProtectTheBall()
	{
		Scene s = Play.Start();
		s.Click("MainUI/btnMode1");
		// The static series counter is preset to 2, so passing ring 0 is expected to turn on
		// effSupperYellow.
		ColliderGroup.layerSeries = 2;
		s.PassRingZero();
		Assert.True(s.ball.effSupperYellow.activeSelf);
		// Ring 1 is tagged ground_collUntouch, and the state must still become tmpSupperTime, with
		// ring 1 counted within 10 more frames.
		s.Ring(1).Tag("ground_collUntouch");
		Assert.True(Play.Until(() => s.group.sceneState == ColliderGroup.SceneState.tmpSupperTime, 600));
		Assert.True(Play.Until(() => s.group.layerScore == 2, 10));
		// Ring 2 gets the same tag. The ball must bounce back up while tmpSupperTime holds and
		// LoseUI stays hidden, and the state must later fall back to Normail.
		s.Ring(2).Tag("ground_collUntouch");
		Assert.True(Play.Until(() => s.ball.moveState == Ball.MoveState.Up, 200));
		Assert.Equal(ColliderGroup.SceneState.tmpSupperTime, s.group.sceneState);
		Assert.False(s.Ui("LoseUI").activeSelf);
		Assert.True(Play.Until(() => s.group.sceneState == ColliderGroup.SceneState.Normail, 300));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void BlockingSegmentEndsTheRoundAndKeepsOnlyAHigherBest()
	{
		Scene s = Play.Start();
		s.Click("MainUI/btnMode1");
		s.PassRingZero();
		// The first round ends at a score of 1 against a best of 0. So title1, score "1", best "0"
		// and the win clip are expected, and the best is saved as "1".
		s.Lost(1);
		Assert.True(s.Ui("LoseUI/Image/title1").activeSelf);
		Assert.False(s.Ui("LoseUI/Image/title2").activeSelf);
		Assert.Equal("1", s.Text("LoseUI/Image/score1"));
		Assert.Equal("0", s.Text("LoseUI/Image/score2"));
		Assert.Equal("win", s.group.GetComponent<AudioSource>().clip.name);
		Assert.True(Play.Until(() => s.Ui("LoseUI/Image/info1").activeSelf, 100));
		Assert.Equal("1", PlayerPrefs.GetString(Game.mode1Score_flag));
		Assert.True(Play.Until(() => s.Ui("LoseUI/Image/gx2").activeSelf, 100));
		// Over 20 frames the revive button's scale must change, which shows it is being animated.
		float scale = s.Ui("LoseUI/btnRevive").transform.localScale.x;
		Engine.Frames(20);
		Assert.NotEqual(scale, s.Ui("LoseUI/btnRevive").transform.localScale.x);

		// The second round ends at the same score of 1, not higher. It must play the lose clip and
		// show info2 instead of info1, and the saved best stays "1".
		Assert.True(s.Click("LoseUI/btnRestart"));
		s.PassRingZero();
		s.Lost(1);
		Assert.Equal("lose", s.group.GetComponent<AudioSource>().clip.name);
		Assert.True(Play.Until(() => s.Ui("LoseUI/Image/info2").activeSelf, 200));
		Assert.False(s.Ui("LoseUI/Image/info1").activeSelf);
		Assert.Equal("1", PlayerPrefs.GetString(Game.mode1Score_flag));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void PauseResumeRestartAndHome()
	{
		Scene s = Play.Start();
		s.Click("MainUI/btnMode1");
		Engine.Frames(10);
		Assert.True(s.Click("PlayUI/btnStop"));
		Assert.True(s.Ui("StopUI").activeSelf && s.Ui("PlayUI").activeSelf && Game.isStop);
		// The pause call is looked for in Play.Out's text, where the AndroidJavaClass stub's
		// console lines are expected to land.
		Assert.Contains("UnityPlayerActivity.doStop_Oper", Play.Out.ToString());
		Quaternion turn = s.Ring(0).transform.rotation;
		// A drag while paused must leave ring 0 exactly as it was.
		s.Drag(270);
		Assert.Equal(turn, s.Ring(0).transform.rotation);
		Assert.True(s.Click("StopUI/btnResume"));
		Assert.False(s.Ui("StopUI").activeSelf || Game.isStop);
		s.PassRingZero();
		s.Click("PlayUI/btnStop");
		// Restarting from pause must bring layerScore back to 0, although ring 0 was passed
		// before.
		Assert.True(s.Click("StopUI/btnRestart"));
		Assert.True(s.Ui("PlayUI").activeSelf && !s.Ui("StopUI").activeSelf);
		Assert.Equal(0, s.group.layerScore);
		s.Click("PlayUI/btnStop");
		Assert.True(s.Click("StopUI/btnHome"));
		Assert.True(s.Ui("MainUI").activeSelf && !s.Ui("PlayUI").activeSelf);
		Assert.Contains("UnityPlayerActivity.doHome_Oper", Play.Out.ToString());
		s.Click("MainUI/btnMode1");
		s.Lost();
		Assert.True(s.Click("LoseUI/btnHome"));
		Assert.True(s.Ui("MainUI").activeSelf && !s.Ui("LoseUI").activeSelf);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ReviveAsksThePlatformAndResumesOnlyOnItsSuccess()
	{
		Scene s = Play.Start();
		s.Click("MainUI/btnMode1");
		s.Lost();
		Assert.True(s.Click("LoseUI/btnRevive"));
		Assert.True(s.Ui("ReViveUI").activeSelf);
		// No must close both ReViveUI and LoseUI's mask. Yes must leave the mask showing and log
		// doPay_Oper under the full Android class name.
		Assert.True(s.Click("ReViveUI/btnNo"));
		Assert.False(s.Ui("ReViveUI").activeSelf || s.Ui("LoseUI/mask").activeSelf);
		s.Click("LoseUI/btnRevive");
		Assert.True(s.Click("ReViveUI/btnYes"));
		Assert.True(s.Ui("LoseUI/mask").activeSelf && !s.Ui("ReViveUI").activeSelf);
		Assert.Contains("com.demo.ballfall.UnityPlayerActivity.doPay_Oper", Play.Out.ToString());
		// The stub never answers the pay call, so 300 frames later the game is still on LoseUI and
		// stopped.
		Engine.Frames(300);
		Assert.True(s.Ui("LoseUI").activeSelf && Game.isStop);

		// The test plays the platform's part itself by calling btn_success_ReVive_Fee while a
		// local StatsServer runs, with the server logging into a StringWriter.
		var log = new StringWriter();
		using (var server = new StatsServer { Log = log })
		{
			server.Start();
			s.game.btn_success_ReVive_Fee();
			Assert.True(s.Ui("PlayUI").activeSelf && !s.Ui("LoseUI").activeSelf && !Game.isStop);
			Assert.Equal(ColliderGroup.SceneState.tmpSupperTime, s.group.sceneState);
			// Play.Wait polls the output until the server's count lines appear, one request each
			// to countUserInfo.php and countFee.php.
			Assert.True(Play.Wait(() => Play.Out.ToString().Contains("countUserInfo.php requests=1")));
			Assert.True(Play.Wait(() => Play.Out.ToString().Contains("countFee.php requests=1 fee=1 adv=0")));
		}
		// The log is read only after the using block has disposed the server. It must hold the
		// fee, adv and info fields, the operating system and the device counters.
		Assert.Contains("countFee.php: c_fee=1 c_adv=0 c_info=dbg2", log.ToString());
		Assert.Contains("dev_sys=" + SystemInfo.operatingSystem, log.ToString());
		Assert.Contains("dev_fee=1 dev_adv=0", log.ToString());
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void GameAdAsksThePlatform()
	{
		Scene s = Play.Start();
		s.Click("MainUI/btnMode1");
		s.Lost();
		// The ad button must show the mask and log doAdv_Oper. Nothing calls the game back, so
		// nothing more is checked.
		Assert.True(s.Click("LoseUI/btnAdv"));
		Assert.True(s.Ui("LoseUI/mask").activeSelf);
		Assert.Contains("UnityPlayerActivity.doAdv_Oper", Play.Out.ToString());
	}

	[Fact]
	public void SkinsUnlockByBestScoresAndChangeTheBall()
	{
		Scene s = Play.Start();
		// Bests of 300 and 100 are set. With the saved skin text, items 0 to 3 must show unlocked,
		// items 4 to 6 locked and masked, and only item 0 selected.
		PlayerPrefs.SetString(Game.mode1Score_flag, "300");
		PlayerPrefs.SetString(Game.mode2Score_flag, "100");
		PlayerPrefs.SetString(Data.skinDataFlag, "1000"); // saved when there were four skins
		Assert.True(s.Click("MainUI/btnSkin"));
		for (int i = 0; i < 7; i++)
		{
			Assert.Equal(i > 3, s.Ui("SkinUI/Scroll View/Viewport/Content/item" + i + "/lock").activeSelf);
			Assert.Equal(i > 3, s.Ui("SkinUI/Scroll View/Viewport/Content/item" + i + "/mask").activeSelf);
			Assert.Equal(i == 0, s.Ui("SkinUI/Scroll View/Viewport/Content/item" + i + "/selected").activeSelf);
		}
		Assert.True(s.Click("SkinUI/Scroll View/Viewport/Content/item2"));
		Assert.Equal("Ocean", s.Text("SkinUI/GameObject/labName"));
		Assert.Equal("说明:Best of 100 in coin mode", s.Text("SkinUI/GameObject/labInfo"));
		// Using skin 2 must store 2 as the selection, swap the ball's sprite for imgBall[2], move
		// the selected mark from item 0 to item 2, and hide the use button.
		Assert.True(s.Click("SkinUI/GameObject/Button"));
		Assert.Equal(2, Data.GetSkinSelectedData());
		Assert.Same(Data.GetInstance().imgBall[2], s.ball.ballSprite.GetComponent<SpriteRenderer>().sprite);
		Assert.True(s.Ui("SkinUI/Scroll View/Viewport/Content/item2/selected").activeSelf);
		Assert.False(s.Ui("SkinUI/Scroll View/Viewport/Content/item0/selected").activeSelf);
		Assert.False(s.Ui("SkinUI/GameObject/Button").activeSelf);
		// Item 5 is locked, so picking it must not bring the use button back.
		s.Click("SkinUI/Scroll View/Viewport/Content/item5");
		Assert.False(s.Ui("SkinUI/GameObject/Button").activeSelf);
		Assert.True(s.Click("SkinUI/btnBack"));
		Assert.True(s.Ui("MainUI").activeSelf && !s.Ui("SkinUI").activeSelf);
		// Reopened, the last item picked is back to size and picking it again shows it.
		Engine.Frames(20);
		Assert.True(s.Click("MainUI/btnSkin"));
		Engine.Frames(2);
		Assert.Equal(1f, s.Ui("SkinUI/Scroll View/Viewport/Content/item5").transform.localScale.x);
		Assert.True(s.Click("SkinUI/Scroll View/Viewport/Content/item5"));
		Assert.True(s.Ui("SkinUI/GameObject").activeSelf);
	}

	[Fact]
	public void HelpAndBack()
	{
		Scene s = Play.Start();
		Assert.True(s.Click("MainUI/btnHelp"));
		Assert.True(s.Ui("HelpUI").activeSelf && !s.Ui("MainUI").activeSelf);
		Assert.True(s.Click("HelpUI/btnBack"));
		Assert.True(s.Ui("MainUI").activeSelf && !s.Ui("HelpUI").activeSelf);
	}

	[Fact]
	public void SoundSettingsSilenceEveryClip()
	{
		Scene s = Play.Start();
		Assert.True(s.Click("MainUI/btnSetting"));
		Assert.True(s.Ui("SettingUI/Image/btnClose").activeSelf && !s.Ui("SettingUI/Image/btnOpen").activeSelf);
		// Both sound toggles are switched off. Their Open buttons must then show in place of the
		// Close ones.
		Assert.True(s.Click("SettingUI/Image/btnClose"));
		Assert.True(s.Click("SettingUI/Image/btnClose2"));
		Assert.True(s.Ui("SettingUI/Image/btnOpen").activeSelf && s.Ui("SettingUI/Image/btnOpen2").activeSelf);
		Assert.False(s.Ui("SettingUI/Image/btnClose").activeSelf || s.Ui("SettingUI/Image/btnClose2").activeSelf);
		Assert.True(s.Click("SettingUI/btnBack"));
		AudioSource[] sources = { s.game.GetComponent<AudioSource>(), Play.Field<AudioSource>(s.game, "m_AudioBackground"),
			s.ball.GetComponent<AudioSource>(), s.group.GetComponent<AudioSource>() };
		// All four sources are stopped first, so any isPlaying found later must come from a clip
		// the game started itself.
		foreach (var a in sources)
			a.Stop();
		s.Click("MainUI/btnMode1");
		s.PassRingZero();
		s.Lost(1);
		Engine.Frames(100);
		foreach (var a in sources)
			Assert.False(a.isPlaying);
		Assert.True(s.Click("LoseUI/btnHome"));
		// Super mode's music and the scene music after it stay off too.
		s.Click("MainUI/btnMode2");
		// In coin mode with energy one short, every coin on ring 0 is switched on and ring 0 is
		// tagged ground_collAvoid, so that SuperTime and then Switch are reached.
		Ball.energyNum = s.ball.energyMax - 1;
		s.Ring(0).Tag("ground_collAvoid");
		foreach (GameObject seg in s.Ring(0).lstGround)
			seg.transform.Find("GameObject").gameObject.SetActive(true);
		Assert.True(Play.Until(() => s.group.sceneState == ColliderGroup.SceneState.SuperTime, 300));
		Assert.True(Play.Until(() => s.group.sceneState == ColliderGroup.SceneState.Switch, 1000));
		Assert.False(Play.Field<AudioSource>(s.game, "m_AudioBackground").isPlaying);
		s.Click("PlayUI/btnStop");
		s.Click("StopUI/btnHome");
		s.Click("MainUI/btnSetting");
		// Opening sound again must set Game.isSoundOpen and show the first Close button.
		Assert.True(s.Click("SettingUI/Image/btnOpen"));
		Assert.True(Game.isSoundOpen && s.Ui("SettingUI/Image/btnClose").activeSelf);
	}

	[Fact]
	public void EscapeTwiceOrYesQuits()
	{
		Scene s = Play.Start();
		// The first Escape opens exitUI. A second one at once must not quit.
		s.Key(KeyCode.Escape);
		Assert.True(s.Ui("exitUI").activeSelf);
		s.Key(KeyCode.Escape);
		Assert.False(Application.isQuitting);
		Assert.True(s.Click("exitUI/btnNo"));
		Assert.False(s.Ui("exitUI").activeSelf);
		// After 60 frames, a second Escape while the dialog is open must quit. Both exit platform
		// calls must appear in the output, and the dialog must be closed.
		Engine.Frames(60);
		s.Key(KeyCode.Escape);
		Assert.True(s.Ui("exitUI").activeSelf);
		Engine.Frames(60);
		s.Key(KeyCode.Escape);
		Assert.True(Application.isQuitting);
		Assert.Contains("UnityPlayerActivity.doExitApp_UI1", Play.Out.ToString());
		Assert.Contains("UnityPlayerActivity.doExitApp_UI2", Play.Out.ToString());
		Assert.False(s.Ui("exitUI").activeSelf);
	}

	[Fact]
	public void PlatformSettingsReachTheGame()
	{
		Scene s = Play.Start();
		// Android returns whether the message was delivered; a keep-out space of 120 moves dyUI to
		// y 120.
		Assert.True(s.Android("setKeepOutAdvSpace", "120"));
		Assert.Equal(120, s.Ui("MainUI/dyUI").transform.localPosition.y);
		// With exit hits set to "0", Escape must not open exitUI. Set back to "1", it opens the
		// dialog again.
		s.Android("channel_setExitHitAble", "0");
		s.Key(KeyCode.Escape);
		Assert.False(s.Ui("exitUI").activeSelf);
		Engine.Frames(60);
		s.Android("channel_setExitHitAble", "1");
		s.Key(KeyCode.Escape);
		Assert.True(s.Ui("exitUI").activeSelf);
		s.Click("exitUI/btnNo");
		s.Click("MainUI/btnMode1");
		s.Lost();
		// With ads and fees off, both LoseUI buttons must hide, and Click on the hidden revive
		// button returns false.
		s.Android("setAdvFalse", "");
		s.Android("setFeeFalse", "");
		Assert.False(s.Ui("LoseUI/btnAdv").activeSelf || s.Ui("LoseUI/btnRevive").activeSelf);
		Assert.False(s.Click("LoseUI/btnRevive"));
		s.Android("setAdvTrue", "");
		s.Android("setFeeTrue", "");
		Assert.True(s.Ui("LoseUI/btnAdv").activeSelf && s.Ui("LoseUI/btnRevive").activeSelf);
	}

	[Fact]
	public void DeviceInfoIsWrittenOnce()
	{
		Scene s = Play.Start();
		// Each Data field must match the SystemInfo value it was read from. dev_typ is "Desktop"
		// because the stub always reports that device type.
		Text info = s.Ui("DeviceInfo").GetComponent<Text>();
		Assert.Contains(SystemInfo.operatingSystem, info.text);
		Data d = Data.GetInstance();
		Assert.Equal(SystemInfo.deviceModel, d.dev_mod);
		Assert.Equal(SystemInfo.operatingSystem, d.dev_sys);
		Assert.Equal(SystemInfo.systemMemorySize.ToString(), d.dev_mem);
		Assert.Equal("Desktop", d.dev_typ);
		// The label is overwritten, and 5 frames later it must still read "x", which shows the
		// info is written only once.
		info.text = "x";
		Engine.Frames(5);
		Assert.Equal("x", info.text);
	}
}
