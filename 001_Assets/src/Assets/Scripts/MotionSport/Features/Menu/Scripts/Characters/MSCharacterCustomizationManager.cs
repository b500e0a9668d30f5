/*
 * Drives the character customization screen for the requested game mode. On each enable,
 * SeekAndLoadModels shows that mode's four models and keeps the plain or face-photo variant for
 * each gender. It then finds each renderer's face and skin material slots and reapplies the
 * profile's stored skin and clothing values, or seeds them from the materials. Slider and gender
 * callbacks write into the material properties and into per-gender cached values, and StoreOptions
 * copies those caches into the profile's per-mode entry. The photo button either deletes the saved
 * photo and reloads, or stores options and opens face capture; teardown saves.
 */
#define DEBUG_MGR

using GameCore;
using System;
using System.IO;
using UnityEngine;

public class MSCharacterCustomizationManager : BasePanel
{
    /// <summary>
    /// Both sliders show the values of whichever gender is being edited; OnGenderSwitch loads them
    /// from the cached per-gender floats.
    /// </summary>
    public UISlider skinSlider;
    public UISlider secondarySlider;

    public UIToggle maleToggle;
    public UIToggle femaleToggle;

    public UISprite photoButtonSprite;
    
    /// <summary>
    /// Sixteen models: a plain and a face-photo variant for each gender in each of four modes.
    /// SeekMatchingModel hides them all and activates the four for the requested mode.
    /// </summary>
    public GameObject poolMaleModel;
    public GameObject poolFemaleModel;
    public GameObject poolMalePhotoModel;
    public GameObject poolFemalePhotoModel;

	public GameObject runMaleModel;
    public GameObject runFemaleModel;
    public GameObject runMalePhotoModel;
    public GameObject runFemalePhotoModel;
    
	public GameObject footMaleModel;
    public GameObject footFemaleModel;
    public GameObject footMalePhotoModel;
    public GameObject footFemalePhotoModel;

    public GameObject skiMaleModel;
    public GameObject skiFemaleModel;
    public GameObject skiMalePhotoModel;
    public GameObject skiFemalePhotoModel;

    /// <summary>
    /// The gender currently being edited; every slider callback and StoreOptions branch on it.
    /// </summary>
    private bool isMale = true;
    /// <summary>
    /// When false, the next OnGenderSwitchWithSound call skips its sound once and sets this back to
    /// true.
    /// </summary>
    private bool setBySwitch = true;

    /// <summary>
    /// The active mode's models, chosen by SeekMatchingModel; the Facemask pair are the variants
    /// that display a face photo.
    /// </summary>
    private GameObject characterMale;
    private GameObject characterFemale;

    private GameObject characterMaleFacemask;
    private GameObject characterFemaleFacemask;

    /// <summary>
    /// Renderer of whichever variant stays visible for each gender, set by
    /// SeekRendererAndFaceTexture; all material edits go through it.
    /// </summary>
    private Renderer modelMaleRenderer;
    private Renderer modelFemaleRenderer;

    /// <summary>
    /// Material slot holding _vSkin and _vCloth; stays 0 if SeekMaterialsIndex finds no such
    /// material.
    /// </summary>
    private int maleSkinIndex;
    
    private int femaleSkinIndex;

    /// <summary>
    /// Cached slider values for each gender, so switching gender restores that gender's last edit;
    /// StoreOptions copies them into the profile.
    /// </summary>
    private float currentSkinMale;
    private float currentSecondaryMale;

    private float currentSkinFemale;
    private float currentSecondaryFemale;

    /// <summary>
    /// Profile state shared by every method; all lookups index byGameMode by the requested mode
    /// name.
    /// </summary>
    private GameModeState characterProfiles;

    /// <summary>
    /// Face material slot, matched by name in SeekMaterialsIndex; starts at 1 and keeps that value
    /// if no material matches.
    /// </summary>
    private int materialMaleFaceIndex = 1;
    private int materialFemaleFaceIndex = 1;

    /// <summary>
    /// Face photos taken from the profile when a look has a facemask; RestoreCharacterOptions
    /// assigns them to the face material.
    /// </summary>
    private Texture2D maleSnapshot = null;
    private Texture2D femaleSnapshot = null;

    /// <summary>
    /// Read fresh on every call, so each profile lookup follows the character manager's current
    /// requested mode.
    /// </summary>
    private string GetRequestedGameMode()
    {
        return ServiceLocator<GameContext>.Instance.CharacterMgr.requestedGameMode;
    }

    protected override void Awake()
    {
        base.Awake();
        // Fetched in Awake, which runs before the first OnEnable calls SeekAndLoadModels, which
        // depends on it.
        characterProfiles = ServiceLocator<GameContext>.Instance.Profile.GetGameModeState();
    }

