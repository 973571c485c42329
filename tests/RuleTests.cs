/*
 * Checks the game's rules end to end: each test calls Play.Start to reset the engine, every static
 * field and the scene with the same seed, then runs frames with Play.Until or Play.Wait and reads
 * the UI, PlayerPrefs, reflected fields or the captured console output. The tests share static
 * game state and one console writer, so they run one at a time. The depth-band test counts over
 * 300 seeded rolls, so its ranges hold for the default seed.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The rules, branches and error paths that the jobs rest on.
public class RuleTests
{
	[Fact]
	public void SkinsUnlockAtTheirThresholdsInTheSkinString()
	{
		Play.Start();
		// With no stored bests, only the first of the seven skin flags is set.
		Assert.Equal("1000000", Data.GetSkinData());
		void Check(string best1, string best2, string skins)
		{
			// Empties the stored skin string before each case, so one case's unlocks do not carry
			// into the next.
			PlayerPrefs.SetString(Data.skinDataFlag, "");
			PlayerPrefs.SetString(Game.mode1Score_flag, best1);
			PlayerPrefs.SetString(Game.mode2Score_flag, best2);
			Data.updateLocalDataOper();
			Assert.Equal(skins, Data.GetSkinData());
		}
		Check("99", "99", "1000000");
		// A first best of 100 sets the second flag and a second best of 599 the third; the next
		// cases show 300 and 400 in the first best setting the fourth and fifth.
		Check("100", "599", "1110000");
		Check("299", "0", "1100000");
		Check("300", "0", "1101000");
		Check("400", "0", "1101100");
		Check("500", "600", "1111111");
	}

	[Fact]
	public void RingsFollowTheirDepthBand()
	{
		Scene s = Play.Start();
		Game.mode = 2;
		ColliderLayer ring = s.Ring(1);
		List<int> level = s.group.LEVEL_layerNum;
		List<string> Roll(int depth)
		{
			// Sets the offset so that layerIndex plus layerOffset equals the requested depth,
			// letting one ring be rolled in any band.
			ring.layerOffset = depth - ring.layerIndex;
			ring.InitAllData(false, true);
			// Any segment that shows its coin child must be an avoid segment.
			for (int i = 0; i < 12; i++)
				if (ring.lstGround[i].transform.Find("GameObject").gameObject.activeSelf)
					Assert.Equal("ground_collAvoid", ring.lstGround[i].tag);
			return ring.lstGround.Take(12).Select(g => g.tag).ToList();
		}
		int Count(List<string> tags, string tag) { return tags.Count(t => t == "ground_coll" + tag); }
		int coins = 0, blocking = 0, super = 0, slow = 0, most = 0;
		for (int i = 0; i < 300; i++)
		{
			// One below level[1] is still the first band: only avoid segments, from one to four of
			// them.
			var shallow = Roll(level[1] - 1);
			Assert.InRange(Count(shallow, "Avoid"), 1, 4);
			Assert.Equal(0, Count(shallow, "Untouch") + Count(shallow, "Supper") + Count(shallow, "Slow"));
			coins += ring.lstGround.Take(12).Count(g => g.transform.Find("GameObject").gameObject.activeSelf);
			var middle = Roll(level[2]);
			Assert.InRange(Count(middle, "Untouch"), 0, 1);
			blocking += Count(middle, "Untouch");
			Assert.Equal(0, Count(middle, "Supper") + Count(middle, "Slow"));
			var band3 = Roll(level[3]);
			super += Count(band3, "Supper");
			Assert.InRange(Count(band3, "Supper") + Count(band3, "Slow"), 0, 1);
			var deep = Roll(level[8]);
			slow += Count(deep, "Slow");
			Assert.Equal(0, Count(deep, "Supper"));
			most = System.Math.Max(most, Count(deep, "Untouch"));
		}
		// Over 300 rolls, a shallow ring shows a coin about 0.3 to 0.6 times per roll.
		Assert.InRange(coins, 90, 180);
		Assert.InRange(blocking, 180, 290);
		Assert.InRange(super, 100, 200);
		Assert.InRange(slow, 100, 200);
		// At level[8] the blocking count reaches four in some roll and never goes above it.
		Assert.Equal(4, most);
	}

	[Fact]
	public void EnergyBarFillsStepByStepToItsPercentage()
	{
		Scene s = Play.Start();
		ProcessBar.SetTargetProcess(30, 120);
		Assert.Equal(25, ProcessBar.targetProcess);
		// A value above the maximum leaves the target at 25, the 30 of 120 set just before.
		ProcessBar.SetTargetProcess(200, 100);
		Assert.Equal(25, ProcessBar.targetProcess);
		ProcessBar.SetTargetProcess(3, 15);
		Image fill = s.bar.transform.Find("process").GetComponent<Image>();
		Engine.Frame();
		// Three of 15 targets 20 percent, and one frame moves the fill by 0.02; the further 20
		// frames are more than the steps needed, so 0.2 also shows the fill stops at the target.
		Assert.Equal(0.02f, fill.fillAmount, 3);
		Engine.Frames(20);
		Assert.Equal(0.2f, fill.fillAmount, 3);
		Assert.Equal("3", s.bar.transform.Find("indicator").GetComponent<Text>().text);
		Assert.False(ProcessBar.isEffecting);
	}

	[Fact]
	public void EachPlatformCallCanBeSwitchedOff()
	{
		Scene s = Play.Start();
		// The output keeps growing, so each call's off check must run before its on check.
		foreach (string call in new[] { "doPay_Oper", "doAdv_Oper", "doExitApp_UI1", "doExitApp_UI2", "doExitApp_SDK", "doStop_Oper", "doHome_Oper" })
		{
			var method = typeof(EventInterface).GetMethod("callAndroid_" + call);
			s.Android("channel_set_" + call, "0");
			method.Invoke(s.events, new object[] { 1 });
			Assert.DoesNotContain("UnityPlayerActivity." + call, Play.Out.ToString());
			s.Android("channel_set_" + call, "1");
			method.Invoke(s.events, new object[] { 1 });
			Assert.Contains("UnityPlayerActivity." + call, Play.Out.ToString());
		}
	}

	[Fact]
	public void AdReviveReportsAnErrorWithoutTheServerAndTheAdWithIt()
	{
		Scene s = Play.Start();
		s.Click("MainUI/btnMode1");
		s.Lost();
		s.game.btn_success_ReVive_Adv();
		// Without a server, the revive logs two login errors, which splits the output into three
		// pieces.
		Assert.True(Play.Wait(() => Play.Out.ToString().Split("error is login:").Length == 3));
		var log = new StringWriter();
		using (var server = new StatsServer { Log = log })
		{
			server.Start();
			s.game.btn_success_ReVive_Adv();
			Assert.True(Play.Wait(() => Play.Out.ToString().Contains("countFee.php requests=1 fee=0 adv=1")));
			Assert.True(Play.Wait(() => log.ToString().Contains("countUserInfo.php")));
		}
		Assert.Contains("dev_fee=0 dev_adv=1", log.ToString());
		Assert.True(s.Ui("PlayUI").activeSelf && !Game.isStop);
	}

	[Fact]
	public void CoinRoundKeepsItsOwnBest()
	{
		Scene s = Play.Start();
		s.Click("MainUI/btnMode2");
		// Scoring ring 0 gives a best of 1, which must be stored under the mode 2 key only.
		s.PassRingZero();
		s.Lost(1);
		Assert.True(Play.Until(() => s.Ui("LoseUI/Image/info1").activeSelf, 100));
		Assert.True(s.Ui("LoseUI/Image/title2").activeSelf && !s.Ui("LoseUI/Image/title1").activeSelf);
		Assert.Equal("1", PlayerPrefs.GetString(Game.mode2Score_flag));
		Assert.Equal("0", PlayerPrefs.GetString(Game.mode1Score_flag));
	}

	[Fact]
	public void SlowSegmentRunsTheGameAtSevenTenthsForThreeSeconds()
	{
		Scene s = Play.Start();
		s.Click("MainUI/btnMode1");
		s.Ring(0).Tag("ground_collSlow");
		Assert.True(Play.Until(() => Time.timeScale == 0.7f, 300));
		float start = Time.time;
		Assert.True(Play.Until(() => Time.timeScale == 1, 600));
		// The slow effect lasts three seconds of game time, checked with a small margin for frame
		// length.
		Assert.InRange(Time.time - start, 2.95f, 3.05f);
	}

	[Fact]
	public void SuperSegmentBreaksTheNextThreeLandings()
	{
		Scene s = Play.Start();
		s.Click("MainUI/btnMode1");
		s.Ring(0).Tag("ground_collSupper");
		Assert.True(Play.Until(() => s.group.supperSeries == 3, 300));
		Assert.True(s.ball.effSupperYellow.activeSelf);
		Assert.True(Play.Until(() => s.group.supperSeries == 0, 1000));
		// Once the three breaks are used, the score must reach 4 within two frames.
		Assert.True(Play.Until(() => s.group.layerScore == 4, 2));
		Assert.False(s.Ui("LoseUI").activeSelf);
		// The third break winds the temporary super down; then a blocking segment ends the round.
		Assert.True(Play.Until(() => s.group.sceneState == ColliderGroup.SceneState.Normail, 300));
		s.Lost(4);
	}

	[Fact]
	public void BallRestartsFromTheTopAfterARound()
	{
		Scene s = Play.Start();
		s.Click("MainUI/btnMode1");
		s.Lost();
		// The lost ball lies below height 0; a restart must bring it back to height 2, falling.
		Assert.True(s.ball.transform.position.y < 0);
		s.Click("LoseUI/btnRestart");
		Assert.True(Play.Until(() => s.ball.moveState == Ball.MoveState.Down, 30));
		Assert.Equal(2, s.ball.transform.position.y, 1);
	}
}
