/*
 * Checks the level scripting pieces. Triggers along the level raise a named special whose targets
 * change the music, run an animated camera flyby and switch the weapons off. A later trigger
 * switches them back on, and a tile is shown only part of the way. A second test checks that a
 * special fires its targets once on reaching its value and ignores later changes and other names.
 */
using UnityEngine;
using Xunit;
using static GameScenes;
using static TestScenes;

public class LevelScriptingTests : GameTest {
	[Fact]
	public void TriggersCountASpecialThatChangesTheMusicFliesTheCameraAndSwitchesTheWeapons() {
		PlayerPrefs.SetInt("GAME_HAS_BEEN_LAUNCHED", 1);
		PlayerPrefs.SetInt("SETTINGS_MUSIC_VOLUME", 50);
		LevelController level = Level();
		GameObject root = level.gameObject;
		AudioController music = Global.currentMusic;
		LevelChangeMusic change = Add<LevelChangeMusic>(root);
		change.changeTo = Host.Sound("bossTheme", 0f);
		LevelStopMusic stop = Add<LevelStopMusic>(root);
		stop.findMusicPlayer = true;
		stop.fadeTime = 1f;
		LevelSetWeaponsController weaponsOff = Add<LevelSetWeaponsController>(root);
		// the animated rig sits under a mount placed in the level, as an animated object does
		LevelAnimatedCamera flyby = Child<LevelAnimatedCamera>(At(root, 0f, 900f), "flyby");
		flyby.transform.localPosition = Vector3.zero;
		flyby.animationComponent = Animated(flyby.gameObject, 4f, "flyby");
		flyby.animationClip = "flyby";
		// An offset of (0, 80, -40) on a mount at z 900 gives the camera position (0, 80, 860)
		// checked below.
		flyby.offset = new Vector3(0f, 80f, -40f);
		flyby.revertOnEnd = true;
		// When the flyby ends it triggers the stop, which fades the music over 1 second.
		// revertOnEnd returns the camera to the ship view captured beforehand.
		flyby.triggerOnEnd = On(stop);
		level.levelSpecials = new LevelController.LevelSpecial[] { Special("gates", 1, change, flyby, weaponsOff) };
		TriggerAt(level, 700f, Modify(root, "gates", 1));
		LevelSetWeaponsController weaponsOn = Add<LevelSetWeaponsController>(root);
		weaponsOn.setActivated = true;
		TriggerAt(level, 900f, weaponsOn);
		LevelTileReveal tile = Add<LevelTileReveal>(root);
		tile.reveal = Child(root, "tile");
		tile.revealZSize = new Vector2(100f, 300f);
		Wake(root);

		Host.Run(1f);
		Assert.False(tile.reveal.activeSelf);
		Assert.True(Host.RunUntil(() => Global.currentWeaponsController && Global.currentWeaponsController.WeaponsControllerActive, 8f));
		Assert.True(tile.reveal.activeSelf);
		Transform shipView = Global.cameraAttach.attachTo;
		music.Play();
		Assert.True(Host.RunUntil(() => Global.cameraAttach.attachTo == flyby.transform, 10f));
		Assert.InRange(Zone, 400f, 470f);
		Assert.False(Global.currentWeaponsController.WeaponsControllerActive);
		Assert.False(tile.reveal.activeSelf);
		Host.Run(1f);
		// With a music setting of 50, the old clip is between 0.1 and 0.4 volume during the
		// change, and the new clip then plays at the full 0.5.
		Assert.InRange(music.source.volume, 0.1f, 0.4f);
		Assert.Equal(new Vector3(0f, 80f, 860f), Camera.main.transform.position);

		Assert.True(Host.RunUntil(() => music.source.clip == change.changeTo, 2f));
		Assert.True(music.source.isPlaying);
		Assert.Equal(0.5f, music.source.volume);
		Assert.True(Host.RunUntil(() => !music.source.isPlaying, 3f));
		Assert.Equal(0f, music.source.volume);
		Assert.Equal(shipView, Global.cameraAttach.attachTo);
		Assert.True(Host.RunUntil(() => Global.currentWeaponsController.WeaponsControllerActive, 8f));
		Assert.True(Zone > 600f);
		NoScriptErrors();
	}

	[Fact]
	public void ASpecialFiresItsTargetsOnceWhenItReachesItsValue() {
		LevelController level = Level();
		level.levelSpecials = new LevelController.LevelSpecial[] { Special("reactors", 3, Credits(level.gameObject, 50)) };
		Wake(level.gameObject);
		Host.Step();

		GameObject go = level.gameObject;
		// The special's value reaches 3 only after the second call, which is when the 50 credits
		// arrive. The later calls end back at 3, and "shields" names no special, yet the credits
		// stay at 50, so the targets fire once.
		Modify(go, "reactors", 5, false, false, true).Trigger();
		Host.Run(0.1f);
		Assert.Equal(0, level.levelCredits);
		Modify(go, "reactors", 2, false, true).Trigger();
		Host.Run(0.1f);
		Assert.Equal(50, level.levelCredits);
		Modify(go, "reactors", 1).Trigger();
		Modify(go, "reactors", 1, false, true).Trigger();
		Modify(go, "shields", 1).Trigger();
		Host.Run(0.1f);
		Assert.Equal(3, level.levelSpecials[0].specialValue);
		Assert.Equal(50, level.levelCredits);
		NoScriptErrors();
	}
}
