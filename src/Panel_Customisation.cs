/*
 * Runs a customisation screen with three carousels of previews that the player swipes sideways:
 * slot 0 holds themes, slot 1 characters and slot 2 trails, and each carousel ends with a Random
 * entry. On focus the panel spawns the previews and centres each carousel on the saved choice. It
 * also swaps the game camera and light for a preview scene, and losing focus down the stack
 * restores them and saves. Each frame, Update reads the pointer and ProcessMove slides the
 * carousel picked by the touch's start height. Index changes then flow through SetSelected*,
 * UpdateSelected and UpdateSelectedVisuals to the labels, buttons and scale tweens. The select and
 * buy handlers write the save data, respawn the in-world player where needed and save.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

/// <summary>
/// Derives from UIContainer; the focus callbacks OnGainedFocus and OnLostFocus drive all setup and
/// teardown.
/// </summary>
public class Panel_Customisation : UIContainer
{
    /// <summary>
    /// Fractions of screen height that decide which carousel a swipe moves, by where the swipe
    /// starts. Above 60% it moves characters, between 40% and 60% trails, and below 40% themes. On
    /// a 1000-pixel-high screen, a touch starting at y = 500 moves trails.
    /// </summary>
    const float SPLIT_CHARACTERS = 0.6f;
    const float SPLIT_TRAILS = 0.4f;

    public GameObject _root;

    public CanvasGroup _mainCanvasGroup;

    /// <summary>
    /// Localisation keys for the filter label, indexed by the saved customDisplayMode;
    /// OnClicked_SwitchMode wraps that index so it stays within these four.
    /// </summary>
    string[] displayModeIDs = new string[]
    {
        "VIEW_ALL", "VIEW_AVAILABLE", "VIEW_NEW", "VIEW_OWNED",
    };
    /// <summary>
    /// Set by the first InitialPopulate. It stops theme previews from being spawned again, while
    /// character and trail previews are rebuilt on every populate.
    /// </summary>
    bool hasDoneInitialPopulate = false;

    /// <summary>
    /// Parent of the preview scene, activated on focus and hidden only when focus moves down the
    /// stack.
    /// </summary>
    public GameObject previewRoot;
    /// <summary>
    /// Turned off while the panel has focus and back on in OnLostFocus.
    /// </summary>
    public GameObject mainGameLight;

    public LocalizationLabel_Format modeText;

    [Header("Themes")]
    public ThemePreview themePreviewPrefab;
    public ThemePreview randomThemePreviewPrefab;

    public Transform themePreviewRoot;
    /// <summary>
    /// Theme previews in carousel order; item i sits at local x = i * themeSpacing, and the Random
    /// preview is last.
    /// </summary>
    public List<ThemePreview> spawnedThemePreviews = new List<ThemePreview>();
    public float themeSpacing = 5f;

    public GameObject newCharacter;
    public GameObject newTheme;
    public GameObject newTrail;

    public LocalizationLabel_Format themeNameText;

    public UIKey selectThemeButton;

    public GameObject lockedTheme;
    public GameObject currentTheme;
    public LocalizationLabel_Format lockedThemeLevel;

    public SkinPreview randomSkinPrefab;

    public Transform playerPreviewRoot;
    [Header("Characters")]
    public List<SkinPreview> spawnedPlayerPreviews = new List<SkinPreview>();
    public float playerSpacing = 5f;

    public LocalizationLabel_Format playerNameText;

    public UIKey selectSkinButton;
    /// <summary>
    /// Shown for unowned characters; its cost comes from costCharacters on focus and again after a
    /// purchase.
    /// </summary>
    public UIKey_CoinButton buySkinButton;

    public GameObject currentSkinButton;

    public TrailPreview randomTrailPrefab;

    public Transform trailPreviewRoot;
    [Header("Trails")]
    public List<TrailPreview> spawnedTrailPreviews = new List<TrailPreview>();
    public float trailSpacing = 3f;

    public LocalizationLabel_Format trailNameText;

    public UIKey selectTrailButton;

    public GameObject lockedTrailButton;
    public GameObject currentTrailButton;

    [Header("Store Icons")]
    public GameObject[] storeButton;
    public Image[] storeButtonIcon;
    public Image[] storeButtonGameIcon;
    public Sprite[] storeButtonSprites;

    /// <summary>
    /// Store link per slot: entry 0 follows the centred character and entry 1 the centred theme. An
    /// empty entry hides its button and makes OpenStore do nothing.
    /// </summary>
    public string[] storeURL = new string[]
    {
        string.Empty,
        string.Empty,
    };

    [Header("General")]
    public int[] cachedIndex = new int[3];
    /// <summary>
    /// Index of the preview centred in each carousel; once settled, the root sits at x =
    /// -selectedIndex * spacing, so that preview is at the root origin.
    /// </summary>
    public int[] selectedIndex = new int[3];

    /// <summary>
    /// Horizontal drag distance in pixels since the touch began, written only for the carousel
    /// under the touch.
    /// </summary>
    public float[] moveAcceleration = new float[3];
    /// <summary>
    /// Pointer speed sampled every third frame while dragging, doubled. After release it decays
    /// toward zero in Update and decides whether the carousel glides on or snaps back.
    /// </summary>
    public float[] moveMomentum = new float[3];
    /// <summary>
    /// Leftmost root x for each carousel, -(count - 1) * spacing, with 0 as the rightmost. Five
    /// themes at spacing 5 give -20.
    /// </summary>
    float[] clampX = new float[3];
    /// <summary>
    /// Root x recorded when a touch starts; the drag offset is added to it.
    /// </summary>
    float[] startX = new float[3];
    /// <summary>
    /// Target root x that ProcessMove eases each carousel toward.
    /// </summary>
    float[] newPosX = new float[3];
    float[] roundedPosX = new float[3];

    /// <summary>
    /// True from press to release; while it is set, Update skips the momentum decay and the glide
    /// or snap.
    /// </summary>
    bool swipeActive = false;

    MoveDirection swipeDirection;
    Vector2 swipeStartPos = Vector2.zero;
    Vector2 currentSwipeDiff = Vector2.zero;
    Vector2 currentSwipePosition = Vector2.zero;
    /// <summary>
    /// Momentum in pixels below which a released carousel snaps back to its centred item instead of
    /// gliding. OnGainedFocus resets it to a quarter of the screen width, so on a 1080-wide screen
    /// it is 270.
    /// </summary>
    float swipeMargin = 200f;

    /// <summary>
    /// World units moved per pixel of drag, per carousel. A 500-pixel drag moves characters 4.5
    /// units, just under one 5-unit slot, but moves themes only 3 units.
    /// </summary>
    float[] swipeSpeed = new float[]
    {
        0.006f,
        0.009f,
        0.006f,
    };

    /// <summary>
    /// Filter used by CanShowSkin and CanShowTrail, read live from the save data; it falls back to
    /// All when the game manager or the save is absent.
    /// </summary>
    public CustomDisplayModes currentDisplayMode
    {
        get
        {
            if (GM.inst != null && GM.inst.currentSaveData != null)
            {
                return (CustomDisplayModes)GM.inst.currentSaveData.customDisplayMode;
            }

            return CustomDisplayModes.All;
        }
    }

    private void Awake()
    {
        // Static handle read by code that reaches the panel through Panel_Customisation.inst.
        inst = this;
    }

    /// <summary>
    /// Prepares the scene for browsing. The carousels are rebuilt and re-centred on the saved
    /// choices only when focus moved up the stack; other reasons just show the panel again.
    /// </summary>
    protected override void OnGainedFocus(ContainerFocusReason reason)
    {
        // Paired with Restore in OnLostFocus.
        Panel_TutorialInGame.inst.Cache();

        // Resets the filter to index 0, the VIEW_ALL slot, on every focus. Previews are only
        // spawned here on the first focus, so later focuses keep the lists that already exist.
        GM.inst.currentSaveData.customDisplayMode = 0;

        mainGameLight.SetActive(false);

        buySkinButton.SetCost(GM.inst.costCharacters);

        lockedTheme.SetActive(false);
        currentTheme.SetActive(false);

        base.OnGainedFocus(reason);

        if (hasDoneInitialPopulate == false)
        {
            // Runs once; after this, only ClearContents rebuilds the character and trail
            // carousels.
            InitialPopulate();
        }

        if (reason == ContainerFocusReason.FocusMovedUpStack)
        {
            // Find returns null for a saved type that is not among the spawned previews, and
            // IndexOf(null) then yields -1, which the visual refresh skips.
            selectedIndex[0] = spawnedThemePreviews.IndexOf(spawnedThemePreviews.Find(p => p.themeType == GM.inst.currentSaveData.CurrentTheme));
            selectedIndex[1] = spawnedPlayerPreviews.IndexOf(
                spawnedPlayerPreviews.Find(p => p.skinType == GM.inst.currentSaveData.CurrentPlayerSkin));
            selectedIndex[2] = spawnedTrailPreviews.IndexOf(spawnedTrailPreviews.Find(p => p.trailType == GM.inst.currentSaveData.CurrentPlayerTrail));

            // A shuffle setting overrides the saved item and centres the Random entry, which is
            // always the last preview.
            if (GM.inst.currentSaveData.shuffleTheme == true)
            {
                selectedIndex[0] = spawnedThemePreviews.Count - 1;
            }

            if (GM.inst.currentSaveData.shuffleSkin == true)
            {
                selectedIndex[1] = spawnedPlayerPreviews.Count - 1;
            }

            if (GM.inst.currentSaveData.shuffleTrail == true)
            {
                selectedIndex[2] = spawnedTrailPreviews.Count - 1;
            }

            // -10 differs from any valid index, so UpdateSelectedVisuals rescales every centred
            // preview below without shrinking an old one.
            cachedIndex[0] = -10;
            cachedIndex[1] = -10;
            cachedIndex[2] = -10;

            // Jumps each root straight to its centred item; with theme 3 selected at spacing 5,
            // the root goes to x = -15.
            themePreviewRoot.localPosition = new Vector3(selectedIndex[0] * -themeSpacing, themePreviewRoot.localPosition.y, themePreviewRoot.localPosition.z);
            playerPreviewRoot.localPosition = new Vector3(selectedIndex[1] * -playerSpacing, playerPreviewRoot.localPosition.y, playerPreviewRoot.localPosition.z);
            trailPreviewRoot.localPosition = new Vector3(selectedIndex[2] * -trailSpacing, trailPreviewRoot.localPosition.y, trailPreviewRoot.localPosition.z);

            startX[0] = themePreviewRoot.localPosition.x;
            startX[1] = playerPreviewRoot.localPosition.x;
            startX[2] = trailPreviewRoot.localPosition.x;

            UpdateSelectedVisuals();

            // Bounds are built after populating. Clamping count - 1 at 0 keeps an empty list's
            // bound at 0 rather than positive.
            clampX = new float[]
            {
                Mathf.Clamp(spawnedThemePreviews.Count - 1, 0, 1000) * -themeSpacing,
                Mathf.Clamp(spawnedPlayerPreviews.Count - 1, 0, 1000) * -playerSpacing,
                Mathf.Clamp(spawnedTrailPreviews.Count  - 1, 0, 1000) * -trailSpacing
            };

            swipeMargin = Screen.width * 0.25f;

            // Each SetSelected call fills the selected item and preview fields from the save, and
            // each call refreshes the labels and plays the scroll sound. UpdateSelected runs once
            // more after all three.
            if (GM.inst.currentSaveData.shuffleTheme == true)
            {
                SetSelectedTheme(ThemeTypes.Random);
            }
            else
            {
                SetSelectedTheme(GM.inst.currentSaveData.CurrentTheme);
            }

            if (GM.inst.currentSaveData.shuffleSkin == true)
            {
                SetSelectedSkin(PlayerSkin.Random);
            }
            else
            {
                SetSelectedSkin(GM.inst.currentSaveData.CurrentPlayerSkin);
            }

            if (GM.inst.currentSaveData.shuffleTrail == true)
            {
                SetSelectedTrail(TrailType.Random);
            }
            else
            {
                SetSelectedTrail(GM.inst.currentSaveData.CurrentPlayerTrail);
            }

            UpdateSelected();
        }

        _root.SetActive(true);
        Show(true);

        // Shows the label for the filter index that was reset to 0 above.
        modeText.PopulateText(displayModeIDs[GM.inst.currentSaveData.customDisplayMode]);

        // Hides the main camera object and shows the preview scene; OnLostFocus reverses both when
        // focus moves down the stack.
        CM.inst.gameObject.SetActive(false);
        previewRoot.SetActive(true);

        Panel_PreGame.inst.Show(false, false, 0.5f);

        // Highlights only the centred character, and no character at all while skin shuffle is on.
        for (int i = 0; i < spawnedPlayerPreviews.Count; i++)
        {
            var state = SkinPreview.PreviewState.Unselected;
            if (i == selectedIndex[1])
            {
                state = SkinPreview.PreviewState.Highlighted;
            }

            if (GM.inst.currentSaveData.shuffleSkin == true)
            {
                state = SkinPreview.PreviewState.Unselected;
            }

            spawnedPlayerPreviews[i].SetState(state);
        }

        UICardSlotManager.inst.Move(true, true);
    }

    protected override void OnLostFocus(ContainerFocusReason reason)
    {
        // Only a move down the stack tears down the preview scene; for other reasons, only the
        // tutorial state and the main light are restored.
        base.OnLostFocus(reason);

        Panel_TutorialInGame.inst.Restore();

        mainGameLight.SetActive(true);

        if (reason == ContainerFocusReason.FocusMovedDownStack)
        {
            previewRoot.SetActive(false);

            CM.inst.gameObject.SetActive(true);

            Panel_PreGame.inst.Show(true, true, 0.5f);

            UICardSlotManager.inst.Show(true);

            // The save runs at once, while the canvas fades and _root is switched off half a
            // second later by FadeAndClose.
            StartCoroutine(FadeAndClose());
            GM.inst.SaveGame(true, false);

            // Scales are set directly so the next focus starts every preview small; the -10
            // sentinel then grows only the centred ones.
            foreach (var preview in spawnedPlayerPreviews)
            {
                preview.transform.localScale = preview.unselectedScale;
            }
            foreach (var preview in spawnedThemePreviews)
            {
                preview.transform.localScale = preview.unselectedScale;
            }
            foreach (var preview in spawnedTrailPreviews)
            {
                preview.root.localScale = preview.unselectedScale;
            }

        }
    }

    IEnumerator FadeAndClose()
    {
        Show(false);
        Panel_PreGame.inst.Show(true, false, 0.3f);
        yield return new WaitForSeconds(0.5f);
        // The selected check stops this close from undoing a focus the panel regained during the
        // wait.
        if (selected == false) _root.SetActive(false);
    }

    /// <summary>
    /// Fades the main canvas group in or out over 0.3 seconds.
    /// </summary>
    public void Show(bool state, bool instant = false)
    {
        _mainCanvasGroup.SetCanvas(state, 0.3f);
    }

    /// <summary>
    /// Spawns previews as children of each carousel root, offset right by slot * spacing, and
    /// stores each preview's unselected and selected scale for the tweens. Themes are spawned only
    /// on the first call, and are not filtered. Characters and trails pass through CanShowSkin and
    /// CanShowTrail and are positioned by their spawned count. Each carousel spawned here gets its
    /// Random preview appended last.
    /// </summary>
    void InitialPopulate()
    {
        Vector3 targetScale = new Vector3(0.5f, 0.5f, 0.5f);
        Vector3 selectedTargetScale = new Vector3(0.9f, 0.9f, 0.9f);

        if (hasDoneInitialPopulate == false)
        {
            for (int i = 0; i < TM.inst.themeItems.Count; i++)
            {
                ThemePreview t = Instantiate(themePreviewPrefab, themePreviewRoot.position, themePreviewRoot.rotation, themePreviewRoot);

                if (t != null)
                {
                    t.ApplyTheme(TM.inst.themeItems[i].theme);

                    spawnedThemePreviews.Add(t);

                    // Themes are never filtered, so i equals the slot, and the Random theme's
                    // Count - 1 equals the number of themes.
                    t.root.localPosition += Vector3.right * (i * themeSpacing);

                    t.root.localScale = t.unselectedScale = targetScale;
                    t.selectedScale = selectedTargetScale;
                }
            }

            ThemePreview rand = Instantiate(randomThemePreviewPrefab, themePreviewRoot.position, themePreviewRoot.rotation, themePreviewRoot);
            if (rand != null)
            {
                spawnedThemePreviews.Add(rand);

                rand.root.localPosition += Vector3.right * ((spawnedThemePreviews.Count - 1) * themeSpacing);

                rand.root.localScale = rand.unselectedScale = new Vector3(0.5f, 0.5f, 0.5f);
                rand.selectedScale = selectedTargetScale;
            }
        }

        hasDoneInitialPopulate = true;

        // Character previews use larger scales: 1.5 when unselected and 2.4 when centred.
        targetScale = new Vector3(1.5f, 1.5f, 1.5f);
        selectedTargetScale = new Vector3(2.4f, 2.4f, 2.40f);

        for (int i = 0; i < TM.inst.players.Count; i++)
        {
            if (CanShowSkin(TM.inst.players[i]))
            {
                SkinPreview p = Instantiate(TM.inst.players[i].skinPreview, playerPreviewRoot.position, playerPreviewRoot.rotation, playerPreviewRoot);

                if (p != null)
                {
                    spawnedPlayerPreviews.Add(p);

                    // Count - 1 after Add gives the slot, so if only skins 0 and 2 pass the filter
                    // they take slots 0 and 1, at x 0 and 5.
                    p._root.localPosition += Vector3.right * ((spawnedPlayerPreviews.Count - 1) * playerSpacing);

                    p._root.localScale = p.unselectedScale = targetScale;
                    p.selectedScale = selectedTargetScale;
                }
            }
        }

        targetScale = new Vector3(0.5f, 0.5f, 0.5f);
        selectedTargetScale = new Vector3(0.95f, 0.95f, 0.95f);

        SkinPreview rdm = Instantiate(randomSkinPrefab, playerPreviewRoot.position, playerPreviewRoot.rotation, playerPreviewRoot);
        if (rdm != null)
        {
            spawnedPlayerPreviews.Add(rdm);

            rdm._root.localPosition += Vector3.right * ((spawnedPlayerPreviews.Count - 1) * playerSpacing);
            rdm._root.localEulerAngles = new Vector3(-5, 0, 0);

            rdm._root.localScale = rdm.unselectedScale = targetScale;
            rdm.selectedScale = selectedTargetScale;
        }

        targetScale = new Vector3(0.5f, 0.5f, 0.5f);
        selectedTargetScale = new Vector3(1, 1, 1);

        // Trail previews spawn 0.42 units above the root; the Random trail uses the root position
        // itself.
        var pos = trailPreviewRoot.position;
        pos.y += 0.42f;

        for (int i = 0; i < TM.inst.playerTrails.Count; i++)
        {
            if (CanShowTrail(TM.inst.playerTrails[i]))
            {
                TrailPreview p = Instantiate(TM.inst.playerTrails[i].preview, pos, trailPreviewRoot.rotation, trailPreviewRoot);

                if (p != null)
                {
                    spawnedTrailPreviews.Add(p);

                    p.root.localPosition += Vector3.right * ((spawnedTrailPreviews.Count - 1) * trailSpacing);

                    p.root.localScale = p.unselectedScale = targetScale;
                    p.selectedScale = selectedTargetScale;
                }
            }
        }

        targetScale = new Vector3(0.5f, 0.5f, 0.5f);
        selectedTargetScale = new Vector3(0.9f, 0.9f, 0.9f);

        TrailPreview rd = Instantiate(randomTrailPrefab, trailPreviewRoot.position, trailPreviewRoot.rotation, trailPreviewRoot);
        if (rd != null)
        {
            spawnedTrailPreviews.Add(rd);

            rd.root.localPosition += Vector3.right * ((spawnedTrailPreviews.Count - 1) * trailSpacing);
            rd.root.localEulerAngles = new Vector3(-10, 0, 0);

            rd.root.localScale = rd.unselectedScale = targetScale;
            rd.selectedScale = selectedTargetScale;
        }
    }

    /// <summary>
    /// Keeps the URL for OpenStore and shows the button only for a non-empty URL, giving its icon
    /// the second sprite in storeButtonSprites.
    /// </summary>
    void SetStoreButton(int index, string url)
    {
        storeURL[index] = url;

        if (string.IsNullOrEmpty(url))
        {
            storeButton[index].SetActive(false);
        }
        else
        {
            storeButtonIcon[index].sprite = storeButtonSprites[1];

            storeButton[index].SetActive(true);
        }
    }

    /// <summary>
    /// Called with the slot index, 0 for character and 1 for theme; it logs the URL and opens it
    /// externally only when it is set.
    /// </summary>
    public void OpenStore(int index)
    {
        Debug.Log("** Store URL: " + storeURL[index]);

        if(string.IsNullOrEmpty(storeURL[index]) == false) Application.OpenURL(storeURL[index]);
    }

    /// <summary>
    /// Runs only while the panel is selected. Dragging moves a carousel inside ProcessTouchCR;
    /// otherwise momentum decays by dt * 3, about 5% per frame at 60 fps. ProcessMove(false) then
    /// glides or snaps the carousel last swiped, as chosen by the stored swipeStartPos.
    /// </summary>
    void Update()
    {
        if (selected == false) return;

        ProcessTouchCR();

        if (swipeActive == false)
        {
            moveMomentum[0] = Mathf.Lerp(moveMomentum[0], 0, Time.deltaTime * 3);
            moveMomentum[1] = Mathf.Lerp(moveMomentum[1], 0, Time.deltaTime * 3);
            moveMomentum[2] = Mathf.Lerp(moveMomentum[2], 0, Time.deltaTime * 3);

            ProcessMove(false);
        }

        // Character previews are updated every frame, whatever the swipe state.
        int count = spawnedPlayerPreviews.Count;
        for (int i = 0; i < count; i++)
        {
            spawnedPlayerPreviews[i].UpdatePreview();
        }
    }

    bool forceTouchRelease = false;
    float normalisedMoveProgress;

    /// <summary>
    /// Reads the pointer as mouse button 0, with touches mapped to it, and ignores input while it
    /// is over UI. A press starts a swipe: it clears momentum and records the start point and each
    /// root's x. While the pointer is held, the horizontal offset from the start drives the
    /// carousel chosen by the start height. Every third frame, the distance moved since the last
    /// sample, doubled, becomes that carousel's momentum.
    /// </summary>
    void ProcessTouchCR()
    {
        if (SprocketInputModule.inst.IsMouseOrTouchOverUI()) return;

        float swipeDistanceMax;
        if (Screen.dpi == 0f)
        {
            swipeDistanceMax = Screen.width * 0.05f;
        }
        else
        {
            swipeDistanceMax = Screen.dpi * 0.75f;
        }

        Input.simulateMouseWithTouches = true;

        bool isTouching = Input.GetMouseButton(0);

        if (swipeActive == false && isTouching == true)
        {
            swipeActive = true;

            moveMomentum[0] = 0;
            moveMomentum[1] = 0;
            moveMomentum[2] = 0;

            swipeStartPos = Input.mousePosition;
            currentSwipePosition = swipeStartPos;
            momentum = currentSwipePosition.x;

            startX[2] = trailPreviewRoot.localPosition.x;
            startX[1] = playerPreviewRoot.localPosition.x;
            startX[0] = themePreviewRoot.localPosition.x;
        }
        else if (swipeActive == true && isTouching == false)
        {
            swipeActive = false;
        }

        if (swipeActive)
        {
            currentSwipePosition = Input.mousePosition;
            // Y is pinned to the start so that only horizontal movement counts and the diff's y
            // stays 0.
            currentSwipePosition.y = swipeStartPos.y;

            currentSwipeDiff = currentSwipePosition - swipeStartPos;

            // Only the carousel under the starting point receives the drag; the others keep their
            // last value.
            if (swipeStartPos.y > Screen.height * SPLIT_CHARACTERS)
            {
                moveAcceleration[1] = currentSwipeDiff.x;
            }
            else if (swipeStartPos.y > Screen.height * SPLIT_TRAILS)
            {
                moveAcceleration[2] = currentSwipeDiff.x;
            }
            else
            {
                moveAcceleration[0] = currentSwipeDiff.x;
            }

            // Sampling every third frame means a pointer that moved 40 pixels across three frames
            // gives a force of 80.
            if (Time.frameCount % 3 == 0)
            {
                float momentumForce = (currentSwipePosition.x - momentum) * 2;

                if (swipeStartPos.y > Screen.height * SPLIT_CHARACTERS)
                {
                    moveMomentum[1] = momentumForce;
                }
                else if (swipeStartPos.y > Screen.height * SPLIT_TRAILS)
                {
                    moveMomentum[2] = momentumForce;
                }
                else
                {
                    moveMomentum[0] = momentumForce;
                }

                momentum = currentSwipePosition.x;
            }

            ProcessMove();
        }
    }

    /// <summary>
    /// Pointer x at the last momentum sample; a new press resets it to the press position.
    /// </summary>
    float momentum = 0;

    /// <summary>
    /// Moves the carousel chosen by swipeStartPos.y toward a target x, eases its root there at dt *
    /// 5 and clamps the root to [clampX, 0]. While touching, the target is startX plus the drag in
    /// pixels times swipeSpeed. After release, small momentum sends the target to the centred slot
    /// and large momentum pushes it on from the current x. Whenever the target's nearest slot
    /// changes, that preview is selected.
    /// </summary>
    void ProcessMove(bool touchDown = true)
    {
        if (swipeStartPos.y > Screen.height * SPLIT_CHARACTERS)
        {
            Vector3 finalPos = playerPreviewRoot.localPosition;
            if (touchDown == true)
            {
                // Characters on slot 2 (startX -10) dragged 500 pixels right give 500 * 0.009 - 10
                // = -5.5.
                newPosX[1] = moveAcceleration[1] * swipeSpeed[1] + startX[1];
                roundedPosX[1] = (Mathf.Round(newPosX[1] / playerSpacing) * playerSpacing);
            }
            else
            {
                // Momentum
                if (Mathf.Abs(moveMomentum[1]) < swipeMargin)
                {
                    newPosX[1] = selectedIndex[1] * -playerSpacing;
                }
                else
                {
                    newPosX[1] = finalPos.x + (moveMomentum[1] * swipeSpeed[1]);
                }

                roundedPosX[1] = selectedIndex[1] * playerSpacing;

                if (Mathf.Abs(newPosX[1] - roundedPosX[1]) < 0.85f && moveMomentum[1] < swipeMargin)
                {
                    newPosX[1] = roundedPosX[1];
                }
            }

            newPosX[1] = Mathf.Clamp(newPosX[1], clampX[1], 0);

            // The nearest slot comes from the target: -5.5 / 5 = -1.1 rounds to -1, so the index
            // is 1.
            int index = Mathf.Abs(Mathf.RoundToInt(newPosX[1] / playerSpacing));
            if (index != selectedIndex[1])
            {
                selectedIndex[1] = Mathf.Clamp(index, 0, spawnedPlayerPreviews.Count - 1);
                SetSelectedSkin(spawnedPlayerPreviews[index].skinType);
            }

            // Lerp at dt * 5 closes about 8% of the remaining gap per frame at 60 fps, so the root
            // eases rather than jumps.
            finalPos = Vector3.Lerp(finalPos,
                                       new Vector3(newPosX[1],
                                       playerPreviewRoot.localPosition.y,
                                       playerPreviewRoot.localPosition.z),
                                       Time.deltaTime * 5);

            finalPos.x = Mathf.Clamp(finalPos.x, clampX[1], 0f);

            playerPreviewRoot.localPosition = finalPos;
        }
        else if (swipeStartPos.y > Screen.height * SPLIT_TRAILS)
        {
            Vector3 finalPos = trailPreviewRoot.localPosition;
            // Same steps as the character branch, using the trail spacing and speed and slot 2.
            if (touchDown == true)
            {
                newPosX[2] = moveAcceleration[2] * swipeSpeed[2] + startX[2];
                roundedPosX[2] = (Mathf.Round(newPosX[2] / trailSpacing) * trailSpacing);
            }
            else
            {
                // Momentum
                if (Mathf.Abs(moveMomentum[2]) < swipeMargin)
                {
                    newPosX[2] = selectedIndex[2] * -trailSpacing;
                }
                else
                {
                    newPosX[2] = finalPos.x + (moveMomentum[2] * swipeSpeed[2]);
                }

                roundedPosX[2] = selectedIndex[2] * trailSpacing;

                if (Mathf.Abs(newPosX[2] - roundedPosX[2]) < 0.85f && moveMomentum[2] < swipeMargin)
                {
                    newPosX[2] = roundedPosX[2];
                }
            }

            newPosX[2] = Mathf.Clamp(newPosX[2], clampX[2], 0);

            int index = Mathf.Abs(Mathf.RoundToInt(newPosX[2] / trailSpacing));
            if (index != selectedIndex[2])
            {
                selectedIndex[2] = Mathf.Clamp(index, 0, spawnedTrailPreviews.Count - 1);


                SetSelectedTrail(spawnedTrailPreviews[index].trailType);
            }

            finalPos = Vector3.Lerp(finalPos,
                                       new Vector3(newPosX[2],
                                       trailPreviewRoot.localPosition.y,
                                       trailPreviewRoot.localPosition.z),
                                       Time.deltaTime * 5);

            finalPos.x = Mathf.Clamp(finalPos.x, clampX[2], 0f);

            trailPreviewRoot.localPosition = finalPos;
        }
        else
        {
            // Same steps again for themes in slot 0; the theme is selected through the clamped
            // selectedIndex.
            Vector3 finalPos = themePreviewRoot.localPosition;
            if (touchDown == true)
            {
                newPosX[0] = moveAcceleration[0] * swipeSpeed[0] + startX[0];
                roundedPosX[0] = (Mathf.Round(newPosX[0] / themeSpacing) * themeSpacing);
            }
            else
            {
                // Momentum
                if (Mathf.Abs(moveMomentum[0]) < swipeMargin)
                {
                    newPosX[0] = selectedIndex[0] * -themeSpacing;
                }
                else
                {
                    newPosX[0] = finalPos.x + (moveMomentum[0] * swipeSpeed[0]);
                }

                roundedPosX[0] = selectedIndex[0] * themeSpacing;

                if (Mathf.Abs(newPosX[0] - roundedPosX[0]) < 0.85f && moveMomentum[0] < swipeMargin)
                {
                    newPosX[0] = roundedPosX[0];
                }
            }

            newPosX[0] = Mathf.Clamp(newPosX[0], clampX[0], 0);

            int index = Mathf.Abs(Mathf.RoundToInt(newPosX[0] / themeSpacing));
            if (index != selectedIndex[0])
            {
                selectedIndex[0] = Mathf.Clamp(index, 0, spawnedThemePreviews.Count - 1);

                SetSelectedTheme(spawnedThemePreviews[selectedIndex[0]].themeType);
            }

            finalPos = Vector3.Lerp(finalPos,
                                       new Vector3(newPosX[0],
                                       themePreviewRoot.localPosition.y,
                                       themePreviewRoot.localPosition.z),
                                       Time.deltaTime * 5);

            finalPos.x = Mathf.Clamp(finalPos.x, clampX[0], 0f);

            themePreviewRoot.localPosition = finalPos;
        }

        // Runs on every call, so the scale tweens follow any index change made above.
        UpdateSelectedVisuals();
    }

    /// <summary>
    /// For each carousel whose selected index differs from cachedIndex, tweens the old preview back
    /// to unselectedScale and the new one to selectedScale over 0.2 seconds, then records the
    /// index. Running tweens on a preview are killed first so that an unfinished tween does not
    /// fight the new one.
    /// </summary>
    void UpdateSelectedVisuals()
    {
        if (cachedIndex[0] != selectedIndex[0])
        {
            if (cachedIndex[0] > -1)
            {
                Go.killAllTweensWithTarget(spawnedThemePreviews[cachedIndex[0]].root);
                spawnedThemePreviews[cachedIndex[0]].root.scaleTo(0.2f, spawnedThemePreviews[cachedIndex[0]].unselectedScale);
            }
            if (selectedIndex[0] > -1)
            {
                Go.killAllTweensWithTarget(spawnedThemePreviews[selectedIndex[0]].root);
                spawnedThemePreviews[selectedIndex[0]].root.scaleTo(0.2f, spawnedThemePreviews[selectedIndex[0]].selectedScale);

            }

            cachedIndex[0] = selectedIndex[0];
        }

        if (cachedIndex[2] != selectedIndex[2])
        {
            if (spawnedTrailPreviews.Count > 0)
            {
                if (cachedIndex[2] > -1 && spawnedTrailPreviews.Count > cachedIndex[2])
                {
                    Go.killAllTweensWithTarget(spawnedTrailPreviews[cachedIndex[2]].root);
                    spawnedTrailPreviews[cachedIndex[2]].root.scaleTo(0.2f, spawnedTrailPreviews[cachedIndex[2]].unselectedScale);

                    // Trail previews are also told whether they are centred.
                    spawnedTrailPreviews[cachedIndex[2]].Select(false);
                }
                if (selectedIndex[2] > -1 && spawnedTrailPreviews.Count > selectedIndex[2])
                {
                    Go.killAllTweensWithTarget(spawnedTrailPreviews[selectedIndex[2]].root);

                    spawnedTrailPreviews[selectedIndex[2]].root.scaleTo(0.2f, spawnedTrailPreviews[selectedIndex[2]].selectedScale);

                    spawnedTrailPreviews[selectedIndex[2]].Select(true);
                }
            }

            cachedIndex[2] = selectedIndex[2];
        }

        SkinPreview sPreview = null;
        if (cachedIndex[1] != selectedIndex[1])
        {
            if (spawnedPlayerPreviews.Count > 0)
            {
                if (cachedIndex[1] > -1 && spawnedPlayerPreviews.Count > cachedIndex[1])
                {
                    sPreview = spawnedPlayerPreviews[cachedIndex[1]];

                    Go.killAllTweensWithTarget(sPreview._root);
                    Go.killAllTweensWithTarget(sPreview._offset);
                    sPreview._root.scaleTo(0.2f, sPreview.unselectedScale);
                    // Character previews also slide their offset 0.2 forward on z when centred and
                    // back to zero when left.
                    sPreview._offset.localPositionTo(0.2f, Vector3.zero, false);

                    // A character that loses the centre shows Selected if it is the equipped skin
                    // with shuffle off, and Unselected otherwise; the newly centred one is
                    // Highlighted.
                    var state = SkinPreview.PreviewState.Unselected;
                    if (sPreview.skinType == GM.inst.currentSaveData.CurrentPlayerSkin && GM.inst.currentSaveData.shuffleSkin == false)
                    {
                        state = SkinPreview.PreviewState.Selected;
                    }

                    sPreview.SetState(state);
                
                }
                if (selectedIndex[1] > -1 && spawnedPlayerPreviews.Count > selectedIndex[1])
                {
                    sPreview = spawnedPlayerPreviews[selectedIndex[1]];

                    Go.killAllTweensWithTarget(sPreview._root);
                    Go.killAllTweensWithTarget(sPreview._offset);
                    sPreview._root.scaleTo(0.2f, sPreview.selectedScale);
                    sPreview._offset.localPositionTo(0.2f, new Vector3(0, 0, -0.2f), false);

                    var state = SkinPreview.PreviewState.Highlighted;

                    sPreview.SetState(state);
                }
            }

            cachedIndex[1] = selectedIndex[1];
        }
    }

    /// <summary>
    /// Refreshes the names, buttons, store links and New badges from selectedTheme, selectedPlayer
    /// and selectedTrail. A null item whose preview is Random takes the Random branch. That branch
    /// offers Select only while shuffle is off and shows the current marker while shuffle is on.
    /// </summary>
    public void UpdateSelected()
    {
        if (selectedTheme != null)
        {
            themeNameText.PopulateText(selectedTheme.themeName);

            // Themes lock by level rather than by purchase: a theme needing level 5 can be
            // selected at level 5 or above, and shows its unlock level below that.
            if (selectedTheme.levelUnlock <= GM.inst.currentSaveData.level)
            {
                // Select appears for an unlocked theme that is not the equipped one, or for any
                // unlocked theme while shuffle is on, since choosing it turns shuffle off.
                selectThemeButton.gameObject.SetActive(GM.inst.currentSaveData.CurrentTheme != selectedTheme.themeType || GM.inst.currentSaveData.shuffleTheme);
                lockedTheme.gameObject.SetActive(false);
                currentTheme.SetActive(GM.inst.currentSaveData.CurrentTheme == selectedTheme.themeType && GM.inst.currentSaveData.shuffleTheme == false);
            }
            else
            {
                selectThemeButton.gameObject.SetActive(false);
                lockedThemeLevel.PopulateText("THEME_UNLOCKS", new string[] { selectedTheme.levelUnlock.ToString() });
                lockedTheme.gameObject.SetActive(true);
                currentTheme.SetActive(false);
            }

            storeButtonGameIcon[1].sprite = TM.inst.GetStoreIconByTheme(selectedTheme.themeType);
            SetStoreButton(1, TM.inst.GetStoreURLByTheme(selectedTheme.themeType));

            // The "New" badge is driven by shipVersion equalling 1.5. The same value defines the
            // New filter mode.
            if (selectedTheme.shipVersion == 1.5f)
            {
                newTheme.SetActive(true);
            }
            else
            {
                newTheme.SetActive(false);
            }
        }
        else if (selectedThemePreview.themeType == ThemeTypes.Random)
        {
            themeNameText.PopulateText("RANDOM");
            selectThemeButton.gameObject.SetActive(GM.inst.currentSaveData.shuffleTheme == false);
            currentTheme.SetActive(GM.inst.currentSaveData.shuffleTheme);
            lockedTheme.SetActive(false);

            SetStoreButton(1, string.Empty);

            newTheme.SetActive(false);
        }

        if (selectedPlayer != null)
        {
            playerNameText.PopulateRawText(selectedPlayer.skinName);

            // Characters unlock by ownership; an unowned one shows the coin button instead of
            // Select.
            if (GM.inst.currentSaveData.DoesOwnSkin(selectedPlayer.skinType) == true)
            {
                selectSkinButton.gameObject.SetActive(GM.inst.currentSaveData.CurrentPlayerSkin != selectedPlayerPreview.skinType || GM.inst.currentSaveData.shuffleSkin);
                currentSkinButton.SetActive(GM.inst.currentSaveData.CurrentPlayerSkin == selectedPlayerPreview.skinType && GM.inst.currentSaveData.shuffleSkin == false);
                buySkinButton.gameObject.SetActive(false);
            }
            else
            {
                selectSkinButton.gameObject.SetActive(false);
                currentSkinButton.SetActive(GM.inst.currentSaveData.shuffleSkin == true && selectedPlayer == null);
                buySkinButton.gameObject.SetActive(true);
            }

            storeButtonGameIcon[0].sprite = TM.inst.GetStoreIconByCharacter(selectedPlayer.skinType);
            SetStoreButton(0, TM.inst.GetStoreURLByCharacter(selectedPlayer.skinType));

            if (selectedPlayer.shipVersion == 1.5f)
            {
                newCharacter.SetActive(true);
            }
            else
            {
                newCharacter.SetActive(false);
            }
        }
        else if (selectedPlayerPreview != null && selectedPlayerPreview.skinType == PlayerSkin.Random)
        {
            playerNameText.PopulateText("RANDOM");
            selectSkinButton.gameObject.SetActive(GM.inst.currentSaveData.shuffleSkin == false);
            currentSkinButton.SetActive(GM.inst.currentSaveData.shuffleSkin);
            buySkinButton.gameObject.SetActive(false);

            SetStoreButton(0, string.Empty);

            newCharacter.SetActive(false);
        }

        if (selectedTrail != null)
        {
            // The trail name comes from the preview's key, not from the trail data.
            trailNameText.PopulateText(selectedTrailPreview.trailNameKey);

            // An unowned trail shows the locked marker instead of Select.
            if (GM.inst.currentSaveData.DoesOwnTrail(selectedTrail.trailType) == true)
            {
                selectTrailButton.gameObject.SetActive(GM.inst.currentSaveData.CurrentPlayerTrail != selectedTrailPreview.trailType || GM.inst.currentSaveData.shuffleTrail);
                currentTrailButton.SetActive(GM.inst.currentSaveData.CurrentPlayerTrail == selectedTrailPreview.trailType && GM.inst.currentSaveData.shuffleTrail == false);
                lockedTrailButton.gameObject.SetActive(false);
            }
            else
            {
                selectTrailButton.gameObject.SetActive(false);
                currentTrailButton.SetActive(GM.inst.currentSaveData.shuffleTrail == true && selectedTrail == null);
                lockedTrailButton.gameObject.SetActive(true);
            }

            if (selectedTrail.shipVersion == 1.5f)
            {
                newTrail.SetActive(true);
            }
            else
            {
                newTrail.SetActive(false);
            }
        }
        else if (selectedTrailPreview != null && selectedTrailPreview.trailType == TrailType.Random)
        {
            trailNameText.PopulateText("RANDOM");
            selectTrailButton.gameObject.SetActive(GM.inst.currentSaveData.shuffleTrail == false);
            currentTrailButton.SetActive(GM.inst.currentSaveData.shuffleTrail);
            lockedTrailButton.gameObject.SetActive(false);

            newTrail.SetActive(false);
        }
    }

    TileTheme selectedTheme;
    ThemePreview selectedThemePreview;

    /// <summary>
    /// Finds the first preview of the given type and looks up its theme data; Random always maps to
    /// the last preview. If no preview matches a non-Random type, the previous preview stays
    /// selected. Every call plays the scroll sound and refreshes the labels.
    /// </summary>
    public void SetSelectedTheme(ThemeTypes t)
    {
        int index = 0;

        for (int i = 0; i < spawnedThemePreviews.Count; i++)
        {
            if (spawnedThemePreviews[i].themeType == t)
            {
                index = i;
                selectedThemePreview = spawnedThemePreviews[i];
                break;
            }
        }

        if (t == ThemeTypes.Random)
        {
            index = spawnedThemePreviews.Count - 1;
            selectedThemePreview = spawnedThemePreviews[index];

        }

        selectedTheme = TM.inst.GetTheme(t);

        SM.inst.PlaySFX(SFXType.UI_SCROLL_DECK);

        UpdateSelected();
    }

    Digger_Player selectedPlayer;
    SkinPreview selectedPlayerPreview;

    /// <summary>
    /// The same lookup as SetSelectedTheme, for characters, using TM's customise lookup; the
    /// results feed UpdateSelected and the select and buy handlers.
    /// </summary>
    public void SetSelectedSkin(PlayerSkin s)
    {
        int index = 0;

        for (int i = 0; i < spawnedPlayerPreviews.Count; i++)
        {
            if (spawnedPlayerPreviews[i].skinType == s)
            {
                index = i;
                selectedPlayerPreview = spawnedPlayerPreviews[i];
                break;
            }
        }

        if (s == PlayerSkin.Random)
        {
            selectedPlayerPreview = spawnedPlayerPreviews[spawnedPlayerPreviews.Count - 1];
        }

        selectedPlayer = TM.inst.GetPlayer_Customise(s);

        SM.inst.PlaySFX(SFXType.UI_SCROLL_DECK);

        UpdateSelected();
    }

    PlayerTrail selectedTrail;
    TrailPreview selectedTrailPreview;

    /// <summary>
    /// The same lookup for trails, using TM's customise lookup.
    /// </summary>
    public void SetSelectedTrail(TrailType s)
    {
        int index = 0;

        for (int i = 0; i < spawnedTrailPreviews.Count; i++)
        {
            if (spawnedTrailPreviews[i].trailType == s)
            {
                index = i;
                selectedTrailPreview = spawnedTrailPreviews[i];
                break;
            }
        }

        if (s == TrailType.Random)
        {
            selectedTrailPreview = spawnedTrailPreviews[spawnedTrailPreviews.Count - 1];
        }

        selectedTrail = TM.inst.GetTrail_Customise(s);

        SM.inst.PlaySFX(SFXType.UI_SCROLL_DECK);

        UpdateSelected();
    }

    /// <summary>
    /// Equips the centred theme and turns shuffle off. For the Random preview, it instead turns
    /// shuffle on and sets TM's current index from one random theme's enum value. It then bounces
    /// the preview, recolours the camera background, reassigns the level's tile themes and saves.
    /// </summary>
    public void OnClickedSelectTheme()
    {
        if (selectedTheme != null)
        {
            GM.inst.currentSaveData.CurrentTheme = selectedTheme.themeType;
            GM.inst.currentSaveData.shuffleTheme = false;

            TM.inst.SetTheme(selectedTheme.themeType);
        }
        else if (selectedThemePreview.themeType == ThemeTypes.Random)
        {
            GM.inst.currentSaveData.shuffleTheme = true;
            TM.inst.currentIndex = (int)TM.inst.GetRandomTheme().themeType;
        }

        if (selectedThemePreview != null)
        selectedThemePreview.Bounce();

        CM.inst.theCamera.backgroundColor = TM.inst.GetBackgroundColor();

        SM.inst.PlaySFX(SFXType.UI_SELECT_THEME);

        UpdateSelected();

        LM.inst.ReAssignTileThemes();

        GM.inst.SaveGame(true, false);
    }

    /// <summary>
    /// Writes the choice to the save, then replaces the in-world primary player. The player's skin,
    /// position and rotation are read before Destroy, and a new player is spawned there from the
    /// equipped skin or from TM's random pick, which is given the previous skin.
    /// </summary>
    public void OnClickedSelectPlayer()
    {
        if (selectedPlayer != null)
        {
            GM.inst.currentSaveData.CurrentPlayerSkin = selectedPlayer.skinType;
            GM.inst.currentSaveData.shuffleSkin = false;
        }
        else if (selectedPlayerPreview.skinType == PlayerSkin.Random)
        {
            GM.inst.currentSaveData.shuffleSkin = true;
        }

        PlayerSkin skin = Digger_Player.PrimaryPlayer.skinType;
        Vector3 playerPos = Digger_Player.PrimaryPlayer._transform.position;
        Quaternion playerRot = Digger_Player.PrimaryPlayer._transform.rotation;

        Destroy(Digger_Player.PrimaryPlayer.gameObject);

        if (GM.inst.currentSaveData.shuffleSkin == false)
        {
            Instantiate(TM.inst.GetPlayer(GM.inst.currentSaveData.CurrentPlayerSkin), playerPos, playerRot);
        }
        else
        {

            Instantiate(TM.inst.GetRandomPlayer(skin), playerPos, playerRot);
        }

        // Marks only the equipped skin as Selected; with shuffle on, every preview is Unselected.
        for (int i = 0; i < spawnedPlayerPreviews.Count; i++)
        {
            var state = SkinPreview.PreviewState.Unselected;
            if (spawnedPlayerPreviews[i].skinType == GM.inst.currentSaveData.CurrentPlayerSkin && GM.inst.currentSaveData.shuffleSkin == false)
            {
                state = SkinPreview.PreviewState.Selected;
            }

            spawnedPlayerPreviews[i].SetState(state);
        }

        SM.inst.PlaySFX(SFXType.UI_SELECT_CHARACTER);

        if (selectedPlayerPreview != null)
        selectedPlayerPreview.Bounce();

        UpdateSelected();

        GM.inst.SaveGame(true, false);
    }

    public void OnClickedSelectTrail()
    {
        if (selectedTrail != null)
        {
            GM.inst.currentSaveData.CurrentPlayerTrail = selectedTrail.trailType;
            GM.inst.currentSaveData.shuffleTrail = false;
        }
        else if (selectedTrailPreview.trailType == TrailType.Random)
        {
            GM.inst.currentSaveData.shuffleTrail = true;
        }

        SM.inst.PlaySFX(SFXType.UI_SELECT_CHARACTER);

        if (selectedTrailPreview != null)
            selectedTrailPreview.Bounce();

        UpdateSelected();

        GM.inst.SaveGame(true, false);
    }

    /// <summary>
    /// Runs only when the coins cover costCharacters and selectedPlayer is set. It deducts the
    /// cost, equips the skin and records ownership, and sends a Spend_Coins analytics event naming
    /// the skin and the amount. It then respawns the world player with the new skin, refreshes the
    /// states and buttons, and saves.
    /// </summary>
    public void OnClickedBuyPlayer()
    {
        if (GM.inst.currentSaveData.coins >= GM.inst.costCharacters && selectedPlayer != null)
        {
            SM.inst.PlaySFX(SFXType.UI_PURCHASE_CHARACTER);

            GM.inst.currentSaveData.DeductCoins(GM.inst.costCharacters);

            GM.inst.currentSaveData.CurrentPlayerSkin = selectedPlayer.skinType;
            GM.inst.currentSaveData.shuffleSkin = false;

            GM.inst.currentSaveData.BuyPlayerSkin(selectedPlayer.skinType);

            Analytics.CustomEvent("Spend_Coins", new Dictionary<string, object>
            {
                { "Type", string.Format("Character {0}", selectedPlayer.skinType.ToString()) },
                { "Amount", GM.inst.costCharacters },
            });

            PlayerSkin skin = Digger_Player.PrimaryPlayer.skinType;
            Vector3 playerPos = Digger_Player.PrimaryPlayer._transform.position;
            Quaternion playerRot = Digger_Player.PrimaryPlayer._transform.rotation;

            Destroy(Digger_Player.PrimaryPlayer.gameObject);

            Instantiate(TM.inst.GetPlayer(GM.inst.currentSaveData.CurrentPlayerSkin), playerPos, playerRot);

            for (int i = 0; i < spawnedPlayerPreviews.Count; i++)
            {
                var state = SkinPreview.PreviewState.Unselected;
                if (spawnedPlayerPreviews[i].skinType == GM.inst.currentSaveData.CurrentPlayerSkin && GM.inst.currentSaveData.shuffleSkin == false)
                {
                    state = SkinPreview.PreviewState.Selected;
                }

                spawnedPlayerPreviews[i].SetState(state);
            }

            UpdateSelected();

            buySkinButton.SetCost(GM.inst.costCharacters);

            GM.inst.SaveGame(true, false);
        }
    }

    /// <summary>
    /// Steps the character carousel by direction and clamps at both ends, so from slot 0 a
    /// direction of -1 stays at 0. If the preview is not in the list, IndexOf gives -1 and a
    /// direction of 1 lands on slot 0. The root jumps straight to -index * spacing, and the scale
    /// tweens follow on the next Update through ProcessMove(false).
    /// </summary>
    public void CycleDirectionSkin(int direction)
    {
        int index = spawnedPlayerPreviews.IndexOf(selectedPlayerPreview);
        index = Mathf.Clamp(index + direction, 0, spawnedPlayerPreviews.Count - 1);
        selectedIndex[1] = index;

        SetSelectedSkin(spawnedPlayerPreviews[index].skinType);

        playerPreviewRoot.localPosition = new Vector3(-(index * playerSpacing), playerPreviewRoot.localPosition.y, playerPreviewRoot.localPosition.z);
    }

    /// <summary>
    /// The same stepping and instant jump for the theme carousel.
    /// </summary>
    public void CycleDirectionTheme(int direction)
    {
        int index = spawnedThemePreviews.IndexOf(selectedThemePreview);
        index = Mathf.Clamp(index + direction, 0, spawnedThemePreviews.Count - 1);
        selectedIndex[0] = index;

        SetSelectedTheme(spawnedThemePreviews[index].themeType);

        themePreviewRoot.localPosition = new Vector3(-(index * themeSpacing), themePreviewRoot.localPosition.y, themePreviewRoot.localPosition.z);
    }

    /// <summary>
    /// Advances the filter through the four modes, wrapping from 3 back to 0, then rebuilds the
    /// character and trail carousels through ClearContents; themes are not filtered.
    /// </summary>
    public void OnClicked_SwitchMode()
    {
        GM.inst.currentSaveData.customDisplayMode++;
        if (GM.inst.currentSaveData.customDisplayMode >= displayModeIDs.Length)
        {
            GM.inst.currentSaveData.customDisplayMode = 0;
        }

        modeText.PopulateText(displayModeIDs[GM.inst.currentSaveData.customDisplayMode]);

        StartCoroutine(ClearContents());
    }

    /// <summary>
    /// Destroys and clears the character and trail previews, then over the next frames resets their
    /// selection to slot 0 and their roots to x 0. InitialPopulate then respawns them under the new
    /// filter. Destroy takes effect at the end of the frame, so the yields let the old objects go
    /// first. The Random preview that InitialPopulate appends keeps both lists non-empty, so slot 0
    /// exists for the final selects.
    /// </summary>
    IEnumerator ClearContents()
    {
        for (int i = 0; i < spawnedPlayerPreviews.Count; i++)
        {
            Destroy(spawnedPlayerPreviews[i].gameObject);
        }

        spawnedPlayerPreviews.Clear();

        for (int i = 0; i < spawnedTrailPreviews.Count; i++)
        {
            Destroy(spawnedTrailPreviews[i].gameObject);
        }

        spawnedTrailPreviews.Clear();

        yield return null;

        selectedPlayerPreview = null;
        selectedTrailPreview = null;
        selectedPlayer = null;
        selectedTrail = null;

        newPosX[1] = 0f;
        cachedIndex[1] = selectedIndex[1] = 0;
        newPosX[2] = 0f;
        cachedIndex[2] = selectedIndex[2] = 0;

        yield return null;

        // -10 makes UpdateSelectedVisuals grow the new slot-0 previews.
        cachedIndex[1] = -10;
        cachedIndex[2] = -10;
        playerPreviewRoot.localPosition = new Vector3(selectedIndex[1] * -playerSpacing, playerPreviewRoot.localPosition.y, playerPreviewRoot.localPosition.z);
        trailPreviewRoot.localPosition = new Vector3(selectedIndex[2] * -trailSpacing, trailPreviewRoot.localPosition.y, trailPreviewRoot.localPosition.z);
        startX[1] = playerPreviewRoot.localPosition.x;
        startX[2] = trailPreviewRoot.localPosition.x;

        yield return null;

        InitialPopulate();

        // The bounds are recomputed because the filtered counts changed.
        clampX = new float[]
        {
            Mathf.Clamp(spawnedThemePreviews.Count - 1, 0, 1000) * -themeSpacing,
            Mathf.Clamp(spawnedPlayerPreviews.Count - 1, 0, 1000) * -playerSpacing,
            Mathf.Clamp(spawnedTrailPreviews.Count  - 1, 0, 1000) * -trailSpacing
        };

        SetSelectedSkin(spawnedPlayerPreviews[0].skinType);
        SetSelectedTrail(spawnedTrailPreviews[0].trailType);
    }

    /// <summary>
    /// Filter test for one trail. New keeps trails whose shipVersion is 1.5, Owned keeps owned
    /// ones, Available keeps unowned ones, and any other mode keeps them all.
    /// </summary>
    bool CanShowTrail(PlayerTrail t)
    {
        if (currentDisplayMode == CustomDisplayModes.New)
        {
            return t.shipVersion == 1.5f;
        }
        else if (currentDisplayMode == CustomDisplayModes.Owned)
        {
            return GM.inst.currentSaveData.DoesOwnTrail(t.trailType);
        }
        else if (currentDisplayMode == CustomDisplayModes.Available)
        {
            return !GM.inst.currentSaveData.DoesOwnTrail(t.trailType);
        }

        return true;
    }

    /// <summary>
    /// The same rules as CanShowTrail, using skin ownership.
    /// </summary>
    bool CanShowSkin(Digger_Player t)
    {
        if (currentDisplayMode == CustomDisplayModes.New)
        {
            return t.shipVersion == 1.5f;
        }
        else if (currentDisplayMode == CustomDisplayModes.Owned)
        {
            return GM.inst.currentSaveData.DoesOwnSkin(t.skinType);
        }
        else if (currentDisplayMode == CustomDisplayModes.Available)
        {
            return !GM.inst.currentSaveData.DoesOwnSkin(t.skinType);
        }

        return true;
    }

    /// <summary>
    /// Static handle to the panel, assigned in Awake.
    /// </summary>
    public static Panel_Customisation inst = null;
}
