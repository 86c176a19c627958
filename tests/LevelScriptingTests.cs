using UnityEngine;
using Xunit;

public class LevelScriptingTests : GameTest {
	static T Add<T>(LevelController level) where T : Component { return level.gameObject.AddComponent<T>(); }

	[Fact]
	public void ATriggerCountsASpecialThatChangesTheMusicAndFliesTheCamera() {
		PlayerPrefs.SetInt("GAME_HAS_BEEN_LAUNCHED", 1);
		PlayerPrefs.SetInt("SETTINGS_MUSIC_VOLUME", 50);
		LevelController level = LevelScenes.Flying();
		AudioController music = Global.currentMusic;
		LevelChangeMusic change = Add<LevelChangeMusic>(level);
		change.changeTo = Host.Sound("bossTheme", 0f);
		LevelStopMusic stop = Add<LevelStopMusic>(level);
		stop.findMusicPlayer = true;
		stop.fadeTime = 1f;
		LevelSetWeaponsController weaponsOff = Add<LevelSetWeaponsController>(level);
		// the animated rig sits under a mount placed in the level, as an animated object does
		LevelAnimatedCamera flyby = GameScenes.Child<LevelAnimatedCamera>(LevelScenes.Place(level, "flybyMount", 900f), "flyby");
		flyby.transform.localPosition = Vector3.zero;
		flyby.animationComponent = flyby.gameObject.AddComponent<Animation>();
		flyby.animationComponent.AddClip(Host.Clip("flyby", 4f), "flyby");
		flyby.animationClip = "flyby";
		flyby.offset = new Vector3(0f, 80f, -40f);
		flyby.revertOnEnd = true;
		flyby.triggerOnEnd = new MonoBehaviour[] { stop };
		LevelModifySpecial gate = Add<LevelModifySpecial>(level);
		gate.specialName = "gates";
		gate.add = true;
		gate.value = 1;
		level.levelSpecials = new LevelController.LevelSpecial[] { LevelScenes.Special("gates", 1, change, flyby, weaponsOff) };
		LevelScenes.TriggerAt(level, 700f, gate);
		GameScenes.Wake(level.gameObject);

		Assert.True(Host.RunUntil(() => Global.currentWeaponsController && Global.currentWeaponsController.WeaponsControllerActive, 8f));
		Transform shipView = Global.cameraAttach.attachTo;
		music.Play();
		Assert.True(Host.RunUntil(() => Global.cameraAttach.attachTo == flyby.transform, 10f));
		Assert.InRange(LevelScenes.Zone, 400f, 470f);
		Assert.False(Global.currentWeaponsController.WeaponsControllerActive);
		Host.Run(1f);
		Assert.InRange(music.source.volume, 0.1f, 0.4f);
		Assert.Equal(new Vector3(0f, 80f, 860f), Camera.main.transform.position);

		Assert.True(Host.RunUntil(() => music.source.clip == change.changeTo, 2f));
		Assert.True(music.source.isPlaying);
		Assert.Equal(0.5f, music.source.volume);
		Assert.True(Host.RunUntil(() => !music.source.isPlaying, 3f));
		Assert.Equal(0f, music.source.volume);
		Assert.Equal(shipView, Global.cameraAttach.attachTo);
		NoScriptErrors();
	}

	static LevelSetWeaponsController Weapons(LevelController level, bool on) {
		LevelSetWeaponsController set = Add<LevelSetWeaponsController>(level);
		set.setActivated = on;
		return set;
	}

	[Fact]
	public void ATileShowsOnlyInItsZoneRangeAndTriggersSwitchTheWeaponsOffAndOn() {
		LevelController level = LevelScenes.Flying();
		LevelTileReveal tile = Add<LevelTileReveal>(level);
		tile.reveal = GameScenes.Child(level.gameObject, "tile");
		tile.revealZSize = new Vector2(100f, 300f);
		LevelScenes.TriggerAt(level, 650f, Weapons(level, false));
		LevelScenes.TriggerAt(level, 800f, Weapons(level, true));
		GameScenes.Wake(level.gameObject);

		Host.Run(1f);
		Assert.False(tile.reveal.activeSelf);
		Assert.True(Host.RunUntil(() => LevelScenes.Zone > 110f, 5f));
		Assert.True(tile.reveal.activeSelf);
		Assert.True(Host.RunUntil(() => Global.currentWeaponsController.WeaponsControllerActive, 5f));
		Assert.True(Host.RunUntil(() => !Global.currentWeaponsController.WeaponsControllerActive, 5f));
		Assert.InRange(LevelScenes.Zone, 350f, 420f);
		Assert.False(tile.reveal.activeSelf);
		Assert.True(Host.RunUntil(() => Global.currentWeaponsController.WeaponsControllerActive, 10f));
		Assert.True(Global.allowFiring);
		Assert.InRange(LevelScenes.Zone, 500f, 1000f);
		NoScriptErrors();
	}

	static LevelModifySpecial Modify(LevelController level, string name, int value, bool add, bool subtract, bool set) {
		LevelModifySpecial modify = Add<LevelModifySpecial>(level);
		modify.specialName = name;
		modify.value = value;
		modify.add = add;
		modify.subtract = subtract;
		modify.set = set;
		return modify;
	}

	[Fact]
	public void ASpecialFiresItsTargetsOnceWhenItReachesItsValue() {
		LevelController level = LevelScenes.Flying();
		LevelAddScore bonus = Add<LevelAddScore>(level);
		bonus.triggerOnly = true;
		bonus.credits = true;
		bonus.amount = 50;
		level.levelSpecials = new LevelController.LevelSpecial[] { LevelScenes.Special("reactors", 3, bonus) };
		GameScenes.Wake(level.gameObject);
		Host.Step();

		Modify(level, "reactors", 5, false, false, true).Trigger();
		Host.Run(0.1f);
		Assert.Equal(0, level.levelCredits);
		Modify(level, "reactors", 2, false, true, false).Trigger();
		Host.Run(0.1f);
		Assert.Equal(50, level.levelCredits);
		Modify(level, "reactors", 1, true, false, false).Trigger();
		Modify(level, "reactors", 1, false, true, false).Trigger();
		Modify(level, "shields", 1, true, false, false).Trigger();
		Host.Run(0.1f);
		Assert.Equal(3, level.levelSpecials[0].specialValue);
		Assert.Equal(50, level.levelCredits);
		NoScriptErrors();
	}
}
