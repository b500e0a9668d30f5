/*
 * Captures a square face photo from the motion tracker's preview and stores it on the current
 * gender's look for the requested mode. Enabling the panel resets the one-shot guard. When the
 * camera feature is on, it also shows the feedback object and turns on high preview. The ready
 * button then takes the snapshot, saves it to the profile, flashes and goes back.
 */
using GameCore;
using UnityEngine;

public class MSFaceCapturePanel : BasePanel
{
    // Face position on com_velplug_dmat_vel
    private const float k_facePosition = 0.004f;
    private const float k_faceWidth = 0.085f;
    private const float k_faceHeight = 0.62f;
    private const float k_faceTop = 0.905f;
    // Face position on com_velplug_trainer_dmat_vel
    private const float k_alt_facePosition = 0.004f;
    private const float k_alt_faceWidth = 0.055f;
    private const float k_alt_faceHeight = 0.609f;
    private const float k_alt_faceTop = 0.905f;

    public GameObject feedbackObject;

    private Texture2D snapshot;
    /// <summary>
    /// Set on the first ready press and cleared only in OnEnable, so further presses take no second
    /// capture.
    /// </summary>
    private bool isAlreadyTaken;

    string GetRequestedGameMode()
    {
        return ServiceLocator<GameContext>.Instance.CharacterMgr.requestedGameMode;
    }

    protected override void Start()
    {
        base.Start();
    }

    public void OnReadyButtonPressed()
    {
        if(!isAlreadyTaken)
        {
            isAlreadyTaken = true;
            TakeSnapshot();
            SetSnapshotForCurrentProfile();
            CameraFlash.PerformCameraFlash();
            MenuRootInstance.SendMessage("GoBack");
        }
    }
    
    protected override void OnEnable()
    {
        base.OnEnable();

        if (ServiceLocator<GameContext>.Instance.DeviceMgr.IsFeatureEnabled(DeviceFeature.Camera) == false)
            MotionSkeleton.Start();
        isAlreadyTaken = false;
        if (ServiceLocator<GameContext>.Instance.DeviceMgr.IsFeatureEnabled(DeviceFeature.Camera) == true)
        {
            feedbackObject.SetActive(true);
            MotionSkeleton.EnableHighPreview(true);
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        if (ServiceLocator<GameContext>.Instance.DeviceMgr.IsFeatureEnabled(DeviceFeature.Camera) == false)
            return;

        feedbackObject.SetActive(false);
    }

    void TakeSnapshot()
    {
        if (ServiceLocator<GameContext>.Instance.DeviceMgr.IsFeatureEnabled(DeviceFeature.Camera) == true && enabled == true)
        {
            Debug.Log("Start Capturing On Unity Editor");

            float facePosition;
            float faceWidth;

            // The full preview frame is copied into a temporary texture that is destroyed once the
            // crop has been read.
            Texture2D capture = new Texture2D(MotionSkeleton.GetPreviewTexture().width, MotionSkeleton.GetPreviewTexture().height);
            capture.SetPixels32(MotionSkeleton.GetTextureColor());
			
             capture.Apply();

             // A 256x128 preview uses the first set of constants, any other size the alternate
             // set.
             if (capture.width == 256 && capture.height == 128)
             {
                 faceWidth = capture.width * k_faceHeight;
                 facePosition = capture.width * k_facePosition;
             }
             else
             {
                 faceWidth = capture.width * k_alt_faceHeight;
                 facePosition = capture.width * k_alt_facePosition;
             }

             // Center it
             facePosition += faceWidth / 2f - capture.height / 2;

             // For 256x128, faceWidth is 158.72 and facePosition is 1.024 + 79.36 - 64 = 16.384,
             // so startX is 16 and the crop is the 128x128 square at x 16, y 0. capture.height / 2
             // is integer division.
             int startX = Mathf.FloorToInt(facePosition);
             Color[] pixels = capture.GetPixels(startX, 0, capture.height, capture.height);
             snapshot = new Texture2D(capture.height, capture.height);
             Destroy(capture);
             snapshot.SetPixels(pixels);
             snapshot.Apply();
        }
    }

    /// <summary>
    /// The gender that the customization panel stored before opening this page picks which look
    /// receives the photo; ForceSave takes the texture, then Profile.Save is called.
    /// </summary>
    void SetSnapshotForCurrentProfile()
    {
        if (enabled == false)
            return;

        if (snapshot != null)
        {
            GameModeState gameModeState = ServiceLocator<GameContext>.Instance.Profile.GetGameModeState();

            if (gameModeState.byGameMode[GetRequestedGameMode()].gender == EGender.Male)
            {
                gameModeState.byGameMode[GetRequestedGameMode()].maleLook.ForceSave(snapshot);
            }
            else
            {
                gameModeState.byGameMode[GetRequestedGameMode()].femaleLook.ForceSave(snapshot);
            }
            ServiceLocator<GameContext>.Instance.Profile.Save();
        }
    }
}