    /// <summary>
    /// Hides all sixteen models, then picks and activates the plain pair and the face-photo pair of
    /// the requested mode. Four mode names are recognised; with any other name the four character
    /// fields keep their previous objects.
    /// </summary>
    void SeekMatchingModel()
    {
		poolMaleModel.SetActive( false );
		poolFemaleModel.SetActive( false );
		poolMalePhotoModel.SetActive( false );
		poolFemalePhotoModel.SetActive( false );

		runMaleModel.SetActive( false );
		runFemaleModel.SetActive( false );
		runMalePhotoModel.SetActive( false );
		runFemalePhotoModel.SetActive( false );

		footMaleModel.SetActive( false );
		footFemaleModel.SetActive( false );
		footMalePhotoModel.SetActive( false );
		footFemalePhotoModel.SetActive( false );

		skiMaleModel.SetActive( false );
		skiFemaleModel.SetActive( false );
		skiMalePhotoModel.SetActive( false );
		skiFemalePhotoModel.SetActive( false );

        if (GetRequestedGameMode().Equals("PoolGameMode") == true)
        {
            characterMale = poolMaleModel;
            characterFemale = poolFemaleModel;

            characterMaleFacemask = poolMalePhotoModel;
            characterFemaleFacemask = poolFemalePhotoModel;
        }
        else if (GetRequestedGameMode().Equals("FootGameMode") == true)
        {
            characterMale = footMaleModel;
            characterFemale = footFemaleModel;

            characterMaleFacemask = footMalePhotoModel;
            characterFemaleFacemask = footFemalePhotoModel;
        }
        else if (GetRequestedGameMode().Equals("RunGameMode") == true)
        {
            characterMale = runMaleModel;
            characterFemale = runFemaleModel;

            characterMaleFacemask = runMalePhotoModel;
            characterFemaleFacemask = runFemalePhotoModel;
        }
        else if (GetRequestedGameMode().Equals("SkiGameMode") == true)
        {
            characterMale = skiMaleModel;
            characterFemale = skiFemaleModel;

            characterMaleFacemask = skiMalePhotoModel;
            characterFemaleFacemask = skiFemalePhotoModel;
        }

        // Both variants of each gender are activated here; SeekRendererAndFaceTexture then hides
        // one variant of each pair.
        characterMale.SetActive(true);
        characterFemale.SetActive(true);
        characterMaleFacemask.SetActive(true);
        characterFemaleFacemask.SetActive(true);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        
        // Reloads models and profile values on every enable, not only the first.
        SeekAndLoadModels();
    }

    protected override void Start()
    {
        base.Start();
    }

    /// <summary>
    /// Order matters: the renderers need the models activated by SeekMatchingModel, the material
    /// indices need the renderers, and RestoreCharacterOptions needs both indices.
    /// </summary>
    internal void SeekAndLoadModels()
    {
        SeekMatchingModel();
        SeekRendererAndFaceTexture();
        SeekMaterialsIndex();
        RestoreCharacterOptions();
    }

    /// <summary>
    /// For each gender, a look that exists and has a facemask keeps the face-photo variant and
    /// takes its texture; otherwise, including a null look, the plain variant stays. The kept
    /// variant's SkinnedMeshRenderer from its children becomes the one edited.
    /// </summary>
    internal void SeekRendererAndFaceTexture()
    {
        if (characterProfiles.byGameMode[ GetRequestedGameMode() ].maleLook != null && characterProfiles.byGameMode[ GetRequestedGameMode() ].maleLook.hasFacemask)
        {
            characterMale.SetActive(false);
            modelMaleRenderer = characterMaleFacemask.GetComponentInChildren<SkinnedMeshRenderer>();
            maleSnapshot = characterProfiles.byGameMode[ GetRequestedGameMode() ].maleLook.facemask;
        }
        else
        {
            characterMaleFacemask.SetActive(false);
            modelMaleRenderer = characterMale.GetComponentInChildren<SkinnedMeshRenderer>();
        }

        if (characterProfiles.byGameMode[ GetRequestedGameMode() ].femaleLook != null && characterProfiles.byGameMode[ GetRequestedGameMode() ].femaleLook.hasFacemask)
        {
            characterFemale.SetActive(false);
            modelFemaleRenderer = characterFemaleFacemask.GetComponentInChildren<SkinnedMeshRenderer>();
            femaleSnapshot = characterProfiles.byGameMode[ GetRequestedGameMode() ].femaleLook.facemask;
        }
        else
        {
            characterFemaleFacemask.SetActive(false);
            modelFemaleRenderer = characterFemale.GetComponentInChildren<SkinnedMeshRenderer>();
        }
    }

