/*
 * Plays a timed, skippable intro scene and then loads the main menu. The scene runs handwritten
 * text lines, a bombing sequence, four soldier showcases and a closing title. Each step starts the
 * next one, either through a string-named Invoke delay or through a DOTween OnComplete callback,
 * so the scene is one chain that begins in Start and ends in GoToMainMenu. The steps share the
 * scene objects held in public fields, and ShowSoldierText and HideSoldierText reuse the same two
 * caption Texts for every soldier. ClickedSkip jumps to the main menu from any point in the chain.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// Invoke finds its target by the method name string, so renaming any step method without updating
/// its string breaks the chain at runtime with no compile error.
/// </summary>
public class PageIntro : MonoBehaviour
{
    /// <summary>
    /// Seconds each soldier description takes to type; PlayTypingSounds divides it by 0.1 to get
    /// its number of tick sounds.
    /// </summary>
    private static readonly float ANIMATION_TIME_TEXT = 0.8f;

    /// <summary>
    /// Scene art that PlayIntro pans to world x = -2.5, ShowText5 hides, and PlayHomeSoldierEffect
    /// scales and pans again.
    /// </summary>
    public GameObject container;
    public Text textSoldierName;
    public Text textSoldierDescription;
    public Text textIntro1;
    public Text textIntro2;
    public Text textIntro3;
    public Button buttonSkip;

    public Text textEenemy;
    public Text textMe;

    public Image imageBulletHole1;
    public Image imageBulletHole2;
    public Image imageShattered;

    public PanelLoading panelLoading;

    public SpriteRenderer spriteBackground;

    /// <summary>
    /// Black backdrop shown during the handwritten text steps (Start, ShowText3, ShowText5) and
    /// hidden when PlayIntro and ShowHomeSoldier reveal the scene.
    /// </summary>
    public SpriteRenderer spriteBlack;

    public SpriteRenderer spriteSoldier;

    public SpriteRenderer spriteArmor;

    public ParticleSystem particleArmor1;

    public ParticleSystem particleArmor2;

    public ParticleSystem particleArmor3;

    public ParticleSystem particleArmor4;

    public ParticleSystem particleArmor5;

    public ParticleSystem particleExplode1;

    public ParticleSystem particleExplode2;

    public ParticleSystem particleExplode3;

    public GameObject dialogArmor;

    public SpriteRenderer spriteBomber;

    public ParticleSystem particleBomber;

    public SpriteRenderer spriteTwoGun;

    public SpriteRenderer spriteParatrooper;

    public GameObject dialogParatrooper;

    public SpriteRenderer spriteHome;

    public SpriteRenderer spriteHomeLeft;

    public SpriteRenderer spriteHomeRight;

    public Text textStart;

    public GameObject containerExplosions;
    public GameObject smokes;
    public GameObject planes;

    void Start()
    {
        panelLoading.gameObject.SetActive(false);
        spriteBlack.gameObject.SetActive(true);

        smokes.gameObject.SetActive(false);

        // Only the alpha is zeroed, so ShowSoldierText can later fade the name in without changing
        // its colour.
        textSoldierName.color = new Color(textSoldierName.color.r, textSoldierName.color.g, textSoldierName.color.b, 0);
        textSoldierDescription.text = string.Empty;

        textStart.gameObject.SetActive(false);

        ShowText1();

        // The skip label blinks: 1 s fade in, 0.5 s hold, 1 s fade out, 0.5 s hold, looped twice
        // for 6 s, ending at alpha 0.
        Text textSkip = buttonSkip.GetComponentInChildren<Text>();
        textSkip.color = new Color(textSkip.color.r, textSkip.color.g, textSkip.color.b, 0);
        Sequence sequence = DOTween.Sequence();
        sequence.SetLoops(2);
        sequence.Append(DOTween.ToAlpha(() => textSkip.color, x => textSkip.color = x, 1, 1).SetEase(Ease.Linear));
        sequence.AppendInterval(0.5f);
        sequence.Append(DOTween.ToAlpha(() => textSkip.color, x => textSkip.color = x, 0, 1).SetEase(Ease.Linear));
        sequence.AppendInterval(0.5f);
    }

    public void ClickedSkip()
    {
        // Pending Invoke calls and tweens are not cancelled here.
        AppManager.getInstance().LoadMainMenu();
    }

    void PlayHandWriteSounds()
    {
        SoundManager.getInstance().PlayHandWrite();
    }

    void ShowText1()
    {
        // Four pen sounds spread over the first 1.8 s of the 3 s typing of the first line.
        Invoke("PlayHandWriteSounds", 0);
        Invoke("PlayHandWriteSounds", 0.5f);
        Invoke("PlayHandWriteSounds", 1f);
        Invoke("PlayHandWriteSounds", 1.8f);
        textIntro1.gameObject.SetActive(true);
        // From() with an empty string types the line's scene-set text out over 3 s, starting
        // empty.
        textIntro1.DOText(string.Empty, 3).SetEase(Ease.Linear).From();
        // 4 s is the 3 s of typing plus 1 s of reading time before the second line.
        Invoke("ShowText2", 4);
    }

    void ShowText2()
    {
        textIntro1.gameObject.SetActive(false);
        PlayHandWriteSounds();
        textIntro2.gameObject.SetActive(true);
        textIntro2.DOText(string.Empty, 1.2f).SetEase(Ease.Linear).From();
        // After the 1.2 s of typing, this leaves 1.3 s of reading before the bombing scene.
        Invoke("PlayIntro", 2.5f);
    }

    void ShowText3()
    {
        Invoke("PlayHandWriteSounds", 0);
        Invoke("PlayHandWriteSounds", 1);
        // Re-shows the backdrop that PlayIntro hid, now that the blast has cleared the scene.
        spriteBlack.gameObject.SetActive(true);
        textEenemy.gameObject.SetActive(true);
        textEenemy.DOText(string.Empty, 2).SetEase(Ease.Linear).From();
        // 3.5 s is the 2 s of typing plus a 1.5 s hold.
        Invoke("ShowTwoGun", 3.5f);
    }

    void ShowText4()
    {
        MusicManager.getInstance().StopMusic();
        Invoke("PlayHandWriteSounds", 0);
        Invoke("PlayHandWriteSounds", 0.5f);
        // HideSoldierText only fades the captions, so their text is cleared here before the home
        // soldier's showcase.
        textSoldierName.text = string.Empty;
        textSoldierDescription.text = string.Empty;
        spriteParatrooper.gameObject.SetActive(false);
        textMe.gameObject.SetActive(true);
        textMe.DOText(string.Empty, 1.5f).SetEase(Ease.Linear).From();
        Invoke("ShowHomeSoldier", 3);
    }

    void ShowText5()
    {
        Invoke("PlayHandWriteSounds", 0);
        Invoke("PlayHandWriteSounds", 1);
        Invoke("PlayHandWriteSounds", 2);
        // Brings the black sprite forward again after Explode pushed it back.
        spriteBlack.transform.Translate(0, 0, -10);
        spriteBlack.gameObject.SetActive(true);
        // Hides the home scene art that PlayHomeSoldierEffect last scaled and panned.
        container.gameObject.SetActive(false);

        spriteHome.gameObject.SetActive(false);

        textSoldierName.text = string.Empty;
        textSoldierDescription.text = string.Empty;

        textIntro3.gameObject.SetActive(true);
        textIntro3.DOText(string.Empty, 2).SetEase(Ease.Linear).From();
        // 5 s is the 2 s of typing of the closing line plus a 3 s hold.
        Invoke("ShowLoading", 5f);
    }

    void ShowTwoGun()
    {
        MusicManager.getInstance().PlayMusicIntro();
        SoundManager.getInstance().PlayWoosh();
        textEenemy.gameObject.SetActive(false);
        // The gunner slides from its scene-set offset to the local origin with a slight OutBack
        // overshoot, and arrival starts its effect.
        spriteTwoGun.transform.DOLocalMove(Vector3.zero, 0.5f).SetEase(Ease.OutBack).OnComplete(PlayTwoGunEffect);
    }

    void PlayTwoGunEffect()
    {
        ShowSoldierText("Double Gunner", "Special: extra damage");
        // Two impacts 0.1 s apart, each hole growing from zero scale to its set size in 0.3 s.
        Invoke("ShowBulletHole1", 0.5f);
        Invoke("ShowBulletHole2", 0.6f);
        Invoke("DismissTwoGun", 3f);
    }

    void ShowBulletHole1()
    {
        SoundManager.getInstance().PlayBulletImpact();
        imageBulletHole1.gameObject.SetActive(true);
        imageBulletHole1.transform.DOScale(Vector3.zero, 0.3f).From();
    }

    void ShowBulletHole2()
    {
        SoundManager.getInstance().PlayBulletImpact();
        imageBulletHole2.gameObject.SetActive(true);
        imageBulletHole2.transform.DOScale(Vector3.zero, 0.3f).From();
    }

    void DismissTwoGun()
    {
        // Only the gunner fade carries the callback; all three fades last 0.5 s, so the holes are
        // gone when ShowBomber runs.
        DOTween.ToAlpha(() => spriteTwoGun.color, x => spriteTwoGun.color = x, 0, 0.5f).OnComplete(ShowBomber);
        DOTween.ToAlpha(() => imageBulletHole1.color, x => imageBulletHole1.color = x, 0, 0.5f);
        DOTween.ToAlpha(() => imageBulletHole2.color, x => imageBulletHole2.color = x, 0, 0.5f);
        HideSoldierText();
    }

    void ShowBomber()
    {
        SoundManager.getInstance().PlayWoosh();
        spriteBomber.transform.DOLocalMove(Vector3.zero, 0.5f).SetEase(Ease.OutBack).OnComplete(PlayBomberEffect);
    }

    void PlayBomberEffect()
    {
        ShowSoldierText("Suicide Bomber", "Special: blow things up");
        // Every target is computed from the scale at build time. For a start scale of (1,1,1), the
        // bomber goes to (0.8,1,1), (1.2,1,1), (1,0.8,1), (1,1.2,1), then (0,0,1). That is five
        // 0.2 s steps, and Explode runs after 1 s.
        Sequence sequence = DOTween.Sequence();
        sequence.OnComplete(Explode);
        sequence.Append(spriteBomber.transform.DOScale(new Vector3(spriteBomber.transform.localScale.x * 0.8f, spriteBomber.transform.localScale.y, spriteBomber.transform.localScale.z), 0.2f).SetEase(Ease.Linear));
        sequence.Append(spriteBomber.transform.DOScale(new Vector3(spriteBomber.transform.localScale.x * 1.2f, spriteBomber.transform.localScale.y, spriteBomber.transform.localScale.z), 0.2f).SetEase(Ease.Linear));
        sequence.Append(spriteBomber.transform.DOScale(new Vector3(spriteBomber.transform.localScale.x, spriteBomber.transform.localScale.y * 0.8f, spriteBomber.transform.localScale.z), 0.2f).SetEase(Ease.Linear));
        sequence.Append(spriteBomber.transform.DOScale(new Vector3(spriteBomber.transform.localScale.x, spriteBomber.transform.localScale.y * 1.2f, spriteBomber.transform.localScale.z), 0.2f).SetEase(Ease.Linear));
        sequence.Append(spriteBomber.transform.DOScale(new Vector3(0, 0, spriteBomber.transform.localScale.z), 0.2f).SetEase(Ease.Linear));
    }

    void Explode()
    {
        SoundManager.getInstance().PlayExplodeCannon();
        SoundManager.getInstance().PlayGlassBreak();
        imageShattered.gameObject.SetActive(true);
        // The shattered glass overlay flashes in from transparent to its set alpha in 0.3 s.
        DOTween.ToAlpha(() => imageShattered.color, x => imageShattered.color = x, 0, 0.3f).From();
        spriteBlack.transform.Translate(0, 0, 10);
        particleBomber.Play();
        Invoke("DismissBomber", 2.5f);
    }

    void DismissBomber()
    {
        DOTween.ToAlpha(() => spriteBomber.color, x => spriteBomber.color = x, 0, 0.5f).OnComplete(ShowArmor);
        HideSoldierText();
    }

    void ShowArmor()
    {
        // The shattered overlay stays visible through the bomber's fade and is hidden only when
        // the armored soldier arrives.
        imageShattered.gameObject.SetActive(false);
        SoundManager.getInstance().PlayWoosh();
        spriteArmor.transform.DOLocalMove(Vector3.zero, 0.5f).SetEase(Ease.OutBack).OnComplete(PlayArmorEffect);
    }

    void PlayArmorEffect()
    {
        // Five bursts at 0, 0.2, 0.3, 0.5 and 0.6 s, each with its own gunfire sound.
        StartCoroutine(PlayParticle(particleArmor1, 0));
        StartCoroutine(PlayParticle(particleArmor2, 0.2f));
        StartCoroutine(PlayParticle(particleArmor3, 0.3f));
        StartCoroutine(PlayParticle(particleArmor4, 0.5f));
        StartCoroutine(PlayParticle(particleArmor5, 0.6f));
        ShowSoldierText("Armored Soldier", "Special: hard to kill");
        Invoke("ShowDialogArmor", 1.5f);
    }

    /// <summary>
    /// A coroutine lets each armor particle start after its own delay.
    /// </summary>
    IEnumerator PlayParticle(ParticleSystem particle, float delay)
    {
        yield return new WaitForSeconds(delay);
        SoundManager.getInstance().PlayMP5Fire();
        particle.Play();
    }

    void ShowDialogArmor()
    {
        dialogArmor.gameObject.SetActive(true);
        // The dialog pops in over 0.5 s and holds 1.5 s, so DismissArmor runs 2 s after it
        // appears.
        Sequence sequence = DOTween.Sequence();
        sequence.OnComplete(DismissArmor);
        sequence.Append(dialogArmor.transform.DOScale(Vector3.zero, 0.5f).From().SetEase(Ease.OutBack));
        sequence.AppendInterval(1.5f);
    }

    void DismissArmor()
    {
        DOTween.ToAlpha(() => spriteArmor.color, x => spriteArmor.color = x, 0, 0.5f).OnComplete(ShowParatrooper);
        // The dialog shrinks at the same time as the armor sprite fades; only the sprite fade
        // leads on to the paratrooper.
        dialogArmor.transform.DOScale(Vector3.zero, 0.2f);
        HideSoldierText();
    }

    void ShowParatrooper()
    {
        // The music fades during the descent; ShowText4 then stops it.
        MusicManager.getInstance().FadeoutMusic();
        // Zigzag descent in six 0.4 s legs, 2.4 s in all, ending at the local origin; a woosh
        // plays at the end of each of the first five legs.
        Sequence sequence = DOTween.Sequence();
        sequence.OnComplete(PlayParatrooperEffect);
        sequence.Append(spriteParatrooper.transform.DOLocalMove(new Vector3(-0.25f, 1.2f, 0), 0.4f).SetEase(Ease.Linear).OnComplete(PlayWoosh));
        sequence.Append(spriteParatrooper.transform.DOLocalMove(new Vector3(0.25f, 1f, 0), 0.4f).SetEase(Ease.Linear).OnComplete(PlayWoosh));
        sequence.Append(spriteParatrooper.transform.DOLocalMove(new Vector3(-0.15f, 0.8f, 0), 0.4f).SetEase(Ease.Linear).OnComplete(PlayWoosh));
        sequence.Append(spriteParatrooper.transform.DOLocalMove(new Vector3(0.15f, 0.6f, 0), 0.4f).SetEase(Ease.Linear).OnComplete(PlayWoosh));
        sequence.Append(spriteParatrooper.transform.DOLocalMove(new Vector3(-0.1f, 0.4f, 0), 0.4f).SetEase(Ease.Linear).OnComplete(PlayWoosh));
        sequence.Append(spriteParatrooper.transform.DOLocalMove(new Vector3(0, 0, 0), 0.4f).SetEase(Ease.Linear));
    }

    void PlayWoosh()
    {
        SoundManager.getInstance().PlayWoosh();
    }

    void PlayParatrooperEffect()
    {
        ShowSoldierText("Paratrooper", "Special: come from the sky");
        dialogParatrooper.gameObject.SetActive(true);
        Sequence sequence = DOTween.Sequence();
        sequence.OnComplete(DismissParatrooper);
        // Pops the dialog in over 0.5 s and holds it 3 s before DismissParatrooper.
        sequence.Append(dialogParatrooper.transform.DOScale(Vector3.zero, 0.5f).From().SetEase(Ease.OutBack));
        sequence.AppendInterval(3);
    }

    void DismissParatrooper()
    {
        DOTween.ToAlpha(() => spriteParatrooper.color, x => spriteParatrooper.color = x, 0, 0.5f).OnComplete(ShowText4);
        dialogParatrooper.transform.DOScale(Vector3.zero, 0.2f);
        HideSoldierText();
    }

    /// <summary>
    /// The description was faded to alpha 0 by HideSoldierText, so it is emptied and set back to
    /// opaque white before being typed again.
    /// </summary>
    void ShowSoldierText(string name, string description)
    {
        textSoldierName.text = name;
        DOTween.ToAlpha(() => textSoldierName.color, x => textSoldierName.color = x, 1, 0.5f);
        textSoldierDescription.text = string.Empty;
        textSoldierDescription.color = Color.white;
        // Typing takes 0.8 s after a 1 s delay; OnStart fires only when the delayed tween begins,
        // so the typing ticks start with the text.
        textSoldierDescription.DOText(description, ANIMATION_TIME_TEXT).SetEase(Ease.Linear).SetDelay(1).OnStart(PlayTypingSounds);
    }

    /// <summary>
    /// Only alpha is faded; the text stays until it is overwritten or cleared in ShowText4 and
    /// ShowText5.
    /// </summary>
    void HideSoldierText()
    {
        DOTween.ToAlpha(() => textSoldierName.color, x => textSoldierName.color = x, 0, 0.5f);
        DOTween.ToAlpha(() => textSoldierDescription.color, x => textSoldierDescription.color = x, 0, 0.5f);
    }

    void ShowHomeSoldier()
    {
        MusicManager.getInstance().PlayMusicMenu();
        SoundManager.getInstance().PlayWoosh();
        textMe.gameObject.SetActive(false);
        // The home soldier rises to local y 0; its other axes keep their scene values.
        spriteHome.transform.DOLocalMoveY(0, 0.5f).SetEase(Ease.OutBack).OnComplete(PlayHomeSoldierEffect);
        // The background is dimmed to 40% grey with full alpha as the black backdrop is removed.
        spriteBackground.color = new Color(0.4f, 0.4f, 0.4f);
        spriteBlack.gameObject.SetActive(false);
        // Side soldiers rise 3.5 s later, after the home soldier's caption has typed.
        Invoke("ShowHomeOthers", 3.5f);
    }

    void ShowHomeOthers()
    {
        spriteHomeLeft.transform.DOLocalMoveY(0, 0.5f).SetEase(Ease.OutBack);
        spriteHomeRight.transform.DOLocalMoveY(0, 0.5f).SetEase(Ease.OutBack);
    }

    void PlayHomeSoldierEffect()
    {
        ShowSoldierText("Home Soldier", "Special: none, but pretty loyal");
        container.gameObject.SetActive(true);
        Sequence sequence = DOTween.Sequence();
        sequence.OnComplete(DismissHomeSoldier);
        // A 5 s push: scale to 90% and, inserted at time 0, a parallel 1-unit move right. Targets
        // come from the current values, so a container left at x = -2.5 by PlayIntro ends at -1.5.
        sequence.Append(container.transform.DOScale(container.transform.localScale * 0.9f, 5).SetEase(Ease.Linear));
        sequence.Insert(0, container.transform.DOMoveX(container.transform.position.x + 1, 5).SetEase(Ease.Linear));
    }

    void DismissHomeSoldier()
    {
        // All three fades are inserted at 0 and run in parallel, so ShowText5 follows after 0.5 s.
        Sequence sequence = DOTween.Sequence();
        sequence.OnComplete(ShowText5);
        sequence.Insert(0, DOTween.ToAlpha(() => spriteHome.color, x => spriteHome.color = x, 0, 0.5f));
        sequence.Insert(0, DOTween.ToAlpha(() => spriteHomeLeft.color, x => spriteHomeLeft.color = x, 0, 0.5f));
        sequence.Insert(0, DOTween.ToAlpha(() => spriteHomeRight.color, x => spriteHomeRight.color = x, 0, 0.5f));
        HideSoldierText();
    }

    void ShowLoading()
    {
        MusicManager.getInstance().StopMusic();
        textIntro3.gameObject.SetActive(false);
        panelLoading.gameObject.SetActive(true);
        panelLoading.FadeIn();

        textStart.gameObject.SetActive(true);
        // textStart scales to (1,1,1) over 0.8 s with an accelerating InExpo ease, and its arrival
        // triggers the slam sound.
        Sequence sequence = DOTween.Sequence();
        sequence.OnComplete(PlaySlam);
        sequence.Append(textStart.transform.DOScale(Vector3.one, 0.8f).SetEase(Ease.InExpo));
    }

    void PlaySlam()
    {
        SoundManager.getInstance().PlaySlam();
        // The door sound and the menu load follow the slam by 0.2 s.
        Invoke("GoToMainMenu", 0.2f);
    }

    void GoToMainMenu()
    {
        SoundManager.getInstance().PlayDoorOpen();
        AppManager.getInstance().LoadMainMenu();
    }

    void PlayIntro()
    {
        textIntro2.gameObject.SetActive(false);
        spriteBlack.gameObject.SetActive(false);
        container.gameObject.SetActive(true);
        smokes.gameObject.SetActive(true);

        // Each PlaneIntro under planes runs its own animation.
        foreach (PlaneIntro plane in planes.GetComponentsInChildren<PlaneIntro>())
            plane.Animate();

        // One explosion of each kind in the first 0.2 s. Then for i = 1 to 9, another of each at a
        // random time from 0.3·i to 0.3·i + 1 s; i = 9 gives 2.7 to 3.7 s. That makes 10 of each.
        Invoke("PlayExplosion", UnityEngine.Random.Range(0f, 0.2f));
        Invoke("PlayExplosion2", UnityEngine.Random.Range(0f, 0.2f));
        for (int i = 1; i < 10; i++)
        {
            Invoke("PlayExplosion", UnityEngine.Random.Range(i * 0.3f, i * 0.3f + 1));
            Invoke("PlayExplosion2", UnityEngine.Random.Range(i * 0.3f, i * 0.3f + 1));
        }
        Invoke("PlayPlaneSound", 0.5f);
        // Bomb drop sound at 1.5 s and the blast 1.5 s later in PlayExplode1, 3 s into this step.
        Invoke("BombDrop", 1.5f);
        Sequence sequence = DOTween.Sequence();
        // Pans the scene to world x = -2.5 over 4.5 s; the Linear ease is set on the sequence.
        sequence.Append(container.transform.DOMoveX(-2.5f, 4.5f)).SetEase(Ease.Linear);
    }

    void BombDrop()
    {
        SoundManager.getInstance().PlayBombDrop();
        Invoke("PlayExplode1", 1.5f);
    }

    void PlayExplode1()
    {
        SoundManager.getInstance().PlayNuclearBomb();
        SoundManager.getInstance().PlayExplodeCannon();
        // The blast hides the smoke, planes and small explosions and plays the three large
        // particle systems in their place.
        smokes.gameObject.SetActive(false);
        planes.gameObject.SetActive(false);
        containerExplosions.gameObject.SetActive(false);
        particleExplode1.Play();
        particleExplode2.Play();
        particleExplode3.Play();
        // The enemy text follows 1.5 s after the blast.
        Invoke("ShowText3", 1.5f);
    }

    void PlayMachineGun()
    {
        SoundManager.getInstance().PlayMachineGun();
    }

    void PlayExplosion()
    {
        SoundManager.getInstance().PlayExplode();
    }

    void PlayExplosion2()
    {
        SoundManager.getInstance().PlayExplodeCannon();
    }

    void PlayPlaneSound()
    {
        SoundManager.getInstance().PlayAirplanes();
    }

    void PlayTypingSounds()
    {
        // 0.8 / 0.1 gives 8, so ticks fire at 0, 0.1 … 0.7 s, one per tenth of the typing time.
        for (int i = 0; i < ANIMATION_TIME_TEXT / 0.1f; i++)
            Invoke("PlayTypingSound", i * 0.1f);
    }

    void PlayTypingSound()
    {
        SoundManager.getInstance().PlayType();
    }
}
