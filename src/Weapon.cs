/*
 * Base for weapons run as a character skill. UpdateSkill turns the Fire flag into one BeginUse
 * call when firing starts, Use on every update while it stays set, and one EndUse call when it
 * clears, then calls Check every update. While firing, it also turns the character toward
 * TargetPosition.
 */
using UnityEngine;

abstract class Weapon : CharacterSkill {

	public Vector2 TargetPosition {
		get;
		set;
	}

	public bool Fire {
		get;
		set;
	}

	public bool CurrentlyFiring {
		get;
		private set;
	}

	public bool FirstUse {
		get;
		private set;
	}

	public abstract void BeginUse();

	public abstract void EndUse();

	public abstract void Use();

	protected abstract void Check();


	public override void UpdateSkill() {

		FirstUse = false;

		if (Fire) {
			Character.LookDir = (TargetPosition - Character.Position).normalized;
			if (!CurrentlyFiring) {
				FirstUse = true;
				CurrentlyFiring = true;
				BeginUse();
			}
			Use();

		} else {
			if (CurrentlyFiring) {
				EndUse();
				CurrentlyFiring = false;
			}
		}

		Check();
	}



}