    /// <summary>
    /// Scans every material, and the last match wins. The face material is matched by name with or
    /// without the " (Instance)" suffix Unity adds to materials copied through Renderer.materials.
    /// Because of the else-if, the face material is never taken as the skin slot even if it has
    /// _vSkin.
    /// </summary>
    void SeekMaterialsIndex()
    {
        for (int i = 0; i < modelMaleRenderer.materials.Length; i++)
        {
            if (modelMaleRenderer.materials[i].name.Equals("FacialMaterial (Instance)") == true || modelMaleRenderer.materials[i].name.Equals("FacialMaterial") == true)
            {
                materialMaleFaceIndex = i;
            }
            else if (modelMaleRenderer.materials[i].HasProperty("_vSkin") == true)
            {
                maleSkinIndex = i;
            }
        }

        for (int i = 0; i < modelFemaleRenderer.materials.Length; i++)
        {
            if (modelFemaleRenderer.materials[i].name.Equals("FacialMaterial (Instance)") == true || modelFemaleRenderer.materials[i].name.Equals("FacialMaterial") == true)
            {
                materialFemaleFaceIndex = i;
            }
            else if (modelFemaleRenderer.materials[i].HasProperty("_vSkin") == true)
            {
                femaleSkinIndex = i;
            }
        }
    }

    /// <summary>
    /// Loads the requested mode's saved gender and both looks into the models, the caches and the
    /// toggles.
    /// </summary>
    internal void RestoreCharacterOptions()
    {
        isMale = characterProfiles.byGameMode[ GetRequestedGameMode() ].gender == EGender.Male;

        UpdatePhotoButtonIcon();

        CharacterLook maleOption = characterProfiles.byGameMode[ GetRequestedGameMode() ].maleLook;
        CharacterLook femaleOption = characterProfiles.byGameMode[ GetRequestedGameMode() ].femaleLook;

        // m_storeOption marks a look whose values were written by StoreOptions; only then are the
        // stored values pushed into the materials.
        if (maleOption.m_storeOption == true)
        {
            currentSkinMale = maleOption.skin;
            currentSecondaryMale = maleOption.top;

            modelMaleRenderer.materials[maleSkinIndex].SetFloat("_vSkin", currentSkinMale);
            modelMaleRenderer.materials[maleSkinIndex].SetFloat("_vCloth", currentSecondaryMale);

            if (maleOption.hasFacemask)
            {
                // _Level is set to 2 unless SystemInfo.deviceModel contains one specific model
                // name; the face material always gets the skin tint and the photo.
                if (SystemInfo.deviceModel.Contains("Kurio7S") == false)
                {
                    modelMaleRenderer.materials[materialMaleFaceIndex].SetFloat("_Level", 2f);
                }
                modelMaleRenderer.materials[materialMaleFaceIndex].SetFloat("_vSkin", currentSkinMale);
                modelMaleRenderer.materials[materialMaleFaceIndex].mainTexture = maleSnapshot;
            }
        }
        else
        {
            // With nothing stored, the material's current values become the starting point, and a
            // fresh CharacterLook replaces the profile entry.
            currentSkinMale = modelMaleRenderer.materials[maleSkinIndex].GetFloat("_vSkin");
            currentSecondaryMale = modelMaleRenderer.materials[maleSkinIndex].GetFloat("_vCloth");
            characterProfiles.byGameMode[ GetRequestedGameMode() ].maleLook = new CharacterLook(currentSkinMale, currentSecondaryMale);
        }

        if (femaleOption.m_storeOption == true)
        {
            currentSkinFemale = femaleOption.skin;
            currentSecondaryFemale = femaleOption.top;

            modelFemaleRenderer.materials[femaleSkinIndex].SetFloat("_vSkin", currentSkinFemale);
            modelFemaleRenderer.materials[femaleSkinIndex].SetFloat("_vCloth", currentSecondaryFemale);

            if (femaleOption.hasFacemask)
            {
                if (SystemInfo.deviceModel.Contains("Kurio7S") == false)
                {
                    modelFemaleRenderer.materials[materialFemaleFaceIndex].SetFloat("_Level", 2f);
                }
                modelFemaleRenderer.materials[materialFemaleFaceIndex].SetFloat("_vSkin", currentSkinFemale);
                modelFemaleRenderer.materials[materialFemaleFaceIndex].mainTexture = femaleSnapshot;
            }
        }
        else
        {
            currentSkinFemale = modelFemaleRenderer.materials[femaleSkinIndex].GetFloat("_vSkin");
            currentSecondaryFemale = modelFemaleRenderer.materials[femaleSkinIndex].GetFloat("_vCloth");
            characterProfiles.byGameMode[ GetRequestedGameMode() ].femaleLook = new CharacterLook(currentSkinFemale, currentSecondaryFemale);
        }

        setBySwitch = false;

        maleToggle.Set(isMale);
        femaleToggle.Set(isMale == false);

        // OnGenderSwitch inverts isMale: with a saved Male gender, isMale is true here, and the
        // call leaves it false with the female values in the sliders.
        OnGenderSwitch();
    }

