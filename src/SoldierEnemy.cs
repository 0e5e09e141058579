/*
 * An enemy unit that takes one of several variants: soldier, neutral, bomber, armored, two-gun,
 * missile or paratrooper. A Set* call after spawning picks the variant, sets hp and damage from a
 * level-scaled base, and chooses the animation clip. Unity mouse callbacks are ignored while a
 * grey mask is active or the unit is battling, protected or otherwise blocked; when they pass,
 * they are forwarded through the OnClick, OnHover and OnRelease events. Attacks run as a chain:
 * Fire turns toward the target, the turn's completion spawns projectiles, and each projectile
 * deals damage when it arrives. Death runs from TakeDamage into FadeOut, whose shrink tween ends
 * in MarkAsKilled; that counts the kill, raises OnFadeComplete and deactivates the object a second
 * later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class SoldierEnemy : Unit {

    public delegate void OnClickEvent();
    /// <summary>
    /// Raised by OnMouseDown for a unit of any type except paratrooper that passes the input gates;
    /// a clicked paratrooper falls instead and this event is not raised.
    /// </summary>
    public event OnClickEvent OnClick;

    public delegate void OnHoverEvent();
    /// <summary>
    /// OnMouseOver runs every frame while the pointer stays over the collider, so this can fire
    /// many times per hover.
    /// </summary>
    public event OnHoverEvent OnHover;

    public delegate void OnReleaseEvent();
    /// <summary>
    /// Raised on mouse release only for SOLDIER and NEUTRAL units.
    /// </summary>
    public event OnReleaseEvent OnRelease;

    public delegate void OnFadeCompleteEvent();
    /// <summary>
    /// Raised from MarkAsKilled, which both the death fade and the flee path reach.
    /// </summary>
    public event OnFadeCompleteEvent OnFadeComplete;

    public static readonly float WIDTH = 0.185f;
    public static readonly float HEIGHT = 0.185f;

    public static readonly int HP_HOME = 50;
    public static readonly int HP_ENEMY = 5;
    public static readonly int DAMAGE_HOME = 5;
    public static readonly int DAMAGE_ENEMY = 5;
    /// <summary>
    /// Flat damage a bomber deals to a Wall it runs into, not scaled by level.
    /// </summary>
    public static readonly int DAMAGE_BOMBER = 100;

    private static readonly float SCALE_SHRINKED = 0.75f;
    private static readonly float ANIMATION_TIME_FADE = 0.3f;
    private static readonly float ANIMATION_TIME_FADE_FLAG = 0.3f;
    private static readonly float ANIMATION_TIME_FADE_PARACHUTE = 1f;
    private static readonly float ANIMATION_TIME_FADE_OUT = 0.6f;
    private static readonly float ANIMATION_TIME_FADE_OUT_FLAG = 0.5f;
    private static readonly float ANIMATION_TIME_FADE_OUT_PARACHUTE = 0.5f;
    private static readonly float ANIMATION_TIME_BATTLE = 1f;
    private static readonly float ANIMATION_TIME_SELECT = 0.3f;
    private static readonly float TIME_RECOVERY = 3f;
    private static readonly float ANIMATION_TIME_TURN = 1.5f;
    /// <summary>
    /// Passed with the level from getLevel to Util.GetUpgradedValue whenever hp and damage are set.
    /// </summary>
    private static readonly float PERCENTAGE_PER_LEVEL = 0.1f;
    /// <summary>
    /// Applied once in SetParatrooper; the product is the distance moved per frame in Update.
    /// </summary>
    private static readonly float PARATROOPER_SPEED_MULTIPLIER = 3f;

    public tk2dSprite spriteFace;
    public tk2dSprite spriteFlag;
    public tk2dSprite spriteParachute;
    public tk2dSpriteAnimator animator;
    public ParticleSystem particleDeath;
    public ParticleSystem particleExplode;
    public ParticleSystem particleBlood;
    public ParticleSystem particlePunch;
    public Bullet bulletPrefab;
    public BulletMissile bulletMissilePrefab;
    public GameObject tip;
    public GameObject tipMissile;
    public TextMesh textMeshNumber;

    /// <summary>
    /// Built once in Start and kept alive, so every non-lethal hit can replay it from the
    /// beginning.
    /// </summary>
    private Sequence sequenceFade;
    private Sequence sequenceHome;
    private Sequence sequenceParachute;
    private Nationality nationality;
    /// <summary>
    /// Stays SOLDIER until a Set* call, ChangeToNeutral or a landing paratrooper changes it.
    /// </summary>
    private EnemyType type = EnemyType.SOLDIER;

    private bool selected;
    private bool battling;
    private bool fade;
    /// <summary>
    /// While above zero, InitiateBattle does nothing; Retreat sets it back to zero.
    /// </summary>
    private int retreat;
    private bool pause;
    private Unit target;

    private int x;
    private int y;

    private float speed;

    private int hitCounter;

    /// <summary>
    /// Set only through SetUnderProtection; it blocks all mouse input and keeps Fade(false) from
    /// restoring colours.
    /// </summary>
    private bool underProtect;

    /// <summary>
    /// The face dims to half alpha over 0.3 s and returns to full over the next 0.3 s, a 0.6 s
    /// flash. Auto-kill is off so Restart can replay it after completion, and it starts paused so
    /// it does not play on spawn.
    /// </summary>
    void Start () {
        sequenceFade = DOTween.Sequence().SetAutoKill(false);
        sequenceFade.Insert(0.0f, DOTween.ToAlpha(() => spriteFace.color, x => spriteFace.color = x, 0.5f, ANIMATION_TIME_FADE)).SetEase(Ease.Linear);
        sequenceFade.Insert(ANIMATION_TIME_FADE, DOTween.ToAlpha(() => spriteFace.color, x => spriteFace.color = x, 1.0f, ANIMATION_TIME_FADE)).SetEase(Ease.Linear);
        sequenceFade.Pause();
	}
	
	/// <summary>
	/// A paratrooper moves down by speed on every frame with no Time.deltaTime factor; Pause halts
	/// this movement but leaves the other types unaffected.
	/// </summary>
	void Update () {
		if(pause) {
            return;
        }
        if(type == EnemyType.PARATROOPER) {
            transform.Translate(0.0f, -speed, 0.0f);
        }
	}

    /// <summary>
    /// Leaves hp and damage at the scaled base. Passing NONE turns the unit NEUTRAL, and the flag
    /// sprite is looked up by the enum's name.
    /// </summary>
    public void SetNationality(Nationality nationality) {
        hp = Util.GetUpgradedValue(HP_ENEMY, getLevel(), PERCENTAGE_PER_LEVEL);
        damage =  Util.GetUpgradedValue(DAMAGE_ENEMY, getLevel(), PERCENTAGE_PER_LEVEL);
        this.nationality = nationality;
        if (this.nationality == Nationality.NONE) {
            type = EnemyType.NEUTRAL;
        }
        animator.Play("forward");
        spriteFlag.gameObject.SetActive(true);
        spriteFlag.SetSprite(nationality.ToString());
    }

    public void SetBomber() {
        type = EnemyType.BOMBER;
        spriteFlag.gameObject.SetActive(false);
        hp = Util.GetUpgradedValue(HP_ENEMY, getLevel(), PERCENTAGE_PER_LEVEL);
        // Ten times the scaled base; this is the damage field used when firing, separate from the
        // flat DAMAGE_BOMBER dealt to walls.
        damage =  Util.GetUpgradedValue(DAMAGE_ENEMY, getLevel(), PERCENTAGE_PER_LEVEL) * 10;
        animator.Play("bomber");
    }

    public void SetArmored() {
        type = EnemyType.ARMORED;
        spriteFlag.gameObject.SetActive(false);
        // Five times the scaled base hp; together with the absorbed first hit in TakeDamage, this
        // makes armour the toughest type.
        hp = Util.GetUpgradedValue(HP_ENEMY, getLevel(), PERCENTAGE_PER_LEVEL) * 5;
        damage =  Util.GetUpgradedValue(DAMAGE_ENEMY, getLevel(), PERCENTAGE_PER_LEVEL);
        animator.Play("armored");
    }

    public void SetTwoGun() {
        type = EnemyType.TWO_GUN;
        spriteFlag.gameObject.SetActive(false);
        hp = Util.GetUpgradedValue(HP_ENEMY, getLevel(), PERCENTAGE_PER_LEVEL);
        damage =  Util.GetUpgradedValue(DAMAGE_ENEMY, getLevel(), PERCENTAGE_PER_LEVEL) * 4;
        animator.Play("twoGun");
    }

    public void SetMissle() {
        type = EnemyType.MISSILE;
        spriteFlag.gameObject.SetActive(false);
        hp = Util.GetUpgradedValue(HP_ENEMY, getLevel(), PERCENTAGE_PER_LEVEL);
        damage =  Util.GetUpgradedValue(DAMAGE_ENEMY, getLevel(), PERCENTAGE_PER_LEVEL) * 4;
        animator.Play("missle");
    }

    /// <summary>
    /// Nationality is forced to NONE here, so SetFlag can later show another flag on this unit.
    /// Speed is multiplied by 3; for example, 0.002 becomes 0.006 per frame.
    /// </summary>
    public void SetParatrooper(float speed) {
        type = EnemyType.PARATROOPER;
        this.speed = speed * PARATROOPER_SPEED_MULTIPLIER;
        spriteParachute.gameObject.SetActive(true);
        spriteFlag.gameObject.SetActive(false);
        hp = Util.GetUpgradedValue(HP_ENEMY, getLevel(), PERCENTAGE_PER_LEVEL);
        damage =  Util.GetUpgradedValue(DAMAGE_ENEMY, getLevel(), PERCENTAGE_PER_LEVEL);
        nationality = Nationality.NONE;
        spriteFace.SetSprite("forward 2");

        BoxCollider box = GetComponent("BoxCollider") as BoxCollider;
        box.center = box.center + new Vector3(0.0f, 0.08f, 0.0f);
        float offset = 0.005f;
        float time = 0.3f;
        // Sways the canopy left, centre and right and back in an endless yoyo, until the
        // paratrooper lands or falls.
        sequenceParachute = DOTween.Sequence().SetLoops(-1, LoopType.Yoyo);
        sequenceParachute.Append(spriteParachute.transform.DOLocalMove(new Vector3(-offset, spriteParachute.transform.localPosition.y, spriteParachute.transform.localPosition.z), time).SetEase(Ease.Linear));
        sequenceParachute.Append(spriteParachute.transform.DOLocalMove(new Vector3(0.0f, spriteParachute.transform.localPosition.y, spriteParachute.transform.localPosition.z), time).SetEase(Ease.Linear));
        sequenceParachute.Append(spriteParachute.transform.DOLocalMove(new Vector3(offset, spriteParachute.transform.localPosition.y, spriteParachute.transform.localPosition.z), time).SetEase(Ease.Linear));
        sequenceParachute.AppendInterval(0.5f);
    }

    /// <summary>
    /// Campaign uses the game difficulty, challenge always uses 10, and any other mode falls
    /// through to level 0.
    /// </summary>
    public int getLevel() {
        int level = 0;

        switch(GameManager.getInstance().getMode()) {
            case GameMode.CAMPAIGN: level = GameManager.getInstance().getDifficulty();
                break;

            case GameMode.CHALLENGE: level = 10;
                break;
        }

        return level;
    }

    /// <summary>
    /// Only bombers react to walls. FadeOut disables this collider first, so a bomber cannot damage
    /// a wall twice.
    /// </summary>
    void OnTriggerEnter(Collider col) {
        Wall wall = col.gameObject.GetComponent<Wall>();
        if(wall != null && type == EnemyType.BOMBER) {
            FadeOut();
            wall.TakeDamage(DAMAGE_BOMBER);
        }
    }

    public bool IsBattling() {
        return battling;
    }

    public EnemyType getType() {
        return type;
    }

    /// <summary>
    /// The electrified branch passes int.MaxValue, which TakeDamage treats as an instant kill that
    /// armour cannot absorb and that plays no voice line. battling is set in both branches, so
    /// mouse input is blocked from then on.
    /// </summary>
    public void InitiateBattle(Fence fence) {
        if(selected) {
            return;
        }

        if(retreat > 0) {
            return;
        }

        battling = true;

        if(fence.isElectricityOn()) {
            TakeDamage(int.MaxValue);
        } else {
            // A paratrooper that reaches the fence lands: it becomes NEUTRAL, its sway loop is
            // killed, and its canopy shrinks away.
            if(type == EnemyType.PARATROOPER) {
                type = EnemyType.NEUTRAL;
                sequenceParachute.Kill();
                spriteParachute.transform.DOScale(Vector3.zero, ANIMATION_TIME_FADE_PARACHUTE).SetEase(Ease.InBack);
            }

            // Over one second the unit steps down 0.2 units (0.3 for a bomber) with up to 0.05 of
            // random sideways jitter and shrinks to 0.75; StopAnimator then freezes it.
            float offset = 0.2f;
            if(type == EnemyType.BOMBER) {
                offset = 0.3f;
            }
            transform.DOLocalMove(new Vector3(transform.localPosition.x + UnityEngine.Random.Range(-0.05f, 0.05f), transform.localPosition.y - offset, transform.localPosition.z), ANIMATION_TIME_BATTLE).SetEase(Ease.Linear).OnComplete(StopAnimator);
            transform.DOScale(new Vector3(SCALE_SHRINKED, SCALE_SHRINKED, 1.0f), ANIMATION_TIME_BATTLE).SetEase(Ease.Linear);
            FadeOutNationality();
        }
    }

    /// <summary>
    /// Freezes the walk cycle on frame 1 once the step into the fence has finished.
    /// </summary>
    private void StopAnimator() {
        animator.Pause();
        animator.SetFrame(1);
    }

    void OnMouseDown() {
        // While any active ImageGrey exists, all three mouse handlers ignore input; the object is
        // searched for on every call.
        ImageGrey mask = FindObjectOfType<ImageGrey>();
        if(mask != null && mask.gameObject.activeSelf) {
            return;
        }

        // A paratrooper passes these checks because IsSpecial excludes it, so a click makes it
        // scream, swaps in the torn canopy, and kills it without raising OnClick.
        if(battling || IsSpecial() || fade || underProtect) {
            return;
        }
        if(type == EnemyType.PARATROOPER) {
            SoundManager.getInstance().PlayScream();
            spriteParachute.SetSprite("Parachute 2");
            FadeOut();
        } else if(OnClick != null) {
            OnClick();
        }
    }

    void OnMouseOver() {
        ImageGrey mask = FindObjectOfType<ImageGrey>();
        if(mask != null && mask.gameObject.activeSelf) {
            return;
        }

        // Unlike the click handler, fade does not block hovering.
        if(battling || IsSpecial() || underProtect) {
            return;
        }

        if(OnHover != null) {
            OnHover();
        }
    }

    void OnMouseUp() {
        ImageGrey mask = FindObjectOfType<ImageGrey>();
        if(mask != null && mask.gameObject.activeSelf) {
            return;
        }

        // Special units are not tested here, but the type check below excludes them anyway.
        if(battling || underProtect) {
            return;
        }

        if(type == EnemyType.SOLDIER || type == EnemyType.NEUTRAL) {
            if(OnRelease != null) {
                OnRelease();
            }
        }
    }

    /// <summary>
    /// SOLDIER, NEUTRAL and PARATROOPER are the non-special types; special units ignore clicks and
    /// hovers and cannot be protected.
    /// </summary>
    public bool IsSpecial() {
        return type == EnemyType.ARMORED || type == EnemyType.BOMBER || type == EnemyType.MISSILE || type == EnemyType.TWO_GUN;
    }

    public bool IsSelected() {
        return selected;
    }

    /// <summary>
    /// Changes only the sprite and never the nationality field, so a NONE unit can show another
    /// flag until MarkSelected(false) puts the NONE sprite back.
    /// </summary>
    public void SetFlag(Nationality nationality) {
        if(this.nationality == Nationality.NONE) {
            spriteFlag.SetSprite(nationality.ToString());
        }
    }

    /// <summary>
    /// Selecting halves the alpha of the face and flag; deselecting restores white and clears any
    /// flag previewed on a NONE unit through SetFlag.
    /// </summary>
    public void MarkSelected(bool select, int number = 0) {
        if(select) {
            // The clone flag grows and fades out as a one-shot pulse and is destroyed when it ends.
            tk2dSprite cloneFlag = Instantiate(spriteFlag);
            cloneFlag.transform.parent = transform;
            cloneFlag.transform.localPosition = new Vector3(spriteFlag.transform.localPosition.x, spriteFlag.transform.localPosition.y, spriteFlag.transform.localPosition.z - 0.1f);

            Sequence sequenceSelect = DOTween.Sequence().OnComplete(() => Destroy(cloneFlag.gameObject));
            sequenceSelect.Insert(0.0f, cloneFlag.transform.DOScale(new Vector3(1.8f, 1.8f, 1.0f), ANIMATION_TIME_SELECT).SetEase(Ease.Linear));
            sequenceSelect.Insert(0.0f, DOTween.ToAlpha(() => cloneFlag.color, x => cloneFlag.color = x, 0.0f, ANIMATION_TIME_SELECT).SetEase(Ease.Linear));

            spriteFlag.color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
            spriteFace.color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
        } else {
            if(nationality == Nationality.NONE) {
                spriteFlag.SetSprite(Nationality.NONE.ToString());
            }
            spriteFlag.color = Color.white;
            spriteFace.color = Color.white;
        }

        selected = select;
    }

    public Nationality getNationality() {
        return nationality;
    }

    /// <summary>
    /// The collider is disabled first so the dying unit takes no more clicks or triggers. Armored,
    /// two-gun and missile units bleed, bombers explode, paratroopers lose the canopy, and soldiers
    /// and neutrals shrink their flag. Every type then plays the death particles, and the 0.6 s
    /// face shrink ends in MarkAsKilled.
    /// </summary>
    public void FadeOut() {
        GetComponent<Collider>().enabled = false;
        switch(type) {
            case EnemyType.ARMORED:
            case EnemyType.TWO_GUN:
            case EnemyType.MISSILE:
                SoundManager.getInstance().PlayDead();
                particleBlood.Play();
                break;

            case EnemyType.BOMBER:
                SoundManager.getInstance().PlayExplode();
                particleExplode.Play();
                break;

            case EnemyType.PARATROOPER:
                sequenceParachute.Kill();
                spriteParachute.transform.DOScale(Vector3.zero, ANIMATION_TIME_FADE_OUT_PARACHUTE).SetEase(Ease.InBack);
                break;

            default:
                if(spriteFlag != null) {
                    spriteFlag.transform.DOScale(Vector3.zero, ANIMATION_TIME_FADE_OUT_FLAG).SetEase(Ease.InBack);
                }
                break;
        }
        particleDeath.Play();
        spriteFace.transform.DOScale(Vector3.zero, ANIMATION_TIME_FADE_OUT).SetEase(Ease.InBack).OnComplete(MarkAsKilled);
    }

    /// <summary>
    /// Returns early once hp is zero, so a dead unit cannot run FadeOut again. Because hp is
    /// positive at the subtraction, taking int.MaxValue stays in range; for example, 5 -
    /// int.MaxValue becomes negative and is then clamped to 0. With hp 5 and a hit of 5, the unit
    /// dies and plays the enemy-down voice.
    /// </summary>
    public override void TakeDamage(int damage) {
        if(superMode || hp <= 0) {
            return;
        }

        // Armoured units ignore the first hit they take, but not an electrified fence's instant
        // kill. hitCounter is never reset, so only that one hit is absorbed; with hp at five times
        // the base, armour outlasts any other type.
        if(type == EnemyType.ARMORED && hitCounter == 0 && damage < int.MaxValue) {
            hitCounter++;
            return;
        }

        hp -= damage;
        if(hp <= 0) {
            hp = 0;
            FadeOut();
            if(damage < int.MaxValue) {
                SoundManager.getInstance().PlayVoiceEnemyDown();
            }
        } else {
            SoundManager.getInstance().PlayBloodSquirt();
            // Survivors replay the half-alpha flash from the start, even if a previous flash is
            // still running.
            sequenceFade.Restart();
        }
    }

    /// <summary>
    /// Setting hp to zero makes later TakeDamage calls return early, which matters on the flee
    /// path, where hp is still positive. The object stays active for one more second before Disable
    /// runs.
    /// </summary>
    private void MarkAsKilled() {
        GameManager.getInstance().IncrementKillCount();
        hp = 0;
        if(OnFadeComplete != null) {
            OnFadeComplete();
        }

        Invoke("Disable", 1.0f);
    }

    private void Disable() {
        gameObject.SetActive(false);
    }

    public void IncrementRetreat() {
        retreat++;
    }

    public int getRetreat() {
        return retreat;
    }

    /// <summary>
    /// Slides to the given local y over 0.5 s; clearing the counter lets InitiateBattle act on this
    /// unit again.
    /// </summary>
    public void Retreat(float y) {
        transform.DOLocalMoveY(y, 0.5f);
        retreat = 0;
    }

    /// <summary>
    /// A faded unit ignores clicks. Unfading restores white only when the unit is not protected, so
    /// protection keeps its grey look.
    /// </summary>
    public void Fade(bool fade) {
        this.fade = fade;
        if(fade) {
            spriteFace.color = new Color32(200, 200, 200, 150);
            spriteFlag.color = new Color32(200, 200, 200, 100);
        } else {
            if(!underProtect) {
                spriteFace.color = Color.white;
                spriteFlag.color = Color.white;
            }
        }
    }

    /// <summary>
    /// Stops the animator, the paratrooper's descent and new Fire calls, but not DOTween tweens
    /// that are already running.
    /// </summary>
    public void Pause(bool pause) {
        if(pause) {
            animator.Pause();
        } else {
            animator.Resume();
        }
        this.pause = pause;
    }

    public void Flee(float delay) {
        Invoke("WalkBack", delay);
    }

    /// <summary>
    /// A copy is spawned with no parent, so its local y equals its world y. It spins 180 degrees in
    /// a random direction over 0.3 to 0.5 s, rises 2 units over 2 s and is then destroyed. The
    /// original hides its sprites and goes through MarkAsKilled, so a fleeing unit still counts as
    /// a kill.
    /// </summary>
    private void WalkBack() {
        SoldierEnemy copy = Instantiate(this, transform.position, Quaternion.identity);

        Sequence sequenceFlee = DOTween.Sequence().OnComplete(delegate() {
            DestroyClone(copy);
        });
        float angle = 180.0f;
        if(UnityEngine.Random.Range(0, 2) == 0) {
            angle = -angle;
        }
        sequenceFlee.Append(copy.transform.DOLocalRotate(new Vector3(0.0f, 0.0f, angle), UnityEngine.Random.Range(0.3f, 0.5f), RotateMode.Fast)).SetEase(Ease.Linear);
        sequenceFlee.Append(copy.transform.DOLocalMoveY(copy.transform.localPosition.y + 2.0f,  2.0f)).SetEase(Ease.Linear);

        spriteFace.gameObject.SetActive(false);
        spriteFlag.gameObject.SetActive(false);

        MarkAsKilled();
    }

    /// <summary>
    /// A copy whose object was already destroyed compares equal to null under Unity's overloaded
    /// equality, so it is skipped.
    /// </summary>
    private void DestroyClone(SoldierEnemy copy) {
        if(copy != null) {
            Destroy(copy.gameObject);
        }
    }

    /// <summary>
    /// Every clip plays at speed × 2000 frames per second; for example, speed 0.005 gives 10 fps.
    /// The clip names must match those played by the Set* methods.
    /// </summary>
    public void SetSpeed(float speed) {
        animator.Stop();
        float fpsPerSpeed = 2000.0f;
        animator.GetClipByName("forward").fps = speed * fpsPerSpeed;
        animator.GetClipByName("armored").fps = speed * fpsPerSpeed;
        animator.GetClipByName("bomber").fps = speed * fpsPerSpeed;
        animator.GetClipByName("twoGun").fps = speed * fpsPerSpeed;
        animator.GetClipByName("missle").fps = speed * fpsPerSpeed;
        animator.Play();
    }

    /// <summary>
    /// recovering blocks further calls until the Recover invocation scheduled by FireBullet runs,
    /// so each unit fires one volley at a time.
    /// </summary>
    public override void Fire(Unit target) {
        if(pause || recovering) {
            return;
        }

        recovering = true;
        this.target = target;
        Turn();
    }

    /// <summary>
    /// atan2 gives the target's direction from the +x axis, and the net offset is +90 degrees. A
    /// target straight below gives -90 + 90 = 0, so the unrotated sprite is taken to face down,
    /// while a target to the right gives 90.
    /// </summary>
    private void Turn() {
        Vector3 diff = target.transform.position - transform.position;
        float angle = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;
        transform.DORotate(new Vector3(0.0f, 0.0f, angle + 180.0f - 90.0f), ANIMATION_TIME_TURN, RotateMode.Fast).SetEase(Ease.Linear).OnComplete(FireBullet);
    }

    /// <summary>
    /// The target is checked once before spawning and again when each projectile lands. The lambdas
    /// read the target and damage fields at arrival time. A two-gun unit fires two bullets 0.04
    /// units either side of centre, each dealing full damage. Recover is scheduled even when
    /// nothing was fired, so the TIME_RECOVERY wait starts either way.
    /// </summary>
    private void FireBullet() {
        if(!target.IsKilled()) {
            Vector3 targetPosition = new Vector3(target.transform.position.x, target.transform.position.y, target.transform.position.z - 0.1f);
            if(type == EnemyType.TWO_GUN) {
                Bullet bullet1 = Instantiate(bulletPrefab, new Vector3(transform.position.x + 0.04f, transform.position.y, transform.position.z), Quaternion.identity);
                bullet1.Animate(targetPosition, transform.rotation);
                bullet1.OnAnimationComplete += delegate() {
                    if(!target.IsKilled()) {
                        target.TakeDamage(damage);
                    }
                };
                
                Bullet bullet2 = Instantiate(bulletPrefab, new Vector3(transform.position.x - 0.04f, transform.position.y, transform.position.z), Quaternion.identity);
                bullet2.Animate(targetPosition, transform.rotation);
                bullet2.OnAnimationComplete += delegate() {
                    if(!target.IsKilled()) {
                        target.TakeDamage(damage);
                    }
                };
            } else if(type == EnemyType.MISSILE) {
                BulletMissile bullet = Instantiate(bulletMissilePrefab, tipMissile.transform.position, Quaternion.identity);
                bullet.Animate(targetPosition, transform.rotation);
                bullet.OnAnimationComplete += delegate() {
                    if(!target.IsKilled()) {
                        target.TakeDamage(damage);
                    }
                };
            } else {
                Bullet bullet = Instantiate(bulletPrefab, tip.transform.position, Quaternion.identity);
                bullet.Animate(targetPosition, transform.rotation);
                bullet.OnAnimationComplete += delegate() {
                    if(!target.IsKilled()) {
                        target.TakeDamage(damage);
                    }
                };
            }
        }

        Invoke("Recover", TIME_RECOVERY);
    }

    /// <summary>
    /// The flag fades out over 0.3 s while the coroutine waits the same 0.3 s, so the sprite swap
    /// happens while the flag is invisible. The nationality field changes only after that wait.
    /// </summary>
    public void ChangeNationality(Nationality nationality) {
        FadeOutNationality();
        StartCoroutine(FadeInNationality(nationality));
    }

    private void FadeOutNationality() {
        DOTween.ToAlpha(() => spriteFlag.color, x => spriteFlag.color = x, 0.0f, ANIMATION_TIME_FADE_FLAG).SetEase(Ease.Linear);
    }

    private IEnumerator FadeInNationality(Nationality nationality) {
        yield return new WaitForSeconds(ANIMATION_TIME_FADE_FLAG);
        this.nationality = nationality;
        spriteFlag.SetSprite(nationality.ToString());

        DOTween.ToAlpha(() => spriteFlag.color, x => spriteFlag.color = x, 1.0f, ANIMATION_TIME_FADE_FLAG).SetEase(Ease.Linear);
    }

    /// <summary>
    /// type becomes NEUTRAL at once, which enables release events before the animation ends. Five
    /// 0.25 s scale steps alternate between 0.7 and 1 and end small; the flag fades during the last
    /// step, from 1.0 s to 1.25 s. ChangeFlagToNone then runs.
    /// </summary>
    public void ChangeToNeutral() {
        SoundManager.getInstance().PlayYell();

        float t = 0.25f;
        float scale = 0.7f;

        Sequence sequence = DOTween.Sequence().OnComplete(ChangeFlagToNone);
        sequence.Append(transform.DOScale(Vector3.one * scale, t));
        sequence.Append(transform.DOScale(Vector3.one, t));
        sequence.Append(transform.DOScale(Vector3.one * scale, t));
        sequence.Append(transform.DOScale(Vector3.one, t));
        sequence.Append(transform.DOScale(Vector3.one * scale, t));
        sequence.Insert(t * 4.0f, DOTween.ToAlpha(() => spriteFlag.color, x => spriteFlag.color = x, 0.0f, t));
        type = EnemyType.NEUTRAL;
    }

    /// <summary>
    /// Restores full scale from the 0.7 left by ChangeToNeutral and fades the NONE flag in over
    /// 0.25 s.
    /// </summary>
    private void ChangeFlagToNone() {
        nationality = Nationality.NONE;
        spriteFlag.SetSprite(nationality.ToString());

        float t = 0.25f;
        Sequence sequence = DOTween.Sequence();
        sequence.Append(transform.DOScale(Vector3.one, t));
        sequence.Insert(0.0f, DOTween.ToAlpha(() => spriteFlag.color, x => spriteFlag.color = x, 1.0f, t));
    }

    /// <summary>
    /// Stores grid coordinates that this class only reads back through getX and getY.
    /// </summary>
    public void InitPosition(int x, int y) {
        this.x = x;
        this.y = y;
    }

    public int getX() {
        return x;
    }

    public int getY() {
        return y;
    }

    /// <summary>
    /// Special units cannot be protected. underProtect is assigned before Fade runs, so removing
    /// protection lets Fade(false) see false and restore white.
    /// </summary>
    public void SetUnderProtection(bool underProtect) {
        if(IsSpecial()) {
            return;
        }
        this.underProtect = underProtect;
        Fade(underProtect);
    }
}
