/*
 * Exercises the small transform helpers in two scenes. The first puts rotators, translators,
 * lerps, scalers, a curve mover, a shaker, jitterers, random setters, a stretch and a pooled trail
 * under one root. It wakes them, triggers some at 0.3 s, and checks each one's state at 0.3 s, 0.5
 * s and 1 s, then brings the fan to rest. The second places a tracking turret, a zone copier, a
 * zone follower, a glide hitbox and a tether in a level, steers the ship right with a touch, and
 * checks that each keeps to the ship or its zone. It then moves the enemy far off and toggles
 * tracking.
 */
using UnityEngine;
using Xunit;
using static GameScenes;
using static TestScenes;

public class TransformHelperTests : GameTest {
	[Fact]
	public void RotateTranslateScaleAndShakeHelpersMoveWhatTheySay() {
		GameObject scene = Root("scene");
		CommonRotate rotor = Child<CommonRotate>(scene, "rotor");
		// The rotor turns 90 degrees a second about y, so it is at 45 after 0.5 s; once stopped,
		// it stays there.
		rotor.rotationVector = new Vector3(0f, 90f, 0f);
		CommonStop stop = Add<CommonStop>(scene);
		stop.stopScripts = On(rotor);
		CommonRotateAdvanced fan = Child<CommonRotateAdvanced>(scene, "fan");
		fan.rotationVector = new Vector3(0f, 0f, 60f);
		// Once triggered, the fan ramps up to 60 degrees a second about z over half a second, with
		// x and y locked.
		fan.activationTransitionTime = 0.5f;
		CommonLockEulerAngles locked = Add<CommonLockEulerAngles>(fan.gameObject);
		locked.x = locked.y = true;
		CommonTranslate local = Child<CommonTranslate>(scene, "local"), global = Child<CommonTranslate>(scene, "global");
		// Both pieces face +x. local moves 10 units a second along its own forward, so it is at
		// (10, 0, 0) after the full second.
		local.transform.eulerAngles = global.transform.eulerAngles = new Vector3(0f, 90f, 0f);
		local.translation = global.translation = new Vector3(0f, 0f, 10f);
		// global moves along world z and only from its trigger at 0.3 s, so 0.7 s later it is near
		// z 7.
		global.useGlobalSettings = true;
		global.alwaysActive = false;
		// The lerp starts at x 1 and glides onto the piece at z 50 within the second.
		CommonLerpTo lerp = At<CommonLerpTo>(scene, 1f, 0f);
		lerp.endPosition = At(scene, 0f, 50f).transform;
		lerp.transitionTime = 0.5f;
		lerp.onStart = true;
		CommonLerpScale grow = Child<CommonLerpScale>(scene, "grow");
		// grow starts at scale 2, reads between 0.8 and 1.6 at 0.3 s, and is back at exactly 2 by
		// the end.
		grow.transform.localScale = new Vector3(2f, 2f, 2f);
		CommonScale swell = Child<CommonScale>(scene, "swell");
		// A scaleVector of one takes swell from scale 1 to about 2 after the full second.
		swell.scaleVector = Vector3.one;
		CommonPunchScale punch = Child<CommonPunchScale>(scene, "punch");
		// The curve rises to 1 at 0.2 s and falls back by 0.4 s. Started at 0.3 s, the punch reads
		// above 1.8 at 0.5 s and has returned to scale one at the end.
		punch.punchCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.2f, 1f), new Keyframe(0.4f, 0f));
		CommonCurveTransform curve = At<CommonCurveTransform>(scene, 0f, 5f);
		curve.usePosition = curve.uniformPosition = true;
		// With uniformPosition, the x curve drives all three axes, adding 10 to each of (0, 0, 5)
		// over 0.5 s and then holding.
		curve.posCurveX = AnimationCurve.Linear(0f, 0f, 0.5f, 10f);
		curve.multi = new float[] { 1f, 1f, 1f };
		CommonObjectShake shaker = Child<CommonObjectShake>(scene, "shaker");
		shaker.shakeRotation = true;
		// The shaker's angles are zero before its activator fires, and zero again at the end.
		shaker.curveX = shaker.curveY = shaker.curveZ = AnimationCurve.Linear(0f, 1f, 10f, 1f);
		CommonObjectShakeActivator shake = Add<CommonObjectShakeActivator>(scene);
		shake.shaker = shaker;
		CommonJitterPosition jitter = At<CommonJitterPosition>(scene, 0f, 20f);
		CommonJitterRotation wobble = Child<CommonJitterRotation>(scene, "wobble");
		jitter.useX = wobble.useY = true;
		jitter.amount = wobble.amount = 5f;
		// jitter moves up to 5 on x and wobble up to 5 on y, and the x jitter must have left 0.
		jitter.fequency = wobble.fequency = 0.1f;
		CommonSetRandomRotation spun = Child<CommonSetRandomRotation>(scene, "spun");
		spun.randomRotation = new Vector3(0f, 45f, 0f);
		CommonSetScaleRandom sized = Child<CommonSetScaleRandom>(scene, "sized");
		// With parameters 1 and 2, the scale lands between 2 and 3.
		sized.parameters = new float[] { 1f, 2f };
		CommonStretch beam = Child<CommonStretch>(scene, "beam");
		// The beam's z scale becomes its distance to the lerp's end piece, 50 from the origin.
		beam.stretchTo = lerp.endPosition;
		// a trailed shot coming out of its pool mid-frame
		TrailRenderer trail = Add<TrailRenderer>(Child(scene, "trail"));
		trail.time = 2f;
		Add<CommonTrailManage>(trail.gameObject).fadeOutTime = 0.5f;
		trail.gameObject.SetActive(false);
		CommonActivate shoot = Activates(scene, trail.gameObject);
		shoot.onStart = true;
		// The trail is switched on 0.02 s in, mid-frame. By 0.3 s its time is below 2, and by the
		// end CommonTrailManage has removed the TrailRenderer.
		shoot.startDelay = 0.02f;
		Wake(scene);

		fan.Trigger();
		Host.Run(0.3f);
		Assert.InRange(grow.transform.localScale.x, 0.8f, 1.6f);
		Assert.True(shaker.transform.localEulerAngles == Vector3.zero && trail.gameObject.GetComponent<TrailRenderer>().time < 2f);
		shake.Trigger();
		global.Trigger();
		// The punch's Trigger is started as a coroutine by name.
		punch.StartCoroutine("Trigger");
		Host.Run(0.2f);
		Assert.True(punch.transform.localScale.x > 1.8f && shaker.transform.localEulerAngles.x > 1f);
		Assert.Equal(45f, rotor.transform.eulerAngles.y, 1f);
		stop.Trigger();
		Host.Run(0.5f);
		Assert.Equal(45f, rotor.transform.eulerAngles.y, 1f);
		Assert.True(Vector3.Distance(lerp.endPosition.position, lerp.transform.position) < 3f);
		Assert.True(Vector3.Distance(new Vector3(10f, 0f, 0f), local.transform.position) < 0.1f);
		Assert.True(Vector3.Distance(new Vector3(0f, 0f, 7f), global.transform.position) < 0.3f);
		Assert.Equal(new Vector3(2f, 2f, 2f), grow.transform.localScale);
		Assert.Equal(2f, swell.transform.localScale.x, 0.05f);
		Assert.Equal(Vector3.one, punch.transform.localScale);
		Assert.Equal(new Vector3(10f, 10f, 15f), curve.transform.position);
		Assert.InRange(jitter.transform.position.x, -5f, 5f);
		Assert.NotEqual(0f, jitter.transform.position.x);
		Assert.InRange(Mathf.DeltaAngle(0f, wobble.transform.eulerAngles.y), -5f, 5f);
		Assert.InRange(Mathf.DeltaAngle(0f, spun.transform.eulerAngles.y), -45f, 45f);
		Assert.InRange(sized.transform.localScale.x, 2f, 3f);
		Assert.Equal(50f, beam.transform.localScale.z, 0.01f);
		Assert.Null(trail.gameObject.GetComponent<TrailRenderer>());
		float roll = fan.transform.eulerAngles.z;
		Assert.True(roll > 10f && fan.transform.eulerAngles.x == 0f);
		// SlowStop brings the fan to rest within 1.2 s, after which its roll no longer changes.
		fan.StartCoroutine("SlowStop");
		Host.Run(1.2f);
		roll = fan.transform.eulerAngles.z;
		Host.Run(0.2f);
		Assert.Equal(roll, fan.transform.eulerAngles.z);
		Assert.True(shaker.transform.localEulerAngles == Vector3.zero);
		NoScriptErrors();
	}

	[Fact]
	public void TrackingCopyAndFollowHelpersKeepToTheShip() {
		LevelController level = Level();
		GameObject root = level.gameObject;
		CommonTrackPlayer turret = At<CommonTrackPlayer>(root, 60f, 300f);
		// The turret ends aimed at a point 25 ahead of the ship in z.
		turret.trackAmount = 5f;
		CommonToggleTracking toggle = Add<CommonToggleTracking>(turret.gameObject);
		CommonCopyTransform shadow = Child<CommonCopyTransform>(root, "shadow");
		shadow.transform.position = new Vector3(0f, -20f, 0f);
		shadow.copyByName = "playerZone";
		// shadow follows the zone's x and z plus 50 on z, but keeps its own y of -20.
		shadow.copyPosition = shadow.copyX = shadow.copyZ = true;
		shadow.offsetPosition = new Vector3(0f, 0f, 50f);
		shadow.offsetPositionByDifference = true;
		CommonLerpFollowPlayerZone escort = Child<CommonLerpFollowPlayerZone>(root, "escort");
		// escort ends between 60 and 80 ahead of the zone's z.
		escort.offset = new Vector3(30f, 0f, 80f);
		escort.startAtTarget = true;
		// a glide-space enemy's hitbox, seen through a glide camera that sits on the main camera
		GameObject glide = Child(Camera.main.gameObject, "glideCamera");
		glide.tag = "GlideCamera";
		glide.transform.localPosition = Vector3.zero;
		glide.transform.localRotation = Quaternion.identity;
		Add<Camera>(glide);
		GameObject enemy = At(root, 10f, 140f);
		ColliderFromGlideToWorld hitbox = Child<ColliderFromGlideToWorld>(enemy, "hitbox");
		Add<SphereCollider>(hitbox.gameObject);
		CommonLineRendererAttachToPlayer tether = At<CommonLineRendererAttachToPlayer>(root, 0f, 200f);
		tether.lren = Add<LineRenderer>(tether.gameObject);
		Fly(level);

		// A touch right of centre steers the ship past x 5 while the zone moves beyond z 20.
		Host.Touch(new Vector2(Screen.width * 0.6f, Screen.height * 0.5f), TouchPhase.Began);
		Host.Run(2f);
		Vector3 ship = Global.playerShip.transform.position, zone = Global.playerZone.position;
		Assert.True(ship.x > 5f && zone.z > 20f);
		Assert.True(Vector3.Angle(turret.transform.forward, ship + new Vector3(0f, 0f, 25f) - turret.transform.position) < 3f);
		Assert.True(Vector3.Distance(new Vector3(zone.x, -20f, zone.z + 50f), shadow.transform.position) < 1.5f);
		Assert.InRange(escort.transform.position.z, zone.z + 60f, zone.z + 80f);
		// The hitbox sits on its enemy and is enabled while the enemy is near.
		Assert.True(Vector3.Distance(enemy.transform.position, hitbox.transform.position) < 0.1f && hitbox.collider.enabled);
		// the line runs from its holder to the ship (at most a frame of the ship's move behind)
		Assert.True(tether.lren.GetPosition(0) == tether.transform.position && Vector3.Distance(ship, tether.lren.GetPosition(1)) < 1.5f);
		// With the enemy moved far off, the hitbox disables itself. Toggling tracking turns the
		// turret back to within a degree of identity.
		enemy.transform.position = new Vector3(2000f, 0f, 60f);
		toggle.Trigger();
		Host.Run(1f);
		Assert.False(hitbox.collider.enabled);
		Assert.True(Quaternion.Angle(Quaternion.identity, turret.transform.rotation) < 1f);
		NoScriptErrors();
	}
}