    /// <summary>
    /// Plays the confirmation sound, except on the first call after RestoreCharacterOptions, which
    /// only re-arms it; either way the gender flips.
    /// </summary>
    public void OnGenderSwitchWithSound()
    {
        if (setBySwitch == true)
        {
            ServiceLocator<GameContext>.Instance.SoundManager.PlayOnce("SFX_Valid");
        }
        else
        {
            setBySwitch = true;
        }

        OnGenderSwitch();
    }

    /// <summary>
    /// Flips the edited gender, loads that gender's cached values into both sliders, refreshes the
    /// photo icon and records the change in the profile without saving to disk.
    /// </summary>
    void OnGenderSwitch()
    {
        if (isMale == true)//switch to female
        {
            isMale = false;
            skinSlider.value = currentSkinFemale;
            secondarySlider.value = currentSecondaryFemale;
        }
        else
        {
            isMale = true;
            skinSlider.value = currentSkinMale;
            secondarySlider.value = currentSecondaryMale;
        }

        UpdatePhotoButtonIcon();

        StoreOptions(false);
    }

    /// <summary>
    /// Shows the delete-photo sprite when the edited gender's look exists and has a facemask,
    /// otherwise the take-photo sprite.
    /// </summary>
    void UpdatePhotoButtonIcon()
    {
        if (isMale == true)
        {
            if (characterProfiles.byGameMode[ GetRequestedGameMode() ].maleLook != null && characterProfiles.byGameMode[ GetRequestedGameMode() ].maleLook.hasFacemask)
            {
                photoButtonSprite.spriteName = "MotionSport_suppphoto";
            }
            else
            {
                photoButtonSprite.spriteName = "MotionSport_takephoto";
            }
        }
        else
        {
            if (characterProfiles.byGameMode[ GetRequestedGameMode() ].femaleLook != null)
            {
                if (characterProfiles.byGameMode[ GetRequestedGameMode() ].femaleLook.hasFacemask)
                {
                    photoButtonSprite.spriteName = "MotionSport_suppphoto";
                    return;
                }
            }
            photoButtonSprite.spriteName = "MotionSport_takephoto";
        }
    }

    /// <summary>
    /// For the edited gender, an existing face photo is removed from the look and from its file and
    /// the models reload; otherwise the face capture page opens.
    /// </summary>
    public void OnPhotoButtonPressed()
    {
        if (isMale == true)
        {
            if (characterProfiles.byGameMode[ GetRequestedGameMode() ].maleLook.hasFacemask)
            {
                characterProfiles.byGameMode[ GetRequestedGameMode() ].maleLook.DeleteFacemask();
                // The path is persistentDataPath joined directly to the gender name and the
                // profile's file extension.
                File.Delete(Application.persistentDataPath + EGender.Male.ToString() + characterProfiles.fileExtension);
                // normalizedTime counts loops, so % 1 keeps the phase within the current loop
                // (3.25 becomes 0.25); after the reload the other models restart Idle at that
                // phase.
                float time = characterMaleFacemask.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime % 1;
                SeekAndLoadModels();
                characterMale.GetComponent<Animator>().Play("Idle", -1, time);
                characterFemale.GetComponent<Animator>().Play("Idle", -1, time);
                characterFemaleFacemask.GetComponent<Animator>().Play("Idle", -1, time);
            }
            else
            {
                // Stores the gender first, so MSFaceCapturePanel gives the new photo to the look
                // being edited.
                StoreOptions(false);
                GoToNextPage("MenuFaceCapture");
            }
        }
        else if (characterProfiles.byGameMode[ GetRequestedGameMode() ].femaleLook != null)
        {
            if (characterProfiles.byGameMode[ GetRequestedGameMode() ].femaleLook.hasFacemask)
            {
                characterProfiles.byGameMode[ GetRequestedGameMode() ].femaleLook.DeleteFacemask();
                File.Delete(Application.persistentDataPath + EGender.Female.ToString() + characterProfiles.fileExtension);
                float time = characterFemaleFacemask.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime % 1;
                SeekAndLoadModels();
                characterFemale.GetComponent<Animator>().Play("Idle", -1, time);
                characterMale.GetComponent<Animator>().Play("Idle", -1, time);
                characterMaleFacemask.GetComponent<Animator>().Play("Idle", -1, time);
            }
            else
            {
                StoreOptions(false);
                GoToNextPage("MenuFaceCapture");
            }
        }
    }

