/*
 * Runs a scrolling match-three board of soldiers. The board is a grid of rows, each holding one
 * soldier per column, and it slides down every frame while new rows appear at the top. Dragging
 * across touching soldiers of one nationality (neutral soldiers fit any nationality) builds a
 * selection, and releasing it clears those soldiers. Clearing four or more also fires an effect
 * chosen by nationality. After each clear, Update stays frozen for a delay while MoveBack closes
 * the gaps. A scripted first session places three fixed rows and raises tutorial events as the
 * board passes set heights.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoldierController : MonoBehaviour {

	/// <summary>
	/// Distance the board moves per frame before upgrades. Update applies it with Translate and
	/// does not scale it by deltaTime, so the scroll rate depends on frame rate.
	/// </summary>
	private static readonly float BASE_SPEED = 0.002f;
    private static readonly float PERCENT_SPEED_INCREASE = 0.02f;
	/// <summary>
	/// Smallest effective selection that counts as a match. Each soldier beyond it raises the
	/// effect level by one, up to a cap of 3.
	/// </summary>
	private static readonly int MINIMUM_MATCH = 3;

	public SoldierEnemy soldierPrefab;
	public Shuriken shurikenPrefab;
	public Fist fistPrefab;
	public NuclearBomb nuclearBombPrefab;
	public JetPlane planePrefab;
	public AirAttack airAttackPrefab;
	public MachineGunAttack machineGunAttackPrefab;
	public ParticleSystem particleSnow;
	public SniperScope sniperScopePrefab;
	public Flame flamePrefab;
	public Jeep jeepPrefab;
	public TutorialFinger tutorialFinger;

	/// <summary>
	/// The board grid, indexed [row][column]. Row 0 is the oldest row and sits lowest, and each
	/// later row is appended above it. Every row has positions.Count entries. Killed soldiers stay
	/// in their cells until MoveBack swaps them downward.
	/// </summary>
	private List<List<SoldierEnemy>> soldiers = new List<List<SoldierEnemy>>();
    /// <summary>
    /// Current drag selection in the order it was built. The last entry is the soldier the next
    /// hover must touch.
    /// </summary>
    private List<SoldierEnemy> selected = new List<SoldierEnemy>();
    /// <summary>
    /// Paratroopers live outside the grid. This list exists only so Pause can reach them.
    /// </summary>
    private List<SoldierEnemy> paratroopers = new List<SoldierEnemy>();
	/// <summary>
	/// Column x centres, built once in Start and shared by every row.
	/// </summary>
	private List<float> positions = new List<float>();
	/// <summary>
	/// Soldiers whose type tip has not been seen yet. Update shows each tip once its soldier drops
	/// below y 0.8.
	/// </summary>
	private List<SoldierEnemy> soldiersTip = new List<SoldierEnemy>();
    /// <summary>
    /// Vertical shift applied to special soldier types. SpawnRow and MoveBack index it by type for
    /// every special soldier, so each special type needs an entry.
    /// </summary>
    private Dictionary<EnemyType, float> offsets = new Dictionary<EnemyType, float>();
    private SpawnManager spawnManager = new SpawnManager();
    private bool spawn = true;

    /// <summary>
    /// Seconds between paratrooper drops. IncrementSpeedLevel halves it, with a floor of 2.
    /// </summary>
    private float timerParatrooperDelay = 30f;
	/// <summary>
	/// Seconds of freeze left. While it is positive, speed stays at a third of normal.
	/// </summary>
	private float timerIce = 0f;
    private float timerParatrooper = 0f;
    /// <summary>
    /// Height where Start places its next row. It rises by one row height per row.
    /// </summary>
    private float spawnPositionY = 1.1f;
    /// <summary>
    /// Starting at one full row height makes the first unpaused Update spawn a row straight away.
    /// </summary>
    private float distanceCounter = SoldierEnemy.HEIGHT;

    private int speedLevel = 0;
	private float speed = 0f;
	/// <summary>
	/// Seconds during which Update only counts down. Pause(true) sets it to int.MaxValue so the
	/// board stays held until Pause(false).
	/// </summary>
	private float pauseTime = 0f;
	/// <summary>
	/// When set, every selection counts as one longer. For example, three selected soldiers then
	/// count as four, which gives effect level 1.
	/// </summary>
	private bool minusOne;
	private bool tutorial = false;

	/// <summary>
	/// matchCount counts every accepted match. longMatchCount counts only the matches that fired an
	/// effect (level above 0).
	/// </summary>
	public int matchCount = 0;
	public int longMatchCount = 0;

	public delegate void OnTutorialOneEvent ();
	public event OnTutorialOneEvent OnTutorialOne;

	public delegate void OnTutorialTwoEvent ();
	public event OnTutorialTwoEvent OnTutorialTwo;

	public delegate void OnTutorialThreeEvent ();
	public event OnTutorialThreeEvent OnTutorialThree;

	private List<SoldierEnemy> tutorialMatch1 = new List<SoldierEnemy>();
	private List<SoldierEnemy> tutorialMatch2 = new List<SoldierEnemy>();
	private List<SoldierEnemy> tutorialMatch3 = new List<SoldierEnemy>();

	private List<SoldierEnemy> tutorialRow1 = new List<SoldierEnemy>();
	private List<SoldierEnemy> tutorialRow2 = new List<SoldierEnemy>();
	private List<SoldierEnemy> tutorialRow3 = new List<SoldierEnemy>();

	private List<SoldierEnemy> tutorialSoldiers = new List<SoldierEnemy>();

	void Start() {
		int count = 3;
		if (AppManager.PLATFORM == Platform.IPAD) {
			count = 4;
		}
		// Builds columns that sit symmetric around x 0, with no centre column. For count 3, i runs
		// over -3..-1 and 1..3. Each value is shifted half a width toward zero, giving -2.5W,
		// -1.5W, -0.5W, 0.5W, 1.5W, 2.5W, which is six columns. The iPad gets eight.
		for (int i = -count; i <= count; ++i) {
			if (i == 0) {
				continue;
			}
			float x = i * SoldierEnemy.WIDTH;
			if (x < 0) {
				x += SoldierEnemy.WIDTH / 2;
			} else {
				x -= SoldierEnemy.WIDTH / 2;
			}
			positions.Add(x);
		}
		speed = getNormalSpeed();

		offsets.Add(EnemyType.ARMORED, 0f);
		offsets.Add(EnemyType.BOMBER, 0f);
		offsets.Add(EnemyType.MISSILE, -0.01f);
		offsets.Add(EnemyType.TWO_GUN, -0.01f);

		int rowCount = 5;
		// The tutorial only runs in campaign mode for a profile with no countries yet. Its three
		// fixed rows take the place of three random rows, so only 2 random rows follow.
		if (GameManager.getInstance().getMode() == GameMode.CAMPAIGN && PlayerProfile.getInstance().GetMyCountries().Count == 0) {
			tutorial = true;
			rowCount = 2;

			// j is the column index. On iPad an extra soldier is added at each end, so tutorial
			// rows fill all eight columns as random rows do.
			int j = 0;
			if (AppManager.PLATFORM == Platform.IPAD) {
				SpawnSoldier(tutorialRow1, j++, spawnPositionY, Nationality.CANADIAN);
			}
			SpawnSoldier(tutorialRow1, j++, spawnPositionY, Nationality.BRITISH);
			SpawnSoldier(tutorialRow1, j++, spawnPositionY, Nationality.BRITISH);
			SpawnSoldier(tutorialRow1, j++, spawnPositionY, Nationality.RUSSIAN);
			SpawnSoldier(tutorialRow1, j++, spawnPositionY, Nationality.RUSSIAN);
			SpawnSoldier(tutorialRow1, j++, spawnPositionY, Nationality.RUSSIAN);
			SpawnSoldier(tutorialRow1, j++, spawnPositionY, Nationality.AMERICAN);
			if (AppManager.PLATFORM == Platform.IPAD) {
				SpawnSoldier(tutorialRow1, j++, spawnPositionY, Nationality.CANADIAN);
			}
			soldiers.Add(tutorialRow1);

			spawnPositionY += SoldierEnemy.HEIGHT;
			j = 0;
			if (AppManager.PLATFORM == Platform.IPAD) {
				SpawnSoldier(tutorialRow2, j++, spawnPositionY, Nationality.RUSSIAN);
			}
			SpawnSoldier(tutorialRow2, j++, spawnPositionY, Nationality.AMERICAN);
			SpawnSoldier(tutorialRow2, j++, spawnPositionY, Nationality.BRITISH);
			SpawnSoldier(tutorialRow2, j++, spawnPositionY, Nationality.AMERICAN);
			SpawnSoldier(tutorialRow2, j++, spawnPositionY, Nationality.CANADIAN);
			SpawnSoldier(tutorialRow2, j++, spawnPositionY, Nationality.AMERICAN);
			SpawnSoldier(tutorialRow2, j++, spawnPositionY, Nationality.JAPANESE);
			if (AppManager.PLATFORM == Platform.IPAD) {
				SpawnSoldier(tutorialRow2, j++, spawnPositionY, Nationality.RUSSIAN);
			}
			soldiers.Add(tutorialRow2);

			spawnPositionY += SoldierEnemy.HEIGHT;
			j = 0;
			if (AppManager.PLATFORM == Platform.IPAD) {
				SpawnSoldier(tutorialRow3, j++, spawnPositionY, Nationality.CANADIAN);
			}
			SpawnSoldier(tutorialRow3, j++, spawnPositionY, Nationality.BRITISH);
			SpawnSoldier(tutorialRow3, j++, spawnPositionY, Nationality.AMERICAN);
			SpawnSoldier(tutorialRow3, j++, spawnPositionY, Nationality.RUSSIAN);
			SpawnSoldier(tutorialRow3, j++, spawnPositionY, Nationality.AMERICAN);
			SpawnSoldier(tutorialRow3, j++, spawnPositionY, Nationality.JAPANESE);
			SpawnSoldier(tutorialRow3, j++, spawnPositionY, Nationality.RUSSIAN);
			if (AppManager.PLATFORM == Platform.IPAD) {
				SpawnSoldier(tutorialRow3, j++, spawnPositionY, Nationality.CANADIAN);
			}
			soldiers.Add(tutorialRow3);

			spawnPositionY += SoldierEnemy.HEIGHT;

			// firstColumn moves every tutorial index past the extra iPad column on the left.
			int firstColumn = 0;
			if (AppManager.PLATFORM == Platform.IPAD) {
				firstColumn = 1;
			}
			// With no iPad offset, row 1 columns 2 to 4 are the three Russians, a straight
			// three-soldier match.
			tutorialMatch1.Add(tutorialRow1[2 + firstColumn]);
			tutorialMatch1.Add(tutorialRow1[3 + firstColumn]);
			tutorialMatch1.Add(tutorialRow1[4 + firstColumn]);

			// Row 2 column 1 and row 1 columns 1 and 0 are all British. This is a three-soldier
			// match that turns a corner between rows.
			tutorialMatch2.Add(tutorialRow2[1 + firstColumn]);
			tutorialMatch2.Add(tutorialRow1[1 + firstColumn]);
			tutorialMatch2.Add(tutorialRow1[firstColumn]);

			// Six Americans zigzag across all three rows. That is 6 - 3 = 3, the top effect level.
			tutorialMatch3.Add(tutorialRow2[firstColumn]);
			tutorialMatch3.Add(tutorialRow3[1 + firstColumn]);
			tutorialMatch3.Add(tutorialRow2[2 + firstColumn]);
			tutorialMatch3.Add(tutorialRow3[3 + firstColumn]);
			tutorialMatch3.Add(tutorialRow2[4 + firstColumn]);
			tutorialMatch3.Add(tutorialRow1[5 + firstColumn]);
		}

		// Random rows stack above any tutorial rows. A tutorial game gets 3 fixed rows plus 2
		// random ones; otherwise there are 5 random rows.
		for (int i = 0; i < rowCount; i++) {
            SpawnRow(spawnPositionY);
            spawnPositionY += SoldierEnemy.HEIGHT;
		}
	}
	
	/// <summary>
	/// Dims every live tutorial soldier outside the first match and points the finger at that
	/// match. The handler removes itself, so everything is undimmed once when the finger animation
	/// ends.
	/// </summary>
	public void ShowTutorialStep1() {
		foreach (SoldierEnemy soldier in tutorialSoldiers) {
			if (tutorialMatch1.Contains(soldier)) {
				soldier.Fade(false);
			} else if (!soldier.IsKilled()) {
				soldier.Fade(true);
			} 
		}

		TutorialFinger.OnAnimationCompleteEvent handler = null;
		handler = delegate() {
			tutorialFinger.OnAnimationComplete -= handler;
			foreach (SoldierEnemy soldier in tutorialSoldiers) {
				if (!soldier.IsKilled()) {
					soldier.Fade(false);
				}
			}
		};
		tutorialFinger.OnAnimationComplete += handler;
		tutorialFinger.Show(tutorialMatch1);
	}

	/// <summary>
	/// Same sequence as step 1, using the second match.
	/// </summary>
	public void ShowTutorialStep2() {

		foreach (SoldierEnemy soldier in tutorialSoldiers) {
			if (tutorialMatch2.Contains(soldier)) {
				soldier.Fade(false);
			} else if (!soldier.IsKilled()) {
				soldier.Fade(true);
			} 
		}

		TutorialFinger.OnAnimationCompleteEvent handler = null;
		handler = delegate() {
			tutorialFinger.OnAnimationComplete -= handler;
			foreach (SoldierEnemy soldier in tutorialSoldiers) {
				if (!soldier.IsKilled()) {
					soldier.Fade(false);
				}
			}
		};
		tutorialFinger.OnAnimationComplete += handler;
		tutorialFinger.Show(tutorialMatch2);
	}

	/// <summary>
	/// Soldiers in the third match are left as they are rather than undimmed. When the finger
	/// animation ends, tutorial is cleared. From then on Update stops raising tutorial events, and
	/// ProcessFading and UnSelectAll resume their dimming.
	/// </summary>
	public void ShowTutorialStep3() {
		foreach (SoldierEnemy soldier in tutorialSoldiers) {
			if (tutorialMatch3.Contains(soldier)) {
				continue;
			} else if (!soldier.IsKilled()) {
				soldier.Fade(true);
			} 
		}

		tutorialFinger.OnAnimationComplete += delegate() {
			tutorial = false;
			foreach (SoldierEnemy soldier in tutorialSoldiers) {
				if (!soldier.IsKilled()) {
					soldier.Fade(false);
				}
			}
		};
		tutorialFinger.Show(tutorialMatch3);
	}

	/// <summary>
	/// The z value drops by 0.01 for each row already in the grid, so every row gets its own depth.
	/// soldiers.Count is the index the row will receive, because the caller appends the row only
	/// after filling it. Each soldier also goes into tutorialSoldiers for the step dimming.
	/// </summary>
	private void SpawnSoldier(List<SoldierEnemy> row, int i, float y, Nationality nationality) {
		SoldierEnemy soldier = Instantiate(soldierPrefab, new Vector3(positions[i], y, transform.localPosition.z - (soldiers.Count * 0.01f)),
					Quaternion.identity);
		soldier.SetNationality(nationality);
		RegisterEvents(soldier);
		soldier.transform.parent = this.transform;
		soldier.InitPosition(i, soldiers.Count);
		soldier.SetSpeed(speed);
		row.Add(soldier);
		tutorialSoldiers.Add(soldier);
	}

	void Update () {
		// The early return freezes scrolling, row spawning, the ice timer and the paratrooper
		// timer while the pause runs. Soldier animations resume only when the countdown crosses
		// zero.
		if (pauseTime > 0) {
			pauseTime -= Time.deltaTime;
			if (pauseTime <= 0) {
				pauseTime = 0f;
				PauseSoldierAnimations(false);
			}
			return;
		}
		
		// Thresholds are checked from deepest to shallowest, so only one event is considered per
		// frame. For example, at y -0.5 only OnTutorialTwo is checked. An event is raised on every
		// frame that the board is past its height while every soldier of that match is still
		// alive.
		if (tutorial) {
			if (transform.localPosition.y < -0.65f) {
				bool complete = true;
				foreach (SoldierEnemy soldier in tutorialMatch3) {
					if (soldier.IsKilled()) {
						complete = false;
						break;
					}
				}
				if (complete && OnTutorialThree != null) {
					OnTutorialThree();
				}
			} else if (transform.localPosition.y < -0.45f) {
				bool complete = true;
				foreach (SoldierEnemy soldier in tutorialMatch2) {
					if (soldier.IsKilled()) {
						complete = false;
						break;
					}
				}
				if (complete && OnTutorialTwo != null) {
					OnTutorialTwo();
				}
			} else if (transform.localPosition.y < -0.3f) {
				bool complete = true;
				foreach (SoldierEnemy soldier in tutorialMatch1) {
					if (soldier.IsKilled()) {
						complete = false;
						break;
					}
				}
				if (complete && OnTutorialOne != null) {
					OnTutorialOne();
				}
			}
		}

		// The list is walked backwards so RemoveAt does not skip the next entry.
		for (int i = soldiersTip.Count - 1; i >= 0; i--) {
			if (soldiersTip[i].transform.position.y < 0.8f) {
				ShowSoldierTip(soldiersTip[i]);
				soldiersTip.RemoveAt(i);
			}
		}
		// Fewer live soldiers make the board faster. With 45 alive the multiplier is 1 + 15 × 0.02
		// = 1.3, with none alive it is 2.2, and with 60 or more it stays 1.
		float speedMultiplier = 1f;
		int soldiersCount = GetSoldiersCount();
		if (soldiersCount < 60) {
			speedMultiplier += ((60 - soldiersCount) * 0.02f);
		}
        Debug.Log("Speed Multiplier is " + speedMultiplier);
		
		float realSpeed = speed * speedMultiplier;
		transform.Translate(0, -realSpeed, 0);
        distanceCounter += realSpeed;

		// The new row is placed at world y 2. The counter is reset to zero instead of subtracting
		// one row height, so any distance beyond a full row is dropped.
		if (distanceCounter >= SoldierEnemy.HEIGHT && spawn) {
			SpawnRow(2f);
            distanceCounter = 0;
		}

		// When the freeze runs out, the normal speed is worked out again and pushed to every live
		// grid soldier.
		if (timerIce > 0) {
			timerIce -= Time.deltaTime;
			if (timerIce <= 0) {
				timerIce = 0f;
				particleSnow.Stop();
				speed = getNormalSpeed();
				for (int i = 0; i < soldiers.Count; i++) {
					for (int j = 0; j < soldiers[i].Count; j++) {
						if (!soldiers[i][j].IsKilled()) {
							soldiers[i][j].SetSpeed(speed);
						}
					}
				}
			}
		}

		// The timer grows only at paratrooper difficulty while spawning is on. It resets only when
		// SpawnManager agrees to a drop, so once due it retries on every frame.
		if (GameManager.getInstance().getDifficulty() >= SpawnManager.LEVEL_PARATROOPER && spawn) {
            timerParatrooper += Time.deltaTime;
            if (timerParatrooper >= timerParatrooperDelay) {
                if (spawnManager.SpawnParatrooper()) {
                    SpawnParatrooper();
                    timerParatrooper = 0f;
                }
            }
        }
	}

    private void SpawnRow(float y) {
        List<SoldierEnemy> row = new List<SoldierEnemy>();
		for (int i = 0; i < positions.Count; i++) {
            SoldierEnemy soldier = Instantiate(soldierPrefab, new Vector3(positions[i], y, transform.localPosition.z - (soldiers.Count * 0.01f)),
                Quaternion.identity);
            // Only neutral and nationality soldiers get input handlers. Bombers, armored, two-gun
            // and missile soldiers cannot be clicked or hovered into a selection.
            EnemyType type = spawnManager.GetRandomType(soldiers);
            switch (type) {
                case EnemyType.BOMBER:
                    soldier.SetBomber();
                    break;
                case EnemyType.ARMORED:
                    soldier.SetArmored();	
					break;
                case EnemyType.TWO_GUN:
                    soldier.SetTwoGun();
                    break;
                case EnemyType.MISSILE:
                    soldier.SetMissle();
                    break;
                case EnemyType.NEUTRAL:
                    soldier.SetNationality(Nationality.NONE);
                    RegisterEvents(soldier);
                    break;
                default:
                    soldier.SetNationality(spawnManager.getRandomNationality());
                    RegisterEvents(soldier);
                    break;
            }

            if (soldier.IsSpecial()) {
                soldier.transform.Translate(0, offsets[soldier.getType()], 0);
            }

            soldier.transform.parent = this.transform;
            soldier.InitPosition(i, soldiers.Count);
            soldier.SetSpeed(speed);
            row.Add(soldier);

            // Special and neutral types that the profile has not seen are queued so their tip
            // appears as they come down.
            if (soldier.IsSpecial() || soldier.getType() == EnemyType.NEUTRAL) {
                if (!PlayerProfile.getInstance().HasSeen(soldier.getType().ToString())) {
                    soldiersTip.Add(soldier);
                }
            }
		}

        // A non-special soldier directly left or right of a two-gun soldier is marked protected.
        // This pass only sets the flag; MoveBack recomputes it for the whole board.
        for (int i = 0; i < row.Count; i++) {
            if (row[i].IsSpecial()) {
                continue;
            }
			if (i > 0 && row[i - 1].getType() == EnemyType.TWO_GUN) {
				row[i].SetUnderProtection(true);
			} else if (i < (row.Count - 1) && row[i + 1].getType() == EnemyType.TWO_GUN) {
				row[i].SetUnderProtection(true);
			}
		}
        // The row is appended after its soldiers are initialised, which keeps the row index given
        // to InitPosition correct.
        soldiers.Add(row);
    }
    
    private void ShowSoldierTip(SoldierEnemy soldier) {
        if (SceneController.getInstance().IsTutorialOn()) {
            return;
        }
        // Types without a case here keep the empty message.
        string msg = string.Empty;
        switch (soldier.getType()) {
            case EnemyType.ARMORED:
                msg = "Armored soldiers takes two special effects to kill and are a tank when they reach your defense line.";
                break;
            case EnemyType.BOMBER:
                msg = "Suicide bombers stop for nothing. Do not let these guys get close to your walls.";
                break;
            case EnemyType.MISSILE:
                msg = "These guys will shoot missiles over your defenses and directly at your cannon.";
                break;
            case EnemyType.TWO_GUN:
                msg = "This guy protects the soldiers around him and deal damage twice as fast at your defense line.";
                break;
            case EnemyType.NEUTRAL:
                msg = "Neutral soldiers can be matched with any country. Use them wisely to create large combos.";
                break;
            case EnemyType.PARATROOPER:
                msg = "Paratroopers will reach your defense from the sky at amazing speed. Pop their parachute to kill.";
                break;
        }

        SceneController.getInstance().PauseAndShowTip(msg, soldier.transform);
    }

    /// <summary>
    /// Paratroopers drop from the top of the scene at a random x within the scene width. They use
    /// the normal speed even during a freeze. They never enter the grid or get input handlers, so
    /// matches and most effects do not touch them.
    /// </summary>
    private void SpawnParatrooper() {
        SoldierEnemy soldier = Instantiate(soldierPrefab, new Vector3(Random.Range(-SceneController.WIDTH, SceneController.WIDTH),
                SceneController.HEIGHT, transform.localPosition.z - 2f), Quaternion.identity);
        soldier.SetParatrooper(getNormalSpeed());
        soldier.transform.parent = this.transform;
        paratroopers.Add(soldier);
        if (!PlayerProfile.getInstance().HasSeen(soldier.getType().ToString())) {
            soldiersTip.Add(soldier);
        }
    }

    /// <summary>
    /// Helps at the lowest difficulty only: it dims soldiers that cannot extend the selection built
    /// so far. The loops stop before the newest row. If the soldier just changed is neutral, only
    /// special soldiers are dimmed. Otherwise specials and soldiers of any other non-neutral
    /// nationality are dimmed, while neutrals stay lit.
    /// </summary>
    private void ProcessFading(SoldierEnemy soldier) {
		if (tutorial) {
			return;
		}
        if (soldier.getNationality() == Nationality.NONE) {
			for (int i = 0; i < soldiers.Count - 1; i++) {
				for (int j = 0; j < soldiers[i].Count; j++) {
					if (soldiers[i][j].IsKilled() || soldiers[i][j].IsBattling()) {
						continue;
					}
					if (soldiers[i][j].IsSpecial()) {
						soldiers[i][j].Fade(true);
					}
				}
			}
		} else {
			for (int i = 0; i < soldiers.Count - 1; i++) {
				for (int j = 0; j < soldiers[i].Count; j++) {
					if (soldiers[i][j].IsKilled() || soldiers[i][j].IsBattling()) {
						continue;
					}
					if (soldiers[i][j].IsSpecial() ||
						(soldiers[i][j].getNationality() != Nationality.NONE && soldiers[i][j].getNationality() != soldier.getNationality())) {
						soldiers[i][j].Fade(true);
					}
				}
			}
		}
	}

    /// <summary>
    /// Neutral soldiers in the selection show the flag of the first non-neutral soldier selected.
    /// If every selected soldier is neutral, they show NONE.
    /// </summary>
    private void RefreshNeutralSoldiers() {
        Nationality selectedNationality = Nationality.NONE;
        foreach (SoldierEnemy soldier in selected) {
            if (soldier.getNationality() != Nationality.NONE) {
                selectedNationality = soldier.getNationality();
                break;
            }
        }
        foreach (SoldierEnemy soldier in selected) {
            if (soldier.getNationality() == Nationality.NONE) {
                soldier.SetFlag(selectedNationality);
            }
        }
    }

    /// <summary>
    /// Order matters here. The list changes first so MarkSelected receives the new count and the
    /// neutral flags match it. Deselection only comes from the hover handler when at least two
    /// soldiers are selected, so selected is never empty when its last entry is read.
    /// </summary>
    private void MarkSoldierSelected(SoldierEnemy soldier, bool select) {
		if (select) {
			SoundManager.getInstance().PlayClip();
			selected.Add(soldier);
		} else {
			selected.Remove(soldier);
		}
        RefreshNeutralSoldiers();
		soldier.MarkSelected(select, selected.Count);
		if (GameManager.getInstance().getDifficulty() < 1) {
			ProcessFading(selected[selected.Count - 1]);
		}
	}

    private SoldierEnemy RegisterEvents(SoldierEnemy soldier) {
        // A click only starts a selection. While one is active, clicks on other soldiers are
        // ignored.
        soldier.OnClick += delegate () {
            if (selected.Count == 0 && !soldier.IsSelected()) {
                MarkSoldierSelected(soldier, true);
            }
        };
		soldier.OnHover += delegate () {
			if (selected.Count == 0) {
				return;
			}
			// A neutral soldier fits any selection. A nationality soldier fits only if no
			// non-neutral soldier already selected has a different nationality. For example, with
			// British and neutral selected, a Russian is refused.
			if (!soldier.IsSelected()) {
				bool found = true;
                if (soldier.getNationality() != Nationality.NONE) {
    				foreach (SoldierEnemy selectedSoldier in selected) {
    					if (selectedSoldier.getNationality() != Nationality.NONE &&
							selectedSoldier.getNationality() != soldier.getNationality()) {
    						found = false;
    						break;
    					}
    				}
                }
                SoldierEnemy lastSoldier = selected[selected.Count - 1];
                if (found && AreNeighbors(soldier, lastSoldier)) {
                    MarkSoldierSelected(soldier, true);
                }
			} else {
				// Moving back onto the second-last soldier drops the last one, which lets the
				// player backtrack along the path.
				if (selected.Count > 1 && soldier == selected[selected.Count - 2]) {
					MarkSoldierSelected(selected[selected.Count - 1], false);
				}
			}
		};
		// The release only counts if it happens over a selected soldier. Otherwise the selection
		// stays as it is.
		soldier.OnRelease += delegate() {
			if (soldier.IsSelected()) {
				ProcessMatch();
			}
		};
        return soldier;
    }

	private void ProcessMatch() {
		// Level is the effective length minus 3, capped at 3. So 3 gives 0 (cleared, no effect), 4
		// gives 1, 5 gives 2, and 6 or more gives 3. With minusOne, every one of these lengths is
		// one soldier shorter.
		int effectLength = selected.Count;
		if (minusOne) {
			effectLength++;
		}
		if (effectLength >= MINIMUM_MATCH) {
			int level = Mathf.Min(effectLength - MINIMUM_MATCH, 3);
			if (tutorialFinger.IsVisible()) {
				tutorialFinger.Dismiss();
			}

			SoundManager.getInstance().PlayMatch();
			List<Vector3> selectedPositions = new List<Vector3>();
			List<int> selectedX = new List<int>();
			List<int> selectedY = new List<int>();
			// Positions and grid coordinates are copied now because ProcessEffects handlers run
			// later, after the selection list has been cleared.
			foreach (SoldierEnemy soldier in selected) {
				soldier.FadeOut();
				selectedPositions.Add(soldier.transform.position);
				selectedX.Add(soldier.getX());
				selectedY.Add(soldier.getY());
			} 
            PauseSoldierAnimations(true);

			// The first non-neutral soldier decides the wait. Listed nations wait 2 s and Canadian
			// waits 1 s. An all-neutral selection keeps 0.75 s and gets no effect.
			float delay = 0.75f;
            if (level > 0) {
                foreach (SoldierEnemy soldier in selected) {
                    if (soldier.getNationality() != Nationality.NONE) {
						switch (soldier.getNationality()) {
							case Nationality.AMERICAN:
							case Nationality.AUSTRALIAN:
							case Nationality.BRITISH:
							case Nationality.CHINESE:
							case Nationality.FRENCH:
							case Nationality.GERMANY:
							case Nationality.INDIAN:
							case Nationality.JAPANESE:
							case Nationality.RUSSIAN:
								delay = 2.0f;
								break;
							case Nationality.CANADIAN:
								delay = 1.0f;
								break;
							case Nationality.NONE:
								break;
						}
						break;
                    }
                }
				ProcessEffects(level, selectedPositions, selectedX, selectedY);
				longMatchCount++;
			}

			// MoveBack and the end of the Update freeze are both set to the same delay, so the
			// board stays still while the cleared cells are closed up.
			Invoke("MoveBack", delay);
			pauseTime = delay;
			matchCount++;
		}
		// The selection is always cleared here, including selections too short to count.
		UnSelectAll();
	}

	/// <summary>
	/// Attaches a single handler to the first non-neutral selected soldier, so the effect fires
	/// once, when that soldier finishes fading. The closure keeps the level and the copied position
	/// lists.
	/// </summary>
	private void ProcessEffects(int level, List<Vector3> selectedPositions, List<int> selectedX, List<int> selectedY) {
		foreach (SoldierEnemy soldier in selected) {
			if (soldier.getNationality() != Nationality.NONE) {
				Nationality nationality = soldier.getNationality();
				soldier.OnFadeComplete += delegate() {
					switch (nationality) {
						case Nationality.AMERICAN:
							SpawnSniperAttacks(level);
							break;
						case Nationality.AUSTRALIAN:
							SpawnFlameWaves(level);
							break;
						case Nationality.BRITISH:
							RowAttack(level, selectedPositions);
							break;
						case Nationality.CANADIAN:
							Snow(level);
							break;
						case Nationality.CHINESE:
							SpawnFists(selectedPositions);
							break;
						case Nationality.FRENCH:
							FleeArmy(selectedX, selectedY);
							break;
						case Nationality.GERMANY:
							SpawnMissiles(level);
							break;
						case Nationality.INDIAN:
							ConvertToNeutral(level);
							break;
						case Nationality.JAPANESE:
							SpawnShurikens(selectedPositions);
							break;
						case Nationality.RUSSIAN:
							SpawnNuclearBomb(level, selectedPositions);
							break;
						default:
							Debug.LogError("ProcessEffects invalid nationality found: " + nationality);
							break;
					}
				};
				break;
			}
		}
	}

	/// <summary>
	/// Closes gaps left by killed soldiers. Each killed cell adds one retreat to every live,
	/// non-battling soldier below it in the same column. Each soldier then swaps places with the
	/// cell its retreat count above it. For example, with a column of alive, killed, killed, alive,
	/// row 0 retreats by 2 and swaps with row 2. The killed soldiers end up at the bottom of the
	/// column.
	/// </summary>
	private void MoveBack() {
		for (int i = soldiers.Count - 1; i >= 0; --i) {
			for (int j = 0; j < soldiers[i].Count; ++j) {
				if (soldiers[i][j].IsKilled()) {
					for (int k = i - 1; k >= 0; --k) {
						if (!soldiers[k][j].IsKilled() && !soldiers[k][j].IsBattling()) {
							soldiers[k][j].IncrementRetreat();
						}
					}
				}
			}
		}

		// Rows are handled from the top down so that a higher soldier moves first, leaving a
		// killed soldier in the cell a lower soldier then swaps into. For example, with alive,
		// alive, killed, row 1 takes row 2 and row 0 then takes the killed soldier left in row 1.
		for (int i = soldiers.Count - 1; i >= 0; --i) {
			for (int j = 0; j < soldiers[i].Count; ++j) {
				SoldierEnemy soldier = soldiers[i][j];
				int count = soldier.getRetreat();
				if (count > 0) {
					// The new y is the target cell's y with the target's special offset removed
					// and the mover's own offset added. The displaced soldier is snapped straight
					// to the mover's old position.
					float moveY = soldiers[i + count][j].transform.localPosition.y;
					if (soldier.IsSpecial()) {
						moveY += offsets[soldier.getType()];
					}
					if (soldiers[i + count][j].IsSpecial()) {
						moveY -= offsets[soldiers[i + count][j].getType()];
					}
					soldiers[i + count][j].transform.localPosition = soldiers[i][j].transform.localPosition;
                    soldier.Retreat(moveY);
                    soldiers[i][j] = soldiers[i + count][j];
                    soldiers[i + count][j] = soldier;
				}
			}
		}

		// Protection is worked out again from the new neighbours, skipping the newest row.
		for (int i = 0; i < soldiers.Count - 1; ++i) {
			for (int j = 0; j < soldiers[i].Count; ++j) {
				if (!soldiers[i][j].IsKilled() && !soldiers[i][j].IsBattling()) {
					if (((j + 1) < soldiers[i].Count && soldiers[i][j + 1].getType() == EnemyType.TWO_GUN) ||
						(j > 0 && soldiers[i][j - 1].getType() == EnemyType.TWO_GUN)) {
						soldiers[i][j].SetUnderProtection(true);
					} else {
						soldiers[i][j].SetUnderProtection(false);
					}
				}
			}
		}
	}

	/// <summary>
	/// Outside the tutorial, every live, non-battling soldier below the newest row is undimmed.
	/// During the tutorial, dimming is left to the step handlers.
	/// </summary>
	private void UnSelectAll() {
		foreach (SoldierEnemy soldier in selected) {
			soldier.MarkSelected(false, 0);
		}
		selected.Clear();

		if (tutorial) {
			return;
		}

		for (int i = 0; i < soldiers.Count - 1; ++i) {
			for (int j = 0; j < soldiers[i].Count; ++j) {
				if (!soldiers[i][j].IsKilled() && !soldiers[i][j].IsBattling()) {
					soldiers[i][j].Fade(false);
				}
			}
		}
	}
	
	/// <summary>
	/// level is 1 to 3 here. Freeze time stacks: 8, 12 or 15 s is added to whatever remains. Speed
	/// is cut to a third only while it is still normal, so a second freeze lengthens the slowdown
	/// without slowing further.
	/// </summary>
	private void Snow(int level) {
        particleSnow.Stop();
        particleSnow.Play();
        SoundManager.getInstance().PlayIceFreezing();
        SoundManager.getInstance().PlayWindBlow();
        switch (level) {
            case 1:
                timerIce += 8f;
                break;
            case 2:
                timerIce += 12f;
                break;
            case 3:
                timerIce += 15f;
                break;
        }
		if (Mathf.Approximately(speed, getNormalSpeed())) {
        	speed /= 3f;
        	for (int i = 0; i < soldiers.Count; i++) {
        		for (int j = 0; j < soldiers[i].Count; j++) {
                    if (!soldiers[i][j].IsKilled()) {
        			    soldiers[i][j].SetSpeed(speed);
                    }
        		}
			}
		}
	}

	private void SpawnShurikens(List<Vector3> selectedPositions) {
        SoundManager.getInstance().PlayShuriken();
        // The direction of the diagonal follows the drag. If the first selected soldier is left of
        // or level with the last, shurikens fly up-right and down-left; otherwise up-left and
        // down-right. Each selected spot throws two, so four selected throw eight.
        float firstX = selectedPositions[0].x;
		float lastX = selectedPositions[selectedPositions.Count - 1].x;
		for (int i = 0; i < selectedPositions.Count; i++) {
			Vector3 pos = selectedPositions[i];
			List<Direction> directions = new List<Direction>();
			if (firstX <= lastX) {
				directions.Add(Direction.TOP_RIGHT);
				directions.Add(Direction.DOWN_LEFT);
			} else {
				directions.Add(Direction.TOP_LEFT);
				directions.Add(Direction.DOWN_RIGHT);
			}
			foreach (Direction direction in directions) {
				SpawnShuriken(pos.x, pos.y, direction);
			}
		}
	}
	
	private void SpawnShuriken(float x, float y, Direction direction) {
		Shuriken shuriken = Instantiate(shurikenPrefab, new Vector3(x, y, transform.localPosition.z - 2f),
				Quaternion.identity);
		shuriken.transform.parent = this.transform;
		shuriken.Animate(direction);
	}

	/// <summary>
	/// Two fists per cleared spot, one column to the left and one to the right, each after its own
	/// random 0 to 0.5 s delay.
	/// </summary>
	private void SpawnFists(List<Vector3> selectedPositions) {
		for (int i = 0; i < selectedPositions.Count; i++) {
			Vector3 pos = selectedPositions[i];
			StartCoroutine(SpawnFist(pos.x - SoldierEnemy.WIDTH, pos.y));
			StartCoroutine(SpawnFist(pos.x + SoldierEnemy.WIDTH, pos.y));
		}
	}

	private IEnumerator SpawnFist(float x, float y) {
		yield return new WaitForSeconds(Random.Range(0f, 0.5f));
		Fist fist = Instantiate(fistPrefab, new Vector3(x,
						y, transform.localPosition.z - 2f), Quaternion.identity);
		fist.transform.parent = this.transform;
		fist.Animate();
	}
	
	/// <summary>
	/// Level 1 bombs the last selected spot. Level 2 adds the first spot, and level 3 adds the
	/// middle one (index Count / 2, so 3 of 6).
	/// </summary>
	private void SpawnNuclearBomb(int level, List<Vector3> selectedPositions) {
		Vector3 last = selectedPositions[selectedPositions.Count - 1];
		StartCoroutine(SpawnBomb(last, 0f));
		if (level > 1) {
			StartCoroutine(SpawnBomb(selectedPositions[0], Random.Range(0f, 0.5f)));
		}
		if (level > 2) {
			StartCoroutine(SpawnBomb(selectedPositions[selectedPositions.Count / 2], Random.Range(0f, 0.5f)));
		}
	}

	/// <summary>
	/// Each bomb is created just above the top of the scene at the target's x and animated down to
	/// the target point.
	/// </summary>
	private IEnumerator SpawnBomb(Vector3 pos, float delay) {
		yield return new WaitForSeconds(delay);
		SoundManager.getInstance().PlayNuclearBomb();
		NuclearBomb bomb = Instantiate(nuclearBombPrefab, new Vector3(pos.x, SceneController.HEIGHT + 0.2f,
				this.transform.localPosition.z - 2f), Quaternion.identity);
		bomb.transform.parent = this.transform;
		bomb.Animate(pos.x, pos.y);
	}

	/// <summary>
	/// Collects live, unselected, non-battling soldiers from the bottom row up. It stops after the
	/// first row that brings the total to five rows' worth (30 with six columns). After a shuffle,
	/// flames land on up to 4, 8 or 12 of them.
	/// </summary>
	private void SpawnFlameWaves(int level) {
		List<SoldierEnemy> alive = new List<SoldierEnemy>();
		for (int i = 0; i < soldiers.Count; i++) {
			for (int j = 0; j < soldiers[i].Count; j++) {
                SoldierEnemy soldier = soldiers[i][j];
				if (!soldier.IsSelected() && !soldier.IsKilled() && !soldier.IsBattling()) {
					alive.Add(soldier);
				}
			}
			if (alive.Count >= (positions.Count * 5)) {
				break;
			}
		}
		Util.Shuffle(alive);
		int spots = level * 4;
		for (int i = 0; i < Mathf.Min(spots, alive.Count); i++) {
			StartCoroutine(SpawnFlame(alive[i].transform, Random.Range(0f, 0.5f)));
		}
	}

	/// <summary>
	/// The flame appears at the target's position at the moment the delay ends and is not parented
	/// to the board.
	/// </summary>
	private IEnumerator SpawnFlame(Transform target, float delay) {
		yield return new WaitForSeconds(delay);
		Instantiate(flamePrefab, target.position, Quaternion.identity);
	}

	/// <summary>
	/// Distinct row heights among the cleared spots are gathered. Up to level of those rows get
	/// planes, so a selection across three rows at level 2 strikes two of them.
	/// </summary>
	private void RowAttack(int level, List<Vector3> selectedPositions) {
		Dictionary<float, bool> rows = new Dictionary<float, bool>();
		for (int i = selectedPositions.Count - 1; i >= 0; i--) {
			if (!rows.ContainsKey(selectedPositions[i].y)) {
				rows.Add(selectedPositions[i].y, true );
			}
		}
		int count = 0;
        foreach (KeyValuePair<float, bool> kvp in rows) {
			SpawnPlanes(kvp.Key);
			count++;
			if (count >= level) {
				break;
			}
		}
	}
	
	/// <summary>
	/// One plane enters from each side just beyond the scene width, rotated to face inward, and
	/// flies to the opposite side.
	/// </summary>
	private void SpawnPlanes(float y) {
        SoundManager.getInstance().PlayJetPlane();
        float x = SceneController.WIDTH + 0.2f;
		JetPlane plane = Instantiate(planePrefab, new Vector3(x, y,
				this.transform.localPosition.z - 2f), Quaternion.identity);
		plane.transform.parent = this.transform;
		plane.transform.Rotate(new Vector3(0f, 0f, -90f));
		plane.Animate(-x);
		
		JetPlane plane2 = Instantiate(planePrefab, new Vector3(-x, y,
				this.transform.localPosition.z - 2f), Quaternion.identity);
		plane2.transform.parent = this.transform;
		plane2.transform.Rotate(new Vector3(0f, 0f, 90f));
		plane2.Animate(x);
	}
	
	/// <summary>
	/// Strikes the outer columns. It uses level columns from the left and the same number from the
	/// right. In each column it picks up to three live, non-battling soldiers from the bottom row
	/// upward, 0.3 s apart. For example, level 2 hits columns 0, 1 and the last two, with at most
	/// 12 strikes.
	/// </summary>
	private void SpawnMissiles(int level) {
        SoundManager.getInstance().PlayMachineGun();
        for (int i = 0; i < level; i++) {
			float waitTime = 0f;
			int spots = 3;
			for (int j = 0; j < soldiers.Count; j++) {
				if (soldiers[j][i] != null && !soldiers[j][i].IsKilled() && !soldiers[j][i].IsBattling()) {
					StartCoroutine(SpawnMissile(soldiers[j][i].transform.position, waitTime));
					waitTime += 0.3f;
					spots--;
					if (spots == 0) {
						break;
					}
				}
			}
		}

		for (int i = 0; i < level; i++) {
			float waitTime = 0f;
			int spots = 3;
			for (int j = 0; j < soldiers.Count; j++) {
				int index = positions.Count - i - 1;
                if (soldiers[j][index] != null && !soldiers[j][index].IsKilled() && !soldiers[j][index].IsBattling()) {
					StartCoroutine(SpawnMissile(soldiers[j][index].transform.position, waitTime));
					waitTime += 0.3f;
					spots--;
					if (spots == 0) {
						break;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// The attack starts below the board at y -1 with a small random x shift and animates to the
	/// captured position.
	/// </summary>
	private IEnumerator SpawnMissile(Vector3 position, float waitTime) {
		yield return new WaitForSeconds(waitTime);
		MachineGunAttack attack = Instantiate(machineGunAttackPrefab, new Vector3(
				position.x + Random.Range(-0.1f, 0.1f), -1f, position.z), Quaternion.identity);
		attack.Animate(position);
	}
	
	/// <summary>
	/// Spot count is (level - 1) × 2 + 4, which gives 4, 6 or 8. The scan starts at row 0, so the
	/// lowest eligible soldiers are chosen first.
	/// </summary>
	private void SpawnSniperAttacks(int level) {
		int spots = ((level - 1) * 2) + 4;
		for (int i = 0; i < soldiers.Count; i++) {
			for (int j = 0; j < soldiers[i].Count; j++) {
                SoldierEnemy soldier = soldiers[i][j];
				if (!soldier.IsKilled() && !soldier.IsSelected() && !soldier.IsBattling()) {
					StartCoroutine(SpawnSniperAttack(soldier.transform.position, Random.Range(0f, 1f)));
					spots--;
					if (spots <= 0) {
						return;
					}
				}
			}
		}
	}

	private IEnumerator SpawnSniperAttack(Vector3 position, float waitTime) {
        yield return new WaitForSeconds(waitTime);
        Instantiate(sniperScopePrefab, position,
				Quaternion.identity);
	}

	/// <summary>
	/// Soldiers whose getX matches a cleared soldier and whose getY is one above or below it flee
	/// after 0.25 s. Side neighbours are not affected.
	/// </summary>
	private void FleeArmy(List<int> selectedX, List<int> selectedY) {
        SoundManager.getInstance().PlayRunning();
		for (int i = 0; i < soldiers.Count; i++) {
			for (int j = 0; j < soldiers[i].Count; j++) {
				SoldierEnemy soldier = soldiers[i][j];
				if (!soldier.IsSelected() && !soldier.IsKilled() && !soldier.IsBattling()) {
					for (int k = 0; k < selectedX.Count; k++) {
						if (selectedX[k] == soldier.getX()) {
							if (selectedY[k] == soldier.getY() - 1 || selectedY[k] == soldier.getY() + 1) {
								soldiers[i][j].Flee(0.25f);
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Every live, non-battling grid soldier flees, each after a random delay between delay and
	/// delay + 1 seconds.
	/// </summary>
	public void FleeAll(float delay) {
		for (int i = 0; i < soldiers.Count; i++) {
			for (int j = 0; j < soldiers[i].Count; j++) {
				SoldierEnemy soldier = soldiers[i][j];
				if (!soldier.IsKilled() && !soldier.IsBattling()) {
					soldiers[i][j].Flee(Random.Range(delay, delay + 1f));
				}
			}
		}
	}

    /// <summary>
    /// Picks from non-special soldiers that have a nationality, collecting up to five rows' worth
    /// from the bottom as SpawnFlameWaves does. After a shuffle, 2, 4 or 6 of them become neutral.
    /// </summary>
    private void ConvertToNeutral(int level) {
        List<SoldierEnemy> alive = new List<SoldierEnemy>();
        for (int i = 0; i < soldiers.Count; i++) {
            for (int j = 0; j < soldiers[i].Count; j++) {
                SoldierEnemy soldier = soldiers[i][j];
                if (!soldier.IsSelected() && !soldier.IsSpecial() && soldier.getNationality() != Nationality.NONE && !soldier.IsKilled() && !soldier.IsBattling()) {
                    alive.Add(soldier);
                }
            }
            if (alive.Count >= (positions.Count * 5)) {
                break;
            }
        }
        Util.Shuffle(alive);
        int spots = level * 2;
        for (int i = 0; i < Mathf.Min(spots, alive.Count); i++) {
            alive[i].ChangeToNeutral();
        }
    }

    public void Shuffle() {
        // Force pause, only change nationalities...
        pauseTime = 1f;
        // Each eligible soldier gets a nationality drawn uniformly from the spawn manager's list,
        // so a soldier can keep the nationality it had.
        for (int i = 0; i < soldiers.Count; i++) {
			for (int j = 0; j < soldiers[i].Count; j++) {
                SoldierEnemy soldier = soldiers[i][j];
                if (!soldier.IsSelected() && !soldier.IsKilled() && !soldier.IsBattling()) {
                    soldier.ChangeNationality(spawnManager.getNationalities()[Random.Range(0, spawnManager.getNationalities().Count)]);
                }
            }
        }
    }

	/// <summary>
	/// Jeeps start below the board at y -1 and are not parented to it. Three go at 0 and ±0.35. The
	/// iPad gets five at 0, ±0.3 and ±0.6.
	/// </summary>
	public void SpawnJeeps() {
        SoundManager.getInstance().PlayEngine();
		float movement = 0.35f;
		float z = transform.localPosition.z - 3f;
		if (AppManager.PLATFORM == Platform.IPAD) {
			movement = 0.3f;
			Instantiate(jeepPrefab, new Vector3(movement * 2, -1f, z), Quaternion.identity); 
			Instantiate(jeepPrefab, new Vector3(-movement * 2, -1f, z), Quaternion.identity);
		} 
		Instantiate(jeepPrefab, new Vector3(0, -1f, z), Quaternion.identity); 
		Instantiate(jeepPrefab, new Vector3(movement, -1f, z), Quaternion.identity);
		Instantiate(jeepPrefab, new Vector3(-movement, -1f, z), Quaternion.identity);
    }
    
    /// <summary>
    /// Finds s1 in the grid and checks the 3×3 block around it, clipped at the edges, for s2.
    /// Diagonal cells count as neighbours. If s1 is not in the grid, the result is false.
    /// </summary>
    private bool AreNeighbors(SoldierEnemy s1, SoldierEnemy s2) {
        for (int i = 0; i < soldiers.Count; i++) {
            for (int j = 0; j < soldiers[i].Count; j++) {
                SoldierEnemy s = soldiers[i][j];
                if (s == s1) {
                    List<int> rows = new List<int>();
                    List<int> columns = new List<int>();

                    rows.Add(i);
                    if (i > 0) {
                        rows.Add(i - 1);
                    }
                    if (i < (soldiers.Count - 1)) {
                        rows.Add(i + 1);
                    }

                    columns.Add(j);
                    if (j > 0) {
                        columns.Add(j - 1);
                    }
                    if (j < (soldiers[i].Count - 1)) {
                        columns.Add(j + 1);
                    }

                    foreach (int row in rows) {
                        foreach (int column in columns) {
                            if (soldiers[row][column] == s2) {
                                return true;
                            }
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Pausing also drops any selection in progress, so a drag cannot continue across the pause.
    /// </summary>
    public void Pause(bool pause) {
        if (pause) {
            pauseTime = int.MaxValue;
        } else {
            pauseTime = 0;
        }
        PauseSoldierAnimations(pause);
        foreach (SoldierEnemy paratrooper in paratroopers) {
            paratrooper.Pause(pause);
        }
        UnSelectAll();
    }

    private void PauseSoldierAnimations(bool pause) {
        for (int i = 0; i < soldiers.Count; i++) {
			for (int j = 0; j < soldiers[i].Count; j++) {
                if (!soldiers[i][j].IsKilled()) {
				    soldiers[i][j].Pause(pause);
                }
			}
		}
    }

    /// <summary>
    /// Turning this off stops both new rows and the paratrooper timer; the board keeps moving.
    /// </summary>
    public void setSpawn(bool spawn) {
        this.spawn = spawn;
    }

    /// <summary>
    /// Schedules 20 explosions at independent random times between delay and delay + 5 seconds.
    /// </summary>
    public void SpawnRandomExplosions(float delay) {
        for (int i = 0; i < 20; i++) {
            Invoke("RandomExplosion", Random.Range(delay, delay + 5f));
        }
    }

    private void RandomExplosion() {
        // The x range spans the scene width, and y runs from just below 0 up to the scene height.
        SpawnExplosion(Random.Range(-SceneController.WIDTH, SceneController.WIDTH), Random.Range(-0.2f, SceneController.HEIGHT));
    }

    public void SpawnExplosion(float x, float y) {
        Instantiate(airAttackPrefab, new Vector3(x, y, this.transform.localPosition.z - 2), Quaternion.identity);
    }
    
    /// <summary>
    /// The slow-movement upgrade cuts the base by a quarter, from 0.002 to 0.0015. The upgrade
    /// level passed on is speedLevel × 2 plus difficulty, so speed level 1 at difficulty 2 gives 4.
    /// </summary>
    private float getNormalSpeed() {
        float baseSpeed = BASE_SPEED;
        if (GameManager.getInstance().getAbilityUpgrades().Contains(AbilityUpgrade.SLOW_MOVEMENT)) {
            baseSpeed = BASE_SPEED * 0.75f;
        }
        float result = Util.GetUpgradedValue(baseSpeed, (speedLevel * 2) + GameManager.getInstance().getDifficulty(), PERCENT_SPEED_INCREASE);
        Debug.Log("Speed: " + result);
		return result;
    }

	/// <summary>
	/// Counts every grid soldier not killed, battling ones included. Paratroopers are outside the
	/// grid and are not counted.
	/// </summary>
	public int getAliveSoldierCount() {
		int count = 0;
		for (int i = 0; i < soldiers.Count; i++) {
			for (int j = 0; j < soldiers[i].Count; j++) {
				if (!soldiers[i][j].IsKilled()) {
					count++;
				}
			}
		}
		return count;
	}

	/// <summary>
	/// Fades out live, non-battling soldiers row by row from the bottom. Only a row where something
	/// faded counts toward the limit. For example, with count 2 and row 0 already empty, rows 1 and
	/// 2 are cleared. With count 0 or less, the counter never reaches zero, so every row is
	/// cleared.
	/// </summary>
	public void ClearLastRows(int count) {
		bool fade = false;
		for (int i = 0; i < soldiers.Count; i++) {
			for (int j = 0; j < soldiers[i].Count; j++) {
				if (!soldiers[i][j].IsBattling() && !soldiers[i][j].IsKilled()) {
					soldiers[i][j].FadeOut();
					fade = true;
				}
			}
			if (fade) {
				count--;
				if (count == 0) {
					break;
				}
				fade = false;
			}
		}
	}

	public void EnableMinusOne(bool enable) {
		minusOne = enable;
	}

	/// <summary>
	/// The paratrooper delay halves each time: 30, 15, 7.5, 3.75, then 2 from there on. The new
	/// speed is applied now only when no freeze is running; otherwise the freeze's end recomputes
	/// it. Soldiers already on the board are not given the new value here.
	/// </summary>
	public void IncrementSpeedLevel() {
		speedLevel++;
		timerParatrooperDelay /= 2f;
		if (timerParatrooperDelay <= 2f) {
			timerParatrooperDelay = 2f;
		}

		if (timerIce <= 0) {
			speed = getNormalSpeed();
		}
	}

	/// <summary>
	/// Same count as getAliveSoldierCount. Update uses it to scale the scroll speed.
	/// </summary>
	public int GetSoldiersCount() {
		int count = 0;
		for (int i = 0; i < soldiers.Count; i++) {
			for (int j = 0; j < soldiers[i].Count; j++) {
				if (!soldiers[i][j].IsKilled()) {
					count++;
				}
			}
		}
		return count;
	}
}
