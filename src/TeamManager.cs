/*
 * Declares the teams and relation kinds, plus a scene singleton that holds a square table of how
 * each team regards every other. Awake sizes the table from the Team member count, fills it with
 * Neutral, then sets all 36 pairs. The static accessors go through the last-awakened instance, so
 * they work only after some TeamManager's Awake has run. Relations are directional: ChickenGroupA
 * is Scared of PlayerMouse, while PlayerMouse counts ChickenGroupA as an Ally.
 */
using UnityEngine;

/// <summary>
/// The values 0 to 5 are cast to int and used as table indices, so the order and count of members
/// fix the table layout.
/// </summary>
public enum Team {

	PlayerMouse,
	PlayerKeyboard,
	ChickenGroupA,
	ChickenGroupB,
	ChickenEnvironmentNeutral,
	ChickenEnvironmentAggresive,
};

public enum TeamRelation {

	Ally,
	Enemy,
	Scared,
	Neutral,
	
};



class TeamManager : MonoBehaviour {

	/// <summary>
	/// Indexed [from, to]: the row is the team judging and the column is the team being judged.
	/// </summary>
	TeamRelation[,] _relations;
	/// <summary>
	/// Set in Awake; with several TeamManagers, the last one awakened serves all static calls.
	/// </summary>
	static TeamManager _instance;

	void Awake() {

		_instance = this;
		// Six Team names give a 6x6 table.
		int count = System.Enum.GetNames(typeof(Team)).Length;
		_relations = new TeamRelation[count, count];

		// The Neutral fill covers any pair that the explicit calls below leave unset.
		for (int i = 0; i < count; i++) {
			for (int j = 0; j < count; j++) {
				_relations[i, j] = TeamRelation.Neutral;
			}
		}

		// Each player is allied with itself and with one chicken group (mouse with A, keyboard
		// with B), and is hostile to the other player and that player's group.
		SetRelation(Team.PlayerMouse, Team.PlayerMouse, TeamRelation.Ally);
		SetRelation(Team.PlayerMouse, Team.PlayerKeyboard, TeamRelation.Enemy);
		SetRelation(Team.PlayerMouse, Team.ChickenGroupA, TeamRelation.Ally);
		SetRelation(Team.PlayerMouse, Team.ChickenGroupB, TeamRelation.Enemy);
		SetRelation(Team.PlayerMouse, Team.ChickenEnvironmentNeutral, TeamRelation.Neutral);
		SetRelation(Team.PlayerMouse, Team.ChickenEnvironmentAggresive, TeamRelation.Neutral);

		SetRelation(Team.PlayerKeyboard, Team.PlayerMouse, TeamRelation.Enemy);
		SetRelation(Team.PlayerKeyboard, Team.PlayerKeyboard, TeamRelation.Ally);
		SetRelation(Team.PlayerKeyboard, Team.ChickenGroupA, TeamRelation.Enemy);
		SetRelation(Team.PlayerKeyboard, Team.ChickenGroupB, TeamRelation.Ally);
		SetRelation(Team.PlayerKeyboard, Team.ChickenEnvironmentNeutral, TeamRelation.Neutral);
		SetRelation(Team.PlayerKeyboard, Team.ChickenEnvironmentAggresive, TeamRelation.Neutral);

		// Every chicken team is Scared of both players, whatever the players think of it.
		SetRelation(Team.ChickenGroupA, Team.PlayerMouse, TeamRelation.Scared);
		SetRelation(Team.ChickenGroupA, Team.PlayerKeyboard, TeamRelation.Scared);
		SetRelation(Team.ChickenGroupA, Team.ChickenGroupA, TeamRelation.Ally);
		SetRelation(Team.ChickenGroupA, Team.ChickenGroupB, TeamRelation.Enemy);
		SetRelation(Team.ChickenGroupA, Team.ChickenEnvironmentNeutral, TeamRelation.Neutral);
		// Groups A and B are hostile to the aggressive chickens, and that hostility is returned;
		// the neutral chickens are Neutral toward everyone except themselves.
		SetRelation(Team.ChickenGroupA, Team.ChickenEnvironmentAggresive, TeamRelation.Enemy);

		SetRelation(Team.ChickenGroupB, Team.PlayerMouse, TeamRelation.Scared);
		SetRelation(Team.ChickenGroupB, Team.PlayerKeyboard, TeamRelation.Scared);
		SetRelation(Team.ChickenGroupB, Team.ChickenGroupA, TeamRelation.Enemy);
		SetRelation(Team.ChickenGroupB, Team.ChickenGroupB, TeamRelation.Ally);
		SetRelation(Team.ChickenGroupB, Team.ChickenEnvironmentNeutral, TeamRelation.Neutral);
		SetRelation(Team.ChickenGroupB, Team.ChickenEnvironmentAggresive, TeamRelation.Enemy);


		SetRelation(Team.ChickenEnvironmentNeutral, Team.PlayerMouse, TeamRelation.Scared);
		SetRelation(Team.ChickenEnvironmentNeutral, Team.PlayerKeyboard, TeamRelation.Scared);
		SetRelation(Team.ChickenEnvironmentNeutral, Team.ChickenGroupA, TeamRelation.Neutral);
		SetRelation(Team.ChickenEnvironmentNeutral, Team.ChickenGroupB, TeamRelation.Neutral);
		SetRelation(Team.ChickenEnvironmentNeutral, Team.ChickenEnvironmentNeutral, TeamRelation.Ally);
		SetRelation(Team.ChickenEnvironmentNeutral, Team.ChickenEnvironmentAggresive, TeamRelation.Neutral);

		SetRelation(Team.ChickenEnvironmentAggresive, Team.PlayerMouse, TeamRelation.Scared);
		SetRelation(Team.ChickenEnvironmentAggresive, Team.PlayerKeyboard, TeamRelation.Scared);
		SetRelation(Team.ChickenEnvironmentAggresive, Team.ChickenGroupA, TeamRelation.Enemy);
		SetRelation(Team.ChickenEnvironmentAggresive, Team.ChickenGroupB, TeamRelation.Enemy);
		SetRelation(Team.ChickenEnvironmentAggresive, Team.ChickenEnvironmentNeutral, TeamRelation.Neutral);
		SetRelation(Team.ChickenEnvironmentAggresive, Team.ChickenEnvironmentAggresive, TeamRelation.Ally);

	}

	public static void SetRelation(Team from, Team to, TeamRelation relation) {

		// If no TeamManager has awakened, _instance is null and this throws
		// NullReferenceException.
		_instance._relations[(int)from, (int)to] = relation;

	}

	public static TeamRelation GetRelationship(Team from, Team to) {

		// Example: (ChickenGroupA, PlayerMouse) reads cell [2,0], which is Scared; the reverse
		// cell [0,2] is Ally.
		return _instance._relations[(int)from, (int)to];

	}
}