    /// <summary>
    /// Saves to disk, then sets the requested mode again and changes to it through the loading
    /// scene.
    /// </summary>
    public void OnReadyButtonPressed()
    {
        // Save
        StoreOptions(true);
        ServiceLocator<GameContext>.Instance.CharacterMgr.SetRequestedGameMode(GetRequestedGameMode());
        ServiceLocator<GameContext>.Instance.Modes.ChangeMode(GetRequestedGameMode(), GameModeHandler.LoadingSceneName);
    }

    /// <summary>
    /// Tints the body's skin material; when a face photo is shown, the face material gets the same
    /// _vSkin so face and body match.
    /// </summary>
    public void OnSkinValueChanged()
    {
        if (isMale == true)//is managing male character
        {
            CharacterLook maleOption = characterProfiles.byGameMode[ GetRequestedGameMode() ].maleLook;
            currentSkinMale = skinSlider.value;
            modelMaleRenderer.materials[maleSkinIndex].SetFloat("_vSkin", currentSkinMale);

            if (maleOption.hasFacemask)
            {
                modelMaleRenderer.materials[materialMaleFaceIndex].SetFloat("_vSkin", currentSkinMale);
            }
        }
        else
        {
            CharacterLook femaleOption = characterProfiles.byGameMode[ GetRequestedGameMode() ].femaleLook;
            currentSkinFemale = skinSlider.value;
            modelFemaleRenderer.materials[femaleSkinIndex].SetFloat("_vSkin", currentSkinFemale);

            if (femaleOption.hasFacemask)
            {
                modelFemaleRenderer.materials[materialFemaleFaceIndex].SetFloat("_vSkin", currentSkinFemale);
            }
        }

        StoreOptions(false);
    }

    /// <summary>
    /// Changes _vCloth on the skin-slot material only; the face material is left as it is.
    /// </summary>
    public void OnSecondaryValueChanged()
    {
        if (isMale == true)//is managing male character
        {
            currentSecondaryMale = secondarySlider.value;
            modelMaleRenderer.materials[maleSkinIndex].SetFloat("_vCloth", currentSecondaryMale);
        }
        else
        {
            currentSecondaryFemale = secondarySlider.value;
            modelFemaleRenderer.materials[femaleSkinIndex].SetFloat("_vCloth", currentSecondaryFemale);
        }

        StoreOptions(false);
    }

    /// <summary>
    /// Copies the gender and both cached looks into the requested mode's profile entry and sets
    /// m_storeOption, so RestoreCharacterOptions reapplies them next time. Writes to disk only when
    /// a_saveNow is true.
    /// </summary>
    void StoreOptions( bool a_saveNow )
    {
        if (isMale == true)
        {
            characterProfiles.byGameMode[ GetRequestedGameMode() ].gender = EGender.Male;
        }
        else
        {
            characterProfiles.byGameMode[ GetRequestedGameMode() ].gender = EGender.Female;
        }
        characterProfiles.byGameMode[ GetRequestedGameMode() ].maleLook.skin = currentSkinMale;
        characterProfiles.byGameMode[ GetRequestedGameMode() ].maleLook.top = currentSecondaryMale;
        characterProfiles.byGameMode[ GetRequestedGameMode() ].maleLook.m_storeOption = true;

        characterProfiles.byGameMode[ GetRequestedGameMode() ].femaleLook.skin = currentSkinFemale;
        characterProfiles.byGameMode[ GetRequestedGameMode() ].femaleLook.top = currentSecondaryFemale;
        characterProfiles.byGameMode[ GetRequestedGameMode() ].femaleLook.m_storeOption = true;

        if ( a_saveNow )
            ServiceLocator<GameContext>.Instance.Profile.Save();
    }

    /// <summary>
    /// Quit, destroy and disable each save through TryToSave, so values persist however the panel
    /// goes away.
    /// </summary>
    public void OnApplicationQuit()
    {
        TryToSave();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        TryToSave();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        TryToSave();
    }

    private void TryToSave()
    {
        // Any exception from StoreOptions or the save is caught and discarded, so teardown
        // continues and that save is skipped.
        try
        {
            StoreOptions( true );
        }
        catch ( Exception )
        {
        }
    }
}
