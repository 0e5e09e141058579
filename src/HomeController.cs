/*
 * Runs the home side of a battle. Start builds walls, home soldiers, decorative skeletons and a
 * row of fire effects, and starts a repeating soldier chat. Enemy soldiers join the enemy list
 * when they hit this object's trigger. Each frame, Update removes killed enemies from that list
 * and sends the rest into battle at the fence, counts down the fire wall and may spawn a supply
 * truck. SimulateBattle resolves one exchange of fire between the two sides and raises
 * OnBattleLost once the cannon is killed. The pause flag halts both Update and SimulateBattle. A
 * clicked truck drops a random ability into the ability panel.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class HomeController : MonoBehaviour {

	public delegate void OnBattleLostEvent();

	public SoldierHome soldierHomePrefab;
	public Wall wallPrefab;
	public GameObject containerWall;
	public GameObject containerSkeletons;
	public Cannon cannon;
	public tk2dSprite spriteSkeleton;
	public Fence fence;
	public Truck truckPrefab;
	public AbilityDrop abilityDrop;
	public PanelAbility panelAbility;
	public Fire firePrefab;
	public GameObject fireContainer;

	private List<SoldierEnemy> enemySoldiers = new List<SoldierEnemy>();
	private List<SoldierHome> homeSoldiers = new List<SoldierHome>();
	private List<Wall> walls = new List<Wall>();
	private List<Fire> fires = new List<Fire>();

	private bool pause = false;

	/// <summary>
	/// Holds the seconds left on the fire wall, and 0 means it is off.
	/// </summary>
	private float timerFire = 0f;
	private float timerTruck = 0f;
	/// <summary>
	/// This delay grows by 15–29 s after every truck, so trucks become rarer over time.
	/// </summary>
	private float timerTruckDelay = 30f;

	public event OnBattleLostEvent OnBattleLost;

	void Start () {
		InitializeWalls();
		InitializeHomeSoldiers();

		CreateSkeleton(-0.5f, -0.2f);
		CreateSkeleton(-0.1f, 0.1f);
		CreateSkeleton(0.2f, 0.5f);

		// Creates 11 fires spaced 0.15 apart, from x = -0.75 to x = 0.75.
		for (int i = -5; i <= 5; i++) {
			Fire fire = Instantiate(firePrefab);
			fire.transform.parent = fireContainer.transform;
			fire.transform.localPosition = new Vector3(i * 0.15f, 0, 0);
			fires.Add(fire);
		}

		// Starting the timer at 20–28 against a 30 s delay brings the first truck after only 2–10
		// s of counting.
		timerTruck = Random.Range(timerTruckDelay - 10, timerTruckDelay - 2);

		// The integer overload gives 5–19 seconds.
		Invoke("SimulateSoldierChat", Random.Range(5, 20));
	}

	void Update () {
		if (pause) {
			return;
		}

		// Iterating backwards keeps RemoveAt from skipping the element after a removed one.
		for (int i = enemySoldiers.Count - 1; i >= 0; i--) {
			SoldierEnemy soldier = enemySoldiers[i];
			if (soldier.IsKilled()) {
				enemySoldiers.RemoveAt(i);
				continue;
			}
			if (! soldier.IsBattling()) {
				soldier.InitiateBattle(fence);
			}
		}

		if (timerFire > 0f) {
			timerFire -= Time.deltaTime;
			// Clamping to zero makes the fires stop only once, when the timer crosses zero.
			if (timerFire < 0f) {
				timerFire = 0f;
				foreach (Fire fire in fires) {
					fire.Stop();
				}
			}
		}

		// Trucks count only in challenge mode, or in campaign mode once at least two countries are
		// owned. The timer keeps running while the other conditions block a spawn, so a truck
		// appears as soon as the field is clear of enemies, the panel holds fewer than four
		// abilities and no tutorial is on.
		if ((GameManager.getInstance().getMode() == GameMode.CAMPAIGN && PlayerProfile.getInstance().GetMyCountries().Count >= 2) || GameManager.getInstance().getMode() == GameMode.CHALLENGE) {
			timerTruck += Time.deltaTime;
			if (timerTruck >= timerTruckDelay && enemySoldiers.Count == 0 && panelAbility.getAbilities().Count < 4 && ! SceneController.getInstance().IsTutorialOn()) {
				SpawnTruck();
				timerTruck = 0;
				timerTruckDelay += Random.Range(15, 30);
			}
		}
	}

	private void InitializeWalls() {
		List<float> positions = new List<float>();
		// On iPad there are four walls spaced 0.374 apart around zero (±0.187, ±0.561). Otherwise
		// there are three, at -0.37, 0 and 0.37.
		if (AppManager.PLATFORM == Platform.IPAD) {
			float x = 0.374f;
			positions.Add(-x * 1.5f);
			positions.Add(-x * 0.5f);
			positions.Add(x * 0.5f);
			positions.Add(x * 1.5f);
		}
		else {
			float x = 0.37f;
			positions.Add(-x);
			positions.Add(0);
			positions.Add(x);
		}

		foreach (float position in positions) {
			Wall wall = Instantiate(wallPrefab, Vector3.zero, Quaternion.identity);
			wall.transform.parent = containerWall.transform;
			wall.transform.localPosition = new Vector3(position, 0, 0);
			walls.Add(wall);
		}
	}

	private void InitializeHomeSoldiers() {
		List<float> positions = new List<float>();
		positions.Add(-0.45f);
		positions.Add(-0.28f);
		positions.Add(0.28f);
		positions.Add(0.45f);

		// On iPad an outer pair is added, for six soldiers in all.
		if (AppManager.PLATFORM == Platform.IPAD) {
			positions.Add(-0.63f);
			positions.Add(0.63f);
		}

		foreach (float position in positions) {
			SoldierHome soldier = Instantiate(soldierHomePrefab, Vector3.zero, Quaternion.identity);
			soldier.transform.parent = transform;
			soldier.transform.localPosition = new Vector3(position, 0, 0);
			homeSoldiers.Add(soldier);
		}
	}

	private void CreateSkeleton(float x1, float x2) {
		tk2dSprite skeleton = Instantiate(spriteSkeleton, Vector3.zero, Quaternion.identity);
		skeleton.transform.parent = containerSkeletons.transform;
		skeleton.transform.localPosition = new Vector3(Random.Range(x1, x2), Random.Range(0.3f, 0.4f), 0);
		skeleton.transform.Rotate(new Vector3(0, 0, Random.Range(0, 360)));
		// The z scale is set to 0 for this flat sprite.
		skeleton.transform.localScale = new Vector3(Random.Range(0.8f, 1.0f), Random.Range(0.8f, 1.0f), 0);
	}

	void OnTriggerEnter(Collider col) {
		SoldierEnemy soldier = col.gameObject.GetComponent<SoldierEnemy>();
		// Only live enemies that are not yet battling are registered. The next Update then calls
		// InitiateBattle on them.
		if (soldier != null && ! soldier.IsKilled() && ! soldier.IsBattling()) {
			SoundManager.getInstance().PlayWarning();
			// There is a one-in-two chance of an engage voice 1 s later, which PlayEngageSound
			// skips if the game has ended by then.
			if (Random.Range(0, 2) == 0) {
				Invoke("PlayEngageSound", 1f);
			}
			panelAbility.Shake ();
			fence.Shake();
			enemySoldiers.Add(soldier);
			soldier.transform.parent = transform;
		}
	}

	void PlayEngageSound () {
		if (GameManager.getInstance().getStatus() != GameStatus.OVER) {
			SoundManager.getInstance().PlayVoiceEngage();
		}
	}

	public void HealSoldiers() {
		foreach (SoldierHome soldier in homeSoldiers) {
			soldier.Renew();
		}
	}

	public void HealWalls() {
		foreach (Wall wall in walls) {
			wall.Renew();
		}
	}

	public void SimulateBattle() {
		if (pause) {
			return;
		}

		if (enemySoldiers.Count > 0) {
			// The random target may already be killed, because pruning happens in Update, so the
			// cannon skips such targets.
			Unit target = enemySoldiers[Random.Range(0, enemySoldiers.Count)];
			if (! target.IsKilled()) {
				cannon.Fire(target);
			}

			foreach (SoldierHome soldier in homeSoldiers) {
				// Random.Range(0, 3) yields 0–2, so each living home soldier fires with a 1-in-3
				// chance.
				if (soldier.IsKilled() || Random.Range(0, 3) > 0) {
					continue;
				}

				Unit enemy = null;
				foreach (SoldierEnemy e in enemySoldiers) {
					if (e.IsKilled()) {
						continue;
					}
					// Nearest means horizontal distance only, and on a tie the earlier enemy in
					// the list is kept.
					if (enemy == null || Mathf.Abs(soldier.transform.position.x - e.transform.position.x) < Mathf.Abs(soldier.transform.position.x - enemy.transform.position.x)) {
						enemy = e;
					}
				}
				if (enemy != null) {
					soldier.Fire(enemy);
				}
			}
		}
		else {
			foreach (SoldierHome soldier in homeSoldiers) {
				soldier.TurnToPosition();
			}
		}

		foreach (SoldierEnemy soldier in enemySoldiers) {
			// Each living enemy fires with a 1-in-5 chance.
			if (soldier.IsKilled() || Random.Range(0, 5) > 0) {
				continue;
			}

			// Missile-type enemies always aim at the cannon.
			if (soldier.getType() == EnemyType.MISSILE) {
				soldier.Fire(cannon);
				continue;
			}

			Unit wall = null;
			foreach (Wall w in walls) {
				if (w.IsKilled()) {
					continue;
				}
				if (wall == null || Mathf.Abs(soldier.transform.position.x - w.transform.position.x) < Mathf.Abs(soldier.transform.position.x - wall.transform.position.x)) {
					wall = w;
				}
			}

			Unit home = null;
			foreach (SoldierHome h in homeSoldiers) {
				if (h.IsKilled()) {
					continue;
				}
				if (home == null || Mathf.Abs(soldier.transform.position.x - h.transform.position.x) < Mathf.Abs(soldier.transform.position.x - home.transform.position.x)) {
					home = h;
				}
			}
			
			// An enemy aims at the nearest live wall first, then the nearest live home soldier,
			// and the cannon only when both are gone.
			if (wall != null) {
				soldier.Fire(wall);
			}
			else if (home != null) {
				soldier.Fire(home);
			}
			else {
				soldier.Fire(cannon);
			}
		}

		// This is checked on every call, so OnBattleLost is raised again on each unpaused round
		// while the cannon stays killed.
		if (cannon.IsKilled()) {
			if (OnBattleLost != null) {
				OnBattleLost();
			}
		}
	}

	public void EnableToughWall(float time) {
		SoundManager.getInstance().PlayBoostDefense();
		foreach (Wall wall in walls) {
			wall.SuperModeOn(time);
		}
	}

	public void EnableElectricFence(float time) {
		SoundManager.getInstance().PlayElectricity();
		fence.ElectricityOn(time);
	}

	public void Reinforce() {
		SoundManager.getInstance().PlayVoiceHaha();
		cannon.Renew();
		HealSoldiers();
		HealWalls();
	}

	public int getAliveWallCount() {
		int liveWalls = 0;
		foreach (Wall wall in walls) {
			if (! wall.IsKilled()) {
				liveWalls++;
			}
		}
		return liveWalls;
	}

	public int getWallCount() {
		return walls.Count;
	}

	public int getAliveSoldierCount() {
		int liveSoldiers = 0;
		foreach (SoldierHome soldier in homeSoldiers) {
			if (! soldier.IsKilled()) {
				liveSoldiers++;
			}
		}
		return liveSoldiers;
	}

	public int getSoldierCount() {
		return homeSoldiers.Count;
	}

	/// <summary>
	/// Live enemies fade out but stay in the list.
	/// </summary>
	public void GameOver() {
		foreach (SoldierEnemy soldier in enemySoldiers) {
			if (! soldier.IsKilled()) {
				soldier.FadeOut();
			}
		}
	}

	public void PauseEnemies(bool pause) {
		foreach (SoldierEnemy soldier in enemySoldiers) {
			soldier.Pause(pause);
		}
	}

	/// <summary>
	/// This flag affects only Update, SimulateBattle and the cannon. Enemies are paused separately
	/// through PauseEnemies.
	/// </summary>
	public void Pause(bool pause) {
		this.pause = pause;
		cannon.Pause(pause);
	}

	void SpawnTruck() {
		Truck truck = Instantiate(truckPrefab, Vector3.zero, Quaternion.identity);
		truck.transform.parent = transform;

		Direction direction = Direction.LEFT;
		// The truck starts 0.2 beyond the scene width on the right and drives left. On a coin flip
		// it is mirrored to the left and drives right.
		float x = SceneController.WIDTH + 0.2f;
		if (Random.Range(0, 2) == 0) {
			direction = Direction.RIGHT;
			x = -x;
		}

		truck.transform.localPosition = new Vector3(x, containerWall.transform.localPosition.y + 0.18f, -2f);
		truck.Walk(direction);
		truck.OnClick += delegate() {
			// The drop starts from the truck's world position at the moment of the click.
			DropRandomAbility(truck.transform.position);
		};
	}

	void DropRandomAbility(Vector3 pos) {
		List<Ability> abilities = panelAbility.getAbilitiesAvailable();
		// When nothing is available, no sound plays and nothing is added.
		if (abilities.Count <= 0) {
			return;
		}

		SoundManager.getInstance().PlayPickItem();

		Ability ability = abilities[Random.Range(0, abilities.Count)];
		// The ability enters the panel and its button is marked filled at once. The button
		// receives the ability only when the drop animation finishes.
		panelAbility.AddAbility(ability);

		ButtonAbility button = panelAbility.getNextButton();
		if (button != null) {
			Vector3 screenPos = panelAbility.getNextPosition();
			button.setFilled();

			AbilityDrop drop = Instantiate(abilityDrop, new Vector3(pos.x, pos.y, pos.z - 1), Quaternion.identity);
			drop.OnAnimationComplete += delegate() {
				button.SetAbility(ability);
				// The tip is shown only while HasSeen reports false for the ability's name.
				// Abilities without a case keep the generic message.
				if (! PlayerProfile.getInstance().HasSeen(ability.ToString())) {
					string message = "Use the right ability at the right time can save you big time.";
					switch (ability) {
					case Ability.ELECTRIC_FENCE:
						message = "Electrocute all that cross your barb wire.";
						break;
					case Ability.FIRE:
						message = "Set your defense on fire and burn all enemies to death.";
						break;
					case Ability.HEAL:
						message = "Heal your soldiers back to full health.";
						break;
					case Ability.MINUS_ONE:
						message = "For some time, your combos can be matched with one short.";
						break;
					case Ability.SHUFFLE:
						message = "Shuffle enemy flags around to create better combo options.";
						break;
					case Ability.WALL:
						message = "Your walls turn into steel and become invulnerable temporarily.";
						break;
					case Ability.WALL_HEAL:
						message = "Heal your walls back to full health.";
						break;
					default:
						break;
					}
					SceneController.getInstance().PauseAndShowTip(message);
				}
			};
			drop.Animate(ability, screenPos);
		}
	}

	public void SpawnFireWall(float time) {
		SoundManager.getInstance().PlayFire();

		// Adding to the remaining time makes overlapping casts extend the fire wall rather than
		// reset it.
		timerFire += time;
		foreach (Fire fire in fires) {
			fire.Play();
		}
	}

	public void SimulateSoldierChat() {
		// Soldiers chat only while no enemies are engaged. The method reschedules itself every
		// 10–19 s whether or not anyone spoke.
		if (enemySoldiers.Count == 0) {
			List<SoldierHome> soldiers = new List<SoldierHome>();
			foreach (SoldierHome soldier in homeSoldiers) {
				if (! soldier.IsKilled()) {
					soldiers.Add(soldier);
				}
			}
			if (soldiers.Count > 0) {
				soldiers[Random.Range(0, soldiers.Count)].SpeakRandom();
			}
		}
		Invoke("SimulateSoldierChat", Random.Range(10, 20));
	}
}
