// Host side: plays the part of Unity's scene file for Level3's boss room: the Headless Horseman, his burning platforms, switches, hangar doors and the biplane.
// Room x [400, 480]: trampolines x=428/452 (6 wide once grown) under the switches (y=12) that open the hangar doors x=402/478; between the pads the horseman
// charges (stops x=432/448) and patrols (x=434/446) under burning platforms y=5.5 at x=436/440/444; a bounce (about 2.7 s in the air) carries a player
// steering with the arrows from one pad to the other, within the time a switch stays on; platforms lowered to y=2.5 at x=412/468;
// the biplane's art flies x 360 -> 520 at y=12 when its Animator gets "Attack".
using UnityEngine;

public static partial class Scenes
{
	static void HorsemanRoom(CheckPointManager cpm, Transform room)
	{
		Transform hangar = Make("Hangar", room).transform;
		hangar.position = new Vector3(440, 4, 0);
		Switch left = HangarSwitch("Left", -1, hangar), right = HangarSwitch("Right", 1, hangar);
		GameObject liftLeft = Solid("LoweredPlatformLeft", new Vector3(412, 10, 0), new Vector2(5, 1), room);
		GameObject liftRight = Solid("LoweredPlatformRight", new Vector3(468, 10, 0), new Vector2(5, 1), room);
		Trampoline padLeft = Pad("TrampolineLeft", 428, room), padRight = Pad("TrampolineRight", 452, room);
		GameObject plane = Make("Biplane", room, false);
		plane.transform.position = new Vector3(440, 12, 0);
		plane.AddComponent<Animator>().AddEvent("Attack", 0, "FlyBy");
		GameObject art = Make("BiplaneArt", plane.transform);
		art.AddComponent<SpriteRenderer>();
		BiplaneClip clip = plane.AddComponent<BiplaneClip>();
		clip.art = art.transform;
		clip.from = art.transform.localPosition = new Vector3(-80, 0, 0);
		clip.to = new Vector3(80, 0, 0);
		clip.time = 4;
		plane.SetActive(true);
		GameObject cup = Prefab("FlamingCup", 0, typeof(SpriteRenderer), typeof(BossHorsemanCup));
		GameObject burger = Prefab("Hamburger", 3, typeof(SpriteRenderer));
		cpm.mBossPrefab = Twice(prefab => {
			BossHeadlessHorseman b = BossRoot<BossHeadlessHorseman>("HeadlessHorseman", new Vector3(446, 0, 0), prefab, new Vector2(3, 4));
			b.GetComponent<BoxCollider2D>().enabled = false;
			b.m_SourceGallop = b.gameObject.AddComponent<AudioSource>();
			BossWeapon(b, new Vector2(0, 2), new Vector2(3.4f, 4)).enabled = false;
			b.mWeaponCollider = Box("Scythe", b.transform.position + new Vector3(1.5f, 4.5f, 0), new Vector2(2, 0.4f), b.transform).GetComponent<BoxCollider2D>();
			b.mWeaponCollider.enabled = false;
			b.m_DoorSwitchLeft = left;
			b.m_DoorSwitchRight = right;
			b.m_doorLeft = left.mLockedDoor.gameObject;
			b.m_doorRight = right.mLockedDoor.gameObject;
			b.m_LoweredPlatformLeft = liftLeft;
			b.m_LoweredPlatformRight = liftRight;
			b.m_TrampolineLeft = padLeft;
			b.m_TrampolineRight = padRight;
			b.m_BossFightAirplane = plane;
			b.m_BossFightAirplaneArt = art;
			b.m_cupToThrowPrefab = cup;
			b.mHamburgerPrefab = burger;
			b.m_cupSpawnPoint = Make("CupSpawnPoint", b.transform).transform;
			b.m_cupSpawnPoint.localPosition = new Vector3(1, 4, 0);
			b.mEndLevelWipeTarget = Make("EndLevelWipeTarget", b.transform).transform;
			b.mEndLevelWipeTarget.localPosition = new Vector3(0, 2, 0);
			Transform trigger = Trigger(b, 405, new Vector3(440, 5, 0), 400).transform;
			for (int i = 0; i < 3; i++) {
				BossFirePlatform p = Solid("BurningPlatform" + i, new Vector3(436 + 4 * i, 5.5f, 0), new Vector2(4, 1), trigger).AddComponent<BossFirePlatform>();
				p.m_effectFire = Make<ParticleSystem>("Fire", p.transform).gameObject;
				p.m_effectTarget = Make<ParticleSystem>("Target", p.transform).gameObject;
			}
			NavTarget("ChargeTargetLeft", 432, BossNavTarget.TargetType.ChargeTarget, trigger);
			NavTarget("ChargeTargetRight", 448, BossNavTarget.TargetType.ChargeTarget, trigger);
			NavTarget("PatrolTargetLeft", 434, BossNavTarget.TargetType.PatrolTarget, trigger);
			NavTarget("PatrolTargetRight", 446, BossNavTarget.TargetType.PatrolTarget, trigger);
			Make<BossGroundLevel>("BossGroundLevel", trigger).transform.position = new Vector3(440, 2.5f, 0);
			return b;
		});
	}

	static Switch HangarSwitch(string side, int dir, Transform hangar)
	{
		GameObject door = Make("HangarDoor" + side, hangar, false);
		door.transform.localPosition = new Vector3(38 * dir, -1.6f, 0);
		door.AddComponent<SpriteRenderer>();
		door.AddComponent<Animator>();
		BoxCollider2D box = door.AddComponent<BoxCollider2D>();
		box.size = new Vector2(2, 5);
		box.isTrigger = true;
		LockedDoor locked = door.AddComponent<LockedDoor>();
		door.SetActive(true);
		GameObject go = Make("Switch" + side, hangar.parent, false);
		go.transform.position = new Vector3(440 + 12 * dir, 12, 0);
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<Animator>();
		go.AddComponent<BoxCollider2D>().isTrigger = true;
		Switch s = go.AddComponent<Switch>();
		s.mLockedDoor = locked;
		go.SetActive(true);
		return s;
	}

	static Trampoline Pad(string name, float x, Transform room)
	{
		GameObject go = Make(name, room, false);
		go.transform.position = new Vector3(x, 0.5f, 0);
		go.AddComponent<Animator>();
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(2, 1);
		box.isTrigger = true;
		Trampoline t = go.AddComponent<Trampoline>();
		t.mVerticleForce = 2;
		t.mRepositionOffset = new Vector3(0, 1, 0);
		go.SetActive(true);
		return t;
	}

	static void NavTarget(string name, float x, BossNavTarget.TargetType type, Transform parent)
	{
		BossNavTarget t = Make<BossNavTarget>(name, parent);
		t.transform.position = new Vector3(x, 1, 0);
		t.m_TypeOfTarget = type;
	}
}

// Host side: plays the part of the biplane's "Attack" clip, which flies its art across the room and back to the start.
public class BiplaneClip : MonoBehaviour
{
	public Transform art;
	public Vector3 from, to;
	public float time;

	void FlyBy()
	{
		art.localPosition = from;
		iTween.MoveTo(art.gameObject, iTween.Hash("position", to, "islocal", true, "time", time, "easetype", iTween.EaseType.linear, "oncomplete", "Landed", "oncompletetarget", gameObject));
	}

	void Landed() { art.localPosition = from; }
}
